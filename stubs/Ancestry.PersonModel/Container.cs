/*
 * Stand-in for the outside assembly Ancestry.PersonModel (the shared person model): the record
 * container, its collection type and the value types the facts use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ancestry.PersonModel
{
    /// <summary>
    /// The collection a container keeps its persons in.
    /// </summary>
    public class Set<T> : List<T>
    {
        public Set()
        {
        }

        public Set(IEnumerable<T> items) : base(items)
        {
        }
    }

    /// <summary>
    /// A group of records; the first person is the one the container is about.
    /// </summary>
    public class Container
    {
        public Set<Person> Persons { get; set; } = new Set<Person>();

        public List<object> Citations { get; set; }

        public List<object> Media { get; set; }

        public List<object> Repositories { get; set; }

        public List<object> Sources { get; set; }

        public List<object> Trees { get; set; }

        public Person Root
        {
            get { return Persons.FirstOrDefault(); }
        }

        public Person GetPerson(GID gid)
        {
            return Persons.FirstOrDefault(p => p.Gid == gid);
        }
    }

    /// <summary>
    /// A person's id, equal by value.
    /// </summary>
    public class GID
    {
        public GID(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override bool Equals(object obj)
        {
            return obj is GID other && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return (Value ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }

        public static bool operator ==(GID a, GID b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(GID a, GID b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// A calendar date taken from a DateTime or from a formal date text.
    /// </summary>
    public class NormalizedDate
    {
        private static readonly Regex Formal = new Regex(@"^\+?(\d{4})-(\d{2})-(\d{2})$");

        public NormalizedDate(DateTime date)
        {
            Year = date.Year;
            Month = date.Month;
            Day = date.Day;
        }

        /// <summary>
        /// Reads a complete formal date, +yyyy-MM-dd with the sign optional.
        /// </summary>
        /// <exception cref="FormatException">The text is not such a date.</exception>
        public NormalizedDate(string formal) : this(ParseFormal(formal))
        {
        }

        public int Year { get; }

        public int Month { get; }

        public int Day { get; }

        private static DateTime ParseFormal(string formal)
        {
            if (formal != null && Formal.IsMatch(formal)
                && DateTime.TryParseExact(formal.TrimStart('+'), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return date;
            }

            throw new FormatException("Not a formal date: " + formal);
        }
    }
}
