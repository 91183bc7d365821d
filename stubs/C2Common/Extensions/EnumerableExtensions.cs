// Stand-in for the maker's C2Common sequence helpers of C2Common.Extensions: the last element of a given type, the
// first match or a default made on demand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C2Common.Extensions
{
    public static class SequenceExtensions
    {
        /// <summary>
        /// The last element that is a T, or null when there is none.
        /// </summary>
        public static T LastOfType<T>(this IEnumerable elements) where T : class
        {
            return elements.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// The first element matching the predicate; with none, what defaultValue makes.
        /// </summary>
        public static T FirstOrDefault<T>(this IEnumerable<T> elements, Func<T, bool> predicate, Func<T> defaultValue)
        {
            foreach (T element in elements)
                if (predicate(element))
                    return element;
            return defaultValue();
        }
    }
}
