using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Ancestry.PersonModel;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a value from a Name to a string value.
    /// </summary>
    [ValueConversion(typeof(Name), typeof(string), ParameterType = typeof(string))]
    internal class PMNameConverter : IValueConverter
    {
        #region Public Constants

        /// <summary>
        /// Value for the general display of the name.
        /// </summary>
        public const string General = "G";

        /// <summary>
        /// Value for the reverse display of the name.
        /// </summary>
        public const string Reverse = "R";

        /// <summary>
        /// Value for the type label of the name.
        /// </summary>
        public const string Label = "L";

        #endregion Public Constants

        #region Methods

        /// <summary>
        /// Converts a value of <see cref="T:Name"/> type from a Person object to a string value
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>
        /// The converted name value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Name name = value as Name;
            string formatting = parameter as string ?? General;

            if (name != null)
            {
                switch (formatting)
                {
                    case Label:

                        return name.TypeString ?? name.Type.ToString();

                    case Reverse:

                        return String.Format("{1}, {0} {2}", name.Given, name.Surname,
                                                name.Suffix).Trim();
                    
                    case General:
                    default:

                        return String.Format("{0} {1} {2}", name.Given, name.Surname,
                                                name.Suffix).Trim();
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
