using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Tests.MailServers;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The mailbox grid's commands (MigrationAssignmentsListViewModel), GridDialogs answering their dialogs. The
    /// column choice is made in the grid's view (a real DataGrid), so its test runs the dialog only.
    /// </summary>
    [Collection("Services")]
    public class GridMailboxTests
    {
        /// <summary>
        /// Stores the job with the assignment and another, selects the job, loads its rows as the updater does and
        /// selects the assignment's.
        /// </summary>
        static MigrationAssignmentsListViewModel Grid(GridDialogs dialogs, MigrationJob job, MigrationAssignment assignment, EwsConnection target = null, AlertsService alerts = null, Connection source = null)
        {
            var jobs = NewJobs();
            var connections = new ServiceConnections();
            if (target != null)
                connections.RegisterTargetConnection(target);
            if (source != null)
                connections.RegisterSourceConnection(source);
            // A second, unselected assignment proves commands touch only the selected row.
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { assignment, Assignment("bob.jones@contoso.com", null) }), false);
            var mailboxes = new MailboxMigrationsService(new MailboxMigrationsProviderManager());
            var grid = new MigrationAssignmentsListViewModel(dialogs, jobs, mailboxes, new ConsoleSettingsService(null), ExchangeService, connections, alerts ?? NewAlerts(), MainJobsListTests.Certificates);
            // The job is selected before its rows are loaded, and the selection is set last
            // because it is taken from MailboxesMigrations.
            MessengerFactory.Default.Send(new MessageJobSelected(jobs.MigrationJobs.Single(f => f.ID == job.UniqueID)));
            new MailboxMigrationsProvidersUpdater().Proceed(mailboxes.OpenMailboxMigrationsProvider(job.UniqueID), CancellationToken.None);
            grid.SelectedItems = grid.MailboxesMigrations.Where(m => m.AssignmentID == assignment.AssignmentID).ToList();
            return grid;
        }

        [Fact]
        public void PriorityChosenInTheDialogIsStoredForTheSelectedMailbox()
        {
            var job = new MigrationJobExchange(Guid.NewGuid());
            // Sets the priority as the user would and answers OK.
            var dialogs = new GridDialogs { OnShow = vm => { ((DlgMailboxPriorityViewModel)vm).Priority = 5; return true; } };

            Grid(dialogs, job, Assignment("anna.smith@contoso.com", null)).CommandSetPriority.Execute(null);

            // Stored order is the selected assignment, then the other; only the first gets 5, and
            // the other keeps 0.
            Assert.Equal(new[] { 5, 0 }, NewJobs().DownloadMigrationAssignments(job.UniqueID).Select(a => a.Priority));
        }

        [Fact]
        public void NewImapPasswordReplacesTheSelectedMailboxsSource()
        {
            var job = new MigrationJobImap(Guid.NewGuid());
            var assignment = new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxImap("ann@imap.example", "old secret"));
            string strShown = null;
            // Captures what the dialog opens with before replacing it.
            var dialogs = new GridDialogs { OnShow = vm => { var d = (DlgPasswordEditorViewModel)vm; strShown = d.Password; d.Password = "new secret"; return true; } };

            Grid(dialogs, job, assignment).CommandChangePassword.Execute(null);

            var stored = (MigrationSourceMailboxImap)NewJobs().DownloadMigrationAssignments(job.UniqueID)[assignment.AssignmentID].MigrationSource;
            // The dialog must open with the stored password, and the address must be kept while
            // the password is replaced.
            Assert.Equal(("old secret", "ann@imap.example", "new secret"), (strShown, stored.EmailAddress, stored.Password.ToString()));
        }

        /// <summary>
        /// A target connection now reaching another organisation stops the reset before any mailbox is touched.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ResetRunsInTheProgressDialog(bool bMismatch)
        {
            var target = Organizations.Contoso();
            // Only the mismatch case gives the connection a different validation ID.
            target.ValidationID = bMismatch ? "another-organisation" : "";
            var job = new MigrationJobExchange(Guid.NewGuid()) { TargetConnectionID = target.ID };
            var assignment = Assignment("anna@fabrikam.com", "anna.smith@contoso.com");
            assignment.MatchingDescription = new MatchingDescription(MatchingMode.Manual);
            var dialogs = new GridDialogs { OnShow = vm =>
            {
                // Only the progress dialog is run; any other dialog, such as a confirmation, is
                // answered OK.
                if (!(vm is DlgOperationProgressResetViewModel progress))
                    return true;
                var closed = new TaskCompletionSource<bool?>();
                progress.OnViewModelClose += (s, e) => closed.TrySetResult(e.DialogResult);
                // ShowDialog must block until the dialog closes, as a modal window does, so the
                // operation runs on another thread. After 10 s the wait gives null, so the test
                // fails instead of hanging.
                Task.Run(() => progress.ExecuteOperation());
                return closed.Task.Wait(10000) ? closed.Task.Result : null;
            } };
            var grid = Grid(dialogs, job, assignment, target);
            // Completed is set after the grid is built, so there is state to reset. In the
            // mismatch case it must survive, showing no mailbox was touched.
            NewJobs().UpdateMigrationAssignmentCondition(job.UniqueID, assignment.AssignmentID, new MigrationCondition(MigrationStatus.Completed));

            grid.CommandResetMigrationAssignmentState.Execute(null);

            // The refusal must be the last dialog shown.
            Assert.Equal(bMismatch, dialogs.Shown.Last() is DlgTemplateMessageBoxViewModel d && d.Description.Contains("does not match"));
            Assert.Equal(bMismatch ? MigrationStatus.Completed : MigrationStatus.NotStarted, NewJobs().DownloadMigrationMailboxStatistics(job.UniqueID, assignment.AssignmentID).Condition.Status);
        }

        /// <summary>
        /// Refreshing all the job's addresses runs in its dialog as the view runs it; the report is written to the
        /// Reports folder with a row per address and handed to the shell to open (here, with no browser, refused).
        /// </summary>
        [Fact]
        public void RefreshedAddressesAreReportedInAnHtmlFile()
        {
            var (source, target) = (Organizations.Contoso(), Organizations.Fabrikam());
            var job = new MigrationJobExchange(Guid.NewGuid()) { SourceConnectionID = source.ID, TargetConnectionID = target.ID };
            var assignment = new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.Parse("4789f8cf-0e6e-4e6d-9917-e3b098e7cceb"), "anna.old@contoso.com"));
            var dialogs = new GridDialogs { OnShow = vm =>
            {
                bool? result = null;
                ((DlgOperationRefreshEmailAddressesViewModel)vm).OnViewModelClose += (s, e) => result = e.DialogResult;
                ((DlgOperationRefreshEmailAddressesViewModel)vm).ExecuteOperation().Wait();
                // Null when the operation finished without closing the dialog.
                return result;
            } };
            Grid(dialogs, job, assignment, target, null, source);
            Directory.CreateDirectory(Directories.Reports);
            // Snapshot taken before the refresh, so the report of this run alone is picked even
            // when other tests left reports; Assert.Single fails if more than one appears.
            var earlier = Directory.GetFiles(Directories.Reports);

            MessengerFactory.Default.Send(new MessageRefreshEmailAddresses(true));

            string strReport = File.ReadAllText(Assert.Single(Directory.GetFiles(Directories.Reports).Except(earlier)));
            // Row order is the new address, then the old one, then the status; the status is
            // compared HTML-encoded, as written in the file.
            Assert.Contains($"<td>anna.smith@contoso.com</td><td>anna.old@contoso.com</td><td>{WebUtility.HtmlEncode(Resources.IDS_REPORT_UPDATE_EMAILS_CELL_REFRESHED)}</td>", strReport);
        }

        [Fact]
        public void FailedMailboxsAlertIsShownInTheDetailsDialog()
        {
            var job = new MigrationJobExchange(Guid.NewGuid());
            var assignment = Assignment("ann@s.example", null);
            var alert = new MigrationAlertMailboxBase { AlertType = AlertType.MailboxFailed, JobId = job.UniqueID, AssignmentID = assignment.AssignmentID, SourceName = "ann@s.example" };
            // Only MailboxFailed alerts are reported by this configuration.
            var alerts = NewAlerts(new AlertReportingConfiguration(new[] { AlertType.MailboxFailed }, true, false));
            alerts.ReportAlert(alert);
            new MigrationAlertsUpdater(alerts, new ServiceMigrationJobsManagementCaller().Service).Proceed();
            var dialogs = new GridDialogs();

            Grid(dialogs, job, assignment, null, alerts).CommandShowMailboxAlertDetails.Execute(null);

            var details = Assert.IsType<DlgAlertDetailsViewModel>(dialogs.Shown.Single());
            // The count in brackets is the number of alerts of this type: one here.
            Assert.Equal((Resources.IDS_ALERTS_DETAILS_BAD_NEWS_TITLE, Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE + " (1)"), (details.WindowTitle, details.AlertTitle));
            // One failed mailbox takes the singular details text.
            Assert.StartsWith(Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE_DETAILS_SING + "<BR>", details.AlertFormattedDetails);
            Assert.Contains("Mailbox: ann@s.example<BR>", details.AlertFormattedDetails);
            // No "{" may remain, so no placeholder is left unfilled.
            Assert.DoesNotContain("{", details.AlertTitle + details.AlertFormattedDetails);
        }

        [Fact]
        public void ChosenColumnsAreSavedForTheJobAndNoColumnAtAllIsRefused()
        {
            var jobID = Guid.NewGuid();
            var columns = new ConsoleSettingsService(null).DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange);
            // Department is expected at the end, after the remaining default columns.
            var expected = columns.Columns.Where(c => c != MailboxGridColumns.Speed).Concat(new[] { MailboxGridColumns.Department }).ToList();
            var dialogs = new GridDialogs();
            var dialog = new DlgColumnSettingsViewModel(dialogs, columns.Columns.ToList(), new[] { MailboxGridColumns.Department });

            dialog.CommandToggleColumns.Execute(dialog.Columns.Where(c => c.Column == MailboxGridColumns.Speed).ToList());
            dialog.CommandToggleColumns.Execute(dialog.Columns.Where(c => c.Column == MailboxGridColumns.Department).ToList());
            Assert.True(GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            // Does what the view does: store the checked columns in the dialog's order.
            columns.Columns.Clear();
            columns.Columns.AddRange(dialog.Columns.Where(x => x.IsChecked).Select(y => y.Column));
            new ConsoleSettingsService(null).UploadJobColumnsSettings(jobID, columns);

            Assert.Equal(expected, new ConsoleSettingsService(null).DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange).Columns);
            // Toggling every column at once is expected to leave none checked. OK is then refused
            // with one message and the dialog stays open, giving null.
            dialog.CommandToggleColumns.Execute(dialog.Columns);
            Assert.Null(GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            Assert.Single(dialogs.Messages);
        }
    }
}
