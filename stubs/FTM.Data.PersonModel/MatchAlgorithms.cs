/*
 * Stand-in for the outside assembly FTM.Data.PersonModel: match algorithms for the person model's
 * facts, which score their parts through the compare service's own algorithms.
 */
using System.Linq;
using Ancestry.PersonModel;
using RecordLinkage;

namespace FTM.Data.PersonModel
{
    /// <summary>
    /// The mean of the given-name and surname similarity.
    /// </summary>
    public class PMNameMatchAlgorithm : IMatchAlgorithm<Name>
    {
        public float Match(IEntityCompareService service, Name a, Name b, object contextA, object contextB)
        {
            return (service.Compare(a.Given ?? string.Empty, b.Given ?? string.Empty, contextA, contextB)
                + service.Compare(a.Surname ?? string.Empty, b.Surname ?? string.Empty, contextA, contextB)) / 2;
        }
    }

    public class PMGenderMatchAlgorithm : IMatchAlgorithm<Gender>
    {
        public float Match(IEntityCompareService service, Gender a, Gender b, object contextA, object contextB)
        {
            return a.Value == b.Value ? 1f : 0f;
        }
    }

    /// <summary>
    /// 0 for events of another type; else the mean similarity of the date (through the "Date"
    /// algorithm) and the place, each counted when either event has it, and 1 when neither has
    /// any.
    /// </summary>
    public class PMEventMatchAlgorithm : IMatchAlgorithm<Event>
    {
        public float Match(IEntityCompareService service, Event a, Event b, object contextA, object contextB)
        {
            if (a.Type != b.Type)
            {
                return 0f;
            }

            var scores = new[]
            {
                Part(service, a.Date, b.Date, contextA, contextB, "Date"),
                Part(service, a.Place, b.Place, contextA, contextB, null)
            }.Where(s => s.HasValue).ToList();

            return scores.Any() ? scores.Average(s => s.Value) : 1f;
        }

        private static float? Part(IEntityCompareService service, string a, string b, object contextA, object contextB, string key)
        {
            if (string.IsNullOrEmpty(a) && string.IsNullOrEmpty(b))
            {
                return null;
            }

            return service.Compare(a ?? string.Empty, b ?? string.Empty, contextA, contextB, key);
        }
    }
}
