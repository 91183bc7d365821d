using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// What an assignment migrates from; Issues holds the problems the service found with it.
    /// </summary>
    [Serializable]
    [KnownType(typeof(MigrationSourceMailboxExchange))]
    [KnownType(typeof(MigrationSourceMailboxArchive))]
    [KnownType(typeof(MigrationSourceMailboxImap))]
    [KnownType(typeof(MigrationSourcePublicFolders))]
    public abstract class MigrationSource
    {
        protected MigrationSource(string strSourceID)
        {
            SourceID = strSourceID ?? string.Empty;
            Issues = new List<ResourceIssue>();
        }

        /// <summary>
        /// Identifies the source within its connection: the mailbox Guid for Exchange, the login
        /// address for IMAP.
        /// </summary>
        public string SourceID { get; set; }

        /// <summary>
        /// Name shown and sorted on when the source has no mailbox fields.
        /// </summary>
        public abstract string SourceName { get; }

        public List<ResourceIssue> Issues { get; set; }
    }
}
