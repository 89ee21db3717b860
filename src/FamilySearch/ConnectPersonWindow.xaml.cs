/*
 * Runs a wizard hosted in a navigation window that steps through the match, add and
 * ordinance-merge pages, keeping the current page in _state. The window does no lookup work
 * itself. Each step raises an event (search, fetch ordinances, create, connect) that carries the
 * view model and, for long requests, a token from _cts, and the handlers fill the view model.
 * CanExecute handlers read the view model's loading flag, error level and choices to decide
 * whether Next is enabled. Only one token source is live at a time: starting a request or going
 * back cancels the previous one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;
using Ancestry.PersonModel;
using FTM.Data;
using FTM.Shared;
using FTM.UI.Controls;
using FTM.UI.FamilySearch.ConnectPerson;
using FTM.UI.Properties;

namespace FTM.UI.FamilySearch
{
    /// <summary>
    /// Interaction logic for ConnectPersonWindow.xaml
    /// </summary>
    public partial class ConnectPersonWindow
    {
        /// <summary>
        /// The page now showing, which decides what Next does. It starts as MatchPersonView, the
        /// enum's zero value.
        /// </summary>
        private State _state;
        /// <summary>
        /// Token source for the request in progress, or null when there is none. Every new search
        /// or ordinance fetch cancels it and replaces it.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Win32 flags for EnableMenuItem: the item is named by its command id and drawn greyed.
        /// </summary>
        const uint MF_BYCOMMAND = 0x00000000;
        const uint MF_GRAYED = 0x00000001;

        /// <summary>
        /// System-menu command id of the title-bar Close item.
        /// </summary>
        const uint SC_CLOSE = 0xF060;

        /// <summary>
        /// Passing false returns the window's current system menu rather than resetting it.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        public ConnectPersonWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Next is always off while loading and whenever the error level is Warning or Error. On
        /// the match page it also needs either "create new", or "match existing" with a current
        /// match. The add page also rejects InsufficientData. The merge page needs only the error
        /// checks. The Finish state and a missing view model leave it false.
        /// </summary>
        private void BrowseForward_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var vm = DataContext as ConnectPersonViewModel;
            var canExecute = false;
            if (vm != null)
            {
                if (vm.IsLoading)
                {
                    e.CanExecute = false;
                    return;
                }
                switch (_state)
                {
                    case State.MatchPersonView:
                        // The chosen match is the current item of the default collection view of
                        // Matches; when nothing is current, Next stays off.
                        canExecute = vm.ErrorLevel != ConnectPersonViewModel.ErrorType.Warning &&
                                     vm.ErrorLevel != ConnectPersonViewModel.ErrorType.Error &&
                                     (vm.CreateNew || (vm.MatchExisting && CollectionViewSource.GetDefaultView(vm.Matches).CurrentItem != null));
                        break;
                    case State.AddPersonView:
                        canExecute = vm.ErrorLevel != ConnectPersonViewModel.ErrorType.Warning &&
                                     vm.ErrorLevel != ConnectPersonViewModel.ErrorType.Error &&
                                     vm.ErrorLevel != ConnectPersonViewModel.ErrorType.InsufficientData;
                        break;
                    case State.MergeOrdinancesView:
                        canExecute = vm.ErrorLevel != ConnectPersonViewModel.ErrorType.Warning && vm.ErrorLevel != ConnectPersonViewModel.ErrorType.Error;
                        break;
                }
            }
            e.CanExecute = canExecute;
        }

        /// <summary>
        /// Advances one step according to _state. "Create new" raises AddPerson and shows the add
        /// page. "Match existing" refuses an id already in ExistingFamilySearchIDs; otherwise it
        /// shows the merge page and fetches ordinances for that id. On the merge page it raises
        /// ConnectPerson and closes with true. On the add page it locks the window and raises
        /// CreatePerson, leaving the close to later code.
        /// </summary>
        private void BrowseForward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null)
            {
                if (_state == State.MatchPersonView && vm.CreateNew)
                {
                    OnAddPerson();

                    Navigate(new AddPersonView());
                    _state = State.AddPersonView;
                }
                else if (_state == State.MatchPersonView && vm.MatchExisting)
                {
                    // First throws InvalidOperationException if the selected record's root has no
                    // identifier of this type.
                    var fsId = (vm.Source as Models.Container).Root.Identifiers.First(i => i.Type == IdentifierType.FamilySearchId).Value;
                    if (vm.ExistingFamilySearchIDs != null && vm.ExistingFamilySearchIDs.Contains(fsId))
                    {
                        e.Handled = true; // don't propagate event to other windows so they don't close
                        // The name shown in the message is the first name of the first person in
                        // Destination; a null name is passed to the converter as is.
                        var name = vm.Destination.Persons[0].Names.FirstOrDefault();
                        string personName = new FTM.UI.Converters.PMNameConverter().Convert(name, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture) as string;
                        MessageBox.Show(string.Format(FTM.UI.Properties.Resources.DuplicateFsIdErrorMessage, fsId, personName), FTM.UI.Properties.Resources.DuplicateFsIdErrorCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    else
                    {
                        // The state moves to the merge page before the fetch is raised, and that
                        // fetch cancels any search still running.
                        Navigate(new MergeOrdinancesView());
                        _state = State.MergeOrdinancesView;

                        OnGetPersonOrdinances(fsId);
                    }
                }
                else if (_state == State.MergeOrdinancesView)
                {
                    var container = vm.Source as Models.Container;
                    // On this page Source is either the match picked earlier or the record built
                    // by UpdateOrdinancesOnly, so the id connected comes from one of those.
                    OnConnectPerson(container.Root.Identifiers.First(i => i.Type == IdentifierType.FamilySearchId).Value);
                    DialogResult = true; // close the modal
                }
                else if (_state == State.AddPersonView)
                {
                    // Disabling the window also makes ConnectPersonWindow_OnClosing refuse every
                    // close until IsEnabled is restored.
                    DisableButtons();
                    OnCreatePerson();
                }
                // Reached by every branch except the duplicate-id refusal, which returns first.
                vm.ButtonContent = GlobalStrings.ButtonContentFinish;
            }
        }

        private void BrowseBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Back depends only on the navigation journal, so it is off on the first page shown.
            e.CanExecute = NavigationService.CanGoBack;
        }

        /// <summary>
        /// Back always returns to the matching page. The order matters: it cancels the running
        /// request and clears the source, error and label before popping the journal, so Next is
        /// re-evaluated against a clean view model.
        /// </summary>
        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _state = State.MatchPersonView;
            if (_cts != null)
            {
                _cts.Cancel();
                _cts = null;
            }

            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null)
            {
                vm.IsLoading = false;
                vm.Source = null;
                vm.ButtonContent = GlobalStrings.ButtonContentNext;
                vm.Error = null;
                vm.ErrorLevel = ConnectPersonViewModel.ErrorType.None;
            }

            NavigationService.GoBack();
        }

        /// <summary>
        /// When MatchExisting is already set on load, the destination already carries an id, so
        /// only its ordinances are refreshed. Otherwise the wizard opens at the match page.
        /// </summary>
        private void NavigationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ConnectPersonViewModel;
            if (vm == null)
            {
                return;
            }

            if (vm.MatchExisting)
            {
                UpdateOrdinancesOnly(vm);
            }
            else
            {
                Navigate(new MatchPersonView());
            }
        }

        /// <summary>
        /// Builds Source from the destination's own names and identifiers, so the later steps that
        /// read Source's id get the destination's id. It hides Prev and disables Next, so the merge
        /// page's copy choice alone enables finishing. It throws through First if the destination
        /// has no id of that type.
        /// </summary>
        private void UpdateOrdinancesOnly(ConnectPersonViewModel vm)
        {
            var dest = vm.Destination as Models.Container;
            if (dest == null)
            {
                return;
            }

            var root = new Person { Names = dest.Root.Names, Identifiers = dest.Root.Identifiers };
            var src = new Models.Container();
            src.Persons.Add(root);
            vm.Source = src;

            var srcFsId = (vm.Source as Models.Container).Root.Identifiers.First(i => i.Type == IdentifierType.FamilySearchId).Value;
            var name = (vm.Source as Models.Container).Root.Names.FirstOrDefault();
            if (name != null)
            {
                Title = string.Format(FTM.UI.Properties.Resources.MergeOrdinancesUpdateTitle,
                        new FTM.UI.Converters.PMNameConverter().Convert(name, typeof(string), null,
                            System.Globalization.CultureInfo.CurrentUICulture));
            }

            // Hide the "prev" button
            var btnPrev = NavWindow.Template.FindName("btnPrev", NavWindow) as Button;
            // The buttons live in the navigation window's template; if the template lacks one,
            // FindName gives null and that step is skipped.
            if (btnPrev != null)
            {
                btnPrev.Visibility = Visibility.Hidden;
            }

            // Disable the "next" button
            var btnNext = NavWindow.Template.FindName("btnNext", NavWindow) as Button;
            if (btnNext != null)
            {
                btnNext.IsEnabled = false;
            }

            vm.ButtonContent = GlobalStrings.ButtonContentFinish;

            Navigate(new MergeOrdinancesView());
            _state = State.MergeOrdinancesView;

            OnGetPersonOrdinances(srcFsId);
        }

        enum State
        {
            MatchPersonView,
            AddPersonView,
            MergeOrdinancesView,
            Finish
        }

        #region Events

        /// <summary>
        /// Searches FamilySearch by criteria
        /// </summary>
        public event EventHandler<EventArgs<Tuple<ConnectPersonViewModel, CancellationToken>>> SearchByCriteria;

        /// <summary>
        /// Searches FamilySearch by ID
        /// </summary>
        public event EventHandler<EventArgs<Tuple<ConnectPersonViewModel, string, CancellationToken>>> SearchById;

        /// <summary>
        /// Retrieves ordinance details for a FamilySearch id
        /// </summary>
        public event EventHandler<EventArgs<Tuple<ConnectPersonViewModel, string, CancellationToken>>> GetPersonOrdinances;

        /// <summary>
        /// Connects a person to FamilySearch
        /// </summary>
        public event EventHandler<EventArgs<string>> ConnectPerson;

        /// <summary>
        /// Creates a new person on FamilySearch
        /// </summary>
        public event EventHandler<EventArgs<ConnectPersonViewModel>> CreatePerson;

        /// <summary>
        /// Adds Ordinances
        /// </summary>
        public event EventHandler<EventArgs<ConnectPersonViewModel>> AddPerson;

        #endregion

        #region Commands

        /// <summary>
        /// Searching by criteria is allowed only while the view model reports criteria mode.
        /// </summary>
        private void FindPersonByCriteria_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null)
            {
                e.CanExecute = vm.IsSearchByCriteria;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// A search needs a destination person to compare against; without one the command does
        /// nothing.
        /// </summary>
        private void FindPersonByCriteria_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null && vm.Destination != null)
            {
                OnSearchByCriteria();
            }
        }

        /// <summary>
        /// Cancels and replaces the token before raising the event. The token passed out is the
        /// handler's only link to cancellation by Back or by a later request.
        /// </summary>
        private void OnSearchByCriteria()
        {
            if (_cts != null)
            {
                _cts.Cancel();
                _cts = null;
            }
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null && SearchByCriteria != null)
            {
                _cts = new CancellationTokenSource();
                SearchByCriteria(this, new EventArgs<Tuple<ConnectPersonViewModel, CancellationToken>>(Tuple.Create(vm, _cts.Token)));
            }
        }

        /// <summary>
        /// Needs non-empty id text and at least one subscriber. With no view model, e.CanExecute is
        /// left as it was.
        /// </summary>
        private void FindPersonById_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null)
            {
                e.CanExecute = !String.IsNullOrEmpty(vm.FamilySearchId) && SearchById != null;
            }
        }

        private void FindPersonById_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The id comes from the command parameter, not from vm.FamilySearchId; a missing
            // parameter is passed on as null.
            var id = e.Parameter as string;
            var vm = DataContext as ConnectPersonViewModel;

            if (vm != null && vm.Destination != null)
            {
                OnSearchById(id);
            }
        }

        private void OnSearchById(string id)
        {
            if (_cts != null)
            {
                _cts.Cancel();
                _cts = null;
            }
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null && SearchById != null)
            {
                _cts = new CancellationTokenSource();
                SearchById(this, new EventArgs<Tuple<ConnectPersonViewModel, string, CancellationToken>>(Tuple.Create(vm, id, _cts.Token)));
            }
        }

        /// <summary>
        /// Same cancel-and-replace rule as the searches, so an ordinance fetch cancels any search
        /// still running.
        /// </summary>
        private void OnGetPersonOrdinances(string id)
        {
            if (_cts != null)
            {
                _cts.Cancel();
                _cts = null;
            }
            var vm = DataContext as ConnectPersonViewModel;
            if (vm != null && GetPersonOrdinances != null)
            {
                _cts = new CancellationTokenSource();
                GetPersonOrdinances(this, new EventArgs<Tuple<ConnectPersonViewModel, string, CancellationToken>>(Tuple.Create(vm, id, _cts.Token)));
            }
        }

        /// <summary>
        /// No token is passed, so the connect step cannot be cancelled from this window.
        /// </summary>
        private void OnConnectPerson(string id)
        {
            if (ConnectPerson != null)
            {
                ConnectPerson(this, new EventArgs<string>(id));
            }
        }

        private void OnCreatePerson()
        {
            if (CreatePerson != null)
            {
                // A DataContext that is not a ConnectPersonViewModel is passed on as null.
                CreatePerson(this, new EventArgs<ConnectPersonViewModel>(DataContext as ConnectPersonViewModel));
            }
        }

        private void OnAddPerson()
        {
            if (AddPerson == null)
            {
                return;
            }
            AddPerson(this, new EventArgs<ConnectPersonViewModel>(DataContext as ConnectPersonViewModel));
        }

        #endregion

        /// <summary>
        /// While the window is disabled every close attempt is cancelled, including closing from
        /// the title bar or by the keyboard.
        /// </summary>
        private void ConnectPersonWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (!IsEnabled)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Disabling the WPF window blocks input but not the title-bar Close, so the system menu's
        /// Close item is greyed too. Before the native window exists the handle is zero, and then
        /// only IsEnabled is set.
        /// </summary>
        private void DisableButtons()
        {
            IsEnabled = false;
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            if (hWnd != IntPtr.Zero)
            {
                IntPtr hMenu = GetSystemMenu(hWnd, false);
                if (hMenu != IntPtr.Zero)
                {
                    EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
                }
            }
        }
    }
}
