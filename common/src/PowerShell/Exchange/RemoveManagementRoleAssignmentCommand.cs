using C2EWS.PowerShell;

namespace C2ExchangeMigration.Common.PowerShell.Exchange
{
    /// <summary>
    /// Remove-ManagementRoleAssignment -Identity -Confirm:$false: removes the named assignment.
    /// </summary>
    public class RemoveManagementRoleAssignmentCommand : CPowerShellCommand
    {
        public RemoveManagementRoleAssignmentCommand(string strName)
            : base("Remove-ManagementRoleAssignment")
        {
            AddParameter("Identity", strName);
            // No prompt: a session driven from code has no one to answer the confirmation
            // question.
            AddParameter("Confirm", false);
        }
    }
}
