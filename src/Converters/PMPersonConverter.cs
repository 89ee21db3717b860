using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Ancestry.PersonModel;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a value from a person to a string value.
    /// </summary>
    public class PMPersonConverter : IValueConverter
    {
        #region Public Constants

        /// <summary>
        /// Value for the general display of the name.
        /// </summary>
        public const string General = "G";

        /// <summary>
        /// Value for the general display of the preferred name.
        /// </summary>
        public const string Name = "N";

        /// <summary>
        /// Value for the reverse display of the preferred name.
        /// </summary>
        public const string NameReverse = "NR";

        /// <summary>
        /// Value for the general display of the preferred ID.
        /// </summary>
        public const string Id = "ID";

        /// <summary>
        /// Value for the general display of the gender.
        /// </summary>
        public const string Sex = "S";

        /// <summary>
        /// Value for the display of the birth date.
        /// </summary>
        public const string Birth = "B";

        /// <summary>
        /// Value for the display of the death date.
        /// </summary>
        public const string Death = "D";

        /// <summary>
        /// Value for the display of the birth and death dates.
        /// </summary>
        public const string LifeSpan = "LS";

        #endregion Public Constants

        #region Methods

        /// <summary>
        /// Converts a Person object to a string value
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Person person = value as Person;
            string property = parameter as string ?? General;

            if (person != null)
            {
                switch (property)
                {
                    case General:
                    case Name:

                        if ((person.Names != null) && (person.Names.Count > 0))
                        {
                            PMNameConverter converter = new PMNameConverter();
                            return converter.Convert(person.Names[0], targetType, PMNameConverter.General, culture);
                        }
                            
                        break;

                    case NameReverse:
                        if ((person.Names != null) && (person.Names.Count > 0))
                        {
                            PMNameConverter converter = new PMNameConverter();
                            return converter.Convert(person.Names[0], targetType, PMNameConverter.Reverse, culture);
                        }

                        break;
                    case Id:

                        if ((person.Identifiers != null) && (person.Identifiers.Count > 0))
                        {
                            PMIdentifierConverter converter = new PMIdentifierConverter();
                            return converter.Convert(person.Identifiers[0], targetType, null, culture);
                        }
                        return string.Empty;

                    case Sex:

                        if ((person.Genders != null) && (person.Genders.Count > 0))
                        {
                            PMGenderConverter converter = new PMGenderConverter();
                            return converter.Convert(person.Genders[0], targetType, null, culture);
                        }
                        else
                        {
                            PMGenderConverter converter = new PMGenderConverter();
                            return converter.Convert(null, targetType, null, culture);
                        }

                    case Birth:

                        if (person.Events != null)
						{
							Event birth = person.Events.FirstOrDefault(e => e.Type == EventType.Birth);

							if (birth != null)
								return birth.Date;
						}

                        return string.Empty;

                    case Death:

                        if (person.Events != null)
						{
							Event death = person.Events.FirstOrDefault(e => e.Type == EventType.Death);

							if (death != null)
								return death.Date;
						}

                        return string.Empty;

                    case LifeSpan:

                        if (person.Events != null)
                        {
                            Event birth = person.Events.FirstOrDefault(e => e.Type == EventType.Birth);
                            Event death = person.Events.FirstOrDefault(e => e.Type == EventType.Death);

							string birthDate = birth != null ? birth.Date : null;
							string deathDate = death != null ? death.Date : null;

							return $"{birthDate} - {deathDate}";
                        }
                        return string.Empty;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion Methods
    }
}
