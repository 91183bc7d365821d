using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The given archive mailbox of an Office 365 user.
    /// </summary>
    [Serializable]
    public class MailboxSearchArchiveOffice365 : MailboxSearchFilter
    {
        public MailboxSearchArchiveOffice365(MigrationSourceMailbox mailbox)
        {
            Mailbox = mailbox;
        }

        public MigrationSourceMailbox Mailbox { get; private set; }
    }
}
