using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// An e-mail address (or login) that follows the given format.
    /// </summary>
    [Serializable]
    public class PlaceholderEmail : PlaceholderComplex
    {
        public PlaceholderEmail(IEnumerable<IPlaceholder> format)
            : base(format)
        {
        }
    }
}
