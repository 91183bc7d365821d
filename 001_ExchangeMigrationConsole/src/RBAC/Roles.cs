/*
 * Fixed set of role descriptions, created once as static read-only instances. Each pairs a role
 * type, a usage text from resources and the matching PowerShell role, followed by the required
 * flag and the creation-role flag, in that order.
 */
using ExchangeMigration.Console.Properties;
using EVVEREL.Powershell.Client.Services.RolesAssignment;

namespace ExchangeMigration.Console.RBAC
{
    internal static class Roles
    {
        public static readonly PsRoleDesc ApplicationImpersonation = new PsRoleDesc(RoleType.ApplicationImpersonation,
            Resources.IDS_ROLE_USAGE_APPLICATION_IMPERSONATION, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.ApplicationImpersonation,
            true, false);

        /// <summary>
        /// The two recipient roles are optional and flagged as creation roles. Every other role
        /// here is required, except PublicFolders, which is neither required nor a creation role.
        /// </summary>
        public static readonly PsRoleDesc MailRecipientCreation = new PsRoleDesc(RoleType.MailRecipientCreation,
            Resources.IDS_ROLE_USAGE_MAIL_RECIPIENT_CREATION, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.MailRecipientCreation,
            false, true);

        public static readonly PsRoleDesc MailRecipients = new PsRoleDesc(RoleType.MailRecipients,
            Resources.IDS_ROLE_USAGE_MAIL_RECIPIENTS, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.MailRecipients,
            false, true);

        /// <summary>
        /// The source and target entries share the same role type and PowerShell role and differ
        /// only in their usage text. Code that tells them apart must compare instances or
        /// descriptions, not the type.
        /// </summary>
        public static readonly PsRoleDesc ViewOnlyConfigurationOnSource = new PsRoleDesc(RoleType.ViewOnlyConfiguration,
            Resources.IDS_ROLE_USAGE_VIEW_ONLY_CONFIGURATION_SOURCE, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.ViewOnlyConfiguration,
            true, false);

        public static readonly PsRoleDesc ViewOnlyConfigurationOnTarget = new PsRoleDesc(RoleType.ViewOnlyConfiguration,
            Resources.IDS_ROLE_USAGE_VIEW_ONLY_CONFIGURATION_TARGET, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.ViewOnlyConfiguration,
            true, false);

        public static readonly PsRoleDesc ViewOnlyRecipients = new PsRoleDesc(RoleType.ViewOnlyRecipients,
            Resources.IDS_ROLE_USAGE_VIEW_ONLY_RECIPIENTS, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.ViewOnlyRecipients,
            true, false);

        public static readonly PsRoleDesc PublicFolders = new PsRoleDesc(RoleType.PublicFolders,
            Resources.IDS_ROLE_USAGE_PUBLIC_FOLDERS, global::EVVEREL.Powershell.Client.Services.RolesAssignment.Roles.PublicFolders,
            false, false);
    }
}
