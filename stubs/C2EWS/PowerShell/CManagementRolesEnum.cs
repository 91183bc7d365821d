// Stand-in for the maker's C2EWS.PowerShell.CManagementRolesEnum: lists the management roles
// assigned to an account, through a PowerShell executor.
using System.Collections.Generic;

namespace C2EWS.PowerShell
{
    public class CManagementRolesEnum
    {
        private readonly CPowerShellExecutor m_executor;

        public CManagementRolesEnum(CPowerShellExecutor executor)
        {
            m_executor = executor;
        }

        /// <summary>
        /// Names of the roles assigned to the account (UPN, address or identity).
        /// </summary>
        public List<string> Enumerate(string strAssignee)
        {
            var roles = new List<string>();
            m_executor.Proceed(x => { roles.Add(x.GetValueOrDefault<string>("Role")); return true; },
                new CPowerShellCommand("Get-ManagementRoleAssignment").AddParameter("RoleAssignee", strAssignee));
            return roles;
        }
    }
}
