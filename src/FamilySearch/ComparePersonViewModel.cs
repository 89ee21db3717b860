/*
 * Compares two person containers, PersonFTM and PersonFS, fact by fact for display. Setting
 * PersonFS raises change notices for itself and Facts, so bound views re-read Facts. Facts runs a
 * FactMatcher over names, gender, events and family relations and gathers the matched rows. When
 * nothing matches, reading Facts also sets a warning ErrorMessage, which IDataErrorInfo.Error
 * reports. PersonFTM raises no notice, so it must be set before PersonFS for Facts to refresh with
 * both sides. Two change flags feed the derived ChangesToSave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ancestry.PersonModel;
using Container = Ancestry.PersonModel.Container;
using FTM.Shared.ViewModels;
using FTM.UI.Converters;
using FTM.UI.Extensions;
using FTM.UI.FamilySearch.ComparePerson;
using FTM.UI.Properties;

namespace FTM.UI.FamilySearch
{
	public class ComparePersonViewModel : ViewModelBase, IDataErrorInfo
	{
		private Container _personFS;
		private string _errorMessage;
		private bool _isLoading;
		private bool _changesForFTM;
		private bool _changesForFS;

		public Container PersonFTM { get; set; }
		public Container PersonFS
		{
			get { return _personFS; }
			set
			{
				if (_personFS == value)
				{
					return;
				}

				_personFS = value;
				RaisePropertyChanged("PersonFS");
				RaisePropertyChanged("Facts");
			}
		}

		/// <summary>
		/// Rebuilt on every read. Names, events and family relations must reach a score of 0.75,
		/// while gender needs 1.0, which means an exact match. Each row is copied into a new tuple
		/// with the same three items.
		/// </summary>
		public IEnumerable<Tuple<string, object, object>> Facts
		{
			get
			{
				// Returns null without setting any error while either side is unset.
				if ((PersonFTM == null) || (PersonFS == null))
				{
					return null;
				}

				var results = new List<Tuple<string, object, object>>();
				var matcher = new FactMatcher(PersonFTM, PersonFS);
				IEnumerable<Tuple<string, object, object>> facts = matcher.FindBestMatches<Name>(0.75f);
				if (facts != null)
				{
					results.AddRange(facts.Select(nameInfo => new Tuple<string, object, object>(nameInfo.Item1, nameInfo.Item2, nameInfo.Item3)));
				}

				facts = matcher.FindBestMatches<Gender>(1.0f);
				if (facts != null)
				{
					results.AddRange(facts.Select(genderInfo => new Tuple<string, object, object>(genderInfo.Item1, genderInfo.Item2, genderInfo.Item3)));
				}

				facts = matcher.FindBestMatches<Event>(0.75f);
				if (facts != null)
				{
					results.AddRange(facts.Select(eventInfo => new Tuple<string, object, object>(eventInfo.Item1, eventInfo.Item2, eventInfo.Item3)));
				}

				facts = matcher.FindBestMatches<FamilyRelation>(0.75f);
				if (facts != null)
				{
					results.AddRange(facts.Select(spouseInfo => new Tuple<string, object, object>(spouseInfo.Item1, spouseInfo.Item2, spouseInfo.Item3)));
				}

				if (results.Any())
				{
					return results;
				}

				// Only reached when all four matchers produced no rows. The message names the
				// PersonFTM root through the person converter. ErrorLevel raises no change notice,
				// so bindings see it only when they next re-read it.
				ErrorMessage = string.Format(Resources.ComparePersonFactErrorMessage, new PMPersonConverter().Convert(PersonFTM.Root, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture));
				ErrorLevel = ErrorType.Warning;

				return null;
			}
		}

		public string ErrorMessage
		{
			get { return _errorMessage; }
			set
			{
				if (_errorMessage == value)
				{
					return;
				}

				_errorMessage = value;
				RaisePropertyChanged("ErrorMessage");
			}
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				if (_isLoading == value)
				{
					return;
				}

				_isLoading = value;
				RaisePropertyChanged("IsLoading");
			}
		}

		/// <summary>
		/// ChangesForFTM refers to if changes have been made to FTM Person.
		/// </summary>
		public bool ChangesForFTM
		{
			get { return _changesForFTM; }
			set
			{
				if (_changesForFTM == value)
				{
					return;
				}

				_changesForFTM = value;
				RaisePropertyChanged("ChangesForFTM");
				RaisePropertyChanged("ChangesToSave");
			}
		}

		/// <summary>
		/// ChangesForFS refers to if changes have been made to FS Person.
		/// </summary>
		public bool ChangesForFS
		{
			get { return _changesForFS; }
			set
			{
				if (_changesForFS == value)
				{
					return;
				}

				_changesForFS = value;
				RaisePropertyChanged("ChangesForFS");
				RaisePropertyChanged("ChangesToSave");
			}
		}

		/// <summary>
		/// Has no backing field of its own. Both flag setters raise its change notice, so it
		/// updates whenever either flag changes.
		/// </summary>
		public bool ChangesToSave
		{
			get { return _changesForFS || _changesForFTM; }
		}

		public enum ErrorType
		{
			None = 0,
			Information,
			Warning,
			Error,
		}

		public ErrorType ErrorLevel { get; set; }

		#region IDataErrorInfo members

		string IDataErrorInfo.Error
		{
			get { return ErrorMessage; }
		}

		/// <summary>
		/// No per-property validation is done, so every column reports no error.
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get { return null; }
		}

		#endregion
	}
}
