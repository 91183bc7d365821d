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
        /// (Office 365) target addresses through Graph; changed addresses are stored, the rest land in the report.
        /// </summary>
        [Fact]
        public async Task SelectedMailboxesGetTheirCurrentAddresses()
        {
            var anna = Guid.Parse("4789f8cf-0e6e-4e6d-9917-e3b098e7cceb");
            var bob = Guid.Parse("45d4dbc0-32ae-4678-9029-ac556038c3ff");
            var eve = Guid.Parse("e266408c-549d-4d0e-a407-6c8ebc44725e");
            var job = new MigrationJobExchange(Guid.NewGuid());
            var jobs = NewJobs();
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] {
                new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(anna, "anna.old@contoso.com"), new MigrationTargetMailboxExchange(eve, "eve.old@fabrikam.com")),
                new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(bob, "bob.jones@contoso.com"), new MigrationTargetMailboxNew(true)) }), false);
            var service = Organizations.NewService();
            var dialogs = new GridDialogs();
            var dialog = new DlgOperationRefreshEmailAddressesViewModel(new MigrationJobFacade(job), jobs.DownloadMigrationAssignments(job.UniqueID),
                Organizations.Contoso(), Organizations.Fabrikam(), service, new ServiceEmailAddressResolver(service), jobs, NewAlerts(), dialogs);

            Assert.True(await CloseAsync(dialog));

            var stored = NewJobs().DownloadMigrationAssignments(job.UniqueID).OrderBy(a => a.MigrationSource.SourceName).ToList();
            Assert.Equal(new[] { "anna.smith@contoso.com", "bob.jones@contoso.com" }, stored.Select(a => a.MigrationSource.SourceName));
            Assert.Equal("eve.adams@fabrikam.com", stored[0].MigrationTarget.TargetName);
            Assert.Equal(new[] { "bob.jones@contoso.com" }, dialog.Report.SourceAddressesNotChanged);
            Assert.Equal(new[] { "bob.jones@contoso.com" }, dialog.Report.TargetAddressesNotCreated);
            Assert.Equal(4, dialog.Report.SourceAddressesTotalCount + dialog.Report.TargetAddressesTotalCount);
        }

        static async Task<bool?> CloseAsync(DlgOperationRefreshEmailAddressesViewModel dialog)
        {
            bool? result = null;
            dialog.OnViewModelClose += (s, e) => result = e.DialogResult;
            await dialog.ExecuteOperation();
            return result;
        }
    }
}
