/*
 * Stand-in for the outside assembly FTM.Shared.Controls: a relay command, the ordinance status
 * converter, the colour conversion and the extended text box.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// A command that runs an action while a condition allows it; WPF asks again whenever it
    /// re-queries commands.
    /// </summary>
    public class RelayCommandEx : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommandEx(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }

    /// <summary>
    /// Shows an ordinance status such as "NeedMoreInformation" as "Need More Information"; null
    /// shows as empty.
    /// </summary>
    public class FamilySearchStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public static class ColorExtensions
    {
        public static System.Windows.Media.Color ToMediaColor(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}

namespace FTM.Shared.Controls.WPFControls
{
    public class TextBoxEx : TextBox
    {
    }
}
