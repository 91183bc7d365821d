using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// A display name that follows the given format.
    /// </summary>
    [Serializable]
    public class PlaceholderDisplayName : PlaceholderComplex
    {
        public PlaceholderDisplayName(IEnumerable<IPlaceholder> format)
            : base(format)
        {
        }
    }
}
