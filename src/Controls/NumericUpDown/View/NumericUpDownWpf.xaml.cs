/*
 * Code-behind of a numeric up-down control that mirrors its dependency properties into a
 * NumericUpDownVM and back. Each property callback copies the new value into the view model. The
 * view model's PropertyChanged copies Value, Step, MinValue, MaxValue and IsValid back into the
 * dependency properties. The echo stops because a dependency property raises no callback for an
 * unchanged value and the view model's numeric setters ignore equal values. AllowDecimal flows
 * only from the control to the view model.
 */
using FTM.Shared.Controls.WPFControls;
using FTM.UI.Controls.NumericUpDown.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Controls.NumericUpDown.View
{
    /// <summary>
    /// Interaction logic for NumericUpDownWpf.xaml
    /// </summary>
    public partial class NumericUpDownWpf : UserControl
    {
        /// <summary>
        /// Every callback dereferences ViewModel, which the constructor creates before any value
        /// from markup or bindings is applied.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.Value = (double)e.NewValue));

        public static DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(NumericUpDownWpf),
            new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.IsValid = (bool)e.NewValue));

        public static DependencyProperty StepProperty = DependencyProperty.Register("Step", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.Step = (double)e.NewValue));

        public static DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.MinValue = (double)e.NewValue));

        public static DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.MaxValue = (double)e.NewValue));

        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(NumericUpDownVM), typeof(NumericUpDownWpf));

        public static DependencyProperty AllowDecimalProperty = DependencyProperty.Register("AllowDecimal", typeof(bool), typeof(NumericUpDownWpf),
            new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.AllowDecimal = (bool)e.NewValue));

        public bool AllowDecimal
        {
            get => (bool)GetValue(AllowDecimalProperty);
            set => SetValue(AllowDecimalProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Step
        {
            get => (double)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public NumericUpDownVM ViewModel
        {
            get => (NumericUpDownVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public NumericUpDownWpf()
        {
            InitializeComponent();
            // The view model is seeded with the dependency properties' defaults, that is 0 for the
            // numbers and false for AllowDecimal; values given in XAML arrive afterwards through
            // the callbacks.
            ViewModel = new NumericUpDownVM(Value, Step, MaxValue, MinValue, AllowDecimal);
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Detaches from the view model while the control is out of the tree and arms a one-shot
        /// Loaded handler that reattaches. Together with OnLoaded this alternates, so the handler
        /// is subscribed at most once.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            Unloaded -= OnUnloaded;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Copies the changed view model property back into the matching dependency property; other
        /// names, such as StringValue or AllowDecimal, are ignored.
        /// </summary>
        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Value):
                    Value = ViewModel.Value;
                    break;
                case nameof(ViewModel.Step):
                    Step = ViewModel.Step;
                    break;
                case nameof(ViewModel.MinValue):
                    MinValue = ViewModel.MinValue;
                    break;
                case nameof(ViewModel.MaxValue):
                    MaxValue = ViewModel.MaxValue;
                    break;
                case nameof(ViewModel.IsValid):
                    IsValid = ViewModel.IsValid;
                    break;
            }
        }
    }
}
