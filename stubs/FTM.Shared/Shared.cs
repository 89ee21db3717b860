/*
 * Stand-in for the outside assembly FTM.Shared: event data carrying one value, the wizard's shared
 * strings and the base of the view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FTM.Shared
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public static class GlobalStrings
    {
        public static string ButtonContentNext { get; } = "Next";

        public static string ButtonContentFinish { get; } = "Finish";

        public static string FamilySearchBornInTheCovenant { get; } = "Born in the Covenant";
    }
}

namespace FTM.Shared.ViewModels
{
    /// <summary>
    /// Raises change notices; Get and Set keep a value under the name of the property that calls
    /// them.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            return _values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        protected void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(Get<T>(propertyName), value))
            {
                return;
            }

            _values[propertyName] = value;
            RaisePropertyChanged(propertyName);
        }
    }
}
