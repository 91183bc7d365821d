// Stand-in for the product's MAPI message store tester (C2ExchangeMigration.MAPI), which logs on to an Exchange
// server by MAPI under the MAPI service's account. Here the server must be one of the on-premises organisations
// of the mail server stand-in (stubs/MailServers), and the account that of the running MapiServiceController.
using System;
using System.Linq;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.MAPI.Configuration;
using MailServers;

namespace C2ExchangeMigration.MAPI
{
    public class CMessageStoreProviderExchangeTester
    {
        public class GroupMembership
        {
            public string UserName { get; set; }
            public string GroupName { get; set; }
        }

        /// <summary>
        /// Returns the server's own name and version.
        /// </summary>
        public MapiServerInfo TestMapiConnectivity(MapiServerInfo server)
        {
            var organization = MailServerHost.Organizations.FirstOrDefault(o => !o.IsOffice365 && string.Equals(o.Server, server?.FQDN, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException(string.Format("The MAPI logon to the server {0} failed: the server was not found.", server?.FQDN));
            var data = SExchServerData.Of(organization);
            return new MapiServerInfo(data.FQDN, data.Version);
        }

        /// <summary>
        /// The service account must hold Exchange management roles in its organisation.
        /// </summary>
        public GroupMembership TestExchangeGroupMembership()
        {
            string strAccount = MapiServiceController.RunningAccount
                ?? throw new InvalidOperationException("The MAPI service is not running.");
            var user = MailServerHost.Organizations.Where(o => !o.IsOffice365).Select(o => o.FindUser(strAccount)).FirstOrDefault(u => u != null);
            if (user?.Roles == null || user.Roles.Count == 0)
                throw new UnauthorizedAccessException(string.Format("The account {0} is not a member of an Exchange administration group.", strAccount));
            return new GroupMembership { UserName = user.UserPrincipalName, GroupName = string.Join(", ", user.Roles) };
        }
    }
}
