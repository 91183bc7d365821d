using System;
using C2ExchangeMigration.Common.Settings.MailboxSearching;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A job migrating from Exchange on premises or Office 365, with mailboxes found by search
    /// settings or listed in a CSV file.
    /// </summary>
    [Serializable]
    public class MigrationJobExchange : MigrationJob
    {
        public MigrationJobExchange(Guid uniqueID)
            : base(uniqueID)
        {
            MailboxesSearchSettings = new MailboxesSearchSettings();
            MigrationType = MigrationType.PrimaryMailboxes;
        }

        public MailboxesSearchSettings MailboxesSearchSettings { get; set; }

        public bool MigrateFromOffice365 { get; set; }

        public bool MigrateFromCsv { get; set; }

        /// <summary>
        /// The source connection logs on without a domain.
        /// </summary>
        public bool UseNoDomain { get; set; }

        public MigrationType MigrationType { get; set; }
    }
}
