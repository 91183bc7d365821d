using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The last name.
    /// </summary>
    [Serializable]
    public class PlaceholderLastName : IPlaceholder
    {
        public string Name
        {
            // Holds no state; Name is the same for every instance.
            get { return Resources.IDS_PLACEHOLDER_LAST_NAME; }
        }
    }
}
