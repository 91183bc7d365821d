using System;
using System.Collections.Generic;
using System.Linq;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// Ordered placeholders of a pattern or of a complex placeholder's format.
    /// </summary>
    [Serializable]
    public class PlaceholdersCollection : List<IPlaceholder>
    {
        public PlaceholdersCollection()
        {
        }

        /// <summary>
        /// Copies the given placeholders; the placeholder objects themselves are shared.
        /// </summary>
        public PlaceholdersCollection(IEnumerable<IPlaceholder> placeholders)
            : base(placeholders)
        {
        }

        /// <summary>
        /// The pattern text: the names joined with no separator, e.g. "{FirstName}.{LastName}".
        /// </summary>
        public override string ToString()
        {
            return string.Concat(this.Where(p => p != null).Select(p => p.Name));
        }
    }
}
