/*
 * Asynchronous, cancellable operations on an Exchange connection: testing EWS and PowerShell
 * connectivity, and checking or configuring RBAC role assignments.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.PowerShell.RBAC;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.Services
{
    public interface IServiceExchangeConnectionConfigurator
    {
        Task<EwsConnectionResponse> TestConnectionToEws(EwsServerConnection connection, CancellationToken cancellation);

        Task TestConnectionToPowerShell(EwsServerConnection connection, CancellationToken cancellation);

        /// <summary>
        /// The Task carries no result, so any per-role outcome can only come back through the Role,
        /// bool callback.
        /// </summary>
        Task CheckRolesAssignments(EwsServerConnection connection, IEnumerable<Role> roles, System.Action<Role, bool> callback, string strUsername, string strPassword, CancellationToken cancellation);

        Task ConfigureRolesAssignments(EwsServerConnection connection, IEnumerable<Role> roles, System.Action<Role, bool> callback, string strUsername, string strPassword, CancellationToken cancellation);
    }
}
