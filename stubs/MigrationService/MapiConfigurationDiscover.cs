// Stand-in for the product's MAPI configuration discovery (C2ExchangeMigration.MAPI.Configuration), which asks
// the local MAPI profile and Active Directory for the Exchange servers reachable by MAPI. Here the servers are
// those of the on-premises organisations of the mail server stand-in (stubs/MailServers).
using System;
using System.Linq;
using MailServers;

namespace C2ExchangeMigration.MAPI.Configuration
{
    public struct SExchServerData
    {
        public string FQDN { get; set; }

        /// <summary>
        /// The major version of Exchange (15 for 2013 and later).
        /// </summary>
        public int Version { get; set; }

        internal static SExchServerData Of(Organization organization)
        {
            int.TryParse((organization.Version ?? string.Empty).Split('.')[0], out int nVersion);
            return new SExchServerData { FQDN = organization.Server, Version = nVersion };
        }
    }

    public class CMAPIConfigurationDiscover
    {
        /// <summary>
        /// The log is the console's; nothing is logged here.
        /// </summary>
        public CMAPIConfigurationDiscover(object log)
        {
        }

        public void EnumMAPIAccessServers(ref SExchServerData[] servers)
        {
            servers = MailServerHost.Organizations.Where(o => !o.IsOffice365).Select(SExchServerData.Of).ToArray();
        }
    }
}
