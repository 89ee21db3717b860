/*
 * A page where the user chooses whether to copy ordinance data. Choosing copy enables the host
 * window's Next button and choosing keep disables it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace FTM.UI.FamilySearch
{
    /// <summary>
    /// This is the user interface to sync person ordinances data between two Persons
    /// </summary>
    public partial class MergeOrdinancesView
    {
        public MergeOrdinancesView()
        {
            InitializeComponent();
        }

        private void radioKeepOrdinanceData_Checked(object sender, RoutedEventArgs e)
        {
            EnableNextButton(false);
        }

        private void radioCopyOrdinanceData_Checked(object sender, RoutedEventArgs e)
        {
            EnableNextButton(true);
        }

        /// <summary>
        /// Acts only in update-only mode, which it recognises by Prev not being visible, since
        /// UpdateOrdinancesOnly hides it. In the normal wizard, Next is left to the command's
        /// CanExecute. It does nothing if the page is not hosted directly in a NavigationWindow or
        /// if Prev is missing.
        /// </summary>
        private void EnableNextButton(bool isEnabled)
        {
            var parent = Parent as NavigationWindow;
            if (parent == null)
                return;

            var btnPrev = parent.Template.FindName("btnPrev", parent) as Button;
            if (btnPrev == null || btnPrev.Visibility == Visibility.Visible)
                return;

            var btnNext = parent.Template.FindName("btnNext", parent) as Button;
            if (btnNext != null)
            {
                btnNext.IsEnabled = isEnabled;
            }
        }
    }
}
