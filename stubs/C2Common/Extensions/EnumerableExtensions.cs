// Stand-in for the maker's C2Common sequence helpers of C2Common.Extensions: the last element of a given type.
using System.Collections;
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
    }
}
