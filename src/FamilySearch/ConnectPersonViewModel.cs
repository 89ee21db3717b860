/*
 * Holds the state for linking a local person (Destination) to a matched person (Source): login and
 * loading state, search results, the create-or-match choice, messages and ordinance copy options.
 * Source falls back to the current item of the default collection view over Matches when it is not
 * set explicitly. Ordinances is computed on each read by pairing ordinance-type events of
 * Destination and Source through fuzzy comparison, in both directions. The AddPersonView filters
 * also read Destination.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Ancestry.PersonModel;
using Container = Ancestry.PersonModel.Container;
using FTM.Data.PersonModel;
using FTM.Shared.ViewModels;
using InlineComparer = FTM.UI.InlineComparer<System.Tuple<Ancestry.PersonModel.Event, Ancestry.PersonModel.Event>>;

namespace FTM.UI.FamilySearch
{
	public class ConnectPersonViewModel : ViewModelBase, IDataErrorInfo
	{
		public enum ErrorType
		{
			None = 0,
			Information,
			Warning,
			Error,
			InsufficientData,
		}

		private bool _createNew;
		private bool _matchExisting;
		private Container _src;
		private bool _isLoggedIn;
		private bool _isLoading;
		private IEnumerable<Tuple<Event, Event>> _ordinances;
		private string _fsId;
		private string _errorMsg;
		private string _addPersonErrorMsg;
		private string _addPersonTitle;
		private bool _copyOrdinanceStatus;
		private bool _copyOrdinanceData;
		private bool _keepExistingOrdinanceData;
		private bool _keepExistingOrdinanceDataAsAlternates;
		/// <summary>
		/// Starts as an empty collection, but the Matches setter can replace it with null.
		/// </summary>
		private ObservableCollection<Container> _matches = new ObservableCollection<Container>();
		private bool _isSearchByCriteria = true;
		private string _buttonContent;

		/// <summary>
		/// A plain property with no change notice. It must be set before Ordinances is read with a
		/// non-null Source, because its Root is dereferenced there.
		/// </summary>
		public Container Destination { get; set; }

		public IEnumerable<string> ExistingFamilySearchIDs { get; set; }

		public Container Source
		{
			// An explicitly set Source wins. Otherwise the user's current selection in Matches is
			// used. Moving that selection raises no Source or Ordinances notice from this class.
			get { return _src ?? (Container)CollectionViewSource.GetDefaultView(_matches).CurrentItem; }
			set
			{
				if (_src != value)
				{
					_src = value;
					RaisePropertyChanged("Source");
					RaisePropertyChanged("Ordinances");
				}
			}
		}

		public ObservableCollection<Container> Matches
		{
			get { return _matches; }
			// Always raises, with no equality check. MatchExisting follows whether the list is
			// non-empty, and CreateNew becomes its opposite only while IsLoggedIn is true, so
			// IsLoggedIn should be set first. For example, three matches while logged in give
			// MatchExisting true and CreateNew false; an empty list gives MatchExisting false and
			// CreateNew true.
			set
			{
				_matches = value;
				MatchExisting = _matches != null && _matches.Count > 0;
				if (IsLoggedIn)
				{
					CreateNew = !MatchExisting;
				}
				RaisePropertyChanged("Matches");
			}
		}

		public bool IsSearchByCriteria
		{
			get { return _isSearchByCriteria; }
			set
			{
				if (_isSearchByCriteria != value)
				{
					_isSearchByCriteria = value;
					RaisePropertyChanged("IsSearchByCriteria");
				}
			}
		}

		public bool IsLoggedIn
		{
			get { return _isLoggedIn; }
			set
			{
				_isLoggedIn = value;
				RaisePropertyChanged("IsLoggedIn");
			}
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				_isLoading = value;
				RaisePropertyChanged("IsLoading");
			}
		}

		/// <summary>
		/// Recomputed on every read, including each read of ExistingOrdinances. Returns null when
		/// there is no Source.
		/// </summary>
		public IEnumerable<Tuple<Event, Event>> Ordinances
		{
			get
			{
				if (Source == null)
				{
					return null;
				}
                
				var fsUtilities = new FamilySearchUtilities();
				// Plain strings are compared by Jaro-Winkler proximity, strings under the "Date"
				// key through an ISO 8601 normalizer, and whole events by PMEventMatchAlgorithm.
				RecordLinkage.IEntityCompareService entityService = new RecordLinkage.EntityCompareService();
				entityService.Register<string>(new RecordLinkage.JaroWinklerProximityMatchAlgorithm(), null);
				entityService.Register<string>(new RecordLinkage.DateStringMatchAlgorithm(new RecordLinkage.Iso8601DateNormalizer()), "Date");
				entityService.Register<Event>(new PMEventMatchAlgorithm(), null);

				var destOrdinances = Destination.Root.Events.GetPreferred();
				var srcOrdinances = Source.Root.Events.GetPreferred();

				IList<Tuple<Event, Event>> assignedOrdinances = new List<Tuple<Event, Event>>();
				IList<Tuple<Event, Event>> newOrdinances = new List<Tuple<Event, Event>>();

				// For each destination event whose type is a key of LDSOrdinances, picks the
				// source event of the same type with the highest confidence of at least 0.75. The
				// strict greater-than keeps the first of equal scores: scores 0.6, 0.8 and 0.8
				// pick the second event.
				foreach (Event destOrdinance in destOrdinances.Where(e => fsUtilities.LDSOrdinances.ContainsKey(e.Type)))
				{
					float bestConfidence = 0.0f;
					Event bestMatch = null;
					EventType type = destOrdinance.Type;

					foreach (Event srcOrdinance in srcOrdinances.Where(e => e.Type == type))
					{
						float confidence = entityService.Compare(destOrdinance, srcOrdinance, Destination, Source, null);
						if ((confidence > bestConfidence) && (confidence >= 0.75))
						{
							bestConfidence = confidence;
							bestMatch = srcOrdinance;
						}
					}

					// Check that if types are FamilySearch Id, the matching src has an FSID... and do nothing otherwise.
					if (type == EventType.FamilySearchId)
					{
						// For this type, the pair's match is whatever CheckForMatchingFsId returns
						// in place of the scored match.
						bestMatch = fsUtilities.CheckForMatchingFsId(bestMatch, destOrdinance, Source, Destination);
					}

					// Destination ordinances without a match are kept, paired with a null source
					// event.
					assignedOrdinances.Add(new Tuple<Event, Event>(destOrdinance, bestMatch));
				}
                
				// The reverse pass with the roles swapped. It yields pairs of (best destination
				// match or null, source ordinance), so source ordinances missing locally are
				// listed too.
				foreach (Event srcOrdinance in srcOrdinances.Where(e => fsUtilities.LDSOrdinances.ContainsKey(e.Type)))
				{
					float bestConfidence = 0.0f;
					Event bestMatch = null;
					EventType type = srcOrdinance.Type;
                    
					foreach (Event destOrdinance in destOrdinances.Where(e => e.Type == type))
					{
						float confidence = entityService.Compare(srcOrdinance, destOrdinance, Source, Destination, null);
						if ((confidence > bestConfidence) && (confidence >= 0.75))
						{
							bestConfidence = confidence;
							bestMatch = destOrdinance;
						}
					}

					// Check that if types are FamilySearch Id, the matching dest has an FSID... and do nothing otherwise.
					if (type == EventType.FamilySearchId)
					{
						bestMatch = fsUtilities.CheckForMatchingFsId(bestMatch, srcOrdinance, Destination, Source);
					}

					newOrdinances.Add(new Tuple<Event, Event>(bestMatch, srcOrdinance));
				}

				// Drops pairs from the second pass that equal one from the first: both items
				// non-null and both Ids equal. A match found from both sides therefore appears
				// once. Pairs with a null item never compare equal, so every unmatched ordinance
				// is kept. Union is deferred, so the comparison runs whenever the result is
				// enumerated.
				_ordinances = assignedOrdinances.Union(newOrdinances, 
						new InlineComparer((a, b) => (a.Item1 != null) && (a.Item2 != null) && (a.Item1.Id == b.Item1.Id) && (a.Item2.Id == b.Item2.Id),
												a => ((a.Item1 == null) ? 0 : a.Item1.GetHashCode()) ^ ((a.Item2 == null) ? 0 : a.Item2.GetHashCode())));

				return _ordinances;
			}
		}

		public bool ExistingOrdinances
		{
			// True when any pair has a destination event, meaning the local person already holds
			// at least one ordinance. False when Ordinances is null.
			get { return Ordinances?.Any(ordinance => ordinance.Item1 != null) ?? false; }
		}

		public string FamilySearchId
		{
			get { return _fsId; }
			set
			{
				if (_fsId != value)
				{
					_fsId = value;
					RaisePropertyChanged("FamilySearchId");
				}
			}
		}

		/// <summary>
		/// Also returned by IDataErrorInfo.Error.
		/// </summary>
		public string Error
		{
			get
			{
				return _errorMsg;
			}
			set
			{
				if (_errorMsg != value)
				{
					_errorMsg = value;
					RaisePropertyChanged("Error");
				}
			}
		}

		public string AddPersonError
		{
			get { return _addPersonErrorMsg; }
			set
			{
				if (_addPersonErrorMsg != value)
				{
					_addPersonErrorMsg = value;
					RaisePropertyChanged("AddPersonError");
				}
			}
		}

		public string AddPersonTitle
		{
			get { return _addPersonTitle; }
			set
			{
				if (_addPersonTitle != value)
				{
					_addPersonTitle = value;
					RaisePropertyChanged("AddPersonTitle");
				}
			}
		}

		public bool CreateNew
		{
			get { return _createNew; }
			set
			{
				if (value != _createNew)
				{
					_createNew = value;
					RaisePropertyChanged("CreateNew");
				}
			}
		}

		public bool MatchExisting
		{
			get { return _matchExisting; }
			set
			{
				if (value != _matchExisting)
				{
					_matchExisting = value;
					RaisePropertyChanged("MatchExisting");
				}
			}
		}

		public bool CopyOrdinanceStatus
		{
			get { return _copyOrdinanceStatus; }
			set
			{
				if (_copyOrdinanceStatus != value)
				{
					_copyOrdinanceStatus = value;
					RaisePropertyChanged("CopyOrdinanceStatus");
				}
			}
		}

		public bool CopyOrdinanceData
		{
			get { return _copyOrdinanceData; }
			set
			{
				if (_copyOrdinanceData != value)
				{
					_copyOrdinanceData = value;
					RaisePropertyChanged("CopyOrdinanceData");
				}
			}
		}

		public bool KeepExistingOrdinanceData
		{
			get { return _keepExistingOrdinanceData; }
			set
			{
				if (_keepExistingOrdinanceData != value)
				{
					_keepExistingOrdinanceData = value;
					RaisePropertyChanged("KeepExistingOrdinanceData");
				}
			}
		}

		public bool KeepExistingOrdinanceDataAsAlternates
		{
			get { return _keepExistingOrdinanceDataAsAlternates; }
			set
			{
				if (_keepExistingOrdinanceDataAsAlternates != value)
				{
					_keepExistingOrdinanceDataAsAlternates = value;
					RaisePropertyChanged("KeepExistingOrdinanceDataAsAlternates");
				}
			}
		}

		public string ButtonContent
		{
			get { return _buttonContent; }
			set
			{
				if (_buttonContent != value)
				{
					_buttonContent = value;
					RaisePropertyChanged("ButtonContent");
				}
			}
		}

		/// <summary>
		/// A plain property that raises no change notice.
		/// </summary>
		public ErrorType ErrorLevel { get; set; }

		#region IDataErrorInfo members

		string IDataErrorInfo.Error
		{
			get { return Error; }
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
