using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Data.Office365;
using ExchangeMigration.Console.Services.Office365;
using ExchangeMigration.Tests.Services;
using Xunit;

namespace ExchangeMigration.Tests.MailServers
{
    /// <summary>
    /// Shares the Services collection, so it never runs alongside other tests that use the same
    /// service store.
    /// </summary>
    [Collection("Services")]
    public class TenantLicensingTests
    {
        [Fact]
        public async Task TenantLicencesAreDownloadedAndCached()
        {
            var connection = Organizations.Fabrikam();

            // The updater only downloads. The cache is filled here from the downloaded plans,
            // keyed by the connection ID. Find then reads it through a new manager, so cached data
            // must outlive the manager that wrote it.
            var model = await new TenantLicensingUpdater(Organizations.NewService()).DownloadTenantLicenseInfoAsync(connection, CancellationToken.None);
            new TenantsLicensingCacheManager().Update(new TenantsLicensingCacheItem(connection.ID,
                model.Plans.Select(p => new LicensingPlanDescription(p.PlanID, p.PlanName, p.TotalLicensesCount, p.AvailableLicensesCount))));

            // Licences without an Exchange mailbox plan (Power BI) are left out; available = active + warning - assigned.
            var expected = new[] { "fabrikam:ENTERPRISEPACK 12/10", "fabrikam:EXCHANGESTANDARD 5/4" };
            Assert.Equal(expected, model.Plans.Select(p => $"{p.PlanName} {p.TotalLicensesCount}/{p.AvailableLicensesCount}"));
            Assert.True(new TenantsLicensingCacheManager().Find(connection.ID, out var cached));
            Assert.Equal(expected, cached.Plans.Select(p => $"{p.PlanName} {p.TotalLicensesCount}/{p.AvailableLicensesCount}"));
        }

        [Fact]
        public async Task ChinaHasNoLicensingAndATenantWithoutLicencesIsAnError()
        {
            var updater = new TenantLicensingUpdater(Organizations.NewService());
            // On the China cloud the download gives an empty plan list rather than an error.
            var china = Organizations.Fabrikam(strSecret: "never sent");
            china.Cloud = CloudType.China;

            Assert.Empty((await updater.DownloadTenantLicenseInfoAsync(china, CancellationToken.None)).Plans);
            // Northwind's reader reaches a tenant that has no licences. That is an error, not an
            // empty list as for China.
            await Assert.ThrowsAsync<InvalidOperationException>(() => updater.DownloadTenantLicenseInfoAsync(
                Organizations.Fabrikam(Organizations.NorthwindReaderApp, "Northwind-Reader-Secret", Organizations.NorthwindTenant), CancellationToken.None));
        }

        [Fact]
        public async Task PlannedMailboxCreationsTakeLicencesThoseCreatedAreCountedByTheTenant()
        {
            // The available count is read from the plan with this ID, so it must be a plan in
            // Fabrikam's data.
            var e3 = Guid.Parse("6fd2c87f-b296-42f0-b197-1e91e994b900");
            MigrationAssignment NewMailbox(string strAddress) => new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.NewGuid(), strAddress),
                new MigrationTargetMailboxNew(true) { EmailAddress = strAddress, LicensingPlan = new LicensePlan(e3, "E3") });
            var planned = NewMailbox("new.one@fabrikam.com");
            var created = NewMailbox("new.two@fabrikam.com");
            var jobs = ServicesCollection.NewJobs();
            var job = new MigrationJobExchange(Guid.NewGuid()) { DisplayName = "New mailboxes" };
            // Both mailboxes start out planned; only the second is then marked as created.
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { planned, created }), false);
            new ServiceMigrationJobsManagementCaller().Service.UpdateMigrationAssignmentCondition(job.UniqueID, created.AssignmentID,
                new MigrationCondition(MigrationStatus.Completed) { MailboxCreationStatus = MailboxCreationStatus.Created });
            var updater = new TenantLicensingUpdater(Organizations.NewService());
            var model = await updater.DownloadTenantLicenseInfoAsync(Organizations.Fabrikam(), CancellationToken.None);

            // The plan's available count drops by one, for the planned mailbox only. The created
            // mailbox is already counted in the tenant's own figure.
            updater.DiscoverMailboxCreations(model, jobs, CancellationToken.None);

            Assert.Equal(9, model.Plans.Single(p => p.PlanID == e3).AvailableLicensesCount);
            // The job is removed because the service store is shared with every test in the
            // collection.
            jobs.RemoveMigrationJob(job.UniqueID);
        }
    }
}
