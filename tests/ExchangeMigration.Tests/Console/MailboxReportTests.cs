using System;
using System.Linq;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2ExchangeMigration.Common.Statistics;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Common.Formatters;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Reports;
using Xunit;

namespace ExchangeMigration.Tests.Console
{
    /// <summary>
    /// These tests build report facades from in-memory statistics and read back the formatted text.
    /// </summary>
    public class MailboxReportTests
    {
        /// <summary>
        /// 08:00 to 10:30 is the "0 days 2 hours 30 minutes" migration time.
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 5, 6, 8, 0, 0), Finish = new DateTime(2024, 5, 6, 10, 30, 0);

        /// <summary>
        /// With no folder tree given, the root folder is empty. A speed of 2048 bytes/s shows as "2
        /// KB/s" only where the status displays speed.
        /// </summary>
        static MigrationAssignmentListItem Mailbox(MigrationCondition condition, FolderMigrationStatistics root = null)
        {
            var source = new MigrationSourceMailboxExchange(Guid.NewGuid(), "ann@s.example") { FirstName = "Ann", LastName = "Lee" };
            var item = new MigrationAssignmentListItem(new MigrationAssignment(Guid.NewGuid(), source, new MigrationTargetMailboxExchange(Guid.NewGuid(), "ann@t.example")));
            item.Statistics.Update(new MigrationAssignmentStatistics(item.AssignmentID) { Condition = condition, Folders = root ?? new FolderMigrationStatistics("", FolderDataType.GenericItems), CurrentBytesPerSecond = 2048 });
            return item;
        }

        /// <summary>
        /// Totals add across nested folders: 10+4=14 total, 6+3=9 migrated, 2+1=3 excluded, 1
        /// failed. The percent counts migrated, excluded and failed together: 13/14 rounds to 93. A
        /// folder-level exclusion becomes "Affected Item Count 2". Embedded quotes are doubled and
        /// a '\r' in a message becomes a space.
        /// </summary>
        [Fact]
        public void CsvReportHasMailboxSummaryTotalsAndOneRowPerExclusionOrFailure()
        {
            var inbox = new FolderMigrationStatistics("Inbox", FolderDataType.MailItems) { TotalItemCount = 10, MigratedItemCount = 6 };
            inbox.Exclusions.Add(new FolderMigrationExclusion(2, "Too \"big\""));
            inbox.Failures.Add(new ItemMigrationFailure("Re: plan", null, "Bad\ritem"));
            var old = new FolderMigrationStatistics("Old", FolderDataType.MailItems) { TotalItemCount = 4, MigratedItemCount = 3 };
            old.Exclusions.Add(new ItemMigrationExclusion("Party", null, "Date filter"));
            inbox.Folders.Add(old);
            var root = new FolderMigrationStatistics("", FolderDataType.GenericItems);
            root.Folders.Add(inbox);
            var condition = new MigrationCondition(MigrationStatus.Completed, Start, Finish, false, false, false, MailboxCreationStatus.NotCreated, false, MailboxValidationStatus.NotRequested);

            // StringSplitOptions.None keeps the empty string after the final newline, which the
            // expected array ends with.
            var lines = new ReportCsvGenerator().Proceed(new MailboxReportDataFacade(Mailbox(condition, root))).Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal(new[]
            {
                "Mailbox summary", "Mailbox name: ann@s.example", "Source mailbox type: " + Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PRIMARY,
                "Target mailbox address: ann@t.example", "Target mailbox type: " + Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PRIMARY,
                "Mailbox status: Completed", "Percent: 93", "Start time: " + Start, "Finish time: " + Finish, "Migration time: 0 days 2 hours 30 minutes", "Average speed: N/A",
                "", "Total items;Migrated items;Excluded items;Failed items;", "14;9;3;1", "",
                "Folder name;Folder type;Filtered date;Topic;Message;Migration status;",
                "\"Inbox\";MailItems;N/A;Affected Item Count 2;\"Too \"\"big\"\"\";Excluded",
                "\"Inbox\";MailItems;N/A;\"Re: plan\";\"Bad item\";Failure",
                "\"Old\";MailItems;N/A;\"Party\";\"Date filter\";Excluded", "",
            }, lines);
        }

        /// <summary>
        /// Only Staged shows a speed and a time-left label. Paused reads SuspensionEnd, while
        /// Suspended and Skipped show the finish time.
        /// </summary>
        [Theory]
        [InlineData(MigrationStatus.Staged, "Est. time left (d.hh:mm):", "N/A", "2 KB/s")]
        [InlineData(MigrationStatus.Suspended, "Stopped:", "finish", "N/A")]
        [InlineData(MigrationStatus.Skipped, "Skipped:", "finish", "N/A")]
        [InlineData(MigrationStatus.Paused, "Suspended till:", "suspension", "N/A")]
        [InlineData(MigrationStatus.InProgress, "Finished:", "N/A", "N/A")]
        public void ReportTimeFrameFollowsTheMailboxStatus(MigrationStatus status, string description, string timeFrame, string speed)
        {
            // SuspensionEnd is a day after Finish so the Paused case cannot pass by showing the
            // finish time.
            var condition = new MigrationCondition(status, Start, Finish, false, false, false, MailboxCreationStatus.NotCreated, false, MailboxValidationStatus.NotRequested) { SuspensionEnd = Finish.AddDays(1) };

            var report = new MailboxReportDataFacade(Mailbox(condition));

            Assert.Equal(description, report.TimeFrameDescription);
            Assert.Equal(timeFrame == "finish" ? Finish.ToString() : timeFrame == "suspension" ? Finish.AddDays(1).ToString() : timeFrame, report.TimeFrame);
            Assert.Equal(speed, report.BytesPerSecond);
        }

        /// <summary>
        /// Sort order: Stopped (1, or 2 with a warning) comes first. Then come pending creation (3
        /// with validation running, 4 without), failed creation, critical errors, finalizing, and
        /// then Stopped with a critical error (8). Completed, Cancelled and NotStarted are last.
        /// </summary>
        [Theory]
        [InlineData(MigrationStatus.Stopped, false, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 1)]
        [InlineData(MigrationStatus.Stopped, false, true, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 2)]
        [InlineData(MigrationStatus.Stopped, false, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.InProgress, 1)]
        [InlineData(MigrationStatus.Pending, false, false, MailboxCreationStatus.InProgress, MailboxValidationStatus.InProgress, 3)]
        [InlineData(MigrationStatus.Pending, false, false, MailboxCreationStatus.InProgress, MailboxValidationStatus.NotRequested, 4)]
        [InlineData(MigrationStatus.InProgress, false, false, MailboxCreationStatus.Failed, MailboxValidationStatus.NotRequested, 5)]
        [InlineData(MigrationStatus.InProgress, true, false, MailboxCreationStatus.Complete, MailboxValidationStatus.NotRequested, 6)]
        [InlineData(MigrationStatus.Finalizing, false, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 7)]
        [InlineData(MigrationStatus.Stopped, true, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 8)]
        [InlineData(MigrationStatus.Completed, false, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 9)]
        [InlineData(MigrationStatus.Cancelled, false, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 10)]
        [InlineData(MigrationStatus.NotStarted, false, false, MailboxCreationStatus.NotCreated, MailboxValidationStatus.NotRequested, 11)]
        public void StatusSortIndexOrdersStopsWarningsWorkAndEnds(MigrationStatus status, bool critical, bool warning, MailboxCreationStatus creation, MailboxValidationStatus validation, int expected)
        {
            // Start and finish are null. The sort index must not depend on them.
            var condition = new MigrationCondition(status, null, null, critical, warning, false, creation, false, validation);

            Assert.Equal(expected, Mailbox(condition).Statistics.StatusSortIndex);
        }

        /// <summary>
        /// Percent counts migrated, excluded and failed together: (90+5+5)/200 = 50. TimeLeft 1 day
        /// 2 h 30 min formats as "1.02:30", and 75 minutes as "0 days 1 hours 15 minutes".
        /// </summary>
        [Fact]
        public void JobStatisticsShowProgressSpeedAndTimeLeftWhileInProgress()
        {
            var facade = new MigrationJobStatisticsFacade(Guid.NewGuid());
            Assert.Equal("N/A", facade.BytesPerSecond);
            var start = new DateTime(2026, 3, 2, 8, 0, 0);

            facade.Update(new MigrationsJobStatistics(Guid.NewGuid(), false)
            {
                Condition = new MigrationJobCondition(MigrationStatus.InProgress, false) { StartTime = start, FinishTime = start.AddMinutes(75) },
                MailboxesItemCount = 200, MigratedItemCount = 90, ExcludedItemCount = 5, FailedItemCount = 5,
                CurrentBytesPerSecond = 2048, TimeLeft = new TimeSpan(1, 2, 30, 0),
            });

            Assert.Equal(new object[] { 50, "2 KB/s", "1.02:30", "0 days 1 hours 15 minutes", start.AddMinutes(75).ToString() },
                new object[] { facade.Percentage, facade.BytesPerSecond, facade.TimeLeft, facade.Duration, facade.FinishTime });
        }

        /// <summary>
        /// A time is shown only when the schedule is enabled and the job has started, or rescanning
        /// is on. Otherwise the manual-start text is shown.
        /// </summary>
        [Theory]
        [InlineData(false, false, MigrationStatus.InProgress, false)]
        [InlineData(true, false, MigrationStatus.NotStarted, false)]
        [InlineData(true, false, MigrationStatus.InProgress, true)]
        [InlineData(true, true, MigrationStatus.NotStarted, true)]
        public void NextStartTimeComesFromAnEnabledScheduleOnceStartedOrWhenRescanning(bool scheduled, bool rescan, MigrationStatus status, bool expectTime)
        {
            var week = new ScheduleForWeek();
            // The only slot set is hour 3 on tomorrow's weekday, so that is the next start.
            DateTime next = DateTime.Today.AddDays(1).AddHours(3);
            week[next.DayOfWeek, 3] = true;
            var schedule = new ScheduleForEveryWeek();
            schedule.UpdateSchedule(week);
            var job = new MigrationJobExchange(Guid.NewGuid()) { MigrationScheduler = new MigrationJobScheduleSettings(schedule, scheduled, rescan) };
            // The job must be registered in the global store while Update runs. It is removed
            // right after, and NextStartTime still returns the value captured then.
            MigrationServiceStore.Instance.RegisterMigrationJob(job, false);
            var facade = new MigrationJobStatisticsFacade(job.UniqueID);

            facade.Update(new MigrationsJobStatistics(job.UniqueID, false) { Condition = new MigrationJobCondition(status, false) });
            MigrationServiceStore.Instance.UnregisterMigrationJob(job.UniqueID);

            Assert.Equal(expectTime ? next.ToString() : Resources.IDS_MIGRATION_PROGRESS_BOX_NEXT_START_TIME_MANUAL, facade.NextStartTime);
        }

        /// <summary>
        /// Two "all users" conditions collapse into one sentence. Public folders are listed first,
        /// then groups, then OUs, whatever the input order. Each distinguished name becomes a slash
        /// path. Past two addresses the rest collapse into "more". Exclusions with no conditions
        /// give an empty string.
        /// </summary>
        [Theory]
        [InlineData("all", "Include all users.")]
        [InlineData("all except one", "Include all users except  Exchange User *@old.example.")]
        [InlineData("mixed", "Public Folders and AD Groups corp.example/Staff/Sales, corp.example/Staff/Support and OU corp.example/Staff.")]
        [InlineData("many", "Exchange Users a@s.example, b@s.example more.")]
        [InlineData("only exceptions", "")]
        public void SearchSettingsSentenceListsConditionsThenExclusions(string kind, string expected)
        {
            // "only exceptions" contains "except", so it gets the exclusion but no conditions.
            MailboxSearchFilter[] conditions = kind switch
            {
                "mixed" => new MailboxSearchFilter[] { new MailboxSearchOrganizationalUnit("OU=Staff,DC=corp,DC=example"), new MailboxSearchGroup("CN=Sales,OU=Staff,DC=corp,DC=example"),
                    new MailboxSearchPublicFolders(), new MailboxSearchGroup("CN=Support,OU=Staff,DC=corp,DC=example") },
                "many" => new[] { "a", "b", "c", "d" }.Select(name => (MailboxSearchFilter)new MailboxSearchEmailAddress(name + "@s.example")).ToArray(),
                "only exceptions" => new MailboxSearchFilter[0],
                _ => new MailboxSearchFilter[] { new MailboxSearchAllUsers(), new MailboxSearchAllUsers() },
            };
            var exclusions = kind.Contains("except") ? new MailboxSearchFilter[] { new MailboxSearchEmailAddress("*@old.example") } : new MailboxSearchFilter[0];

            Assert.Equal(expected, new MailboxesSearchSettingsFormatter().Format(new MailboxesSearchSettings(conditions, exclusions)));
        }
    }
}
