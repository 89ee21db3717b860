/*
 * Stand-in for the outside assembly MyFamily.Shared: serial day numbers (Julian day numbers of the
 * Gregorian calendar), the date built from one, and title case.
 */
using System;
using System.Globalization;

namespace MyFamily.Shared
{
    public static class SDNDate
    {
        /// <summary>
        /// The Julian day number of a Gregorian date.
        /// </summary>
        public static int Encode(int year, int month, int day)
        {
            var a = (14 - month) / 12;
            var y = year + 4800 - a;
            var m = month + 12 * a - 3;
            return day + (153 * m + 2) / 5 + 365 * y + y / 4 - y / 100 + y / 400 - 32045;
        }
    }

    /// <summary>
    /// A calendar date read back from a serial day number.
    /// </summary>
    public class Date
    {
        private readonly int _year;
        private readonly int _month;
        private readonly int _day;

        private Date(int year, int month, int day)
        {
            _year = year;
            _month = month;
            _day = day;
        }

        public static Date CreateInstance(int sdn)
        {
            var a = sdn + 32044;
            var b = (4 * a + 3) / 146097;
            var c = a - 146097 * b / 4;
            var d = (4 * c + 3) / 1461;
            var e = c - 1461 * d / 4;
            var m = (5 * e + 2) / 153;
            return new Date(100 * b + d - 4800 + m / 10, m + 3 - 12 * (m / 10), e - (153 * m + 2) / 5 + 1);
        }

        /// <summary>
        /// The date as "d MMM yyyy", such as "12 Mar 1850".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2:0000}", _day, CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(_month), _year);
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// The text in title case, such as "Father" for "father".
        /// </summary>
        public static string ToProper(this string value)
        {
            return value == null ? null : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
        }
    }
}
