// Stand-in for the maker's EVVEREL.Powershell.Client.Services.RolesAssignment.IRolesAssignmentService:
// Get-ManagementRoleAssignment and New-ManagementRoleAssignment.
using System.Threading;
using System.Threading.Tasks;

namespace EVVEREL.Powershell.Client.Services.RolesAssignment
{
    public interface IRolesAssignmentService
    {
        Task<bool> HasManagementRoleAssignmentAsync(Role role, string strAssignee, CancellationToken cancellation);

        /// <summary>
        /// False when the user is not found.
        /// </summary>
        Task<bool> CreateManagementRoleAssignmentAsync(Role role, string strUserPrincipalName, CancellationToken cancellation);
    }
}
