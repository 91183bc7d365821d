using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A primary mailbox on an Exchange or Office 365 source, identified by its mailbox Guid.
    /// </summary>
    [Serializable]
    public class MigrationSourceMailboxExchange : MigrationSourceMailbox
    {
        public MigrationSourceMailboxExchange(Guid mailboxID, string strEmailAddress)
            : base(mailboxID.ToString(), strEmailAddress)
        {
            Alias = string.Empty;
            Department = string.Empty;
            ServerName = string.Empty;
            ExchangeDatabase = string.Empty;
        }

        public string Alias { get; set; }

        public string Department { get; set; }

        /// <summary>
        /// The Exchange server holding the mailbox.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// The mailbox database holding the mailbox.
        /// </summary>
        public string ExchangeDatabase { get; set; }
    }
}
