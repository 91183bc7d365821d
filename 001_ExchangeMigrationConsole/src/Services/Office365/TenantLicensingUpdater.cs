/*
 * Builds a model of the tenant's licensing plans that allow mailbox creation, then records which
 * planned new mailboxes take a license. DownloadTenantLicenseInfoAsync fills the model from Graph
 * license data. DiscoverMailboxCreations walks every job's assignments and calls the model for
 * each new-mailbox target that has a licensing plan. Discovery works on a model obtained from the
 * download.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Extensions;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Statistics;
using ExchangeMigration.Console.Models.Office365;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2Common;
using EVVEREL.Graph.Client.Services.Licenses;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Data;
using System;
using System.Collections.Generic;

namespace ExchangeMigration.Console.Services.Office365
{
    internal class TenantLicensingUpdater : ITenantLicensingUpdater
    {
        readonly IMigrationExchangeService m_exchangeService;
        public TenantLicensingUpdater(IMigrationExchangeService consoleExchangeService)
        {
            Ensure.ParamNotNull(consoleExchangeService, nameof(consoleExchangeService));

            m_exchangeService = consoleExchangeService;
        }

        public async Task<TenantLicensingModel> DownloadTenantLicenseInfoAsync(Office365Connection connection, CancellationToken cancellation)
        {
            // Licensing is not available in China
            if (connection.Cloud == CloudType.China)
            {
                // China clouds get an empty model with no plans instead of a Graph call.
                return new TenantLicensingModel();
            }

            var licenses = await m_exchangeService.ConnectGraph(connection).LicenseService.GetLicensesAsync(cancellation).ConfigureAwait(false);
            // An empty license list is treated as a failure, unlike the China case.
            if (!licenses.Any())
                throw new InvalidOperationException("Cannot download any license.");

            TenantLicensingModel model = new TenantLicensingModel();
            foreach (var license in licenses)
            {
                if (license.IsLicensedToCreateMailbox())
                {
                    // Available units are total units minus consumed. For example, 25 active, 5
                    // warning and 20 consumed give a total of 30 and 10 available. The result goes
                    // negative when consumed exceeds the total.
                    int nAvailableUnits = license.ActiveUnits + license.WarningUnits - license.ConsumedUnits;

                    var plan = new LicensingPlanModel(
                        license.Id,
                        license.AccountSkuId,
                        license.ActiveUnits + license.WarningUnits,
                        nAvailableUnits);

                    model.Plans.Add(plan);
                }
            }
            return model;
        }

        public void DiscoverMailboxCreations(TenantLicensingModel model, IServiceMigrationJobs serviceMigrationJobs, CancellationToken cancellation)
        {
            var jobs = serviceMigrationJobs.MigrationJobs.Select(j => j.ID);
            foreach (var jobID in jobs) {

                // The downloaded assignments are cast to a List, so the returned collection must
                // be that runtime type.
                foreach (var assignment in (List<C2ExchangeMigration.Common.Settings.MigrationAssignment>)serviceMigrationJobs.DownloadMigrationAssignments(jobID))
                {
                    // Checked per assignment, so cancellation throws OperationCanceledException
                    // partway through and leaves the model partly updated.
                    cancellation.ThrowIfCancellationRequested();

                    var target = assignment.MigrationTarget as MigrationTargetMailboxNew;
                    if (target is object)
                    {
                        var licensingPlanId = target.LicensingPlan.Id;
                        // Targets with no licensing plan are ignored.
                        if (licensingPlanId != Guid.Empty)
                        {
                            string emailAddress = target.EmailAddress;
                            MigrationAssignmentStatistics statistics = serviceMigrationJobs.DownloadMigrationMailboxStatistics(jobID, assignment.AssignmentID);
                            // A mailbox that is already created is recorded with ConsumeLicense
                            // first. Every planned mailbox, created or not, is then passed to
                            // AcquireLicense.
                            if (statistics.Condition.MailboxCreationStatus == MailboxCreationStatus.Created)
                            {
                                model.ConsumeLicense(licensingPlanId, emailAddress);
                            }
                            model.AcquireLicense(licensingPlanId, emailAddress);
                        }
                    }
                }
            }
        }
    }
}
