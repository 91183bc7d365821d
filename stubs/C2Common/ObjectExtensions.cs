// Stand-in for the maker's C2Common value helper EqualsOneOf.
using System.Collections.Generic;
using System.Linq;

namespace C2Common
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Whether value equals any of values, e.g. 2.EqualsOneOf(1, 2) gives true.
        /// </summary>
        public static bool EqualsOneOf<T>(this T value, params T[] values)
        {
            return values.Contains(value, EqualityComparer<T>.Default);
        }
    }
}
