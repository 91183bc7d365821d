/*
 * Abstract description of a role: its type, usage description, whether it is required and whether
 * it is a creation role. It also has a display name that subclasses may set.
 */
using C2Common;

namespace ExchangeMigration.Console.RBAC
{
    public abstract class RoleDesc
    {
        internal RoleType Type { get; private set; }
        internal string Description { get; private set; }
        internal bool IsRequired { get; private set; }
        internal bool IsCreationRole { get; private set; }

        protected internal string DisplayName { get; protected set; }

        /// <summary>
        /// Runs the four-argument constructor first. The description is therefore checked and
        /// stored before the display name is checked for emptiness and set.
        /// </summary>
        protected RoleDesc(RoleType type, string strDisplayName, string strDescription, bool bIsRequired, bool bIsCreationRole) : 
            this(type, strDescription, bIsRequired, bIsCreationRole)
        {
            Ensure.ParamNotNullOrEmpty(strDisplayName, "strDisplayName");
            Type = type;
            DisplayName = strDisplayName;
        }

        protected RoleDesc(RoleType type, string strDescription, bool bIsRequired, bool bIsCreationRole)
        {
            Ensure.ParamNotNull(strDescription, "strDescription");
            Type = type;
            Description = strDescription;
            IsRequired = bIsRequired;
            IsCreationRole = bIsCreationRole;
        }
    }
}
