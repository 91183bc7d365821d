using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// What a job migrates: primary and/or archive mailboxes, or the kind of source it reads.
    /// </summary>
    [Flags]
    public enum MigrationType
    {
        None = 0,
        PrimaryMailboxes = 1,
        ArchiveMailboxes = 2,
        /// <summary>Migration over MAPI from an on-premises Exchange server.</summary>
        Advanced = 4,
        IMAP = 8,
        Office365 = 16
    }
}
