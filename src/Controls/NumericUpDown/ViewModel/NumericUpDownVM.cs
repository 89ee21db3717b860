/*
 * View model for a numeric up-down that holds the number both as a double and as text, validates
 * typed text, and steps the value with Up and Down commands. Text assigned to StringValue is
 * accepted only if it has allowed characters and parses within MinValue..MaxValue, and then it
 * sets Value. Setting Value rewrites StringValue when the two differ. IsValid records whether the
 * text currently holds a complete number.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using FTM.Shared.Controls;
using FTM.Shared.ViewModels;

namespace FTM.UI.Controls.NumericUpDown.ViewModel
{
    public class NumericUpDownVM : ViewModelBase
    {
        /// <summary>
        /// Matches any character other than digits, dot and minus; a match means the input holds a
        /// disallowed character.
        /// </summary>
        private const string allowDecRegex = "[^0-9.-]+";
        /// <summary>
        /// Same check without the dot, used when decimals are not allowed.
        /// </summary>
        private const string noAllowDecRegex = "[^0-9-]+";
        private double _value;
        private double _step;
        private double _minValue;
        private double _maxValue;
        private string _stringValue;
        private bool _isValid;

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(nameof(IsValid));
            }
        }

        public string StringValue 
        {
            get => _stringValue;
            set
            {
                var valueToDouble = 0.0;
                // If parsing fails, valueToDouble stays 0, so empty text becomes "0" when 0 lies
                // in range, and a lone "-" (allowed only when MinValue < 0) passes the range check
                // the same way.
                double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out valueToDouble);
                // Rejected text returns without storing or raising anything, so StringValue keeps
                // its previous text.
                if (!IsValidInputNumber(value) || valueToDouble > MaxValue || valueToDouble < MinValue)
                {
                    return;
                }

                // A lone minus sign is kept as partial input and marks the value invalid without
                // touching Value.
                if (value == null || value == "-")
                {
                    _stringValue = value;
                    IsValid = false;
                }
                else
                {
                    IsValid = true;
                    // Stored in invariant normalized form, e.g. "1.50" becomes "1.5".
                    _stringValue = valueToDouble.ToString(CultureInfo.InvariantCulture);
                    Value = valueToDouble;
                    RaisePropertyChanged(nameof(StringValue));
                }
            }

        }
        public bool AllowDecimal 
        {
            get => Get<bool>();
            set => Set(value);
        }

        public double Value
        {
            get => _value;
            set
            {
                // The difference is below double.Epsilon only when the values are equal, so only
                // exact repeats return here, which ends the round trip with StringValue.
                if (Math.Abs(_value - value) < double.Epsilon)
                {
                    return;
                }

                _value = value;
                // Text is synced only while IsValid; in the constructor IsValid is still false, so
                // the null StringValue is never parsed. The StringValue setter then sets Value
                // again, which returns at the equality check.
                if (IsValid && Math.Abs(Convert.ToDouble(StringValue, CultureInfo.InvariantCulture) - value) >= double.Epsilon)
                {
                    StringValue = value.ToString(CultureInfo.InvariantCulture);
                }

                RaisePropertyChanged(nameof(Value));
            }
        }

        public double Step
        {
            get => _step;
            set
            {
                if (Math.Abs(_step - value) < double.Epsilon)
                {
                    return;
                }

                _step = value;
                RaisePropertyChanged(nameof(Step));
            }
        }

        public double MinValue
        {
            get => _minValue;
            set
            {
                if (Math.Abs(_minValue - value) < double.Epsilon)
                {
                    return;
                }

                _minValue = value;
                RaisePropertyChanged(nameof(MinValue));
            }
        }

        public double MaxValue
        {
            get => _maxValue;
            set
            {
                if (Math.Abs(_maxValue - value) < double.Epsilon)
                {
                    return;
                }

                _maxValue = value;
                RaisePropertyChanged(nameof(MaxValue));
            }
        }

        public int SelectionStart
        {
            get => Get<int>();
            set => Set(value);
        }

        public int SelectionLength
        {
            get => Get<int>();
            set => Set(value);
        }

        private void SelectValue()
        {
            SelectionStart = 0;
            SelectionLength = StringValue.Length;
        }

        public ICommand UpCommand { get; }

        public ICommand DownCommand { get; }

        public NumericUpDownVM(double value = 1d, double step = 1d, double maxValue = 100d, double minValue = 0d, bool allowDecimal = false)
        {
            Value = value;
            Step = step;
            MaxValue = maxValue;
            MinValue = minValue;
            AllowDecimal = allowDecimal;
            // Runs after the bounds and AllowDecimal are set because its setter checks both; an
            // initial value outside MinValue..MaxValue leaves StringValue null and IsValid false.
            StringValue = value.ToString(CultureInfo.InvariantCulture);
            IsValid = value <= maxValue && value >= minValue;

            UpCommand = new RelayCommandEx(UpExecute, UpCanExecute);
            DownCommand = new RelayCommandEx(DownExecute, DownCanExecute);
        }

        /// <summary>
        /// A minus sign is accepted only once, only as the first character and only when MinValue
        /// is negative. For example, "-5" passes with MinValue -10, but "5-" and "--5" fail. Spaces
        /// are rejected separately.
        /// </summary>
        private bool IsValidInputNumber(string input)
        {
            var regex = AllowDecimal ? new Regex(allowDecRegex) : new Regex(noAllowDecRegex);
            if (input.Contains("-"))
            {
                if (input.Count(x => x == '-') > 1 || input[0] != '-' || MinValue >= 0)
                {
                    return false;
                }
            }
            return !regex.IsMatch(input) && !input.Contains(" ");
        }

        private bool UpCanExecute()
        {
            return Value < MaxValue;
        }

        private void UpExecute()
        {
            // Clamped to MaxValue, so Value 99.5 with Step 1 and MaxValue 100 becomes 100; the
            // whole text is then selected.
            Value = Math.Min(Value + Step, MaxValue);
            SelectValue();
        }

        private bool DownCanExecute()
        {
            return Value > MinValue;
        }

        private void DownExecute()
        {
            Value = Math.Max(Value - Step, MinValue);
            SelectValue();
        }
    }
}
