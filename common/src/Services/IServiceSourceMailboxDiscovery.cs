using System;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;

namespace C2ExchangeMigration.Common.Services
{
    /// <summary>
    /// Migration service discovery of the source mailboxes a job's search settings select.
    /// </summary>
    public interface IServiceSourceMailboxDiscovery
    {
        /// <summary>
        /// Hands each source the conditions select and no exclusion selects to callback, once:
        /// primary and/or archive mailboxes as type says, and the public folders when asked for.
        /// With bUseCache the service may answer from its last enumeration of the connection.
        /// </summary>
        Task QueryMailboxesAsync(MigrationType type, Connection connection, MailboxesSearchSettings searchSettings, Action<MigrationSource> callback, bool bUseCache, CancellationToken cancellation);
    }
}
