// Stand-in for the maker's C2Common enumerable helpers: ForEach on any sequence, as List<T> has it.
using System;
using System.Collections.Generic;

namespace C2Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs action on each element, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> elements, Action<T> action)
        {
            foreach (T element in elements)
                action(element);
        }
    }
}
