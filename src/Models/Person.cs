/*
 * Gathers a person's displayable facts into one lazily built sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Ancestry.PersonModel;
using FTM.Data;
using FTM.Services;
using FTM.Services.FamilySearch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PersonModel = Ancestry.PersonModel;

namespace FTM.UI.Models
{
    public class Person : FsPerson
    {
        [JsonIgnore]
        public IEnumerable<AttributeBase> Facts
        {
            get
            {
                // The order is the first name, the first gender, all events, then the family
                // entries. Union drops duplicates while keeping first-seen order. For example, two
                // names, one gender and three events give five facts. A null Names, Genders or
                // Events throws when the sequence is enumerated.
                IEnumerable<AttributeBase> facts = Names.Take(1).Cast<AttributeBase>().Select(n => n);
                facts = facts.Union(Genders.Take(1).Cast<AttributeBase>().Select(g => g));
                facts = facts.Union(Events.Cast<AttributeBase>().Select(e => e));
                if (Family != null)
                {
                    facts = facts.Union(Family.Select(r => r));
                }

                return facts;
            }
        }
    }
}
