using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// One rule that selects source mailboxes for a job (or excludes them).
    /// </summary>
    [Serializable]
    public abstract class MailboxSearchFilter
    {
    }
}
