using System;
using System.Linq;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Tests.MailServers;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    [Collection("Services")]
    public class ConnectionsRefreshAddressesTests
    {
        /// <summary>
        /// Refresh of the selected mailboxes: Contoso (on-premises) source addresses through PowerShell, Fabrikam
        /// (Office 365) target addresses through Graph, an archive's by its mailbox; changed addresses are stored, the
        /// rest land in the report; the dialog's progress counts are raised as they change.
        /// </summary>
        [Fact]
        public async Task SelectedMailboxesGetTheirCurrentAddresses()
        {
            // Fixed IDs so the lookups find these mailboxes on the servers Organizations builds.
            // The addresses stored below are the outdated ones that the refresh must replace.
            var anna = Guid.Parse("4789f8cf-0e6e-4e6d-9917-e3b098e7cceb");
            var bob = Guid.Parse("45d4dbc0-32ae-4678-9029-ac556038c3ff");
            var eve = Guid.Parse("e266408c-549d-4d0e-a407-6c8ebc44725e");
            var frank = Guid.Parse("ba5cc00a-7cc5-402d-b5c7-047d9186d9f7");
            var job = new MigrationJobExchange(Guid.NewGuid());
            var jobs = NewJobs();
            // Three rows: a mailbox with a known target, a mailbox whose target is a new mailbox,
            // and the first mailbox's archive with an archive target.
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] {
                new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(anna, "anna.old@contoso.com"), new MigrationTargetMailboxExchange(eve, "eve.old@fabrikam.com")),
                new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(bob, "bob.jones@contoso.com"), new MigrationTargetMailboxNew(true)),
                new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxArchive(anna, "anna.smith@contoso.com"), new MigrationTargetMailboxArchive(frank, "frank.old@fabrikam.com")) }), false);
            var service = Organizations.NewService();
            var dialogs = new GridDialogs();
            var dialog = new DlgOperationRefreshEmailAddressesViewModel(new MigrationJobFacade(job), jobs.DownloadMigrationAssignments(job.UniqueID),
                Organizations.Contoso(), Organizations.Fabrikam(), service, new ServiceEmailAddressResolver(service), jobs, NewAlerts(), dialogs);
            // A concurrent queue, because PropertyChanged may be raised from the operation's
            // threads.
            var changed = new System.Collections.Concurrent.ConcurrentQueue<string>();
            dialog.PropertyChanged += (s, e) => changed.Enqueue(e.PropertyName);

            Assert.True(await CloseAsync(dialog));

            // A fresh jobs instance reads the store, so this checks what was saved rather than
            // what is in memory.
            var stored = NewJobs().DownloadMigrationAssignments(job.UniqueID).OrderBy(a => a.MigrationSource.SourceName).ToList();
            // Ordering by source name puts the two rows of the first mailbox first, which the
            // Take(2) on the next line relies on.
            Assert.Equal(new[] { "anna.smith@contoso.com", "anna.smith@contoso.com", "bob.jones@contoso.com" }, stored.Select(a => a.MigrationSource.SourceName));
            Assert.Equal(new[] { "eve.adams@fabrikam.com", "frank.miller@fabrikam.com" }, stored.Take(2).Select(a => a.MigrationTarget.TargetName).OrderBy(x => x));
            Assert.Equal(new[] { "bob.jones@contoso.com" }, dialog.Report.SourceAddressesNotChanged);
            // The row whose target is a new mailbox has no target address to look up, so it lands
            // in the report.
            Assert.Equal(new[] { "bob.jones@contoso.com" }, dialog.Report.TargetAddressesNotCreated);
            // Only the sum of the two totals is fixed here.
            Assert.Equal(5, dialog.Report.SourceAddressesTotalCount + dialog.Report.TargetAddressesTotalCount);
            // Change events may arrive after the operation returns, hence the wait of up to 5 s.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => changed.Contains(nameof(dialog.Processed)) && changed.Contains(nameof(dialog.Total)), 5000));
        }

        /// <summary>
        /// Gives null if the operation never closes the dialog.
        /// </summary>
        static async Task<bool?> CloseAsync(DlgOperationRefreshEmailAddressesViewModel dialog)
        {
            bool? result = null;
            dialog.OnViewModelClose += (s, e) => result = e.DialogResult;
            await dialog.ExecuteOperation();
            return result;
        }
    }
}
