/*
 * Bindable list entry for one missing role or a group of roles, with a required flag and a
 * description. Its selection starts as selected. The display name is the role name, or the
 * comma-joined role names, followed by the required or optional resource text.
 */
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.RBAC;
using C2Common;
using C2Wpf.Common.Mvvm;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.Models
{
    public class MissingRolesDesc : BindableBase
    {
        private bool m_bSelected;

        public IEnumerable<RoleDesc> Roles { get; private set; }
        public bool Required { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }

        public bool Selected
        {
            get { return m_bSelected; }
            set { SetProperty(ref m_bSelected, value); }
        }

        public MissingRolesDesc(RoleDesc role)
        {
            Ensure.ParamNotNull(role, "role");
            Roles = new RoleDesc[] { role };
            Required = role.IsRequired;
            Description = role.Description;
            // Set through the field rather than through SetProperty, so construction raises no
            // change notification.
            m_bSelected = true;

            DisplayName = role.DisplayName;
            string strReqType = role.IsRequired ? Resources.IDS_MISSINGROLE_REQUIRED_DESC : Resources.IDS_MISSINGROLE_OPTIONAL_DESC;
            DisplayName = role.DisplayName + " " + strReqType;

        }

        public MissingRolesDesc(IEnumerable<RoleDesc> roles, bool bRequired, string strDescription)
        {
            Ensure.ParamNotNull(roles, "roles");
            Roles = roles;
            Description = strDescription;
            Required = bRequired;
            m_bSelected = true;

            string strReqType = bRequired ? Resources.IDS_MISSINGROLE_REQUIRED_DESC : Resources.IDS_MISSINGROLE_OPTIONAL_DESC;
            // For roles named A and B marked required, this gives "A, B", a space, then the
            // required text. An empty roles sequence leaves just a leading space before the text.
            string rolesNames = string.Join(", ", roles.Select(x => x.DisplayName));
            DisplayName = rolesNames + " " + strReqType;
        }
    }
}
