using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Where an assignment migrates to; Issues holds the problems the service found with it.
    /// </summary>
    [Serializable]
    [KnownType(typeof(MigrationTargetNone))]
    [KnownType(typeof(MigrationTargetPublicFolders))]
    [KnownType(typeof(MigrationTargetMailboxExchange))]
    [KnownType(typeof(MigrationTargetMailboxArchive))]
    [KnownType(typeof(MigrationTargetSmtpMailbox))]
    [KnownType(typeof(MigrationTargetSmtpArchive))]
    [KnownType(typeof(MigrationTargetMailboxNew))]
    public abstract class MigrationTarget
    {
        protected MigrationTarget()
        {
            // Every target starts with an empty issue list.
            Issues = new List<ResourceIssue>();
        }

        /// <summary>
        /// Each subtype decides: MigrationTargetNone gives an empty name, mailbox targets their
        /// e-mail address.
        /// </summary>
        public abstract string TargetName { get; }

        public List<ResourceIssue> Issues { get; set; }
    }
}
