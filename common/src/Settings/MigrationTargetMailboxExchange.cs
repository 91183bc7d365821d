using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// An existing primary mailbox on the target, identified by its mailbox Guid.
    /// </summary>
    [Serializable]
    public class MigrationTargetMailboxExchange : MigrationTargetMailbox
    {
        public MigrationTargetMailboxExchange(Guid mailboxID, string strEmailAddress)
            : base(strEmailAddress)
        {
            MailboxID = mailboxID;
        }

        public Guid MailboxID { get; set; }
    }
}
