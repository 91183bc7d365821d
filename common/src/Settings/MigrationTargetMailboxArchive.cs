using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The archive of an existing target mailbox, identified by the mailbox Guid.
    /// </summary>
    [Serializable]
    public class MigrationTargetMailboxArchive : MigrationTargetMailbox
    {
        public MigrationTargetMailboxArchive(Guid mailboxID, string strEmailAddress)
            : base(strEmailAddress)
        {
            MailboxID = mailboxID;
        }

        public Guid MailboxID { get; set; }
    }
}
