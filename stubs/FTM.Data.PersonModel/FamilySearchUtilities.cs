/*
 * Stand-in for the outside assembly FTM.Data.PersonModel: the FamilySearch ordinance types and
 * helpers for picking ordinance events.
 */
using System.Collections.Generic;
using System.Linq;
using Ancestry.PersonModel;

namespace FTM.Data.PersonModel
{
    public class FamilySearchUtilities
    {
        /// <summary>
        /// The event types FamilySearch keeps as ordinances, with their names.
        /// </summary>
        public Dictionary<EventType, string> LDSOrdinances { get; } = new Dictionary<EventType, string>
        {
            { EventType.BAPL, "Baptism" },
            { EventType.CONL, "Confirmation" },
            { EventType.INIT, "Initiatory" },
            { EventType.ENDL, "Endowment" },
            { EventType.SLGC, "Sealing to Parents" },
            { EventType.SLGS, "Sealing to Spouse" },
            { EventType.FamilySearchId, "FamilySearch ID" }
        };

        /// <summary>
        /// Keeps a match for an ordinance only when the person of the match's container is
        /// connected to FamilySearch.
        /// </summary>
        /// <returns>The match, or null when it is null or its container's root has no FamilySearch id.</returns>
        public Event CheckForMatchingFsId(Event match, Event ordinance, Container matchContainer, Container ordinanceContainer)
        {
            var root = matchContainer?.Root;
            return match != null && root?.Identifiers != null && root.Identifiers.Any(i => i.Type == IdentifierType.FamilySearchId)
                ? match
                : null;
        }
    }

    public static class EventListExtensions
    {
        /// <summary>
        /// One event of each type: the one with the lowest priority, the first on a tie.
        /// </summary>
        public static List<Event> GetPreferred(this List<Event> events)
        {
            return events.GroupBy(e => e.Type).Select(g => g.OrderBy(e => e.Priority).First()).ToList();
        }
    }
}
