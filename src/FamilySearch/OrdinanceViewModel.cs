/*
 * Plain data holders: a pair of events set side by side, and a list of such pairs.
 */
using Ancestry.PersonModel;
using System.Collections.Generic;

namespace FTM.UI.FamilySearch
{
    public class MergeEvent
    {
        public Event Item1 { get; set; }

        public Event Item2 { get; set; }
    }

    public class OrdinancesViewModel
    {
        public OrdinancesViewModel()
        {

        }
        public List<MergeEvent> Ordinances { get; set; }
    }
}
