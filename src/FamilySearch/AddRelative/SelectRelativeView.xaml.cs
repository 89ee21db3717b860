using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Ancestry.PersonModel;

using FTM.UI.Models;

using PersonContainer = Ancestry.PersonModel.Container;

namespace FTM.UI.FamilySearch.AddRelative
{
  /// <summary>
  /// Interaction logic for SelectRelativeView.xaml
  /// </summary>
  public partial class SelectRelativeView : Page
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SelectRelativeView"/> class.
    /// </summary>
    public SelectRelativeView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Occurs when the user presses a key; keeps the viewer from jumping to the top or bottom after the last item in the DataGrid.
    /// </summary>
    /// <param name="sender">The data grid.</param>
    /// <param name="e">The key of interest.</param>
    private void DataGridRelatives_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key.Equals(Key.Up))
      {
        DataGridRelatives.Items.MoveCurrentToPrevious();

        if (DataGridRelatives.Items.IsCurrentBeforeFirst)
        {
          DataGridRelatives.Items.MoveCurrentToLast();
        }

        DataGridRelatives.ScrollIntoView(DataGridRelatives.SelectedItem);
        e.Handled = true;
      }

      if (e.Key.Equals(Key.Down))
      {
        DataGridRelatives.Items.MoveCurrentToNext();

        if (DataGridRelatives.Items.IsCurrentAfterLast)
        {
          DataGridRelatives.Items.MoveCurrentToFirst();
        }

        DataGridRelatives.ScrollIntoView(DataGridRelatives.SelectedItem);
        e.Handled = true;
      }

      if (e.Key.Equals(Key.Return))
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Filters family relationships that have no related family search identifiers or whose FSIDs already are in a family relationship to the destination.
    /// </summary>
    /// <param name="sender">The collection in which to filter.</param>
    /// <param name="e">The FilterEventArgs that create the .NET event.</param>
    private void ConnectedFilter(object sender, FilterEventArgs e)
    {
      var relation = e.Item as FamilyRelation;
      var addRelativeViewModel = DataContext as AddRelativeViewModel;

      e.Accepted = false;
      if (relation == null || addRelativeViewModel == null || addRelativeViewModel.Relatives == null || addRelativeViewModel.ExistingFamilySearchIDs == null)
      {
        // These conditions happen if the base person has no relatives.
        // This just means we can't filter anything!
        return;
      }

      var person = addRelativeViewModel.Relatives.GetPerson(relation.TargetGid);
      if (person == null)
      {
        return;
      }

      // ReSharper disable PossibleNullReferenceException
      var familySearchId = person.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearch);

      // ReSharper restore PossibleNullReferenceException
      if (familySearchId == null)
      {
        return;
      }

      if (addRelativeViewModel.ExistingFamilySearchIDs.Contains(familySearchId.Value))
      {
        return;
      }

      // Otherwise, we're good to go.
      e.Accepted = true;
    }

    /// <summary>
    /// Sorts the DataGrid's by the column and highlights the person currently selected for add relative linking.
    /// </summary>
    /// <param name="sender">The SelectRelativeView (page).</param>
    /// <param name="e">Not used.</param>
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      if (DataGridRelatives.ItemsSource == null)
      {
        return;
      }

      var collectionView = CollectionViewSource.GetDefaultView(DataGridRelatives.ItemsSource);

      // Strip whatever sorting that was there before...
      collectionView.SortDescriptions.Clear();

      // ... and force it to our choosing.
      collectionView.SortDescriptions.Add(new SortDescription("TypeString", ListSortDirection.Ascending));
      collectionView.Refresh();

      // Select the selected relative
      var vm = DataContext as AddRelativeViewModel;
      if (vm == null)
      {
        return;
      }

      DataGridRelatives.SelectedItem = vm.SelectedRelative;
      DataGridRelatives.ScrollIntoView(DataGridRelatives.SelectedItem);
    }
  }
}
