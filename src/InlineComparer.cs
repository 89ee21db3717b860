/*
 * Builds an IEqualityComparer from two supplied functions, for sets, dictionaries or LINQ. Items
 * the equality function calls equal must get equal hash codes from the other function.
 */
using System;
using System.Collections.Generic;

namespace FTM.UI
{
    public class InlineComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> getEquals;
        private readonly Func<T, int> getHashCode;

        public InlineComparer(Func<T, T, bool> equals, Func<T, int> hashCode)
        {
            getEquals = equals;
            getHashCode = hashCode;
        }

        public bool Equals(T x, T y)
        {
            return getEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return getHashCode(obj);
        }
    }
}
