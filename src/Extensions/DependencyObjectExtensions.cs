/*
 * Finds the nearest ancestor of a given type in the visual tree.
 */
using System.Windows;
using System.Windows.Media;

namespace FTM.UI.Extensions
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Walks up the visual parents of the element until one is a T.
        /// </summary>
        /// <returns>The nearest parent that is a T, or null when there is none.</returns>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
