using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The source mailboxes of a job: those selected by any condition, except those selected by
    /// any exclusion.
    /// </summary>
    [Serializable]
    public class MailboxesSearchSettings
    {
        public MailboxesSearchSettings()
        {
            Conditions = new List<MailboxSearchFilter>();
            Exclusions = new List<MailboxSearchFilter>();
        }

        public MailboxesSearchSettings(IEnumerable<MailboxSearchFilter> conditions, IEnumerable<MailboxSearchFilter> exclusions)
            : this()
        {
            if (conditions != null)
                Conditions.AddRange(conditions);

            if (exclusions != null)
                Exclusions.AddRange(exclusions);
        }

        public List<MailboxSearchFilter> Conditions { get; private set; }

        public List<MailboxSearchFilter> Exclusions { get; private set; }
    }
}
