/*
 * Stand-in for the outside assembly Ancestry.PersonModel (the shared person model): the facts a
 * person holds, with only the members FTM.UI calls.
 */
using System;
using System.Collections.Generic;

namespace Ancestry.PersonModel
{
    public enum GenderEnum
    {
        Unknown,
        Male,
        Female
    }

    public enum NameType
    {
        Unknown,
        Birth,
        Married,
        AlsoKnownAs
    }

    public enum FamilyRelationType
    {
        Child,
        Father,
        Mother,
        Husband,
        Wife,
        Spouse,
        Partner,
        Stepchild
    }

    public enum FamilyRelationModifierType
    {
        Blank,
        Unknown,
        NotSet,
        Biological,
        Natural = Biological,
        Adopted,
        Foster,
        Step,
        Guardianship,
        Extended
    }

    public enum IdentifierType
    {
        FamilySearchId,
        FamilySearch = FamilySearchId,
        Persistent
    }

    /// <summary>
    /// Base of every fact shown for a person.
    /// </summary>
    public abstract class AttributeBase
    {
        public string TypeString { get; set; }

        public int? Confidence { get; set; }
    }

    public class Name : AttributeBase
    {
        public string Given { get; set; }

        public string Surname { get; set; }

        public string Suffix { get; set; }

        public NameType Type { get; set; }
    }

    public class Gender : AttributeBase
    {
        public GenderEnum Value { get; set; }
    }

    public class Detail
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }

    public class Event : AttributeBase
    {
        public string Id { get; set; }

        public EventType Type { get; set; }

        public string Title { get; set; }

        public string Date { get; set; }

        public string EnhancedDate { get; set; }

        public NormalizedDate NormalizedDate { get; set; }

        public NormalizedDate NormalizedEndDate { get; set; }

        public string Place { get; set; }

        public string NormalizedPlace { get; set; }

        public List<string> NormalizedPlaces { get; set; }

        public string Description { get; set; }

        public List<Detail> Details { get; set; }

        /// <summary>
        /// The person the event is shared with, such as the spouse of a marriage.
        /// </summary>
        public GID TargetGid { get; set; }

        /// <summary>
        /// Lower is preferred among events of one type.
        /// </summary>
        public int Priority { get; set; }

        public int? Quality { get; set; }

        public bool AlternateSource { get; set; }

        public List<string> Evidence { get; set; }

        public List<string> Media { get; set; }
    }

    public class FamilyRelation : AttributeBase
    {
        public FamilyRelationType Type { get; set; }

        public FamilyRelationModifierType Modifier { get; set; }

        public GID TargetGid { get; set; }
    }

    /// <summary>
    /// An id of the person in another system; equal when type and value are.
    /// </summary>
    public class Identifier
    {
        public IdentifierType Type { get; set; }

        public string Value { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Identifier other && other.Type == Type && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode() ^ (Value ?? string.Empty).GetHashCode();
        }
    }

    public class Person
    {
        public GID Gid { get; set; }

        public List<Name> Names { get; set; }

        public List<Gender> Genders { get; set; }

        public List<Event> Events { get; set; }

        public List<FamilyRelation> Family { get; set; }

        public List<Identifier> Identifiers { get; set; }

        /// <summary>
        /// Ids of the persons this one is related to.
        /// </summary>
        public List<GID> Relations { get; set; }

        public int? Confidence { get; set; }

        public int? Quality { get; set; }

        public bool? IsLiving { get; set; }

        public DateTime? CreatedDate { get; set; }

        public DateTime? ModifiedDate { get; set; }

        public List<string> Evidence { get; set; }

        public List<string> Issues { get; set; }

        public List<string> Media { get; set; }

        public string PrimaryPhotoId { get; set; }

        public string PrimaryPhotoMediaPointer { get; set; }
    }
}
