using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The mailbox grid's commands (MigrationAssignmentsListViewModel, not yet in the build) followed through their
    /// dialogs and the services below them, doing with each dialog's answer what the grid does.
    /// </summary>
    [Collection("Services")]
    public class GridMailboxTests
    {
        static MigrationAssignments Store(MigrationJob job, params MigrationAssignment[] assignments)
        {
            var jobs = NewJobs();
            jobs.StoreMigrationJob(job, new MigrationAssignments(assignments), false);
            return jobs.DownloadMigrationAssignments(job.UniqueID);
        }

        [Fact]
        public void PriorityChosenInTheDialogIsStoredForEverySelectedMailbox()
        {
            var job = new MigrationJobExchange(Guid.NewGuid());
            var selection = Store(job, Assignment("anna.smith@contoso.com", null), Assignment("bob.jones@contoso.com", null)).Select(a => new MigrationAssignmentListItem(a)).ToList();
            var dialogs = new GridDialogs();
            var dialog = new DlgMailboxPriorityViewModel(1, dialogs, dialogs) { Priority = 5 };

            Assert.True(GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            selection.ForEach(x => x.Assignment.Priority = dialog.Priority);
            NewJobs().UpdateMigrationAssignments(job.UniqueID, new MigrationAssignments(selection.Select(x => x.Assignment.Data)));

            Assert.All(NewJobs().DownloadMigrationAssignments(job.UniqueID), a => Assert.Equal(5, a.Priority));
        }

        [Fact]
        public void NewImapPasswordReplacesTheSelectedMailboxsSource()
        {
            var job = new MigrationJobImap(Guid.NewGuid());
            var item = new MigrationAssignmentListItem(Store(job, new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxImap("ann@imap.example", "old secret"))).Single());
            var source = (MigrationSourceMailboxImap)item.Assignment.Data.MigrationSource;
            var dialog = new DlgPasswordEditorViewModel(new GridDialogs(), source.Password.ToString());

            Assert.Equal("old secret", dialog.Password);
            dialog.Password = "new secret";
            item.Assignment.Data.MigrationSource = new MigrationSourceMailboxImap(source.EmailAddress, dialog.Password);
            NewJobs().UpdateMigrationAssignments(job.UniqueID, new MigrationAssignments(new[] { item.Assignment.Data }));

            var stored = (MigrationSourceMailboxImap)NewJobs().DownloadMigrationAssignments(job.UniqueID).Single().MigrationSource;
            Assert.Equal(("ann@imap.example", "new secret"), (stored.EmailAddress, stored.Password.ToString()));
        }

        /// <summary>
        /// The reset runs in the progress dialog, which closes with OK when done; an account mismatch found before
        /// any mailbox is touched closes it with Cancel, and the grid then gets the error from ThrowOnError.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ResetRunsInTheProgressDialog(bool bMismatch)
        {
            var job = new MigrationJobExchange(Guid.NewGuid());
            var assignment = Store(job, Assignment("anna@fabrikam.com", "anna.smith@contoso.com")).Single();
            var jobs = NewJobs();
            jobs.UpdateMigrationAssignmentCondition(job.UniqueID, assignment.AssignmentID, new MigrationCondition(MigrationStatus.Completed));
            var connection = new ExchangeConnection(Guid.NewGuid(), "migadmin@contoso.com", "migadmin@contoso.com", "Contoso-Migration-1", true, null, null, null);
            var dialog = new DlgOperationProgressResetViewModel();
            dialog.Operation = (progress, cancellation) =>
            {
                if (bMismatch)
                    throw new InvalidOperationException("Failed to reset", new ConnectionDiscrepancyException("Another organisation"));
                progress(new OperationProgressResetModel(assignment, 1, 0));
                jobs.ResetMigrationState(job.UniqueID, assignment, connection);
            };
            var closed = new ManualResetEventSlim();
            bool? result = null;
            dialog.OnViewModelClose += (s, e) => { result = e.DialogResult; closed.Set(); };

            Task.Run(() => dialog.ExecuteOperation());

            Assert.True(closed.Wait(10000));
            Assert.Equal(!bMismatch, result);
            if (bMismatch)
                Assert.IsType<ConnectionDiscrepancyException>(Assert.Throws<InvalidOperationException>(() => dialog.ThrowOnError()).InnerException);
            else
                Assert.True(SpinWait.SpinUntil(() => dialog.Model?.Assignment == assignment, 5000));
            Assert.Equal(bMismatch ? MigrationStatus.Completed : MigrationStatus.NotStarted, jobs.DownloadMigrationMailboxStatistics(job.UniqueID, assignment.AssignmentID).Condition.Status);
        }

        [Fact]
        public void FailedMailboxsAlertShowsWithItsMailboxJobAndDescription()
        {
            var engineAlert = new MigrationAlertMailboxBase { AlertType = AlertType.MailboxFailed, Title = "Migration failed", SourceName = "ann@s.example", JobName = "Sales", OccurrenceTime = new DateTime(2024, 5, 6, 12, 0, 0) };
            engineAlert.DescriptionLines.Add("Access denied");
            var alert = new AlertFacade(engineAlert);

            var details = new DlgAlertDetailsViewModel(new AlertCumulativeFacade(AlertType.MailboxFailed, new List<AlertFacadeAbstract> { alert },
                Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE, Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE_DETAILS_SING, string.Empty));

            Assert.Equal((Resources.IDS_ALERTS_DETAILS_BAD_NEWS_TITLE, Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE + " (1)"), (details.WindowTitle, details.AlertTitle));
            Assert.StartsWith(Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE_DETAILS_SING + "<BR>", details.AlertFormattedDetails);
            Assert.Contains("Migration failed<BR>" + Environment.NewLine + "Mailbox: ann@s.example<BR>" + Environment.NewLine + "Job: Sales<BR>", details.AlertFormattedDetails);
            Assert.EndsWith(string.Format(Resources.IDS_ALERT_INFORMATION, alert.AlertDescription) + Environment.NewLine, details.AlertFormattedDetails);
        }

        [Fact]
        public void ChosenColumnsAreSavedForTheJobAndNoColumnAtAllIsRefused()
        {
            var jobID = Guid.NewGuid();
            var columns = new ConsoleSettingsService(null).DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange);
            var expected = columns.Columns.Where(c => c != MailboxGridColumns.Speed).Concat(new[] { MailboxGridColumns.Department }).ToList();
            var dialogs = new GridDialogs();
            var dialog = new DlgColumnSettingsViewModel(dialogs, columns.Columns.ToList(), new[] { MailboxGridColumns.Department });

            dialog.CommandToggleColumns.Execute(dialog.Columns.Where(c => c.Column == MailboxGridColumns.Speed).ToList());
            dialog.CommandToggleColumns.Execute(dialog.Columns.Where(c => c.Column == MailboxGridColumns.Department).ToList());
            Assert.True(GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            columns.Columns.Clear();
            columns.Columns.AddRange(dialog.Columns.Where(x => x.IsChecked).Select(y => y.Column));
            new ConsoleSettingsService(null).UploadJobColumnsSettings(jobID, columns);

            Assert.Equal(expected, new ConsoleSettingsService(null).DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange).Columns);
            dialog.CommandToggleColumns.Execute(dialog.Columns);
            Assert.Null(GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            Assert.Single(dialogs.Messages);
        }
    }
}
