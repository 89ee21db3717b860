using System.Collections.Generic;
using Ancestry.PersonModel;
using FTM.Shared.ViewModels;

namespace FTM.UI.FamilySearch.AddRelative
{
	/// <summary>
	/// The context of the add relative pages: the matches found on FamilySearch, the base person's
	/// relatives and the persons chosen to link the new relative with.
	/// </summary>
	public class AddRelativeViewModel : ViewModelBase
	{
		private FamilyRelation _selectedRelative;

		/// <summary>
		/// The matches for the selected relative; its root is the base person.
		/// </summary>
		public Container Destination { get; set; }

		/// <summary>
		/// The base person and the relatives that may be added.
		/// </summary>
		public Container Relatives { get; set; }

		public IEnumerable<string> ExistingFamilySearchIDs { get; set; }

		public FamilyRelation SelectedRelative
		{
			get { return _selectedRelative; }
			set
			{
				if (_selectedRelative != value)
				{
					_selectedRelative = value;
					RaisePropertyChanged("SelectedRelative");
				}
			}
		}

		public List<Person> SaveRelativeParents { get; set; }

		public List<Person> SaveRelativeSpouses { get; set; }

		public List<Person> SaveRelativeChildren { get; set; }

		public List<Person> SaveRelativeParentsToLink { get; set; }

		public List<Person> SaveRelativeSpousesToLink { get; set; }

		public List<Person> SaveRelativeChildrenToLink { get; set; }
	}
}
