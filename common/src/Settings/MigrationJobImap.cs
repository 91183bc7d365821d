using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A job migrating mailboxes from an IMAP server; each source mailbox carries its own login.
    /// </summary>
    [Serializable]
    public class MigrationJobImap : MigrationJob
    {
        public MigrationJobImap(Guid uniqueID)
            : base(uniqueID)
        {
        }
    }
}
