/*
 * Lets LINQ-style tree queries walk the WPF visual tree by wrapping one DependencyObject and
 * asking VisualTreeHelper for its children and parent on every call, so nothing is cached.
 */
namespace LinqToVisualTree
{
    public class VisualTreeAdapter : ILinqTree<System.Windows.DependencyObject>
    {
        private System.Windows.DependencyObject _item;

        public VisualTreeAdapter(System.Windows.DependencyObject item)
        {
            _item = item;
        }

        public System.Collections.Generic.IEnumerable<System.Windows.DependencyObject> Children()
        {
            // The child count is read once. The children are then yielded lazily, one per step of
            // the enumeration.
            for (int i = 0, n = System.Windows.Media.VisualTreeHelper.GetChildrenCount(_item); i < n; i++)
            {
                yield return System.Windows.Media.VisualTreeHelper.GetChild(_item, i);
            }
        }

        public System.Windows.DependencyObject Parent
        {
            get { return System.Windows.Media.VisualTreeHelper.GetParent(_item); }
        }
    }
}
