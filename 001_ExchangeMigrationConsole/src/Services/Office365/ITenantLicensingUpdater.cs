using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Models.Office365;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.Services.Office365
{
    /// <summary>
    /// Describes interface for operations with the Office365's tenant licensing model.
    /// </summary>
    /// <remarks>
    /// An Office 365 tenant is an organization's dedicated instance of Office 365,
    /// populated by the behind-the-scenes creation of a user account
    /// for each person in the organization on whose behalf you have purchased
    /// an Office 365 license. The account includes a user name
    /// and an initial password (this initial password will not be copied to target system).
    /// May contain both: an Office 365 account and an optional Office 365 ProPlus
    /// subscription if you have purchased one or more licenses
    /// for Office applications. Office 365 and Office 365 ProPlus are isolated from each other
    /// with logical barriers defined by you through your IT administrator with the Office 365
    /// or Office 365 ProPlus administration controls. This is what is meant by the containers analogy.
    /// </remarks>
    interface ITenantLicensingUpdater
    {
        /// <summary>
        /// Downloads whole collection of Office 365 licensing model related entities from the source with respect to discovered subscriptions.
        /// </summary>
        /// <param name="connection">A connection settings with which it is possible to access Office 365 licensing information.</param>
        /// <param name="cancellation">A cancellation token which is used to interrupt long-term operation.</param>
        /// <returns>Either populated licensing model or null if there are nothing could be aggregated due to impossibility to connect to the source.</returns>
        /// <remarks>
        /// Downloads an entire model in order to check current licenses allocation, available ones and the optional once assigned to particular users.
        /// </remarks>
        Task<TenantLicensingModel> DownloadTenantLicenseInfoAsync(Office365Connection connection, CancellationToken cancellation);

        /// <summary>
        /// Uses the downloaded model and the jobs service to find mailboxes that would be created;
        /// can be cancelled.
        /// </summary>
        void DiscoverMailboxCreations(TenantLicensingModel model, IServiceMigrationJobs serviceMigrationJobs, CancellationToken cancellation);

    }
}
