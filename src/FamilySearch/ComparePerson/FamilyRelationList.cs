using System.Collections.Generic;

using Ancestry.PersonModel;

namespace FTM.UI.FamilySearch.ComparePerson
{
  /// <summary>
  /// Encapsulates a List&lt;FamilyRelation&gt;
  /// </summary>
  internal class FamilyRelationList : List<FamilyRelation>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FamilyRelationList"/> class.
    /// </summary>
    /// <param name="collection">The collection of relationships from which to build this list.</param>
    internal FamilyRelationList(IEnumerable<FamilyRelation> collection)
      : base(collection)
    {
    }
  }
}
