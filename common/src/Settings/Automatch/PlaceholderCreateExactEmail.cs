using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The login part of the source e-mail address (mailbox creation formats).
    /// </summary>
    [Serializable]
    public class PlaceholderCreateExactEmail : IPlaceholder
    {
        public string Name
        {
            get { return Resources.IDS_PLACEHOLDER_CREATE_EXACT_EMAIL; }
        }
    }
}
