using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a selected item to a bool value.  True = non-null, False = null
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class SelectedItemToBooleanConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>True if the value is not null; otherwise false.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value != null);
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Always <see cref="DependencyProperty.UnsetValue"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion Public Methods
    }
}
