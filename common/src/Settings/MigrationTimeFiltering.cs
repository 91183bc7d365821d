using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Time filter of a job: all items, or only those newer or older than the starting date;
    /// contacts may be migrated in full whatever the filter.
    /// </summary>
    [Serializable]
    public class MigrationTimeFiltering
    {
        /// <summary>
        /// No filtering: all items are migrated.
        /// </summary>
        public MigrationTimeFiltering()
            : this(TimeFrameDirection.All, DateTime.Today, false)
        {
        }

        public MigrationTimeFiltering(TimeFrameDirection direction, DateTime migrationFrameStartingDate, bool bMigrateAllContacts)
        {
            Direction = direction;
            MigrationFrameStartingDate = migrationFrameStartingDate;
            MigrateAllContacts = bMigrateAllContacts;
        }

        public TimeFrameDirection Direction { get; set; }

        public DateTime MigrationFrameStartingDate { get; set; }

        public bool MigrateAllContacts { get; set; }
    }
}
