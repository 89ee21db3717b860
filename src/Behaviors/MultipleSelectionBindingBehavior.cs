/*
 * Keeps a bindable IList and a ListBox's selection in step in both directions. ListBox
 * SelectionChanged adds and removes items in SelectedItems, creating the bound source list by
 * reflection when none exists. Edits to an observable SelectedItems, or assigning a new list, are
 * pushed back into the ListBox. Two reentrancy counters stop the echo: each side raises its
 * counter while writing, and the other side's handler returns early while that counter is above
 * zero. A mouse down on the ListBox clears the bound list; if the list is observable, the ListBox
 * selection is then cleared too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace FTM.UI.Behaviors
{
    public class MultipleSelectionBindingBehavior : Behavior<ListBox>
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(MultipleSelectionBindingBehavior),
                                        new PropertyMetadata(OnSelectedItemsPropertyChanged));
        /// <summary>
        /// UponReceipt leaves items in the order they were added; Relative reorders SelectedItems
        /// to match the ListBox's item order after each selection change.
        /// </summary>
        public enum OrderingTypes
        {
            UponReceipt,
            Relative
        }

        /// <summary>
        /// Above zero while Lb_SelectionChanged writes to SelectedItems, so the property and
        /// collection notifications from those writes are not pushed back into the ListBox.
        /// </summary>
        private int _ignoreSelectedItemsPropertyChanged;
        /// <summary>
        /// Above zero while this behavior writes to the ListBox's selection, so the resulting
        /// SelectionChanged events don't rewrite SelectedItems.
        /// </summary>
        private int _ignoreLbSelectionChanged;

        public OrderingTypes SelectedItemsOrder { get; set; }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        private static void OnSelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (MultipleSelectionBindingBehavior)d;

            // On this path the old value is null, because Lb_SelectionChanged creates a list only
            // when SelectedItems was null, so there is no old handler to detach.
            if (behavior._ignoreSelectedItemsPropertyChanged > 0)
            {
                //the selection handler made this list and fills it itself: only listen to it
                if (e.NewValue is INotifyCollectionChanged createdCollection)
                {
                    createdCollection.CollectionChanged += behavior.NotifySelectedItemsChanged_CollectionChanged;
                }
                return;
            }
            var oldCollection = (IList)e.OldValue;
            if (oldCollection != null)
            {
                if (oldCollection is INotifyCollectionChanged notifyCollectionChanged)
                {
                    notifyCollectionChanged.CollectionChanged -= behavior.NotifySelectedItemsChanged_CollectionChanged;
                }
            }

            //pull new selection if not null
            var newCollection = (IList)e.NewValue;
            if (newCollection != null)
            {
                // Raised so the SelectionChanged events fired by the writes below leave the new
                // list untouched.
                behavior._ignoreLbSelectionChanged++;
                try
                {
                    // In Multiple or Extended mode the ListBox selection is replaced by the list's
                    // contents. In Single mode only the first item is selected, and an empty list
                    // leaves the current selection as it is.
                    if (behavior.AssociatedObject.SelectionMode != SelectionMode.Single)
                    {
                        behavior.AssociatedObject.SelectedItems.Clear();
                        foreach (var i in newCollection)
                        {
                            behavior.AssociatedObject.SelectedItems.Add(i);
                        }
                    }
                    else if (newCollection.Count > 0)
                    {
                        behavior.AssociatedObject.SelectedItem = newCollection[0];
                    }
                    if (newCollection is INotifyCollectionChanged notifyCollectionChanged)
                    {
                        notifyCollectionChanged.CollectionChanged += behavior.NotifySelectedItemsChanged_CollectionChanged;
                    }
                }
                finally
                {
                    behavior._ignoreLbSelectionChanged--;
                }
            }
        }

        /// <summary>
        /// Mirrors edits to an observable SelectedItems into the ListBox. In Single mode the
        /// ListBox takes the list's first item, or null when the list is empty. Otherwise Add,
        /// Remove and Reset are replayed, and other actions such as Replace or Move are ignored.
        /// </summary>
        private void NotifySelectedItemsChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Edits made by Lb_SelectionChanged already match the ListBox and must not echo back.
            if (_ignoreSelectedItemsPropertyChanged > 0)
            {
                return;
            }
            _ignoreLbSelectionChanged++;
            try
            {
                if (AssociatedObject.SelectionMode == SelectionMode.Single)
                {
                    AssociatedObject.SelectedItem = ((IEnumerable)sender).Cast<object>().FirstOrDefault();
                }
                else
                {
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            
                            for (var i = 0; i < e.NewItems.Count; i++)
                            {
                                // The target index is clamped to the ListBox's selection count, so
                                // an item added at list index 5 while two items are selected is
                                // inserted at position 2.
                                AssociatedObject.SelectedItems.Insert(Math.Min(e.NewStartingIndex + i, AssociatedObject.SelectedItems.Count), e.NewItems[i]);
                            }
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            foreach (var item in e.OldItems)
                            {
                                AssociatedObject.SelectedItems.Remove(item);
                            }
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            AssociatedObject.SelectedItems.Clear();
                            break;
                    }
                }
            }
            finally
            {
                _ignoreLbSelectionChanged--;
            }
        }

        /// <summary>
        /// When true, null items arriving in a selection change are not added to SelectedItems.
        /// </summary>
        public bool IgnoreNull { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
            AssociatedObject.SelectionChanged += Lb_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
            AssociatedObject.SelectionChanged -= Lb_SelectionChanged;
            //release list for possible memory leak issues sake
            SelectedItems = null;
            base.OnDetaching();
        }

        /// <summary>
        /// If the bound list is observable, clearing it also clears the ListBox selection through
        /// NotifySelectedItemsChanged_CollectionChanged.
        /// </summary>
        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectedItems?.Clear();
        }

        /// <summary>
        /// Applies the ListBox's removed and added items to SelectedItems, first creating a list
        /// when the bound value is null.
        /// </summary>
        private void Lb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ignoreLbSelectionChanged > 0)
            {
                return;
            }
            _ignoreSelectedItemsPropertyChanged++;
            try
            {
                if (SelectedItems == null)
                {
                    //Try to create a selection list if user supplied none
                    var bindingExpression = BindingOperations.GetBindingExpression(this, SelectedItemsProperty);
                    if (bindingExpression != null)
                    {
                        if (bindingExpression.ResolvedSourcePropertyName != null)
                        {
                            if (bindingExpression.ResolvedSource != null)
                            {
                                var prop = bindingExpression.ResolvedSource.GetType()
                                                            .GetProperty(bindingExpression.ResolvedSourcePropertyName);
                                if (prop != null)
                                {
                                    // Creates an instance of the source property's declared type,
                                    // so that type must be concrete and have a public
                                    // parameterless constructor.
                                    var list = Activator.CreateInstance(prop.PropertyType);
                                    prop.SetValue(bindingExpression.ResolvedSource, list);
                                    //the source may not tell the binding of the new list
                                    SetCurrentValue(SelectedItemsProperty, list);
                                }
                            }
                        }
                    }
                    // Still null when there is no binding or its source property can't be
                    // resolved; this change is then not recorded.
                    if (SelectedItems == null)
                    {
                        return;
                    }
                }

                foreach (var i in e.RemovedItems)
                {
                    SelectedItems.Remove(i);
                }
                foreach (var i in e.AddedItems)
                {
                    if (i != null || !IgnoreNull)
                    {
                        SelectedItems.Add(i);
                    }
                }

                //possibly order collection by order received (default not done)
                //or by ListBox order.
                if (SelectedItemsOrder == OrderingTypes.Relative && SelectedItems.Count > 1)
                {
                    // Sorts by index in the ListBox's Items, and OrderBy is stable; for items A,
                    // B, C a list [C, A] becomes [A, C]. The list is rebuilt only when the order
                    // differs, which avoids needless Clear and Add notifications.
                    var ordered = SelectedItems.Cast<object>().OrderBy(i => AssociatedObject.Items.IndexOf(i)).ToArray();
                    var same = SelectedItems.Cast<object>().SequenceEqual(ordered);
                    if (!same)
                    {
                        SelectedItems.Clear();
                        foreach (var i in ordered)
                        {
                            SelectedItems.Add(i);
                        }
                    }
                }
            }
            finally
            {
                _ignoreSelectedItemsPropertyChanged--;
            }
        }
    }
}
