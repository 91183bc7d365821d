using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Records how an assignment was matched, with a short preview text and the full details.
    /// </summary>
    [Serializable]
    public class MatchingDescription
    {
        /// <summary>
        /// A new description means no matching has been made yet, with empty texts.
        /// </summary>
        public MatchingDescription()
            : this(MatchingMode.NotSpecified)
        {
        }

        public MatchingDescription(MatchingMode mode)
            : this(mode, string.Empty)
        {
        }

        public MatchingDescription(MatchingMode mode, string strPreview)
            : this(mode, strPreview, string.Empty)
        {
        }

        public MatchingDescription(MatchingMode mode, string strPreview, string strDetails)
        {
            Mode = mode;
            // Null becomes empty only here; the public setters store whatever they are given, null
            // included.
            Preview = strPreview ?? string.Empty;
            Details = strDetails ?? string.Empty;
        }

        public MatchingMode Mode { get; set; }

        public string Preview { get; set; }

        public string Details { get; set; }
    }
}
