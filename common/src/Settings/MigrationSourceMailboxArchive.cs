using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The archive of an Exchange or Office 365 mailbox; it shares the SourceID of its primary
    /// mailbox.
    /// </summary>
    [Serializable]
    public class MigrationSourceMailboxArchive : MigrationSourceMailbox
    {
        public MigrationSourceMailboxArchive(Guid mailboxID, string strEmailAddress)
            : base(mailboxID.ToString(), strEmailAddress)
        {
        }
    }
}
