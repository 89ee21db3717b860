/*
 * A search-results page that runs the criteria search by itself the first time it loads, and keeps
 * its result columns from being dragged narrower than 30.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FTM.UI.FamilySearch
{
    /// <summary>
    /// Match person window page
    /// </summary>
    public partial class MatchPersonView
    {
        /// <summary>
        /// Cleared on the first unload, so a later load of this same instance does not search
        /// again.
        /// </summary>
        private bool _autoSearch = true;

        public MatchPersonView()
        {
            InitializeComponent();

            // handledEventsToo is true because the column-header thumbs mark DragDelta handled,
            // and a plain handler would never run.
            listBox1.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
            listBox2.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
            listBox3.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (_autoSearch)
            {
                var command = Commands.FindPersonByCriteria;
                // Passing this page as the target lets the command route up to the window's
                // command bindings, where CanExecute can refuse it.
                if (command.CanExecute(null, this))
                {
                    command.Execute(null, this);
                }
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            _autoSearch = false;
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = e.OriginalSource as Thumb;
            if (thumb == null)
            {
                return;
            }

            var header = thumb.TemplatedParent as GridViewColumnHeader;
            // Checked after each drag step: a column dragged to, say, 22 wide is reset to 30.
            if (header != null && header.Column.ActualWidth < 30)
            {
                header.Column.Width = 30;
            }
        }
    }
}
