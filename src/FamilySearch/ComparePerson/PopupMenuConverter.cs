using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FTM.UI.FamilySearch.ComparePerson
{
  /// <summary>
  /// Determines whether a context menu should be visible.
  /// </summary>
  [ValueConversion(typeof(object), typeof(Visibility), ParameterType = typeof(string))]
  internal class PopupMenuConverter : IValueConverter
  {
    #region Public Constants
    /// <summary>
    /// The MenuItem's header is name.
    /// </summary>
    public const string Name = "NAME";

    /// <summary>
    /// The MenuItem's header is Gender (male, female, sex)
    /// </summary>
    public const string Gender = "GENDER";

    /// <summary>
    /// The MenuItem's header is Delete.
    /// </summary>
    public const string Delete = "DELETE";
    #endregion

    #region IValueConverter implementation
    /// <summary>
    /// Converts the menu item's Tag into its Visibility.
    /// </summary>
    /// <param name="value">The string value that represents the item's id, separated by a colon (DataIndex:Fieldname).</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The MenuItem's Tag is used as a parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>Visible if the menu item should be displayed; otherwise, Collapsed.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var valueString = value as string;
      var parameterString = parameter as string;
      if (string.IsNullOrEmpty(valueString)
          || string.IsNullOrEmpty(parameterString)
          || !valueString.StartsWith(parameterString.Substring(0, 2))
          || ((valueString.EndsWith(Name) || valueString.EndsWith(Gender))
              && parameterString.EndsWith(Delete)))
      {
        return Visibility.Collapsed;
      }

      return Visibility.Visible;
    }

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// Always <see cref="DependencyProperty.UnsetValue"/>.
    /// </returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return DependencyProperty.UnsetValue;
    }
    #endregion
  }
}
