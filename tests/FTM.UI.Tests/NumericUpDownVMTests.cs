/*
 * Checks the numeric up-down view model: stepping with Up and Down within the bounds, and how
 * typed StringValue text is taken, refused or held as incomplete. After each change the tests read
 * Value and StringValue and, where it matters, IsValid or SelectionLength. One case runs under a
 * German culture to show that the text stays in invariant form.
 */
using System.Collections.Generic;
using System.Globalization;
using FTM.UI.Controls.NumericUpDown.ViewModel;
using Xunit;

namespace FTM.UI.Tests
{
    public class NumericUpDownVMTests
    {
        // Holds "5" between the bounds.
        private static NumericUpDownVM Create(double minValue = -10, bool allowDecimal = false)
        {
            // The arguments are value, step, maximum, minimum and allow-decimal, in the same order
            // as the named arguments below. That gives 5 with step 1, between minValue and 100.
            return new NumericUpDownVM(5, 1, 100, minValue, allowDecimal);
        }

        [Fact]
        public void UpAndDown_StepByStep_AndStopAtTheBounds_SelectingTheText()
        {
            var vm = new NumericUpDownVM(value: 3, step: 4, maxValue: 10, minValue: 0);
            // Starting at 3 with step 4, the first Up gives 7. The second would give 11 and is
            // clamped to 10, after which Up can no longer execute.
            var seen = new List<(double, string, int)> { (vm.Value, vm.StringValue, vm.SelectionLength) };

            vm.UpCommand.Execute(null);
            seen.Add((vm.Value, vm.StringValue, vm.SelectionLength));
            vm.UpCommand.Execute(null);
            seen.Add((vm.Value, vm.StringValue, vm.SelectionLength));
            Assert.False(vm.UpCommand.CanExecute(null));
            // Three Downs go from 10 to 6 to 2, then 2 - 4 = -2 is clamped to the minimum 0, after
            // which Down can no longer execute.
            vm.DownCommand.Execute(null);
            vm.DownCommand.Execute(null);
            vm.DownCommand.Execute(null);
            seen.Add((vm.Value, vm.StringValue, vm.SelectionLength));
            Assert.False(vm.DownCommand.CanExecute(null));

            // After each step SelectionLength equals the length of the new text ("7" is 1, "10" is
            // 2, "0" is 1), but it is 0 before any step.
            Assert.Equal(new[] { (3d, "3", 0), (7d, "7", 1), (10d, "10", 2), (0d, "0", 1) }, seen);
        }

        [Fact]
        public void UnderACommaCulture_TheTextStaysInvariant_AndIsReadSo()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so a culture-dependent format would give "1,5"
            // where the test expects "1.5".
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var vm = new NumericUpDownVM(1.5, 0.5, 10, 0, true);
                var seen = new List<(double, string)> { (vm.Value, vm.StringValue) };

                vm.StringValue = "2.5";
                seen.Add((vm.Value, vm.StringValue));
                vm.UpCommand.Execute(null);
                seen.Add((vm.Value, vm.StringValue));

                // 2.5 plus the step 0.5 gives 3, shown as "3" with no decimal part.
                Assert.Equal(new[] { (1.5, "1.5"), (2.5, "2.5"), (3d, "3") }, seen);
            }
            finally
            {
                // The current culture is restored so that later tests on this thread do not run
                // under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("012", -10, false, 12)] // kept as the number's invariant text
        [InlineData("-7", -10, false, -7)] // a leading minus when MinValue < 0
        [InlineData("1.5", 0, true, 1.5)] // a decimal point when AllowDecimal
        public void StringValue_TakesANumberWithinTheBounds(string input, double minValue, bool allowDecimal, double expected)
        {
            var vm = Create(minValue, allowDecimal);

            vm.StringValue = input;

            // The expected text is the invariant form of the parsed number, so "012" comes back as
            // "12".
            Assert.Equal((expected, expected.ToString(CultureInfo.InvariantCulture)), (vm.Value, vm.StringValue));
        }

        [Theory]
        [InlineData("12a", -10)] // letters
        [InlineData("-5-", -10)] // a second minus
        [InlineData("5-", -10)] // a minus not in front
        [InlineData("-", 0)] // a minus when MinValue >= 0
        [InlineData("150", -10)] // past MaxValue
        [InlineData("-20", -10)] // past MinValue
        [InlineData("1.5", -10)] // a decimal point without AllowDecimal
        public void StringValue_RefusesInvalidInput_KeepingTheValue(string input, double minValue)
        {
            var vm = Create(minValue);

            vm.StringValue = input;

            // Each refused input leaves the value 5, its text "5" and IsValid true, unlike the
            // lone minus in the next test.
            Assert.Equal((5d, "5", true), (vm.Value, vm.StringValue, vm.IsValid));
        }

        [Fact]
        public void StringValue_MinusAlone_IsKeptButInvalid_UntilANumberFollows()
        {
            var vm = Create();

            vm.StringValue = "-";
            // A lone minus is kept in the text so that typing can go on, but Value stays 5 and
            // IsValid is false until a number completes it.
            Assert.Equal((5d, "-", false), (vm.Value, vm.StringValue, vm.IsValid));

            vm.StringValue = "-3";
            Assert.Equal((-3d, "-3", true), (vm.Value, vm.StringValue, vm.IsValid));
        }
    }
}
