/*
 * Resizes the columns of an attached ListView's GridView so they share its width equally. On each
 * SizeChanged it takes the list's ActualWidth and subtracts the width of a visible vertical scroll
 * bar plus a fixed margin. It then gives every column the quotient. Views other than a GridView
 * are left untouched.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using LinqToVisualTree;

namespace FTM.UI.Behaviors
{
    public class ColumnWidthBehavior : Behavior<ListView>
    {
        private const double FUDGE_FACTOR = 8;

        protected override void OnAttached()
        {
            AssociatedObject.SizeChanged += ListView_SizeChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= ListView_SizeChanged;
        }

        private void ListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (AssociatedObject.View is GridView gridView)
            {
                var colCount = gridView.Columns.Count;
                var adjWidth = AssociatedObject.ActualWidth;

                if (AssociatedObject.Descendants().FirstOrDefault(d => d is ScrollBar && ((ScrollBar)d).Orientation == Orientation.Vertical) is ScrollBar vertSB && vertSB.Visibility == Visibility.Visible)
                {
                    adjWidth -= vertSB.Width + FUDGE_FACTOR;
                }

                // For example, 600 wide with a 17-wide scroll bar and 3 columns gives (600 - 25) /
                // 3 ≈ 191.7 each; with no columns the loop below does nothing.
                double width = adjWidth / colCount;

                foreach (var c in gridView.Columns)
                {
                    c.Width = width;
                }
            }
        }
    }
}
