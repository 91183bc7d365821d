using System;
using C2ExchangeMigration.Common.Properties;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// Any text of at least one character.
    /// </summary>
    [Serializable]
    public class PlaceholderAnyText : IPlaceholder
    {
        public string Name
        {
            get { return Resources.IDS_PLACEHOLDER_ANY_TEXT; }
        }
    }
}
