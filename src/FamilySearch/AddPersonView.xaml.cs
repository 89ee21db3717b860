/*
 * Code-behind for a view whose DataContext is expected to be a ConnectPersonViewModel. Its two
 * filter handlers split family relations into two lists by whether the related person, looked up
 * in the view model's Destination container, carries an identifier of type Persistent.
 */
using System.Windows.Controls;
using Ancestry.PersonModel;
using FTM.UI.Converters;
using System.Linq;
using System.Windows.Data;

namespace FTM.UI.FamilySearch
{
	public partial class AddPersonView
	{
		public AddPersonView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Accepts a relation only when its target person has a Persistent identifier. When the
		/// item is not a FamilyRelation, there is no view model or Destination, or the person is
		/// not found, Accepted is left unchanged.
		/// </summary>
		private void ConnectedFilter(object sender, FilterEventArgs e)
		{
			var relationship = e.Item as FamilyRelation;
			var connectPersonViewModel = DataContext as ConnectPersonViewModel;
			if (relationship != null && connectPersonViewModel != null && connectPersonViewModel.Destination != null)
			{
				var person = connectPersonViewModel.Destination.GetPerson(relationship.TargetGid);
				if (person != null)
				{
					e.Accepted = person.Identifiers.Any(id => id.Type == IdentifierType.Persistent);
				}
			}
		}

		/// <summary>
		/// Applies the inverse test with the same fallbacks, so an item that cannot be resolved
		/// gets the same Accepted value from both filters.
		/// </summary>
		private void NotConnectedFilter(object sender, FilterEventArgs e)
		{
			var relationship = e.Item as FamilyRelation;
			var connectPersonViewModel = DataContext as ConnectPersonViewModel;
			if (relationship != null && connectPersonViewModel != null && connectPersonViewModel.Destination != null)
			{
				var person = connectPersonViewModel.Destination.GetPerson(relationship.TargetGid);
				if (person != null)
				{
					e.Accepted = !person.Identifiers.Any(id => id.Type == IdentifierType.Persistent);
				}
			}
		}
	}
}
