/*
 * A host for the connect-person wizard: it builds a tree person and two FamilySearch candidates in
 * the shared person model, translates them into the library's UI models and opens
 * ConnectPersonWindow as a dialog. The candidates stand in for FamilySearch, a server that can't
 * be had here, when the window asks the host to search, fetch ordinances, connect or create.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Ancestry.PersonModel;
using FTM.Shared;
using FTM.UI.FamilySearch;
using FTM.UI.Translators;
using MyFamily.Shared.Translators;

namespace ConnectPerson
{
    /// <summary>
    /// Runs the wizard against fixed data; the search and ordinance handlers read the candidates
    /// held in _candidates.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The FamilySearch records the searches find, as UI containers.
        /// </summary>
        private static List<FTM.UI.Models.Container> _candidates;

        /// <summary>
        /// WPF windows must be created on a single-threaded apartment thread, so without this
        /// attribute creating ConnectPersonWindow fails.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // The translators must be registered before the Translate calls below, which depend on
            // them.
            var service = new EntityTranslatorService();
            service.RegisterEntityTranslator(new ContainerTranslator());
            service.RegisterEntityTranslator(new PersonTranslator());
            service.RegisterEntityTranslator(new EventTranslator());

            // The tree person has no FamilySearch id, so FamilySearchId must never be called on
            // it. Its birth date is free text ("12 Mar 1850") while candidate F1 gives the same
            // day in the formal "+1850-03-12" form.
            var tree = service.Translate<FTM.UI.Models.Container>(CreateContainer("I1", "John", "Smith", null,
                new Event { Id = "E1", Type = EventType.BIRT, Date = "12 Mar 1850", Place = "Boston, Massachusetts" },
                new Event { Id = "E2", Type = EventType.BAPL, Date = "+1858-06-01", Place = "Salt Lake City, Utah" }));
            // Only F1 shares the tree person's surname Smith, so a criteria search finds F1 alone.
            // F2 ("Brown") is found only by searching for "KWJ2-XYZ". Ordinance statuses are
            // carried in a "Status" detail on each event.
            _candidates = new List<FTM.UI.Models.Container>
            {
                service.Translate<FTM.UI.Models.Container>(CreateContainer("F1", "John", "Smith", "KWJ1-ABC",
                    new Event { Id = "F1-1", Type = EventType.BIRT, Date = "+1850-03-12", Place = "Boston, Massachusetts" },
                    new Event { Id = "F1-2", Type = EventType.BAPL, Date = "+1858-06-01", Place = "Salt Lake City, Utah", Details = new List<Detail> { new Detail { Type = "Status", Value = "Completed" } } },
                    new Event { Id = "F1-3", Type = EventType.ENDL, Date = "+1870-10-05", Place = "Salt Lake City, Utah", Details = new List<Detail> { new Detail { Type = "Status", Value = "Completed" } } })),
                service.Translate<FTM.UI.Models.Container>(CreateContainer("F2", "Jon", "Brown", "KWJ2-XYZ",
                    new Event { Id = "F2-1", Type = EventType.BAPL, Date = "+1861-08-20", Place = "Logan, Utah" },
                    new Event { Id = "F2-2", Type = EventType.ENDL, Date = "+1880-04-02", Place = "Logan, Utah", Details = new List<Detail> { new Detail { Type = "Status", Value = "NeedMoreInformation" } } }))
            };

            // Closing the dialog, its only window, then does not shut the application down.
            // app.Shutdown at the end does that once the results are printed.
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            // The view model is read again after the dialog closes for the choices the user made.
            var vm = new ConnectPersonViewModel { Destination = tree, IsLoggedIn = true, ExistingFamilySearchIDs = new List<string>() };
            var window = new ConnectPersonWindow { DataContext = vm };
            // The typed criteria are ignored: the handler keeps each candidate whose first surname
            // equals the tree person's first surname and replaces Matches with that result.
            window.SearchByCriteria += (sender, e) => e.Value.Item1.Matches = new ObservableCollection<Container>(
                _candidates.Where(c => c.Root.Names[0].Surname == tree.Root.Names[0].Surname));
            // An id no candidate has leaves Matches empty.
            window.SearchById += (sender, e) => e.Value.Item1.Matches = new ObservableCollection<Container>(
                _candidates.Where(c => FamilySearchId(c) == e.Value.Item2));
            // FirstOrDefault sets Source to null for an unknown id.
            window.GetPersonOrdinances += (sender, e) => e.Value.Item1.Source = _candidates.FirstOrDefault(c => FamilySearchId(c) == e.Value.Item2);
            // Connecting only prints the id and changes no data.
            window.ConnectPerson += (sender, e) => Console.WriteLine("Connected to FamilySearch ID {0}", e.Value);
            // Re-enables the window and sets DialogResult. Because the window was opened with
            // ShowDialog, setting DialogResult closes it, and ShowDialog returns true.
            window.CreatePerson += (sender, e) =>
            {
                Console.WriteLine("Created a new person on FamilySearch");
                window.IsEnabled = true;
                window.DialogResult = true;
            };

            // ShowDialog blocks until the window closes. It returns false or null when the user
            // closes the window without a result.
            Console.WriteLine("Dialog result: {0}", window.ShowDialog());
            Console.WriteLine("Copy ordinance data: {0}, copy status: {1}, keep existing: {2}, keep existing as alternates: {3}",
                vm.CopyOrdinanceData, vm.CopyOrdinanceStatus, vm.KeepExistingOrdinanceData, vm.KeepExistingOrdinanceDataAsAlternates);
            app.Shutdown();
        }

        /// <summary>
        /// A shared-model container holding one person, with a FamilySearch id when one is given.
        /// </summary>
        private static Container CreateContainer(string gid, string given, string surname, string familySearchId, params Event[] events)
        {
            // Identifiers is always given a list, so FamilySearchId can search it even when no id
            // was added.
            var person = new Person
            {
                Gid = new GID(gid),
                Names = new List<Name> { new Name { Given = given, Surname = surname } },
                Genders = new List<Gender> { new Gender { Value = GenderEnum.Male } },
                Events = events.ToList(),
                Identifiers = new List<Identifier>()
            };
            // With a null id the person gets no FamilySearch identifier at all.
            if (familySearchId != null)
            {
                person.Identifiers.Add(new Identifier { Type = IdentifierType.FamilySearchId, Value = familySearchId });
            }

            // The person is the container's only one, and the code here reads it back through
            // Root.
            var container = new Container();
            container.Persons.Add(person);
            return container;
        }

        private static string FamilySearchId(Container container)
        {
            // First throws InvalidOperationException when the root has no FamilySearch id. It is
            // called only on candidates, and each candidate was given one.
            return container.Root.Identifiers.First(i => i.Type == IdentifierType.FamilySearchId).Value;
        }
    }
}
