using System;
using System.Runtime.Serialization;
using C2ExchangeMigration.Common.Settings.Automatch;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A migration job as stored by the migration service: the settings shared by Exchange and
    /// IMAP jobs.
    /// </summary>
    [Serializable]
    [KnownType(typeof(MigrationJobExchange))]
    [KnownType(typeof(MigrationJobImap))]
    public abstract class MigrationJob
    {
        protected MigrationJob(Guid uniqueID)
        {
            UniqueID = uniqueID;
            DisplayName = string.Empty;
            MigrationScheduler = new MigrationJobScheduleSettings();
            MigrationTimeFiltering = new MigrationTimeFiltering();
            MigaratedFolderTypes = new MigratedFolderTypes();
            MailboxesCreationSettings = new MailboxCreationSettings();
            AutomatchSettings = new AutomatchSettings();
        }

        public Guid UniqueID { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Jobs with a lower number run first.
        /// </summary>
        public int Priority { get; set; }

        public Guid SourceConnectionID { get; set; }

        public Guid TargetConnectionID { get; set; }

        public MigrationJobScheduleSettings MigrationScheduler { get; set; }

        public MigrationTimeFiltering MigrationTimeFiltering { get; set; }

        public MigratedFolderTypes MigaratedFolderTypes { get; set; }

        /// <summary>
        /// How many mailboxes of the job are migrated at the same time.
        /// </summary>
        public int ConcurrentMigrationsCount { get; set; }

        /// <summary>
        /// Largest message migrated, in bytes.
        /// </summary>
        public long AllowedMessageSize { get; set; }

        public MailboxCreationSettings MailboxesCreationSettings { get; set; }

        public AutomatchSettings AutomatchSettings { get; set; }
    }
}
