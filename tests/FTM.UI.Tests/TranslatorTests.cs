/*
 * Checks translation from the person model to the UI models through an EntityTranslatorService
 * that holds container, person and event translators. One test shows that a container's persons
 * and their events come out as UI types, in source order. The rest show how the event translator
 * fills NormalizedDate from the date text, leaves it null when no reader accepts the text, and
 * keeps a value already set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ancestry.PersonModel;
using FTM.UI.Translators;
using MyFamily.Shared.Translators;
using Xunit;

namespace FTM.UI.Tests
{
    public class TranslatorTests
    {
        private static EntityTranslatorService CreateService()
        {
            // All three translators are registered so that translating a container can reach its
            // persons and, through them, their events.
            var service = new EntityTranslatorService();
            service.RegisterEntityTranslator(new ContainerTranslator());
            service.RegisterEntityTranslator(new PersonTranslator());
            service.RegisterEntityTranslator(new EventTranslator());
            return service;
        }

        /// <summary>
        /// Each call builds a fresh service, so no translator state carries over between tests.
        /// </summary>
        private static Models.Event TranslateEvent(Event evt)
        {
            return CreateService().Translate<Models.Event>(evt);
        }

        [Fact]
        public void ContainerTranslator_GivesUiContainerOfUiPersonsWithUiEvents()
        {
            var source = new Container();
            source.Persons.Add(new Person { Events = new List<Event> { new Event { Type = EventType.BIRT } } });
            source.Persons.Add(new Person { Events = new List<Event> { new Event { Type = EventType.DEAT } } });

            var container = CreateService().Translate<Models.Container>(source);

            Assert.Equal(2, container.Persons.Count);
            // Each UI person is expected to hold exactly one event, and both the persons and their
            // event types keep the source order.
            var events = container.Persons.Select(p => Assert.IsType<Models.Person>(p).Events.Single()).ToList();
            Assert.All(events, e => Assert.IsType<Models.Event>(e));
            Assert.Equal(new[] { EventType.BIRT, EventType.DEAT }, events.Select(e => e.Type));
        }

        [Theory]
        [InlineData("12 March 1850")] // DateTime parses it
        [InlineData("+1850-03-12")] // DateTime does not; the formal-date constructor does
        public void EventTranslator_DerivesNormalizedDateFromDateText(string date)
        {
            // The invariant culture keeps the parse of "12 March 1850" from depending on the
            // machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            var normalized = TranslateEvent(new Event { Type = EventType.BIRT, Date = date }).NormalizedDate;

            // Both forms of the date text must give 12 March 1850.
            Assert.Equal((1850, 3, 12), (normalized.Year, normalized.Month, normalized.Day));
        }

        [Fact]
        public void EventTranslator_LeavesNormalizedDateNullWhenNoConstructorReadsTheText()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            // "about 1850" is not readable as a single date, so NormalizedDate is expected to be
            // null rather than the translation failing.
            Assert.Null(TranslateEvent(new Event { Date = "about 1850" }).NormalizedDate);
        }

        [Fact]
        public void EventTranslator_KeepsAnExistingNormalizedDate()
        {
            var existing = new NormalizedDate(new DateTime(1850, 3, 12));

            // The date text disagrees with the existing NormalizedDate, and the test expects the
            // existing object to be kept rather than one derived from 1 January 1900.
            var evt = TranslateEvent(new Event { Date = "1 January 1900", NormalizedDate = existing });

            Assert.Same(existing, evt.NormalizedDate);
        }
    }
}
