using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Totals of a migration job over all its mailboxes, as reported by the migration service.
    /// </summary>
    [Serializable]
    public class MigrationsJobStatistics
    {
        public Guid UniqueID { get; private set; }

        public MigrationCondition Condition { get; set; }

        /// <summary>
        /// Items in all mailboxes of the job.
        /// </summary>
        public long MailboxesItemCount { get; set; }

        public long MigratedItemCount { get; set; }

        public long ExcludedItemCount { get; set; }

        public long FailedItemCount { get; set; }

        /// <summary>
        /// Current transfer rate of the whole job.
        /// </summary>
        public double CurrentBytesPerSecond { get; set; }

        /// <summary>
        /// Estimated time to finish; null while unknown.
        /// </summary>
        public TimeSpan? TimeLeft { get; set; }

        /// <summary>
        /// Empty statistics of a job not started yet, or still listing its mailboxes when
        /// isEnumerating is set.
        /// </summary>
        public MigrationsJobStatistics(Guid jobID, bool isEnumerating)
        {
            UniqueID = jobID;
            Condition = new MigrationJobCondition(isEnumerating ? MigrationStatus.Enumerating : MigrationStatus.NotStarted, isEnumerating);
        }

        /// <summary>
        /// Processed share of the job's items and the time the job has run.
        /// </summary>
        public MigrationProgress CalculateProgress()
        {
            return MigrationProgress.Calculate(Condition, MailboxesItemCount, MigratedItemCount + ExcludedItemCount + FailedItemCount);
        }
    }
}
