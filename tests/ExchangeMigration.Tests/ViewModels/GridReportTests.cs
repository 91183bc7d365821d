using System;
using System.IO;
using System.Linq;
using System.Reflection;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Statistics;
using C2Zip2.Native.Interop;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Reports;
using ExchangeMigration.Console.ViewModels;
using Xunit;

namespace ExchangeMigration.Tests.ViewModels
{
    public class GridReportTests
    {
        static MailboxReportDataFacade Report(string strFirstName, string strLastName, FolderMigrationStatistics folder)
        {
            var source = new MigrationSourceMailboxExchange(Guid.NewGuid(), "ann@s.example") { FirstName = strFirstName, LastName = strLastName };
            var item = new MigrationAssignmentListItem(new MigrationAssignment(Guid.NewGuid(), source, new MigrationTargetMailboxExchange(Guid.NewGuid(), "ann@t.example")));
            // The root has an empty name and holds the one folder under test.
            var root = new FolderMigrationStatistics("", FolderDataType.GenericItems);
            root.Folders.Add(folder);
            item.Statistics.Update(new MigrationAssignmentStatistics(item.AssignmentID) { Condition = new MigrationCondition(MigrationStatus.Completed), Folders = root });
            return new MailboxReportDataFacade(item);
        }

        [Fact]
        public void MailboxReportListsTheSelectedFoldersReasonsAndOpensAnItemsDetail()
        {
            var inbox = new FolderMigrationStatistics("Inbox", FolderDataType.MailItems) { TotalItemCount = 10, MigratedItemCount = 8 };
            inbox.Failures.Add(new ItemMigrationFailure("Re: plan", null, "Bad item"));
            var dialogs = new GridDialogs();
            // SelectedFolder is set first; the commands act on it.
            var report = new DlgMailboxReportViewModel(dialogs, Report("Ann", "Lee", inbox)) { SelectedFolder = inbox };

            report.CommandSelectFailures.Execute(null);
            Assert.Equal(inbox.Failures, report.Reasons);
            // The detail is opened before switching to the total, so the only dialog shown is the
            // item's.
            report.CommandOpenDetailWindow.Execute(inbox.Failures[0]);
            report.CommandSelectTotal.Execute(null);

            Assert.Equal("Bad item", Assert.IsType<ItemDetailViewModel>(dialogs.Shown.Single()).Description);
            // The total view holds one entry: TotalItemCount in the resource text, 10 here.
            Assert.Equal(string.Format(Resources.IDS_MAILBOX_REPORT_FOLDER_TOTAL_ITEMS, 10), ((BaseMigrationExclusion)report.Reasons.Single()).Description);
        }

        [Theory]
        [InlineData("Ann", "Lee", MailboxType.Primary)]
        [InlineData("Ann", "", MailboxType.Archive)]
        public void ReportCaptionNamesTheMailboxTypeAndTheOwnerWhenBothNamesAreKnown(string strFirstName, string strLastName, MailboxType type)
        {
            var facade = Report(strFirstName, strLastName, new FolderMigrationStatistics("Inbox", FolderDataType.MailItems));
            facade.SourceMailboxType = type;

            string strType = type == MailboxType.Archive ? Resources.IDS_ARCHIVE_MAILBOX : Resources.IDS_PRIMARY_MAILBOX_IMPLICITE;
            // "Ann", "Lee" gives the bracketed title with "Ann Lee"; an empty last name drops the
            // owner and the brackets.
            Assert.Equal(strLastName == ""
                ? string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE, strType, "ann@s.example")
                : string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE_BRACKETS, strType, "Ann Lee", "ann@s.example"),
                new DlgMailboxReportViewModel(new GridDialogs(), facade).WindowCaption);
        }

        /// <summary>
        /// "Save all" after its folder browser (which cannot be driven here): the general logs and this job's logs,
        /// but no other job's, zipped through 004 under a name not taken yet.
        /// </summary>
        [Fact]
        public void JobsLogFilesAreListedAndSavedAsAZip()
        {
            string strJob = Guid.NewGuid().ToString(), strTarget = Path.Combine(Path.GetTempPath(), "grid-logs-" + Guid.NewGuid().ToString("N"));
            // This job's log, another job's log and a general log, so the test shows what the zip
            // includes and leaves out.
            foreach (var file in new[] { Path.Combine("Jobs", strJob, "ann@s.example", "mailbox.log"), Path.Combine("Jobs", Guid.NewGuid().ToString(), "bob@s.example", "mailbox.log"), Path.Combine("Service", "service.log") })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Directories.Logs, file)));
                File.WriteAllText(Path.Combine(Directories.Logs, file), "log of " + file);
            }
            Directory.CreateDirectory(strTarget);
            var dialogs = new GridDialogs();
            var picker = new DlgLogFilePickerViewModel(strJob, dialogs, dialogs);
            // TryZipFiles is private and is invoked by reflection. If it is renamed, GetMethod
            // returns null and Invoke throws.
            var saveAll = typeof(DlgLogFilePickerViewModel).GetMethod("TryZipFiles", BindingFlags.NonPublic | BindingFlags.Instance);

            // Only this job's mailbox folders are listed.
            Assert.Equal(new[] { "ann@s.example" }, picker.LogFiles);
            saveAll.Invoke(picker, new object[] { strTarget });
            // A second save into the same folder must take the next free name, suffixed "(1)".
            saveAll.Invoke(picker, new object[] { strTarget });

            Assert.True(File.Exists(Path.Combine(strTarget, strJob + "(1).zip")));
            Zip.UncompressArchive(Path.Combine(strTarget, strJob + ".zip"), Path.Combine(strTarget, "out"));
            Assert.True(File.Exists(Path.Combine(strTarget, "out", "Service", "service.log")));
            // Job logs sit at the zip root under the job ID; with no Jobs folder, no other job's
            // logs are included.
            Assert.False(Directory.Exists(Path.Combine(strTarget, "out", "Jobs")));
            Assert.Equal("log of " + Path.Combine("Jobs", strJob, "ann@s.example", "mailbox.log"), File.ReadAllText(Path.Combine(strTarget, "out", strJob, "ann@s.example", "mailbox.log")));
            // The zipping must leave no Temp folder under the logs.
            Assert.False(Directory.Exists(Path.Combine(Directories.Logs, "Temp")));
            // Skipped when an assertion above fails, leaving the folder behind.
            Directory.Delete(strTarget, true);
        }
    }
}
