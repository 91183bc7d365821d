/*
 * Checks and grants the MS Online user-management permission for an Office 365 connection's
 * account, using separately supplied credentials; both calls are asynchronous and take a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.PowerShell.RBAC;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.Services.Office365
{
    internal interface IServiceMsOnlineConnectionConfigurator
    {
        /// <summary>
        /// Resolves to the role found, or null when none is held.
        /// </summary>
        Task<MsolRole> VerifyUserManagementPermissions(Office365ServerConnection connection, string strUsername, string strPassword, CancellationToken cancellation);

        Task AssignUserManagementPermissions(Office365ServerConnection connection, string strUsername, string strPassword, CancellationToken cancellation);
    }
}
