/*
 * Enumerations naming the column a person list is sorted by and the kind of comparison its values
 * use.
 */
using System.Collections;
using System.ComponentModel;
using Ancestry.PersonModel;

namespace FTM.UI.FamilySearch.AddRelative
{
    internal enum ListSortColumn
    {
        Name,
        Relation,
        FSID,
        Birth,
        Death,
        Unknown
    }

    internal enum ListSortType
    {
        String,
        Date,
        Integer,
        Unknown
    }
}
