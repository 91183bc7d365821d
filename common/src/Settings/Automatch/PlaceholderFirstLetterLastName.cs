using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The first letter of the last name.
    /// </summary>
    [Serializable]
    public class PlaceholderFirstLetterLastName : IPlaceholder
    {
        public string Name
        {
            get { return Resources.IDS_PLACEHOLDER_FIRST_LETTER_LAST_NAME; }
        }
    }
}
