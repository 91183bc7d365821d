using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The first name.
    /// </summary>
    [Serializable]
    public class PlaceholderFirstName : IPlaceholder
    {
        public string Name
        {
            // Holds no state; Name is the same for every instance.
            get { return Resources.IDS_PLACEHOLDER_FIRST_NAME; }
        }
    }
}
