using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using PersonContainer = Ancestry.PersonModel.Container;

namespace FTM.UI.FamilySearch.AddRelative
{
  /// <summary>
  /// Allows for Custom sorting in a DataGrid (allowing Match Comparison).
  /// </summary>
  internal class CustomSortBehavior
  {
    /// <summary>
    /// Registers CustomSorter as a DependencyProperty.
    /// </summary>
    internal static readonly DependencyProperty CustomSorterProperty =
        DependencyProperty.RegisterAttached("CustomSorter", typeof(ICustomSorter), typeof(DataGridColumn));

    /// <summary>
    /// Registers AllowCustomSort as a DependencyProperty.
    /// </summary>
    internal static readonly DependencyProperty AllowCustomSortProperty =
        DependencyProperty.RegisterAttached("AllowCustomSort", typeof(bool), typeof(DataGrid), new UIPropertyMetadata(false, OnAllowCustomSortChanged));

    /// <summary>
    /// Getter for CustomSorter.
    /// </summary>
    /// <param name="gridColumn">The DataGridColumn.</param>
    /// <returns>Value for CustomSorter (an attachable dependency property).</returns>
    internal static ICustomSorter GetCustomSorter(DataGridColumn gridColumn)
    {
      return (ICustomSorter)gridColumn.GetValue(CustomSorterProperty);
    }

    /// <summary>
    /// Setter for CustomSorter.
    /// </summary>
    /// <param name="gridColumn">The DataGridColumn.</param>
    /// <param name="value">The CustomSorter behavior.</param>
    internal static void SetCustomSorter(DataGridColumn gridColumn, ICustomSorter value)
    {
      gridColumn.SetValue(CustomSorterProperty, value);
    }

    /// <summary>
    /// Getter for AllowCustomSort.
    /// </summary>
    /// <param name="grid">The DataGrid.</param>
    /// <returns>Value for AllowCustomSort (an attachable dependency property).</returns>
    internal static bool GetAllowCustomSort(DataGrid grid)
    {
      return (bool)grid.GetValue(AllowCustomSortProperty);
    }

    /// <summary>
    /// Setter for AllowCustomSort.
    /// </summary>
    /// <param name="grid">The DataGrid.</param>
    /// <param name="value">The AllowCustomSort behavior.</param>
    internal static void SetAllowCustomSort(DataGrid grid, bool value)
    {
      grid.SetValue(AllowCustomSortProperty, value);
    }

    /// <summary>
    /// Adds and removes the 'CustomSort' callback on a DataGrid.
    /// </summary>
    /// <param name="grid">The DataGrid.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnAllowCustomSortChanged(DependencyObject grid, DependencyPropertyChangedEventArgs e)
    {
      var dataGrid = grid as DataGrid;
      if (dataGrid == null)
      {
        return;
      }

      if (!((bool)e.OldValue) && ((bool)e.NewValue))
      {
        dataGrid.Sorting += HandleCustomSorting;
      }
      else
      {
        dataGrid.Sorting -= HandleCustomSorting;
      }
    }

    /// <summary>
    /// Callback for sorting a DataGridColumn.
    /// </summary>
    /// <param name="sender">The DataGrid whose sorted column requires execution of the CustomSorter.</param>
    /// <param name="e">The DataGridSortingEventArgs that create the .NET event.</param>
    private static void HandleCustomSorting(object sender, DataGridSortingEventArgs e)
    {
      var source = sender as DataGrid;
      if (source == null || source.Items.Count <= 0 || !GetAllowCustomSort(source))
      {
        return;
      }

      var container = source.DataContext as PersonContainer;
      if (container == null)
      {
        return;
      }

      var customSort = GetCustomSorter(e.Column);
      if (customSort == null)
      {
        return;
      }

      var lcv = source.ItemsSource as ListCollectionView;
      if (lcv == null)
      {
        // ReSharper disable RedundantNameQualifier
        throw new System.InvalidCastException();

        // ReSharper restore RedundantNameQualifier
      }

      e.Handled = true;
      e.Column.SortDirection = customSort.SortDirection = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;

      // ReSharper disable once RedundantAssignment
      ListSortColumn sortColumn;
      customSort.SortColumn = Enum.TryParse(e.Column.Header.ToString(), out sortColumn) ? sortColumn : ListSortColumn.Unknown;
      customSort.DataContextContainer = container;
      lcv.CustomSort = customSort;
    }
  }
}
