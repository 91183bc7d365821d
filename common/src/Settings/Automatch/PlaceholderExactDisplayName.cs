using System;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The whole display name taken as it is: a display-name format of any text alone.
    /// </summary>
    [Serializable]
    public class PlaceholderExactDisplayName : PlaceholderDisplayName
    {
        public PlaceholderExactDisplayName()
            : base(new IPlaceholder[] { new PlaceholderAnyText() })
        {
        }
    }
}
