using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Statistics;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Models.MailboxMatching;

namespace ExchangeMigration.Console.Reports
{
    /// <summary>
    /// Flattens one migration assignment into the strings and counts shown by the summary control
    /// and written by the CSV export. Strings and counts are read once here, so later changes to
    /// the statistics do not reach them.
    /// </summary>
    internal class MailboxReportDataFacade
    {
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string SourceEmailAddress { get; private set; }
        public string TargetEmailAddress { get; private set; }
        public MigrationCondition MailboxCondition { get; private set; }
        public string Percentage { get; private set; }
        public string StartTime { get; private set; }
        public string TimeFrameDescription { get; private set; }
        public string TimeFrame { get; private set; }
        public string Duration { get; private set; }
        public string BytesPerSecond { get; private set; }
        public FolderMigrationStatistics Folders { get; private set; }
        public long TotalItemCount { get; set; }
        public long MigratedItemCount { get; set; }
        public long ExcludedItemCount { get; set; }
        public long FailedItemCount { get; set; }
        public string License { get; set; }

        public MailboxType SourceMailboxType { get; set; }
        public string SourceTypeName { get; set; }

        public TargetMatchingModel TargetMatching { get; set; }

        public string TargetTypeName { get; set; }

        public MailboxReportDataFacade(Data.MigrationAssignmentListItem mailbox)
        {
            Ensure.ParamNotNull(mailbox, "mailbox");

            FirstName = mailbox.Description.FirstName;
            LastName = mailbox.Description.LastName;
            SourceEmailAddress = mailbox.Assignment.SourceEmailAddress;
            // A null or empty target address shows as "Not matched" rather than a blank value.
            TargetEmailAddress = string.IsNullOrEmpty(mailbox.Assignment.TargetMatching.EmailAddress)? "Not matched": mailbox.Assignment.TargetMatching.EmailAddress;
            MailboxCondition = mailbox.Statistics.Condition;
            Percentage = mailbox.Statistics.Percentage.ToString();
            StartTime = mailbox.Statistics.StartTime;
            // Speed stays "N/A" for every status except Staged.
            BytesPerSecond = "N/A";
            Duration = mailbox.Statistics.Duration;
            Folders = mailbox.Statistics.Folders;
            TotalItemCount = mailbox.Statistics.MailboxItemCount;
            MigratedItemCount = mailbox.Statistics.MigratedItemCount;
            ExcludedItemCount = mailbox.Statistics.ExcludedItemCount;
            FailedItemCount = mailbox.Statistics.FailedItemCount;
            SourceMailboxType = mailbox.Assignment.MailboxType;
            SourceTypeName = mailbox.Assignment.MailboxTypeName;
            TargetMatching = mailbox.Assignment.TargetMatching;
            TargetTypeName = mailbox.Assignment.TargetMailboxTypeName;
            License = mailbox.Assignment.LicensingOption.DisplayName;

            // TimeFrame also fills the "Finish time" line of the CSV summary, so for Staged that
            // line holds the estimated time left. The label that says so is used only by the
            // summary control.
            switch (mailbox.Statistics.Condition.Status)
            {
                case MigrationStatus.Staged:
                    BytesPerSecond = mailbox.Statistics.BytesPerSecond.FormatSpeed("/s");
                    TimeFrame = mailbox.Statistics.TimeLeft;
                    TimeFrameDescription = "Est. time left (d.hh:mm):";
                    break;
                case MigrationStatus.Suspended:
                    TimeFrame = mailbox.Statistics.FinishTime;
                    TimeFrameDescription = "Stopped:";
                    break;
                case MigrationStatus.Completed:
                    TimeFrame = mailbox.Statistics.FinishTime;
                    TimeFrameDescription = "Finished:";
                    break;
                case MigrationStatus.Skipped:
                    TimeFrame = mailbox.Statistics.FinishTime;
                    TimeFrameDescription = "Skipped:";
                    break;
                case MigrationStatus.Paused:
                    // SuspensionEnd is turned into text here, so its format follows the current
                    // culture.
                    TimeFrame = mailbox.Statistics.Condition.SuspensionEnd.ToString();
                    TimeFrameDescription = "Suspended till:";
                    break;
                // Any other status shows "N/A" under the "Finished:" label.
                default:
                    TimeFrame = "N/A";
                    TimeFrameDescription = "Finished:";
                    break;
            }
        }
    }
}
