/*
 * Gives markup objects that are not visual elements a way to reach a data context. The Freezable
 * takes its inheritance context from the element that holds it, and an empty binding on its
 * DataContext follows that context. Coercion can then swap a collection for the current item of
 * its default view.
 */
using System.Windows;
using System.Windows.Data;

namespace FTM.UI
{
    public class DataContextSpy : Freezable
    {
        /// <summary>
        /// This is a plain CLR property, so changing it does not coerce DataContext again. It only
        /// affects the next coercion.
        /// </summary>
        public bool IsSynchronizedWithCurrentItem { get; set; }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }

            set { SetValue(DataContextProperty, value); }
        }

        public static readonly DependencyProperty DataContextProperty =
            FrameworkElement.DataContextProperty.AddOwner(
                typeof(DataContextSpy), new PropertyMetadata(null, null, OnCoerceDataContext));

        public DataContextSpy()
        {
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
            IsSynchronizedWithCurrentItem = true;
        }

        /// <summary>
        /// When synchronized, any value that has a default collection view is replaced by that
        /// view's current item. All other values pass through unchanged, including the case where
        /// no view is returned.
        /// </summary>
        private static object OnCoerceDataContext(DependencyObject depObj, object value)
        {
            var element = depObj as DataContextSpy;
            if (element == null) return value;

            if (element.IsSynchronizedWithCurrentItem)
            {
                var collectionView = CollectionViewSource.GetDefaultView(value);
                if (collectionView != null)
                    return collectionView.CurrentItem;
            }

            return value;
        }

        /// <summary>
        /// Freezable cloning needs a fresh instance of the same type. The constructor sets up the
        /// binding and the flag again on the copy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}
