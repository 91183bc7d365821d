using System;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// Literal text that must appear as it is.
    /// </summary>
    [Serializable]
    public class PlaceholderExactText : IPlaceholder
    {
        public PlaceholderExactText(string strText)
        {
            Text = strText ?? string.Empty;
        }

        public string Text { get; private set; }

        /// <summary>
        /// The text itself, so a format's text reads back unchanged.
        /// </summary>
        public string Name
        {
            get { return Text; }
        }
    }
}
