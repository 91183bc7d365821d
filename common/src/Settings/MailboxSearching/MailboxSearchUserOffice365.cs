using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The given primary mailbox of an Office 365 user.
    /// </summary>
    [Serializable]
    public class MailboxSearchUserOffice365 : MailboxSearchFilter
    {
        public MailboxSearchUserOffice365(MigrationSourceMailbox mailbox)
        {
            Mailbox = mailbox;
        }

        public MigrationSourceMailbox Mailbox { get; private set; }
    }
}
