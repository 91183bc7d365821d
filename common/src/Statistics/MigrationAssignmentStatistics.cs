using System;
using System.Linq;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Statistics of one mailbox migration (assignment); the item counts are summed over its
    /// folder tree.
    /// </summary>
    [Serializable]
    public class MigrationAssignmentStatistics
    {
        public Guid AssignmentID { get; private set; }

        public MigrationCondition Condition { get; set; }

        /// <summary>
        /// Root of the folder tree; the root stands for the mailbox itself.
        /// </summary>
        public FolderMigrationStatistics Folders { get; set; }

        public double CurrentBytesPerSecond { get; set; }

        /// <summary>
        /// Estimated time to finish; null while unknown.
        /// </summary>
        public TimeSpan? TimeLeft { get; set; }

        public long MailboxItemCount
        {
            get { return Sum(Folders, folder => folder.TotalItemCount); }
        }

        public long MigratedItemCount
        {
            get { return Sum(Folders, folder => folder.MigratedItemCount); }
        }

        public long ExcludedItemCount
        {
            get { return Sum(Folders, folder => folder.Exclusions.Sum(exclusion => exclusion.AffectedItemCount)); }
        }

        public long FailedItemCount
        {
            get { return Sum(Folders, folder => folder.Failures.Sum(failure => failure.AffectedItemCount)); }
        }

        /// <summary>
        /// Empty statistics of a mailbox not started yet.
        /// </summary>
        public MigrationAssignmentStatistics(Guid assignmentID)
        {
            AssignmentID = assignmentID;
            Condition = new MigrationCondition(MigrationStatus.NotStarted);
            Folders = new FolderMigrationStatistics(string.Empty, FolderDataType.GenericItems);
        }

        /// <summary>
        /// Processed share of the mailbox's items and the time its migration has run.
        /// </summary>
        public MigrationProgress CalculateProgress()
        {
            return MigrationProgress.Calculate(Condition, MailboxItemCount, MigratedItemCount + ExcludedItemCount + FailedItemCount);
        }

        private static long Sum(FolderMigrationStatistics folder, Func<FolderMigrationStatistics, long> selector)
        {
            if (folder == null)
                return 0;
            return selector(folder) + folder.Folders.Sum(child => Sum(child, selector));
        }
    }
}
