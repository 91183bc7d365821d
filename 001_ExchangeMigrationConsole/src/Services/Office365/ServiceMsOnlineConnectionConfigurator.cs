/*
 * Verifies or assigns MS Online user-management roles through a PowerShell session opened with the
 * given credentials, acting on the connection's UserPrincipalName. Each blocking manager call runs
 * on a background task and is awaited inside the session's using block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using C2EWS.PowerShell;
using C2ExchangeMigration.Common.PowerShell.RBAC;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.Services.Office365
{
    internal class ServiceMsOnlineConnectionConfigurator : IServiceMsOnlineConnectionConfigurator
    {
        #region Methods

        public async Task<MsolRole> VerifyUserManagementPermissions(Office365ServerConnection connection, string strUsername, string strPassword, CancellationToken cancellation)
        {
            // we treat any of User Management roles as sufficient
            MsolRoleAssignmentsManager manager = new MsolRoleAssignmentsManager();
            using (CPowerShellExecutorMsOnline executor = new CPowerShellExecutorMsOnline(strUsername, strPassword))
            {
                // Roles are checked in this order and the loop stops at the first hit, so an
                // account holding both reports UserAccountAdministrator.
                foreach (MsolRole role in new MsolRole[] {Roles.UserAccountAdministrator, Roles.CompanyAdministrator})
                {
                    // Checks run one after another, and each passes the token to both the task and
                    // the check itself.
                    if (await TaskEx.Run(() => manager.HasRoleAssignment(executor, role, connection.UserPrincipalName, cancellation), cancellation))
                    {
                        return (role);
                    }
                }
            }
            // Reached only when neither role is held; by then the executor has been disposed, as
            // it also is on the early return.
            return (null);
        }

        public async Task AssignUserManagementPermissions(Office365ServerConnection connection, string strUsername, string strPassword, CancellationToken cancellation)
        {
            // we only add User Account Admininstrator, because it is sufficient
            MsolRoleAssignmentsManager manager = new MsolRoleAssignmentsManager();
            using (CPowerShellExecutorMsOnline executor = new CPowerShellExecutorMsOnline(strUsername, strPassword))
            {
                // Awaited inside the using block so the session stays open until the member is
                // added.
                await TaskEx.Run(() => manager.AddRoleMember(executor, Roles.UserAccountAdministrator, connection.UserPrincipalName));
            }
        }

        #endregion
    }
}
