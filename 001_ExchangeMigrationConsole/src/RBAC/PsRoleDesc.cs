/*
 * Role description backed by a PowerShell role-assignment Role object, whose own display name
 * becomes this description's display name.
 */
using EVVEREL.Powershell.Client.Services.RolesAssignment;
using C2Common;

namespace ExchangeMigration.Console.RBAC
{
    internal class PsRoleDesc : RoleDesc
    {
        internal Role Role { get; private set; }

        public PsRoleDesc(RoleType type, string strDescription, Role role, bool bIsRequired, bool bIsCreationRole) : base(type, strDescription, bIsRequired, bIsCreationRole)
        {
            Ensure.ParamNotNull(role, "role");
            Role = role;
            DisplayName = role.DisplayName;
        }
    }
}
