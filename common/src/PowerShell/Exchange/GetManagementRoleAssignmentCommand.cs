using C2EWS.PowerShell;

namespace C2ExchangeMigration.Common.PowerShell.Exchange
{
    /// <summary>
    /// Get-ManagementRoleAssignment -Role -RoleAssignee: the assignments of a role to a user; with
    /// bEnabledOnly only those in force (-Enabled $true).
    /// </summary>
    public class GetManagementRoleAssignmentCommand : CPowerShellCommand
    {
        public GetManagementRoleAssignmentCommand(string strRole, string strRoleAssignee, bool bEnabledOnly)
            : base("Get-ManagementRoleAssignment")
        {
            AddParameter("Role", strRole);
            AddParameter("RoleAssignee", strRoleAssignee);
            if (bEnabledOnly)
                AddParameter("Enabled", true);
        }
    }
}
