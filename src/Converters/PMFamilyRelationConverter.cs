using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Ancestry.PersonModel;
using FTM.UI.Properties;
using MyFamily.Shared;

namespace FTM.UI.Converters
{
	/// <summary>
	/// Converts a value from a FamilyRelation to a string value.
	/// </summary>
    class PMFamilyRelationConverter : IMultiValueConverter
	{
		private readonly PMNameConverter _nameConverter = new PMNameConverter();
		private readonly PMPersonConverter _personConverter = new PMPersonConverter();
		private readonly PMEventConverter _eventConverter = new PMEventConverter();

		#region Public Constants

		/// <summary>
		/// Value for the general display of the name.
		/// </summary>
		public const string General = "G";

		/// <summary>
		/// Value for the display of the relation type.
		/// </summary>
		public const string Type = "T";

		/// <summary>
		/// Value for the general display of the family member name.
		/// </summary>
		public const string Person = "P";

		/// <summary>
		/// Value for the general display of the family member ID.
		/// </summary>
		public const string Id = "ID";

		/// <summary>
		/// Value for the general display of the family member birth.
		/// </summary>
		public const string Birth = "B";

		/// <summary>
		/// Value for the general display of the family member death.
		/// </summary>
		public const string Death = "D";

		/// <summary>
		/// Value for the general display of the family member gender.
		/// </summary>
		public const string Sex = "S";

		/// <summary>
		/// Value for the general display of the family member birth.
		/// </summary>
		public const string BirthAndPlace = "BP";

		/// <summary>
		/// Value for the general display of the family member death.
		/// </summary>
		public const string DeathAndPlace = "DP";

		/// <summary>
		/// Value for the general display of the label.
		/// </summary>
		public const string Label = "L";

		/// <summary>
		/// Value for general display of the child type.
		/// </summary>
		public const string ChildType = "CT";

		#endregion Public Constants

		#region Methods

		/// <summary>
		/// Converts a Family Relation object to a string value
		/// </summary>
		/// <param name="values">The values to convert.</param>
		/// <param name="targetType">The the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture information.</param>
		/// <returns>
		/// The converted value.
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			FamilyRelation familyRelation = values[0] as FamilyRelation;
			Container container = values[1] as Container;
			string property = parameter as string ?? General;

			if (familyRelation != null)
			{
				switch (property)
				{
					case Label:
						return Resources.RelationshipLabel;
					case Type:
						return ToKinship(familyRelation.Type).ToProper();

					case Person:
						if (container != null)
						{
							Person person = container.GetPerson(familyRelation.TargetGid);
							if (person != null)
							{
								Name name = person.Names.FirstOrDefault();
								if (name != null)
								{
									return _nameConverter.Convert(name, targetType, null, culture);
								}
							}
						}
						break;
					case Id:
						if (container == null)
						{
							return string.Empty;
						}
						Person personId = container.GetPerson(familyRelation.TargetGid);
						if (personId == null || personId.Identifiers == null || personId.Identifiers.Count <= 0)
						{
							return string.Empty;
						}
						PMIdentifierConverter identifierConverter = new PMIdentifierConverter();
						return identifierConverter.Convert(personId.Identifiers[0], targetType, null, culture);
					case Birth:
						{
							if (container == null)
							{
								return string.Empty;
							}
							Person person = container.GetPerson(familyRelation.TargetGid);
							if (person != null)
							{
								return _personConverter.Convert(person, targetType, Birth, culture); 
							}
						}
						return string.Empty;

					case Death:
						if (container == null)
						{
							return string.Empty;
						}
						Person personDeath = container.GetPerson(familyRelation.TargetGid);

						if (personDeath != null)
						{
							return _personConverter.Convert(personDeath, targetType, Death, culture);
						}
						return string.Empty;

					case Sex:
						if (container == null)
						{
							return global::MyFamily.Shared.Properties.Resources.SexUnknown;
						}
						Person personSex = container.GetPerson(familyRelation.TargetGid);

						if (personSex != null)
						{
							return _personConverter.Convert(personSex, targetType, Sex, culture);
						}
						return global::MyFamily.Shared.Properties.Resources.SexUnknown;

					case BirthAndPlace:
						{
							if (container == null)
							{
								return string.Empty;
							}
							Person person = container.GetPerson(familyRelation.TargetGid);
							if (person == null || person.Events == null)
							{
								return string.Empty;
							}

							Event birth = person.Events.FirstOrDefault(e => e.Type == EventType.Birth);

							return _eventConverter.Convert(birth, targetType, General, culture);
						}

					case DeathAndPlace:
						{
							if (container == null)
							{
								return string.Empty;
							}
							Person person = container.GetPerson(familyRelation.TargetGid);
							if (person == null || person.Events == null)
							{
								return string.Empty;
							}

							Event death = person.Events.FirstOrDefault(e => e.Type == EventType.Death);

							return _eventConverter.Convert(death, targetType, General, culture);
						}

					case ChildType:

						if (familyRelation.Type != FamilyRelationType.Child)
							return string.Empty;

						switch (familyRelation.Modifier)
						{
							case FamilyRelationModifierType.Blank:
							case FamilyRelationModifierType.Unknown:
								return Resources.UnknownLabel;
							case FamilyRelationModifierType.Biological:
								return Resources.BiologicalLabel;
							case FamilyRelationModifierType.Adopted:
								return Resources.AdoptedLabel;
							case FamilyRelationModifierType.Foster:
								return Resources.FosterLabel;
							case FamilyRelationModifierType.Step:
								return Resources.StepLabel;
							case FamilyRelationModifierType.Guardianship:
								return Resources.GuardianshipLabel;
							default:
								return string.Empty;
						}
				}
			}

			return values[0];
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private string ToKinship(FamilyRelationType type)
		{
			var resources = global::MyFamily.Shared.Properties.Resources.ResourceManager;

			switch (type)
			{
				case FamilyRelationType.Child:
					return resources.GetString("Kinship_C");

				case FamilyRelationType.Father:
					return resources.GetString("Kinship_F");
				
				case FamilyRelationType.Mother:
					return resources.GetString("Kinship_M");

				case FamilyRelationType.Husband:
					return resources.GetString("Kinship_H");

				case FamilyRelationType.Wife:
					return resources.GetString("Kinship_W");
				default:
					return type.ToString();
			}
		}
		#endregion Methods
	}
}
