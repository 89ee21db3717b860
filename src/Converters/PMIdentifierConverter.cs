using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Ancestry.PersonModel;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a value from a Identifier to a string value.
    /// </summary>
    [ValueConversion(typeof(Identifier), typeof(string))]
    internal class PMIdentifierConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts a value of <see cref="T:Identifier"/> type from a Person object to a string value
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>
        /// The converted identifier value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Identifier identifier = value as Identifier;
            if (identifier == null)
            {
                return value;
            }

            return identifier.Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion Methods
    }
}
