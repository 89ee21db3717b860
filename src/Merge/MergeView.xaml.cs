/*
 * Code-behind for the merge window. It loads the XAML layout that holds the Save and Help buttons
 * and supplies their click handlers.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Ancestry.PersonModel;
using FTM.Services;
using FTM.UI.Properties;

namespace FTM.UI.Merge
{
    /// <summary>
    /// Interaction logic for MergeView.xaml
    /// </summary>
    public partial class MergeView : Window
    {
        public MergeView()
        {
            InitializeComponent();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The window has no model of its own: Save accepts the dialog for the host that opened it.
            DialogResult = true;
        }
        private void Help_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
