/*
 * Turns a migration job into read-only display strings for a summary view. One constructor works
 * from a saved job facade, resolving connection names by ID from the connections service. The
 * other works from a wizard configuration model that already holds the connection objects. Both
 * share helpers for the time filter, scheduler and action texts, and choose how to describe
 * mailboxes by the kind of source. Both finish with UpdateJobTypeDescription, which reads the two
 * migrate flags and so must run after they are set.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Common.Formatters;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels
{
    class ControlJobSummaryViewModel
    {
        public string JobName { get; private set; }
        public string TimeFilter { get; private set; }
        public string FolderFilter { get; private set; }
        public string SourceConnection { get; private set; }
        public string TargetConnection { get; private set; }
        public string MailboxesDescription { get; private set; }
        public bool SchedulerEnabled { get; private set; }
        public string SchedulerImageTooltip { get; private set; }
        public string SchedulerDescription { get; private set; }
        public string ActionTypeDescription { get; private set; }
        public int ConcurrencySettings { get; private set; }
        public decimal MaxSizeSettings { get; private set; }
        public string JobTypeDescription { get; private set; }
        public bool MigratePrimaryMailboxes { get; private set; }
        public bool MigrateArchiveMailboxes { get; private set; }

        /// <summary>
        /// Builds the summary from a stored job; assignments are only needed for IMAP jobs.
        /// </summary>
        public ControlJobSummaryViewModel(
            MigrationJobFacade job,
            IServiceConnections serviceConnections,
            IEnumerable<MigrationAssignment> assignments)
        {
            // Ensure
            Ensure.ParamNotNull(job, nameof(job));
            // The assignments argument is not checked; a null value is handled below as zero
            // mailboxes.
            Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));

            // Members initialization
            JobName = job.JobName;
            TimeFilter = PrepareTimeFilterDesc(job.TimeFilterSettings);
            SchedulerEnabled = job.SchedulerSettings.Enable;
            SchedulerDescription = PrepareSchedulerDescription(job.SchedulerSettings);
            ActionTypeDescription = PrepareActionTypeDescription(job.SchedulerSettings);
            // The tooltip stays empty when scheduling is off. When it is on, an every-week
            // schedule gets the weekly text and any other scheduler type gets the individual-weeks
            // text.
            SchedulerImageTooltip = string.Empty;
            if (SchedulerEnabled)
                SchedulerImageTooltip = job.SchedulerSettings.Scheduler is ScheduleForEveryWeek ? 
                            Resources.IDS_SCHEDULER_TOOLTIP_DESCRIPTION_WEEKRECURENCE : 
                            Resources.IDS_SCHEDULER_TOOLTIP_DESCRIPTION_INDIVIDUALWEEKS;
            // Folder type descriptions are joined with a comma and a space, so two types give "A,
            // B".
            FolderFilter = string.Join(", ", job.FolderFilterSettings.FolderTypes.Select(x => x.ToDescription()));
            // If no connection has the job's ID, FirstOrDefault returns null and the ?. operator
            // leaves the name null instead of throwing.
            SourceConnection = serviceConnections.SourceConnections.FirstOrDefault(x => x.ID == job.SourceConnectionID)?.DisplayName;
            TargetConnection = serviceConnections.TargetConnections.FirstOrDefault(x => x.ID == job.TargetConnectionID)?.DisplayName;
            ConcurrencySettings = job.ConcurrencySettings;
            // The allowed size is stored in bytes and is shown as megabytes through the
            // FromBytes/ToMB conversion.
            MaxSizeSettings = job.AllowedMessageSize.FromBytes().ToMB();

            switch (job.MigrationJobType)
            {
                case EnumSourceConnectionType.IMAP:
                    // IMAP jobs count their assignments. A count of 1 uses the singular format; 0,
                    // 3 or a null list (counted as 0) use the plural one.
                    var totalMailboxes = assignments == null ? 0 : assignments.Count();
                    MailboxesDescription = string.Format(totalMailboxes == 1 ? 
                        Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_SINGLE : Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL, totalMailboxes);
                    break;
                default:
                    var fomatter = new MailboxesSearchSettingsFormatter();
                    var formatted = fomatter.Format(job.MailboxSearchSettings);
                    // TrimEnd strips every trailing period from the formatter output, not only the
                    // last one.
                    MailboxesDescription = formatted.TrimEnd('.');
                    break;
            }

            // The facade already exposes these flags as booleans.
            MigratePrimaryMailboxes = job.MigratePrimaryMailboxes;
            MigrateArchiveMailboxes = job.MigrateArchiveMailboxes;

            // Must stay after both flags are assigned, since it reads them.
            UpdateJobTypeDescription();
        }

        /// <summary>
        /// Builds the summary from wizard data, where the connections are already objects and may
        /// be null.
        /// </summary>
        public ControlJobSummaryViewModel(MigrationJobConfigurationModel configuration)
        {
            // Ensure
            Ensure.ParamNotNull(configuration, nameof(configuration));

            // Members initialization
            JobName = configuration.MigrationJobName;
            TimeFilter = PrepareTimeFilterDesc(configuration.MigrationTimeFiltering);
            SchedulerEnabled = configuration.MigrationScheduler.Enable;
            SchedulerDescription = PrepareSchedulerDescription(configuration.MigrationScheduler);
            ActionTypeDescription = PrepareActionTypeDescription(configuration.MigrationScheduler);
            SchedulerImageTooltip = string.Empty;
            if (SchedulerEnabled)
                SchedulerImageTooltip = configuration.MigrationScheduler.Scheduler is ScheduleForEveryWeek ? 
                            Resources.IDS_SCHEDULER_TOOLTIP_DESCRIPTION_WEEKRECURENCE : 
                            Resources.IDS_SCHEDULER_TOOLTIP_DESCRIPTION_INDIVIDUALWEEKS;
            FolderFilter = string.Join(", ", configuration.MigratedFolderTypes.FolderTypes.Select(x => x.ToDescription()));
            SourceConnection = configuration.SourceConnection?.DisplayName;
            TargetConnection = configuration.TargetConnection?.DisplayName;
            ConcurrencySettings = configuration.ConcurrentMigrationsCount;
            MaxSizeSettings = configuration.AllowedMessageSize.FromBytes().ToMB();
            // This branches on the model's runtime type rather than on the job type enum. Exchange
            // models get the search-settings text, and every other model gets a mailbox count.
            switch (configuration)
            {
                case MigrationJobConfigurationExchangeModel exchangeModel:
                    var fomatter = new MailboxesSearchSettingsFormatter();
                    var formatted = fomatter.Format(exchangeModel.MailboxesSearchSettings);
                    MailboxesDescription = formatted.TrimEnd('.');
                    break;
                default:
                    // MigrationAssignments is used directly here, with no null guard.
                    var totalMailboxes = configuration.MigrationAssignments.Count;
                    MailboxesDescription = string.Format(totalMailboxes == 1 ?
                        Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_SINGLE : Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL, totalMailboxes);
                    break;
            }

            // MigrationType is a flag set, so a value holding both flags marks both primary and
            // archive mailboxes.
            MigratePrimaryMailboxes = configuration.MigrationType.HasFlag(MigrationType.PrimaryMailboxes);
            MigrateArchiveMailboxes = configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes);

            UpdateJobTypeDescription();
        }

        // Methods
        private void UpdateJobTypeDescription()
        {
            // Archive plus primary gives the combined text. Archive alone gives the archive text,
            // primary alone gives the primary text, and neither gives an empty string.
            if (MigrateArchiveMailboxes)
                JobTypeDescription = MigratePrimaryMailboxes ? 
                            Resources.IDS_PRIMARY_AND_ARCHIVE_MAILBOXES_CAPITALIZED : 
                            Resources.IDS_ARCHIVE_MAILBOXES_CAPITALIZED;
            else if (MigratePrimaryMailboxes)
                JobTypeDescription = Resources.IDS_PRIMARY_MAILBOXES_EXPLICITE_CAPITALIZED;
            else
                JobTypeDescription = "";
        }

        private string PrepareSchedulerDescription(MigrationJobScheduleSettings schedulerSettings)
        {
            // A disabled scheduler always gets the disabled text, whatever scheduler object it
            // holds.
            if (schedulerSettings.Enable == false)
                return Resources.IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DISABLE;

            switch (schedulerSettings.Scheduler)
            {
                case ScheduleForEveryWeek everyWeekSchedule:
                    {
                        // Start and stop dates use ToShortDateString, so their format follows the
                        // current culture.
                        return string.Format(Resources.IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_WEEK_FROM_TO,
                            everyWeekSchedule.StartSchedule.ToShortDateString(), everyWeekSchedule.StopSchedule.ToShortDateString());
                    }
                case ScheduleForNumberedWeeks numberedWeeksSchedule:
                    {
                        var format = string.Empty;
                        // A Count above 1 picks the plural format; a Count of 1 or 0 picks the
                        // singular one. The Keys are then joined, so weeks 1 and 3 give "1, 3".
                        if (numberedWeeksSchedule.Count > 1)
                            format = Resources.IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_SELECTED_WEEKS_PLURAL;
                        else
                            format = Resources.IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_SELECTED_WEEK_SINGULAR;

                        return string.Format(format, string.Join(", ", numberedWeeksSchedule.Keys));
                    }
            }

            // Any other scheduler type, including a null Scheduler (type patterns never match
            // null), gives an empty string.
            return string.Empty;
        }

        private string PrepareActionTypeDescription(MigrationJobScheduleSettings schedulerSettings)
        {
            // Disabled scheduling means a manual start. Enabled scheduling with IsRescan means a
            // delta migration, and enabled without it means full data migrations.
            if (!schedulerSettings.Enable)
                return Resources.IDS_JOB_WIZARD_SUMMARY_MANUAL_START_MIGRATION_TEXT;

            if (schedulerSettings.IsRescan)
                return Resources.IDS_JOB_WIZARD_SUMMARY_SCHEDULED_TYPE_DELTA_MIGRATION_TEXT;

            return Resources.IDS_JOB_WIZARD_SUMMARY_SCHEDULED_TYPE_FULL_DATA_MIGRATIONS_TEXT;
        }

        private string PrepareTimeFilterDesc(MigrationTimeFiltering timeFiltering)
        {
            // "All" ignores the date. "Newer" appends the starting date after the prefix and a
            // space. "Older" and any unlisted direction share the older-items text with the same
            // date.
            switch (timeFiltering.Direction)
            {
                case TimeFrameDirection.All:
                    return Resources.IDS_JOB_TIMEFILTER_ALL_ITEMS_RADIO;
                case TimeFrameDirection.Newer:
                    return Resources.IDS_JOB_TIMEFILTER_NEWER_ITEMS_RADIO_PREFIX + " " + timeFiltering.MigrationFrameStartingDate.ToShortDateString();
                case TimeFrameDirection.Older:
                default:
                    return Resources.IDS_JOB_TIMEFILTER_OLDER_ITEMS_RADIO + " " + timeFiltering.MigrationFrameStartingDate.ToShortDateString();
            }
        }
    }
}
