using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.RBAC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// ViewModel class of <see cref="C2WinUI.Panels.Connections.Exchange.DlgPromptMissingRoles"/> dialog.
    /// </summary>
    internal class DlgPromptMissingRolesViewModel: DialogViewModel
    {
        /// <summary>
        /// Gets or sets list of missing RBAC roles.
        /// </summary>
        public List<MissingRolesDesc> MissingRoles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets account's name for wich roles are missing.
        /// </summary>
        public string UserAccountName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgPromptMissingRolesViewModel"/> class.
        /// </summary>
        /// <param name="strAccountName">
        /// Target account name.
        /// </param>
        /// <param name="roles">
        /// A collection of the missing roles to assign.
        /// </param>
        public DlgPromptMissingRolesViewModel(
            string strAccountName,
            IEnumerable<RoleDesc> roles)
        {
            C2Common.Ensure.ParamNotNullOrEmpty(strAccountName, nameof(strAccountName));
            C2Common.Ensure.ParamNotNull(roles, nameof(roles));

            this.UserAccountName = strAccountName;
            this.MissingRoles = PrepareModel(roles);
        }

        /// <summary>
        /// Prepares a model to present.
        /// </summary>
        /// <param name="roles">
        /// A collection of the missing roles to assign.
        /// </param>
        /// <returns>
        /// A collection prepared for display.
        /// </returns>
        private List<MissingRolesDesc> PrepareModel(
            IEnumerable<RoleDesc> roles)
        {
            var list = new List<MissingRolesDesc>();
            // Roles that are not creation roles each get their own row; creation roles are grouped
            // into one row below.
            list.AddRange(roles
                .Where(r => !r.IsCreationRole)
                .Select(role => new MissingRolesDesc(role)));

            // Adds at most one summary row for all creation roles, so the list holds one row per
            // ordinary role plus zero or one more.
            AddMissingCreationRoles(roles, list);

            // Sorting on !Required puts required rows (false sorts first) ahead of optional ones;
            // OrderBy is stable, so input order is kept within each group.
            return list.OrderBy(x => !x.Required)
                .ToList();
        }

        /// <summary>
        /// Adds special item for missing creation roles.
        /// </summary>
        /// <param name="roles">
        /// A collection of the missing roles to assign.
        /// </param>
        /// <param name="result">
        /// A collection the creation item will be added to.
        /// </param>
        private void AddMissingCreationRoles(
            IEnumerable<RoleDesc> roles,
            List<MissingRolesDesc> result)
        {
            // This query is deferred: Count() and the MissingRolesDesc constructor each enumerate
            // roles again, so the input should give the same items on every pass.
            var missingCreationRoles = roles
                .Where(r => r.IsCreationRole);

            int countOfMissingCreationRoles = missingCreationRoles.Count();
            // With no creation roles no empty summary row is shown.
            if (countOfMissingCreationRoles == 0)
            {
                return; // nothing to add
            }

            // The singular text is used for exactly one creation role and the plural one for two
            // or more.
            string strDescription = (countOfMissingCreationRoles == 1)
                ? Resources.IDS_ASSIGN_CREATION_ROLE_DESCRIPTION
                : Resources.IDS_ASSIGN_CREATION_ROLES_DESCRIPTION;

            // The summary row is passed false, so unless MissingRolesDesc works otherwise it sorts
            // after the required roles.
            result.Add(new MissingRolesDesc(
                missingCreationRoles,
                false,
                strDescription));
        }
    }
}
