/*
 * Stand-in for the outside assembly RecordLinkage: scores how alike two values are, from 0 to 1,
 * through match algorithms registered by value type and key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using F23.StringSimilarity;

namespace RecordLinkage
{
    public interface IMatchAlgorithm<in T>
    {
        float Match(IEntityCompareService service, T a, T b, object contextA, object contextB);
    }

    public interface IEntityCompareService
    {
        void Register<T>(IMatchAlgorithm<T> algorithm, string key);

        float Compare(object a, object b, object contextA, object contextB, string key = null);
    }

    public class EntityCompareService : IEntityCompareService
    {
        private readonly Dictionary<Tuple<Type, string>, Func<object, object, object, object, float>> _algorithms =
            new Dictionary<Tuple<Type, string>, Func<object, object, object, object, float>>();

        public void Register<T>(IMatchAlgorithm<T> algorithm, string key)
        {
            _algorithms[Tuple.Create(typeof(T), key)] = (a, b, contextA, contextB) => algorithm.Match(this, (T)a, (T)b, contextA, contextB);
        }

        /// <summary>
        /// Uses the algorithm registered under the key for the value's type or its nearest base
        /// type; 0 when there is none or either value is null.
        /// </summary>
        public float Compare(object a, object b, object contextA, object contextB, string key = null)
        {
            if (a == null || b == null)
            {
                return 0f;
            }

            for (var type = a.GetType(); type != null; type = type.BaseType)
            {
                if (_algorithms.TryGetValue(Tuple.Create(type, key), out var algorithm) && type.IsInstanceOfType(b))
                {
                    return algorithm(a, b, contextA, contextB);
                }
            }

            return 0f;
        }
    }

    /// <summary>
    /// Jaro-Winkler similarity of two strings.
    /// </summary>
    public class JaroWinklerProximityMatchAlgorithm : IMatchAlgorithm<string>
    {
        private readonly JaroWinkler _jaroWinkler = new JaroWinkler();

        public float Match(IEntityCompareService service, string a, string b, object contextA, object contextB)
        {
            return (float)_jaroWinkler.Similarity(a, b);
        }
    }

    /// <summary>
    /// Reads a date text: the formal +yyyy-MM-dd (the sign optional) or any invariant date.
    /// </summary>
    public class Iso8601DateNormalizer
    {
        private static readonly Regex Formal = new Regex(@"^[+]?(\d{4}-\d{2}-\d{2})$");

        internal bool TryRead(string text, out DateTime date)
        {
            var formal = Formal.Match(text?.Trim() ?? string.Empty);
            var value = formal.Success ? formal.Groups[1].Value : text;
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }

    /// <summary>
    /// Date texts are alike by how few days lie between them: 1 for the same date, 0 for ten years
    /// or more apart. Texts that do not normalise are alike only when they are equal.
    /// </summary>
    public class DateStringMatchAlgorithm : IMatchAlgorithm<string>
    {
        private const double DaysToNoMatch = 3652.5;

        private readonly Iso8601DateNormalizer _normalizer;

        public DateStringMatchAlgorithm(Iso8601DateNormalizer normalizer)
        {
            _normalizer = normalizer;
        }

        public float Match(IEntityCompareService service, string a, string b, object contextA, object contextB)
        {
            if (!_normalizer.TryRead(a, out var dateA) || !_normalizer.TryRead(b, out var dateB))
            {
                return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase) ? 1f : 0f;
            }

            var days = Math.Abs((dateA.Date - dateB.Date).TotalDays);
            return (float)Math.Max(0, 1 - days / DaysToNoMatch);
        }
    }
}
