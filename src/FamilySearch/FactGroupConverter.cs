/*
 * Turns a FactGroup into the fixed upper-case header text shown for that group; the conversion is
 * one-way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FTM.UI.FamilySearch
{
    [ValueConversion(typeof(FactGroup), typeof(string))]
    internal class FactGroupConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-FactGroup value makes the cast throw. An enum value not listed here falls
            // through and is returned unchanged.
            switch ((FactGroup)value)
            {
                case FactGroup.Personal:
                    return "PERSONAL INFORMATION";
                case FactGroup.Family:
                    return "FAMILY RELATIONSHIPS";
                case FactGroup.Other:
                    return "OTHER";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding there is no value, so edits are never written back.
            return DependencyProperty.UnsetValue;
        }
    }
}
