// Stand-in for the maker's C2Common.Extensions helpers on Active Directory search results and
// entries: the values of a multi-valued attribute.
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace C2Common.Extensions
{
    public static class DirectoryServicesExtensions
    {
        /// <summary>
        /// The attribute's values of type T; none when the attribute was not loaded or is empty.
        /// </summary>
        public static IEnumerable<T> GetValuesOrDefault<T>(this SearchResult result, string strName)
        {
            return result.Properties.Contains(strName) ? result.Properties[strName].OfType<T>().ToList() : new List<T>();
        }

        public static IEnumerable<T> GetValuesOrDefault<T>(this DirectoryEntry entry, string strName)
        {
            return entry.Properties.Contains(strName) ? entry.Properties[strName].OfType<T>().ToList() : new List<T>();
        }
    }
}
