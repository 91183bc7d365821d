/*
 * Wraps engine statistics objects for data binding: one facade covers a whole migration job, one
 * covers a single assignment's statistics and one covers the source mailbox's description. Each
 * facade holds the latest engine object and derives its display strings from it on every read. An
 * Update call swaps in the new object, recomputes progress where it applies and raises change
 * notifications. The job facade also asks the job management service for the job's schedule, both
 * in its constructor and on each statistics update, so it can show the next scheduled start.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Statistics;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common.Mvvm;
using System;

namespace ExchangeMigration.Console.Data
{

    /// <summary>
    /// Mailbox counts come only from the four-argument Update, while item counts, condition and
    /// timing come from the MigrationsJobStatistics passed to the other Update.
    /// </summary>
    class MigrationJobStatisticsFacade : BindableBase
    {
        public long TotalMailboxCount { get; private set; }
        public long InProgressMailboxesCount { get; private set; }
        public long MigratedMailboxCount { get; private set; }
        public long DontMigrateMailboxCount { get; private set; }

        public SchedulerState SchedulerState { get; private set; }

        private MigrationsJobStatistics m_statistics;
        public long MigratedItemCount { get { return m_statistics.MigratedItemCount; } }
        public long MailboxesItemCount { get { return m_statistics.MailboxesItemCount; } }
        public long ExcludedItemCount { get { return m_statistics.ExcludedItemCount; } }
        public long FailedItemCount { get { return m_statistics.FailedItemCount; } }
        public MigrationCondition Condition { get { return m_statistics.Condition; } }

        public string BytesPerSecond
        {
            get
            {
                // Speed is shown only while the job is in progress; any other status gives "N/A".
                return m_statistics.Condition.Status != MigrationStatus.InProgress
                    ? "N/A"
                    : m_statistics.CurrentBytesPerSecond.FormatSpeed("/s");
            }
        }

        public string TimeLeft
        {
            get
            {
                return m_statistics.TimeLeft.FormatTimeLeft();
            }
        }

        public int Percentage
        {
            get
            {
                // Scales the progress value by 100 and converts it with Convert.ToInt32, which
                // rounds halves to even: 0.125 gives 12 and 0.375 gives 38.
                return System.Convert.ToInt32(m_progress.Percentage * 100);
            }
        }

        public string StartTime
        {
            get
            {
                return m_statistics.Condition.StartTime == null ? "N/A" : m_statistics.Condition.StartTime.Value.ToString();
            }
        }

        public string FinishTime
        {
            get
            {
                return m_statistics.Condition.FinishTime == null ? "N/A" : m_statistics.Condition.FinishTime.Value.ToString();
            }
        }

        public string NextStartTime
        {
            get
            {
                // Shows the manual-start text in three cases: there is no scheduler state, the job
                // has not started and is not a rescan, or the next start is DateTime.MaxValue. A
                // missing statistics object or condition counts as NotStarted, so a rescan
                // schedule on a job that never ran still shows its next start time.
                if ((SchedulerState == null) ||
                     ((!SchedulerState.IsRescan) &&
                     ((m_statistics?.Condition?.Status ?? MigrationStatus.NotStarted) == MigrationStatus.NotStarted)) ||
                     (SchedulerState.NextStartTime == DateTime.MaxValue))
                    return Properties.Resources.IDS_MIGRATION_PROGRESS_BOX_NEXT_START_TIME_MANUAL;

                return SchedulerState.NextStartTime.ToString();
            }
        }

        public string Duration
        {
            get
            {
                // Only days, hours and minutes are shown and seconds are dropped, so a duration of
                // 90 seconds reads as 0 days 0 hours 1 minutes.
                return string.Format("{0} days {1} hours {2} minutes", m_progress.Duration.Days, m_progress.Duration.Hours, m_progress.Duration.Minutes);
            }
        }

        /// <summary>
        /// Replaced on each statistics Update. The constructor does not compute progress, so until
        /// then Percentage and Duration read this initial value.
        /// </summary>
        private MigrationProgress m_progress = new MigrationProgress(0);

        public MigrationJobStatisticsFacade(Guid jobID)
        {
            m_statistics = new MigrationsJobStatistics(jobID, false);
            // Looks up the schedule through the UniqueID of the statistics object just created,
            // which means building this facade makes a service call.
            this.SchedulerState = GetSchedulerState(m_statistics.UniqueID);
        }

        public void Update(MigrationsJobStatistics statistics)
        {
            Ensure.ParamNotNull(statistics, nameof(statistics));
            this.m_statistics = statistics;
            // Progress is computed once per update rather than on every read, so Percentage and
            // Duration match the statistics object that was swapped in.
            this.m_progress = this.m_statistics.CalculateProgress();
            // The schedule is fetched again on every update, so schedule changes show up without
            // recreating the facade.
            this.SchedulerState = GetSchedulerState(statistics.UniqueID);
            this.OnAnyPropertyChanged();
        }

        /// <summary>
        /// Downloads the job by ID and builds a ScheduleOperator from its scheduler and rescan flag
        /// only when scheduling is enabled; a null job, a null scheduler, a disabled schedule or
        /// any exception each yield null.
        /// </summary>
        private SchedulerState GetSchedulerState(Guid jobID)
        {
            try
            {
                MigrationJob job = new ServiceMigrationJobsManagementCaller().Service.DownloadMigrationJob(jobID);
                if (job?.MigrationScheduler?.Enable ?? false)
                {
                    ScheduleOperator pScheduler = new ScheduleOperator(job.MigrationScheduler.Scheduler, job.MigrationScheduler.IsRescan);
                    return pScheduler.GetSchedulerState();
                }
            }
            catch { /* ignored */ }
            return null;
        }

        /// <summary>
        /// Sets the mailbox counts separately from the statistics object and raises notifications
        /// for these four properties only.
        /// </summary>
        public void Update(long total, long inProgress, long migrated, long dontMigrate)
        {
            TotalMailboxCount = total;
            InProgressMailboxesCount = inProgress;
            MigratedMailboxCount = migrated;
            DontMigrateMailboxCount = dontMigrate;

            OnPropertyChanged("TotalMailboxCount");
            OnPropertyChanged("InProgressMailboxesCount");
            OnPropertyChanged("MigratedMailboxCount");
            OnPropertyChanged("DontMigrateMailboxCount");
        }
    }

    partial class MailboxDescriptionFacade : BindableBase
    {
        public MigrationSource Data
        {
            get; private set;
        }

        public string ServerName
        {
            get { return TryGetValue<MigrationSourceMailboxExchange>((k) => k.ServerName); }
        }

        public string ExchangeDatabase
        {
            get { return TryGetValue<MigrationSourceMailboxExchange>((k) => k.ExchangeDatabase); }
        }

        public string Department
        {
            get { return TryGetValue<MigrationSourceMailboxExchange>((k) => k.Department); }
        }

        public string Alias
        {
            get { return TryGetValue<MigrationSourceMailboxExchange>((k) => k.Alias); }
        }

        public string FirstName
        {
            get
            {
                // Name parts exist only on MigrationSourceMailbox sources; every other source
                // gives an empty string.
                return Data is MigrationSourceMailbox ? ((MigrationSourceMailbox)Data).FirstName : string.Empty;
            }
        }

        public string LastName
        {
            get
            {
                return Data is MigrationSourceMailbox ? ((MigrationSourceMailbox)Data).LastName : string.Empty;
            }
        }

        public string DisplayName
        {
            get
            {
                // Sources that are not a MigrationSourceMailbox fall back to SourceName.
                return Data is MigrationSourceMailbox ? ((MigrationSourceMailbox)Data).DisplayName : Data.SourceName;
            }
        }

        public MailboxType SourceType
        {
            get
            {
                // Public folders are checked before archives, and any source matching neither maps
                // to Primary.
                if (Data is MigrationSourcePublicFolders)
                {
                    return MailboxType.PublicFolders;
                }
                else if (Data is MigrationSourceMailboxArchive)
                {
                    return MailboxType.Archive;
                }

                return MailboxType.Primary;
            }
        }

        public MailboxDescriptionFacade(MigrationSource source)
        {
            // A null source is rejected both here and in Update, so the getters can read Data
            // without null checks.
            Ensure.ParamNotNull(source, nameof(source));
            this.Data = source;
        }

        public void Update(MigrationSource source)
        {
            Ensure.ParamNotNull(source, nameof(source));

            this.Data = source;
            // Notifies every bound property, since all of them derive from Data.
            this.OnAnyPropertyChanged();
        }
    }

    /// <summary>
    /// Unlike the job facade, this one computes progress in its constructor, so Percentage and
    /// Duration reflect the initial statistics from the start.
    /// </summary>
    class MailboxMigrationStatisticsFacade : BindableBase
    {
        private MigrationAssignmentStatistics m_statistics;
        public long MigratedItemCount { get { return m_statistics.MigratedItemCount; } }
        public long MailboxItemCount { get { return m_statistics.MailboxItemCount; } }
        public long ExcludedItemCount { get { return m_statistics.ExcludedItemCount; } }
        public long FailedItemCount { get { return m_statistics.FailedItemCount; } }
        public MigrationCondition Condition { get { return m_statistics.Condition; } }

        public int StatusSortIndex
        {
            get
            {
                // Maps the condition to a sort rank, and the first matching branch wins. Example:
                // stopped with IsWarning gives 2 even when IsCriticalError is also set, and
                // stopped with only IsCriticalError gives 8, unless validation is in progress (3)
                // or creation is in progress (4) or failed (5).
                if (this.Condition.IsCriticalError == false &&
                    this.Condition.IsWarning       == false &&
                    this.Condition.Status          == MigrationStatus.Stopped)
                {
                    return 1;
                }
                else if (this.Condition.IsWarning && this.Condition.Status == MigrationStatus.Stopped)
                {
                    return 2;
                }
                else if (this.Condition.MailboxValidationStatus == MailboxValidationStatus.InProgress)
                {
                    return 3;
                }
                else if (this.Condition.MailboxCreationStatus == MailboxCreationStatus.InProgress)
                {
                    return 4;
                }
                else if (this.Condition.MailboxCreationStatus == MailboxCreationStatus.Failed)
                {
                    return 5;
                }
                else if (this.Condition.Status == MigrationStatus.InProgress)
                {
                    return 6;
                }
                else if (this.Condition.Status == MigrationStatus.Finalizing)
                {
                    return 7;
                }
                else if (this.Condition.IsCriticalError && this.Condition.Status == MigrationStatus.Stopped)
                {
                    return 8;
                }
                else if (this.Condition.Status == MigrationStatus.Completed)
                {
                    return 9;
                }
                else if (this.Condition.Status == MigrationStatus.Cancelled)
                {
                    return 10;
                }
                else
                {
                    // Any other combination, such as a mailbox that has not started and has no
                    // validation or creation activity, ranks 11.
                    return 11;
                }
            }
        }

        /// <summary>
        /// Raw speed, usable for sorting, whereas the formatted text below reads "N/A" outside
        /// InProgress.
        /// </summary>
        public double BytesPerSecond { get { return m_statistics.CurrentBytesPerSecond; } }
        public string DisplayedBytesPerSecond
        {
            get
            {
                return m_statistics.Condition.Status != MigrationStatus.InProgress
                    ? "N/A"
                    : m_statistics.CurrentBytesPerSecond.FormatSpeed("/s");
            }
        }
        public string TimeLeft
        {
            get
            {
                // Unlike the job facade, this also hides the remaining time outside InProgress.
                return m_statistics.Condition.Status != MigrationStatus.InProgress
                    ? "N/A"
                    : m_statistics.TimeLeft.FormatTimeLeft();
            }
        }

        public int Percentage
        {
            get
            {
                return System.Convert.ToInt32(m_progress.Percentage * 100);
            }
        }
        public string StartTime
        {
            get
            {
                return m_statistics.Condition.StartTime == null ? "N/A" : m_statistics.Condition.StartTime.Value.ToString();
            }
        }
        public string FinishTime
        {
            get
            {
                return m_statistics.Condition.FinishTime == null ? "N/A" : m_statistics.Condition.FinishTime.Value.ToString();
            }
        }

        public string Duration
        {
            get
            {
                return string.Format("{0} days {1} hours {2} minutes", m_progress.Duration.Days, m_progress.Duration.Hours, m_progress.Duration.Minutes);
            }
        }

        public FolderMigrationStatistics Folders
        {
            get
            {
                return m_statistics.Folders;
            }
        }

        private MigrationProgress m_progress = new MigrationProgress(0);

        public MailboxMigrationStatisticsFacade(Guid assignmentID)
        {
            // Statistics are built from the assignment ID alone, and progress is computed from
            // them right away.
            m_statistics = new MigrationAssignmentStatistics(assignmentID);
            m_progress = m_statistics.CalculateProgress();
        }

        public void Update(MigrationAssignmentStatistics statistics)
        {
            Ensure.ParamNotNull(statistics, nameof(statistics));

            this.m_statistics = statistics;
            this.m_progress = statistics.CalculateProgress();

            this.OnAnyPropertyChanged();
        }

        public Guid AssignmentID
        {
            // Read from the current statistics object, so it follows whatever object the last
            // Update supplied.
            get { return this.m_statistics.AssignmentID; }
        }
    }
}
