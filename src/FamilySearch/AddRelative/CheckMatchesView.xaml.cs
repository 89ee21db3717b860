using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Ancestry.PersonModel;
using FTM.Data.PersonModel;
using FTM.UI.Models;
using RecordLinkage;

using PersonContainer = Ancestry.PersonModel.Container;
using Person = Ancestry.PersonModel.Person;

namespace FTM.UI.FamilySearch.AddRelative
{
  /// <summary>
  /// Interaction logic for CheckMatchesView.xaml
  /// </summary>
  public partial class CheckMatchesView
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CheckMatchesView"/> class.
    /// </summary>
    public CheckMatchesView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Filters family relationships that aren't type InvestigateMatch or whose match FSIDs already are in some kind of family relationship to the destination.
    /// </summary>
    /// <param name="sender">The CollectionViewSource.</param>
    /// <param name="e">The FilterEventArgs that create the .NET event.</param>
    private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
    {
      var relation = e.Item as FamilyRelation;
      var addRelativeViewModel = DataContext as AddRelativeViewModel;

      e.Accepted = false;
      if (relation == null || addRelativeViewModel == null || addRelativeViewModel.Destination == null || addRelativeViewModel.SelectedRelative == null || addRelativeViewModel.ExistingFamilySearchIDs == null)
      {
        // These conditions happen if the selected relative doesn't have a match or no matches exist in the Destination container. We can't filter anything!
        return;
      }

      if (relation.Type != addRelativeViewModel.SelectedRelative.Type)
      {
        return;
      }

      var match = addRelativeViewModel.Destination.GetPerson(relation.TargetGid);
      if (match == null)
      {
        return;
      }

      // ReSharper disable PossibleNullReferenceException
      var familySearchId = match.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearch);

      // ReSharper restore PossibleNullReferenceException
      if (familySearchId != null && addRelativeViewModel.ExistingFamilySearchIDs.Contains(familySearchId.Value))
      {
        return;
      }

      e.Accepted = true;
    }

    /// <summary>
    /// Applies the custom sorter to the list of matches.
    /// </summary>
    /// <param name="sender">The page.</param>
    /// <param name="e">Not used.</param>
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      var listCollectionView = ListViewMatches.ItemsSource as ListCollectionView;
      if (listCollectionView == null)
      {
        return;
      }

      listCollectionView.CustomSort = new CustomSorter(DataContext as AddRelativeViewModel);
    }

    /// <summary>
    /// Helper class to rank all the family relationships based on how 'good' of a match they are.
    /// </summary>
    private class CustomSorter : IComparer
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="CustomSorter"/> class.
      /// </summary>
      /// <param name="vm">The add relative context (to base comparisons on).</param>
      internal CustomSorter(AddRelativeViewModel vm)
      {
        if (vm == null || vm.Relatives == null || vm.SelectedRelative == null || vm.SelectedRelative.TargetGid == null)
        {
          return;
        }

        _personToMatch = vm.Relatives.GetPerson(vm.SelectedRelative.TargetGid);
        if (_personToMatch == null)
        {
          return;
        }

        _nameToMatch = _personToMatch.Names.FirstOrDefault();
        if (_nameToMatch == null)
        {
          return;
        }

        _matchesContainer = vm.Destination;

        // Compare on name similarity against the source person's name.
        _compareService = new EntityCompareService();
        _compareService.Register<Name>(new PMNameMatchAlgorithm(), null);
        _compareService.Register<string>(new JaroWinklerProximityMatchAlgorithm(), null);
      }

      /// <summary>
      /// Sorts FamilyRelations based on name proximity against the source person.
      /// </summary>
      /// <param name="x">FamilyRelation to compare.</param>
      /// <param name="y">FamilyRelation to compare.</param>
      /// <returns>1 if the name proximity of Y to the source person is greater than that of X, -1 if it is less, 0 if they are equal or either cannot be compared.</returns>
      public int Compare(object x, object y)
      {
        var xRelation = x as FamilyRelation;
        var yRelation = y as FamilyRelation;

        if (_matchesContainer == null || _personToMatch == null || xRelation == null || yRelation == null || xRelation.TargetGid == null || yRelation.TargetGid == null)
        {
          return 0;
        }

        var xPerson = _matchesContainer.GetPerson(xRelation.TargetGid);
        var yPerson = _matchesContainer.GetPerson(yRelation.TargetGid);

        if (xPerson == null || yPerson == null)
        {
          return 0;
        }

        var xName = xPerson.Names.FirstOrDefault();

        // ReSharper disable PossibleNullReferenceException
        var xProximity = _compareService.Compare(xName, _nameToMatch, xPerson, _personToMatch, null);

        // ReSharper restore PossibleNullReferenceException
        var yName = yPerson.Names.FirstOrDefault();
        var yProximity = _compareService.Compare(yName, _nameToMatch, yPerson, _personToMatch, null);
        return yProximity.CompareTo(xProximity);
      }

      /// <summary>
      /// The container that matches are part of.
      /// </summary>
      private readonly PersonContainer _matchesContainer;

      /// <summary>
      /// The source person the matches are investigated against. Source person is the selected relative, not the base person.
      /// </summary>
      private readonly Person _personToMatch;

      /// <summary>
      /// The first listed name of the source person.
      /// </summary>
      private readonly Name _nameToMatch;

      /// <summary>
      /// The match comparison logic for PersonModel.
      /// </summary>
      private readonly IEntityCompareService _compareService;
    }
  }
}
