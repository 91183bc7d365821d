/*
 * Models one configuration check that an admin account holds a given RBAC role. A step can be
 * marked optional, so that its failure is reported as a warning instead.
 */
using C2Common;
using C2Wpf.Common;
using ExchangeMigration.Console.RBAC;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [ExcludeFromCodeCoverage]
    internal class ConfigurationStepRoleViewModel : ConfigurationStepViewModel
    {
        public RoleDesc Role { get; private set; }

        public string UsageDescription { get; private set; }

        public bool IsRequired { get; set; }

        public ConfigurationStepRoleViewModel(RoleDesc role, string strUrl, IDialogService serviceDialog)
            : base(serviceDialog, string.Empty, strUrl)
        {

            // ReSharper disable once CompareNonConstrainedGenericWithNull
            Ensure.ParamNotNull(role, "role");

            Role = role;
            UsageDescription = role.Description;
            Description = "Check if role '" + Role.DisplayName + "' is assigned to admin account";
            IsRequired = true;
        }

        protected override CheckActionState OnActionStateChanging(CheckActionState state)
        {
            // For an optional step only Failure is lowered to Warning. Every other state, and
            // every state of a required step, goes through the base handling. For example,
            // IsRequired false with Failure returns Warning and never calls base.
            return (!IsRequired && state == CheckActionState.Failure) ? CheckActionState.Warning : base.OnActionStateChanging(state);
        }
    }
}
