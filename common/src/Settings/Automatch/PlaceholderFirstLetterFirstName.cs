using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The first letter of the first name.
    /// </summary>
    [Serializable]
    public class PlaceholderFirstLetterFirstName : IPlaceholder
    {
        public string Name
        {
            get { return Resources.IDS_PLACEHOLDER_FIRST_LETTER_FIRST_NAME; }
        }
    }
}
