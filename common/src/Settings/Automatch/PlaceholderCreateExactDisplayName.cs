using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The source display name as it is (mailbox creation formats).
    /// </summary>
    [Serializable]
    public class PlaceholderCreateExactDisplayName : IPlaceholder
    {
        public string Name
        {
            get { return Resources.IDS_PLACEHOLDER_DISPLAY_NAME; }
        }
    }
}
