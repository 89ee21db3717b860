using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a string to a boolean.  An empty or null string returns false, otherwise it returns true.
    /// </summary>
    /// <remarks>
    /// An Inverse property is available to provide the opposite result for the above mentioned conditions.
    /// </remarks>
    public class StringToBooleanConverter : IValueConverter
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="StringToBooleanConverter"/> is inverse.
        /// </summary>
        /// <value>
        ///   <c>true</c> if inverse; otherwise, <c>false</c>.
        /// </value>
        public bool Inverse { get; set; }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Converts a value of <see cref="T:System.String"/> type to a boolean.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>
        /// The converted value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value == null || string.IsNullOrEmpty(value as string)) ? Inverse : !Inverse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion Methods
    }
}
