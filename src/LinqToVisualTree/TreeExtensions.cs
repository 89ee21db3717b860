/*
 * LINQ-style queries over the WPF visual tree, walked through VisualTreeAdapter.
 */
using System.Collections.Generic;
using System.Windows;

namespace LinqToVisualTree
{
    public static class TreeExtensions
    {
        /// <summary>
        /// Every element below the item, depth first: each child followed by its own descendants.
        /// </summary>
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject item)
        {
            foreach (var child in new VisualTreeAdapter(item).Children())
            {
                yield return child;

                foreach (var descendant in child.Descendants())
                {
                    yield return descendant;
                }
            }
        }
    }
}
