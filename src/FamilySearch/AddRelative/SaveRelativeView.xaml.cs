using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Ancestry.PersonModel;

using FTM.UI.Converters;
using FTM.UI.Models;

using PersonContainer = Ancestry.PersonModel.Container;
using Person = Ancestry.PersonModel.Person;

namespace FTM.UI.FamilySearch.AddRelative
{
  /// <summary>
  /// Interaction logic for SaveRelativeView.xaml
  /// </summary>
  public partial class SaveRelativeView : Page
  {
    /// <summary>
    /// The context of the add relative flow.
    /// </summary>
    private AddRelativeViewModel _vm;

    /// <summary>
    /// The context of the base person.
    /// </summary>
    private Person _basePerson;

    /// <summary>
    /// Convert person data to XAML.
    /// </summary>
    private readonly PMPersonConverter _personConverter = new PMPersonConverter();

    /// <summary>
    /// Converts local data to XAML (formatted as home culture).
    /// </summary>
    private readonly CultureInfo _culture = CultureInfo.CurrentUICulture;

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveRelativeView"/> class.
    /// </summary>
    public SaveRelativeView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Adds any family relation with a potential conflict as a radio button for the user to select on each to link in the container.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      Parents.Visibility = Visibility.Collapsed;
      Spouses.Visibility = Visibility.Collapsed;
      Children.Visibility = Visibility.Collapsed;

      _vm = DataContext as AddRelativeViewModel;
      if (_vm == null)
      {
        return;
      }

      _basePerson = ((Models.Container)_vm.Destination).Root;

      AddParents();
      AddSpouses();
      AddChildren();
    }

    /// <summary>
    /// Adds parent control for linking in a family.
    /// </summary>
    private void AddParents()
    {
      var personToLink = new List<Person>();

      // Loop - 'optParent_Checked'
      if (_vm.SaveRelativeParents != null)
      {
        Parents.Visibility = Visibility.Visible;

        personToLink.Add(_basePerson);
        switch (_vm.SaveRelativeParents.Count)
        {
          case 1:
            {
              Parents.Children.Add(new TextBlock { Text = string.Format(FTM.UI.Properties.Resources.ParentFormat, _personConverter.Convert(_basePerson, typeof(string), null, _culture), _personConverter.Convert(_vm.SaveRelativeParents[0], typeof(string), null, _culture)) });
              personToLink.Add(_vm.SaveRelativeParents[0]);
            }
            break;
          default:
            {
              foreach (var rp in _vm.SaveRelativeParents)
              {
                var radioButton = new RadioButton
                {
                  Content = string.Format(FTM.UI.Properties.Resources.ParentFormat, _personConverter.Convert(_basePerson, typeof(string), null, _culture), _personConverter.Convert(rp, typeof(string), null, _culture)),
                  Tag = rp
                };

                if (rp.Confidence != null)
                {
                  radioButton.IsChecked = true;
                  personToLink.Add(rp);
                }

                radioButton.Checked += optParent_Checked;

                Parents.Children.Add(radioButton);
              }
            }
            break;
        }
      }
      else if (_vm.SelectedRelative.Type == FamilyRelationType.Father)
      {
        Parents.Visibility = Visibility.Visible;
        Parents.Children.Add(new TextBlock { Text = _personConverter.Convert(_basePerson, typeof(string), null, _culture).ToString() });

        personToLink.Add(_basePerson);
      }

      if (personToLink.Any())
      {
        _vm.SaveRelativeParentsToLink = personToLink;
      }
    }

    /// <summary>
    /// Adds spouse control for linking in a family.
    /// </summary>
    private void AddSpouses()
    {
      var personToLink = new List<Person>();
      if (_vm.SelectedRelative.Type == FamilyRelationType.Spouse || _vm.SelectedRelative.Type == FamilyRelationType.Partner)
      {
        Spouses.Visibility = Visibility.Visible;
        Spouses.Children.Add(new TextBlock { Text = _personConverter.Convert(_basePerson, typeof(string), null, _culture).ToString() });

        personToLink.Add(_basePerson);
      }

      // Loop - 'optSpouses_CheckedChanged'
      if (_vm.SaveRelativeSpouses != null)
      {
        Spouses.Visibility = Visibility.Visible;
        foreach (var sp in _vm.SaveRelativeSpouses)
        {
          var checkBox = new CheckBox
          {
            Content = _personConverter.Convert(sp, typeof(string), null, _culture).ToString(),
            Tag = sp,
            IsChecked = true
          };
          checkBox.Unchecked += optSpouses_CheckedChanged;
          checkBox.Checked += optSpouses_CheckedChanged;

          Spouses.Children.Add(checkBox);

          personToLink.Add(sp);
        }
      }

      if (personToLink.Any())
      {
        _vm.SaveRelativeSpousesToLink = personToLink;
      }
    }

    /// <summary>
    /// Adds child control for linking in a family.
    /// </summary>
    private void AddChildren()
    {
      var personToLink = new List<Person>();

      if (_vm.SelectedRelative.Type == FamilyRelationType.Child || _vm.SelectedRelative.Type == FamilyRelationType.Stepchild)
      {
        Children.Visibility = Visibility.Visible;
        Children.Children.Add(new TextBlock { Text = _personConverter.Convert(_basePerson, typeof(string), null, _culture).ToString() });

        personToLink.Add(_basePerson);
      }

      // Loop - 'optChildren_CheckedChanged'
      if (_vm.SaveRelativeChildren != null)
      {
        Children.Visibility = Visibility.Visible;
        foreach (var ch in _vm.SaveRelativeChildren)
        {
          var checkBox = new CheckBox
          {
            Content = _personConverter.Convert(ch, typeof(string), null, _culture).ToString(),
            Tag = ch,
            IsChecked = true
          };
          checkBox.Unchecked += optChildren_CheckedChanged;
          checkBox.Checked += optChildren_CheckedChanged;

          Children.Children.Add(checkBox);

          personToLink.Add(ch);
        }
      }

      if (personToLink.Any())
      {
        _vm.SaveRelativeChildrenToLink = personToLink;
      }
    }

    /// <summary>
    /// Handles the Checked event of the opt control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void optParent_Checked(object sender, RoutedEventArgs e)
    {
      var personToLink = new List<Person> { _basePerson };
      var radioButton = sender as RadioButton;
      if (radioButton != null)
      {
        var parent = radioButton.Tag as Person;
        personToLink.Add(parent);
      }

      _vm.SaveRelativeParentsToLink = personToLink;
    }

    /// <summary>
    /// Handles the CheckedChanged event of the optSpouses control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void optSpouses_CheckedChanged(object sender, RoutedEventArgs e)
    {
      var list = new List<Person>();
      if (_vm.SelectedRelative.Type == FamilyRelationType.Spouse || _vm.SelectedRelative.Type == FamilyRelationType.Partner)
      {
        list.Add(_basePerson);
      }

      list.AddRange(from control in Spouses.Children.OfType<CheckBox>() where control.IsChecked == true select control.Tag as Person);

      _vm.SaveRelativeSpousesToLink = list.Any() ? list : null;
    }

    /// <summary>
    /// Handles the CheckedChanged event of the optChildren control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void optChildren_CheckedChanged(object sender, RoutedEventArgs e)
    {
      var list = new List<Person>();
      if (_vm.SelectedRelative.Type == FamilyRelationType.Child || _vm.SelectedRelative.Type == FamilyRelationType.Stepchild)
      {
        list.Add(_basePerson);
      }

      list.AddRange(from control in Children.Children.OfType<CheckBox>() where control.IsChecked == true select control.Tag as Person);

      _vm.SaveRelativeChildrenToLink = list.Any() ? list : null;
    }
  }
}
