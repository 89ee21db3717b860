/*
 * Pairs the facts of two persons, the roots of an FTM container and an FS container, so that each
 * side's names, genders, individual events and spouse relations can be shown next to their best
 * counterpart. FindBestMatches picks the person's List<T> property by reflection, copies both
 * lists and routes them by type. MatchedFacts and MatchedIndividualFacts run FindMatches
 * repeatedly on those copies, removing each paired fact, while MatchedSpouseFacts pairs spouses
 * and children by their FamilySearch identifiers. CheckForExactMatch writes Confidence and Quality
 * of 1 onto close enough pairs, so matching changes the persons' shared fact objects as a side
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Ancestry.PersonModel;
using FTM.UI.Converters;
using FTM.UI.Properties;
using FTM.Data.PersonModel;
using RecordLinkage;

namespace FTM.UI.FamilySearch.ComparePerson
{
    /// <summary>
    /// Holds both roots and both containers for its whole life, so one instance serves every
    /// FindBestMatches call for the same pair of persons.
    /// </summary>
    public class FactMatcher
    {
        /// <summary>
        /// Scores a pair of objects by their type; CheckForExactMatch treats a score of 1 or more
        /// as exact.
        /// </summary>
        private readonly IEntityCompareService _compareService;

        /// <summary>
        /// Renders a spouse relation as text for the group label built in MatchedSpouseFacts.
        /// </summary>
        private readonly PMFamilyRelationConverter _relationConverter = new PMFamilyRelationConverter();

        private readonly Person _personFTM;
        private readonly Person _personFS;

        /// <summary>
        /// Kept alongside the roots so relations can be followed to spouse and child persons
        /// through GetPerson.
        /// </summary>
        private readonly Container _containerFTM;
        private readonly Container _containerFS;

        /// <summary>
        /// Event types that MatchedIndividualFacts handles, in the order their pairs appear in its
        /// result; events of any other type are left out of that result.
        /// </summary>
        private readonly List<EventType> _individualFacts = new List<EventType> { EventType.Baptism, EventType.Death, EventType.Burial, EventType.Birth };

        /// <summary>
        /// A null container throws ArgumentNullException before any state is set.
        /// </summary>
        public FactMatcher(Container personFTM, Container personFS)
        {
            if (personFTM == null || personFS == null)
            {
                throw new ArgumentNullException();
            }

            _containerFTM = personFTM;
            _containerFS = personFS;

            // The casts throw InvalidCastException unless both containers are
            // FTM.UI.Models.Container; Root is the person whose facts are compared.
            _personFTM = ((FTM.UI.Models.Container)personFTM).Root;
            _personFS = ((FTM.UI.Models.Container)personFS).Root;

            // Algorithms are registered per compared type; string is registered twice, once
            // without a key and once under the key "Date".
            _compareService = new EntityCompareService();

            _compareService.Register<Name>(new PMNameMatchAlgorithm(), null);
            _compareService.Register<Gender>(new PMGenderMatchAlgorithm(), null);
            _compareService.Register<string>(new JaroWinklerProximityMatchAlgorithm(), null);
            _compareService.Register<string>(new DateStringMatchAlgorithm(new Iso8601DateNormalizer()), "Date");
            _compareService.Register<Event>(new PMEventMatchAlgorithm(), null);
        }

        /// <summary>
        /// Takes the lists of type T from both persons and returns a list of tuples containing the best one-to-one matches, along with any leftovers paired with an empty (default) object. The best matches are found using a match cost matrix. The <paramref name="matchThreshold"/> is there to allow the finding of exact matches against the list of best matches.
        /// </summary>
        /// <typeparam name="T">The type of objects to compare</typeparam>
        /// <param name="matchThreshold">The desired levels of tolerance to compare the objects against. This value should be between 0.0f and 1.0f.</param>
        /// <returns>Returns a list of tuples pairing the best matches found between the two lists. Any leftover objects are paired with an empty (default) object.</returns>
        public IEnumerable<Tuple<string, object, object>> FindBestMatches<T>(float matchThreshold) where T : class
        {
            // Clamps out-of-range thresholds, so 1.5 becomes 1 and -0.2 becomes 0. A negative
            // value therefore never reaches the first pass of MatchedFacts, where it would pair
            // facts regardless of score.
            if (matchThreshold < 0)
            {
                matchThreshold = 0;
            }
            else if (matchThreshold > 1)
            {
                matchThreshold = 1;
            }

            // Takes the first public property of exactly List<T>. A person type without one, or
            // with a null list, gives null rather than an empty result, so callers must check for
            // null.
            var property = _personFTM.GetType().GetProperties().FirstOrDefault(t => t.PropertyType == typeof(List<T>));
            if (property == null)
            {
                return null;
            }

            var factsFTM = property.GetValue(_personFTM) as List<T>;
            if (factsFTM == null)
            {
                return null;
            }

            // Matching removes paired facts from the lists it gets, so it works on copies. The
            // person's lists keep their contents, but the fact objects are shared and can still
            // have Confidence or Quality set.
            var copyFactsFTM = new List<T>(factsFTM);

            property = _personFS.GetType().GetProperties().FirstOrDefault(t => t.PropertyType == typeof(List<T>));
            if (property == null)
            {
                return null;
            }

            var factsFS = property.GetValue(_personFS) as List<T>;
            if (factsFS == null)
            {
                return null;
            }

            var copyFactsFS = new List<T>(factsFS);

            // Names and genders are labelled as personal information and events as individual
            // facts; spouse relations build their own per-spouse labels.
            if (typeof(T) == typeof(Name) || typeof(T) == typeof(Gender))
            {
                return MatchedFacts(copyFactsFTM, copyFactsFS, matchThreshold).Select(factInfo => new Tuple<string, object, object>(Resources.PersonalInformationLabel, factInfo.Item1, factInfo.Item2));
            }
            else if (typeof(T) == typeof(Event))
            {
                return MatchedIndividualFacts(copyFactsFTM, copyFactsFS, matchThreshold).Select(factInfo => new Tuple<string, object, object>(Resources.IndividualFactsLabel, factInfo.Item1, factInfo.Item2));
            }
            else if (typeof(T) == typeof(FamilyRelation))
            {
                return MatchedSpouseFacts(copyFactsFTM, copyFactsFS, matchThreshold);
            }

            // Any other T returns null, even when the person has a list of it.
            return null;
        }

        /// <summary>
        /// Facts paired by FindMatches are removed from both arguments. The result lists matched
        /// pairs in the order found, then FTM leftovers with a null FS side, then FS leftovers with
        /// a null FTM side.
        /// </summary>
        private List<Tuple<T, T>> MatchedFacts<T>(ICollection<T> factsFTM, ICollection<T> factsFS, float matchThreshold) where T : class
        {
            var matchedFacts = new List<Tuple<T, T>>();

            //Called 3 times to fully run set enumerations multiple times for all exact matches
            FindMatches(matchedFacts, factsFTM, factsFS, matchThreshold);
            // The second pass, at 0, accepts any pair scoring above 0. For example, take FTM {a,
            // b} and FS {x, y} with scores a-x 0.9, a-y 0.4, b-x 0.95 and b-y 0.7, at threshold
            // 0.8. Pass one pairs b with x and finds nothing for a-y. Pass two then pairs a with y
            // at 0.4.
            if (factsFTM.Any() && factsFS.Any())
            {
                FindMatches(matchedFacts, factsFTM, factsFS, 0.0f);
            }
            if (factsFTM.Any() && factsFS.Any())
            {
                // The third pass, at -1, pairs whatever remains without a score cutoff. It runs
                // until one side is empty, so at most one of the two leftover blocks below is
                // added.
                FindMatches(matchedFacts, factsFTM, factsFS, -1.0f);
            }

            if (factsFTM.Any())
            {
                matchedFacts.AddRange(factsFTM.Select(fact => new Tuple<T, T>(fact, default(T))));
            }
            if (factsFS.Any())
            {
                matchedFacts.AddRange(factsFS.Select(fact => new Tuple<T, T>(default(T), fact)));
            }

            return matchedFacts;
        }

        /// <summary>
        /// Splits both lists by event type for each entry of _individualFacts and matches each type
        /// separately, so a birth is only paired with a birth. Each type's block follows
        /// MatchedFacts, and the blocks are appended in _individualFacts order. Non-Event facts and
        /// events of other types do not appear.
        /// </summary>
        private List<Tuple<T, T>> MatchedIndividualFacts<T>(IEnumerable<T> factsFTM, IEnumerable<T> factsFS, float matchThreshold) where T : class
        {
            var matchedIndividualFacts = new List<Tuple<T, T>>();
            // Each type builds fresh filtered lists, so MatchedFacts removes from those and not
            // from the copies passed in.
            foreach (var matchedPair in _individualFacts.Select(factType => new { factType, individualFactsFTM = factsFTM.Select(fact => new { fact, evt = fact as Event }).Where(a => a.evt != null && a.evt.Type == factType).Select(a => a.fact).ToList() })
                .Select(a => new { a, individualFactsFS = factsFS.Select(fact => new { fact, evt = fact as Event }).Where(d => d.evt != null && d.evt.Type == a.factType).Select(d => d.fact).ToList() })
                .Select(a => MatchedFacts(a.a.individualFactsFTM, a.individualFactsFS, matchThreshold)))
            {
                matchedIndividualFacts.AddRange(matchedPair.Select(factPair => new Tuple<T, T>(factPair.Item1, factPair.Item2)));
            }

            return matchedIndividualFacts;
        }

        /// <summary>
        /// For each FTM Husband or Wife relation whose spouse has a FamilySearch identifier, finds
        /// the FS spouse relation whose spouse carries an equal identifier. It then pairs the
        /// couple's marriage events and shared children under one group label. FS spouse relations
        /// with no FTM counterpart never appear in the result.
        /// </summary>
        private IEnumerable<Tuple<string, object, object>> MatchedSpouseFacts<T>(IEnumerable<T> factsFTM, ICollection<T> factsFS, float matchThreshold) where T : class
        {
            var matchedSpouses = new List<Tuple<string, object, object>>();

            foreach (var fact in factsFTM)
            {
                var relation = fact as FamilyRelation;
                if (relation == null || (relation.Type != FamilyRelationType.Husband && relation.Type != FamilyRelationType.Wife))
                {
                    continue;
                }

                var spouseFTM = _containerFTM.GetPerson(relation.TargetGid);

                // Identity, not similarity, decides spouse matches, so an FTM spouse without a
                // FamilySearch identifier is skipped and left out of the result.
                var spouseFTMId = spouseFTM.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearch);
                if (spouseFTMId == null)
                {
                    continue;
                }
                
                // These keep their empty values when no FS spouse matches. That yields a spouse
                // pair with a null FS side and no leftover-children tuple.
                T bestMatch = default(T);
                List<Tuple<Event, Event>> matchedWeddingEvents = new List<Tuple<Event, Event>>();
                List<Tuple<FamilyRelation, FamilyRelation>> matchedChildren = new List<Tuple<FamilyRelation, FamilyRelation>>();
                FamilyRelationList unmatchedChildrenFTM = null;
                FamilyRelationList unmatchedChildrenFS = null;
                foreach (var factFS in factsFS)
                {
                    var relationFS = factFS as FamilyRelation;
                    if (relationFS == null || (relationFS.Type != FamilyRelationType.Husband && relationFS.Type != FamilyRelationType.Wife))
                    {
                        continue;
                    }

                    var spouseFS = _containerFS.GetPerson(relationFS.TargetGid);
                    
                    var spouseFSId = spouseFS.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearch);
                    // Uses object.Equals, so a missing FS identifier never equals the FTM one,
                    // which is non-null here.
                    if (!Equals(spouseFSId, spouseFTMId))
                    {
                        continue;
                    }

                    // Husband or Wife relations of equal type get Confidence 1 on both sides; the
                    // score argument has no effect on relations.
                    CheckForExactMatch(relation, relationFS, 1f);

                    bestMatch = factFS;
                    // Compares only the marriage events each spouse records toward its own root
                    // person. These go through the three-pass MatchedFacts, so unpaired marriages
                    // on either side are kept too.
                    matchedWeddingEvents = MatchedFacts(spouseFTM.Events.Where(evt => evt.Type == EventType.Marriage && evt.TargetGid == _personFTM.Gid).ToList(), spouseFS.Events.Where(evt => evt.Type == EventType.Marriage && evt.TargetGid == _personFS.Gid).ToList(), matchThreshold);
                    // Children come from the spouse's family and are compared only if they also
                    // name the root person as father or mother.
                    List<FamilyRelation> spouseChildrenFTM = spouseFTM.Family.Where(childRelation => childRelation.Type == FamilyRelationType.Child).ToList();
                    List<FamilyRelation> spouseChildrenFS = spouseFS.Family.Where(childRelation => childRelation.Type == FamilyRelationType.Child).ToList();
                    // Both leftover lists start with all of the spouse's children. They lose each
                    // child that gets paired, compared or turns out not to be shared.
                    unmatchedChildrenFTM = new FamilyRelationList(spouseChildrenFTM);
                    unmatchedChildrenFS = new FamilyRelationList(spouseChildrenFS);
                    foreach (var child in spouseChildrenFTM)
                    {
                        var childFTM = _containerFTM.GetPerson(child.TargetGid);
                        
                        // A child of the spouse alone is dropped from the leftovers and never
                        // shown.
                        if (childFTM.Family.FirstOrDefault(parentRelation => (parentRelation.Type == FamilyRelationType.Father || parentRelation.Type == FamilyRelationType.Mother) && parentRelation.TargetGid == _personFTM.Gid) == null)
                        {
                            unmatchedChildrenFTM.Remove(child);
                            continue;
                        }

                        // A shared child without a FamilySearch identifier stays in the FTM
                        // leftovers instead of getting a pair.
                        var childFTMId = childFTM.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearch);
                        if (childFTMId == null)
                        {
                            continue;
                        }

                        FamilyRelation matchedChild = null;
                        // Every FS child is checked for each FTM child; if several carry an equal
                        // identifier, the last one found wins.
                        foreach (var fsChild in spouseChildrenFS)
                        {
                            var childFS = _containerFS.GetPerson(fsChild.TargetGid);

                            // FS children not shared with the FS root are dropped from the FS
                            // leftovers in the same way.
                            if (childFS.Family.FirstOrDefault(parentRelation => (parentRelation.Type == FamilyRelationType.Father || parentRelation.Type == FamilyRelationType.Mother) && parentRelation.TargetGid == _personFS.Gid) == null)
                            {
                                unmatchedChildrenFS.Remove(fsChild);
                                continue;
                            }

                            var childFSId = childFS.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearch);
                            if (!Equals(childFSId, childFTMId))
                            {
                                continue;
                            }

                            CheckForExactMatch(child, fsChild, 1f);
                            matchedChild = fsChild;
                        }
                        // Each shared FTM child with an identifier yields a pair, with a null FS
                        // side when no FS child matched.
                        matchedChildren.Add(matchedChild != null ? new Tuple<FamilyRelation, FamilyRelation>(child, matchedChild) : new Tuple<FamilyRelation, FamilyRelation>(child, null));
                        unmatchedChildrenFTM.Remove(child);
                        // Matched FS children leave the FS leftovers, so only unpaired FS children
                        // remain there.
                        unmatchedChildrenFS.Remove(matchedChild);
                    }
                }
                // The label joins the connected-spouse text with two renderings of the FTM
                // relation, made by the converter under the "P" and "ID" parameters. It groups
                // every tuple produced for this spouse.
                string groupingInfo = string.Format("{0}, {1}   FSID: {2}", Resources.ConnectedSpouseLabel, _relationConverter.Convert(new object[] { relation, _containerFTM }, typeof(string), "P", CultureInfo.CurrentUICulture), _relationConverter.Convert(new object[] { relation, _containerFTM }, typeof(string), "ID", CultureInfo.CurrentUICulture));
                // Order per spouse: the spouse relation pair, then marriage event pairs, then
                // child pairs, then at most one tuple holding the remaining children lists.
                matchedSpouses.Add(bestMatch != null ? new Tuple<string, object, object>(groupingInfo, fact, bestMatch) : new Tuple<string, object, object>(groupingInfo, fact, null));
                matchedSpouses.AddRange(matchedWeddingEvents.Select(factPair => new Tuple<string, object, object>(groupingInfo, factPair.Item1, factPair.Item2)));
                matchedSpouses.AddRange(matchedChildren.Select(childPair => new Tuple<string, object, object>(groupingInfo, childPair.Item1, childPair.Item2)));
                // Both lists are set together only when an FS spouse matched; an empty side is
                // passed as null.
                if ((unmatchedChildrenFTM != null && unmatchedChildrenFTM.Any()) || (unmatchedChildrenFS != null && unmatchedChildrenFS.Any()))
                {
                    matchedSpouses.Add(new Tuple<string, object, object>(groupingInfo, unmatchedChildrenFTM.Any() ? unmatchedChildrenFTM : null, unmatchedChildrenFS.Any() ? unmatchedChildrenFS : null));
                }
            }

            return matchedSpouses;
        }

        /// <summary>
        /// Greedy pairing. Each round finds the highest-scoring remaining pair that scores above 0
        /// and at least matchThreshold, adds it to facts and removes both members from their lists.
        /// Rounds stop when either list is empty, or after as many rounds as the larger list had at
        /// the start, so a round finding nothing cannot loop forever.
        /// </summary>
        private void FindMatches<T>(ICollection<Tuple<T, T>> facts, ICollection<T> factsFTM, ICollection<T> factsFS, float matchThreshold) where T : class
        {
            var loops = factsFTM.Count > factsFS.Count ? factsFTM.Count() : factsFS.Count();
            var loopCounter = 0;
            while (factsFTM.Any() && factsFS.Any() && loopCounter < loops)
            {
                T bestMatchFTM = default(T);
                T bestMatchFS = default(T);

                // Starting at 0 with a strict comparison means a pair scoring exactly 0 is never
                // accepted, even at threshold 0.
                float bestScore = 0.0f;
                foreach (var fact in factsFTM)
                {
                    foreach (var factFS in factsFS)
                    {
                        // A negative threshold skips scoring and leaves the last FTM and last FS
                        // fact scanned as the pair.
                        if (matchThreshold < 0)
                        {
                            bestMatchFTM = fact;
                            bestMatchFS = factFS;
                            continue;
                        }

                        var score = _compareService.Compare(fact, factFS, _personFTM, _personFS);
                        // A score equal to the current best does not replace it, so among ties the
                        // first pair in scan order wins.
                        if (score <= bestScore || score < matchThreshold)
                        {
                            continue;
                        }

                        bestScore = score;
                        bestMatchFTM = fact;
                        bestMatchFS = factFS;
                    }
                }

                // Null on either side means no pair qualified. Nothing is removed, and the next
                // round repeats the same search.
                if (!Equals(bestMatchFTM, null) && !Equals(bestMatchFS, null))
                {
                    // Looks again for another FTM fact that beats bestScore against the chosen FS
                    // fact. In the negative case bestScore is still 0, so this picks the other FTM
                    // fact scoring highest above 0, or keeps the last FTM fact.
                    foreach (var fact in factsFTM)
                    {
                        if (fact == bestMatchFTM)
                        {
                            continue;
                        }

                        var score = _compareService.Compare(fact, bestMatchFS, _personFTM, _personFS);
                        if (score <= bestScore || score < matchThreshold)
                        {
                            continue;
                        }

                        bestScore = score;
                        bestMatchFTM = fact;
                    }

                    // Only a positive threshold marks exact matches; the 0 and -1 passes pair
                    // facts without touching Confidence or Quality.
                    if (matchThreshold > 0)
                    {
                        CheckForExactMatch(bestMatchFTM, bestMatchFS, bestScore);
                    }

                    // The check above compares references, since T is a class, while Remove uses
                    // the collection's own equality.
                    facts.Add(new Tuple<T, T>(bestMatchFTM, bestMatchFS));
                    factsFTM.Remove(bestMatchFTM);
                    factsFS.Remove(bestMatchFS);
                }
                loopCounter++;
            }
        }

        /// <summary>
        /// Sets Confidence, and for events also Quality, to 1 on both objects of a pair and never
        /// lowers either value. The conditions depend on T, and any other type is ignored.
        /// </summary>
        private static void CheckForExactMatch<T>(T bestMatchFTM, T bestMatchFS, float bestScore)
        {
            // Names and genders need a score of at least 1, so at 0.99 nothing changes.
            if (typeof(T) == typeof(Name))
            {
                if (bestScore < 1)
                {
                    return;
                }

                var nameFTM = bestMatchFTM as Name;
                var nameFS = bestMatchFS as Name;

                if (nameFTM == null || nameFS == null)
                {
                    return;
                }

                nameFTM.Confidence = nameFS.Confidence = 1;
            }
            else if (typeof(T) == typeof(Gender))
            {
                if (bestScore < 1)
                {
                    return;
                }

                var genderFTM = bestMatchFTM as Gender;
                var genderFS = bestMatchFS as Gender;

                if (genderFTM == null || genderFS == null)
                {
                    return;
                }

                genderFTM.Confidence = genderFS.Confidence = 1;
            }
            else if (typeof(T) == typeof(FamilyRelation))
            {
                // Relations ignore the score: equal types are enough, apart from the modifier rule
                // for children.
                var relationFTM = bestMatchFTM as FamilyRelation;
                var relationFS = bestMatchFS as FamilyRelation;

                if (relationFTM == null || relationFS == null || relationFTM.Type != relationFS.Type)
                {
                    return;
                }

                if (relationFTM.Type == FamilyRelationType.Child)
                {
                    // For children, Natural, NotSet and Extended count as the same, so Natural
                    // against NotSet is exact; any other modifier must equal the other side's.
                    if ((relationFTM.Modifier == FamilyRelationModifierType.Natural || relationFTM.Modifier == FamilyRelationModifierType.NotSet || relationFTM.Modifier == FamilyRelationModifierType.Extended) && (relationFS.Modifier == FamilyRelationModifierType.Natural || relationFS.Modifier == FamilyRelationModifierType.NotSet || relationFS.Modifier == FamilyRelationModifierType.Extended))
                    {
                        relationFTM.Confidence = relationFS.Confidence = 1;
                    }
                    else if (relationFTM.Modifier == relationFS.Modifier)
                    {
                        relationFTM.Confidence = relationFS.Confidence = 1;
                    }
                }
                else
                {
                    relationFS.Confidence = relationFTM.Confidence = 1;
                }
            }
            else if (typeof(T) == typeof(Event))
            {
                var eventFTM = bestMatchFTM as Event;
                var eventFS = bestMatchFS as Event;

                if (eventFTM == null || eventFS == null)
                {
                    return;
                }

                // A score of 1 or more sets both fields. Below that, equal dates set Confidence
                // and equal places set Quality, each independently, so at 0.8 with equal dates but
                // different places only Confidence becomes 1.
                if (bestScore >= 1)
                {
                    eventFTM.Confidence = eventFS.Confidence = 1;
                    eventFTM.Quality = eventFS.Quality = 1;
                    return;
                }

                if (eventFTM.Date.Equals(eventFS.Date))
                {
                    eventFTM.Confidence = eventFS.Confidence = 1;
                }
                if (eventFTM.Place.Equals(eventFS.Place))
                {
                    eventFTM.Quality = eventFS.Quality = 1;
                }
            }
        }
    }
}
