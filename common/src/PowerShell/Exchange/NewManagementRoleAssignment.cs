using C2EWS.PowerShell;

namespace C2ExchangeMigration.Common.PowerShell.Exchange
{
    /// <summary>
    /// New-ManagementRoleAssignment -Name -Role -User: assigns a role to a user under a name.
    /// </summary>
    public class NewManagementRoleAssignment : CPowerShellCommand
    {
        public NewManagementRoleAssignment(string strName, string strRole, string strUser)
            : base("New-ManagementRoleAssignment")
        {
            AddParameter("Name", strName);
            AddParameter("Role", strRole);
            AddParameter("User", strUser);
        }
    }
}
