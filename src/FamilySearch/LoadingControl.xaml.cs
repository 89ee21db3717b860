/*
 * A loading indicator that, once it is no longer visible, asks WPF to re-query every command's
 * CanExecute, so buttons held off by loading update at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FTM.UI.FamilySearch
{
    /// <summary>
    /// Interaction logic for LoadingControl.xaml
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        public LoadingControl()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This checks the control's own Visibility, not IsVisible, so hiding a parent alone
            // leaves Visibility as Visible and triggers no re-query.
            if (Visibility != Visibility.Visible)
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }

    }
    }
