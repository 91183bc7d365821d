using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The domain of the target connection (mailbox creation formats).
    /// </summary>
    [Serializable]
    public class PlaceholderTargetDomain : IPlaceholder
    {
        public string Name
        {
            get { return Resources.IDS_PLACEHOLDER_TARGET_DOMAIN; }
        }
    }
}
