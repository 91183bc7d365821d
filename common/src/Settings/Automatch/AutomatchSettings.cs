using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// How a job matches source mailboxes to target users: by patterns, or from a CSV file of
    /// already matched users.
    /// </summary>
    [Serializable]
    public class AutomatchSettings
    {
        public AutomatchSettings()
        {
            Patterns = new List<AutomatchPattern>();
        }

        /// <summary>
        /// Tried in order; a mailbox matches a user when any pattern does.
        /// </summary>
        public List<AutomatchPattern> Patterns { get; private set; }

        /// <summary>
        /// When true, matches come from <see cref="FileMatchingSettings"/> instead of the patterns.
        /// </summary>
        public bool UseFileMatching { get; set; }

        public CsvFileParsingSettings FileMatchingSettings { get; set; }

        /// <summary>
        /// Whether an unmatched mailbox gets a new target user and mailbox.
        /// </summary>
        public bool EnableMailboxCreation { get; set; }

        /// <summary>
        /// Whether mailboxes that already have a target are matched again.
        /// </summary>
        public bool RematchMailboxes { get; set; }
    }
}
