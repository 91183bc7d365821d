// Stand-in for the maker's C2EWS connection settings: the administrator account and EWS endpoint
// an Exchange connection wizard edits, for an on-premises server or a hosted (Office 365) one.
using System;
using Microsoft.Exchange.WebServices.Data;

namespace C2EWS
{
    /// <summary>
    /// An account: its e-mail address, logon name (UPN or DOMAIN\user) and password.
    /// </summary>
    [Serializable]
    public class CExternalUserDesc
    {
        public CExternalUserDesc()
            : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public CExternalUserDesc(string strEmail, string strLogonName, string strPassword)
        {
            Email = strEmail ?? string.Empty;
            LogonName = strLogonName ?? string.Empty;
            Password = strPassword ?? string.Empty;
        }

        public string Email { get; set; }

        public string LogonName { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// Where the EWS endpoint of an on-premises server is: found by autodiscover, or on the named
    /// server (host name or IP address), or at a given URL.
    /// </summary>
    [Serializable]
    public class CEwsEndpointDesc
    {
        public CEwsEndpointDesc()
            : this(string.Empty, string.Empty)
        {
            UseAutodiscover = true;
        }

        public CEwsEndpointDesc(string strServerName, string strEwsUrl)
        {
            ServerName = strServerName ?? string.Empty;
            ManualEwsUrl = strEwsUrl ?? string.Empty;
        }

        public bool UseAutodiscover { get; set; }

        public string ServerName { get; set; }

        public string ManualEwsUrl { get; set; }

        /// <summary>
        /// The URL given, or else the standard EWS path on the server; null with neither.
        /// </summary>
        public Uri GetManualEwsUri()
        {
            if (!string.IsNullOrWhiteSpace(ManualEwsUrl))
                return new Uri(ManualEwsUrl.Trim());
            if (!string.IsNullOrWhiteSpace(ServerName))
                return new Uri("https://" + ServerName.Trim() + "/EWS/Exchange.asmx");
            return null;
        }
    }

    /// <summary>
    /// The settings a connection wizard edits. Both the on-premises and the hosted account are
    /// kept; UseOnPremisesExchange says which one is in use.
    /// </summary>
    [Serializable]
    public class CSettingsExchangeConnection
    {
        public CSettingsExchangeConnection()
            : this(true, new CExternalUserDesc())
        {
        }

        /// <summary>
        /// adminUser is the account of the chosen kind of server.
        /// </summary>
        public CSettingsExchangeConnection(bool bOnPremises, CExternalUserDesc adminUser)
        {
            UseOnPremisesExchange = bOnPremises;
            EwsEndpointOnPremises = new CEwsEndpointDesc();
            AdminUserDescOnPremises = bOnPremises ? adminUser : new CExternalUserDesc();
            AdminUserDescHosted = bOnPremises ? new CExternalUserDesc() : adminUser;
            ExchangeVersion = ExchangeVersion.Exchange2010_SP1;
        }

        public bool UseOnPremisesExchange { get; set; }

        public CEwsEndpointDesc EwsEndpointOnPremises { get; set; }

        public CExternalUserDesc AdminUserDescOnPremises { get; set; }

        public CExternalUserDesc AdminUserDescHosted { get; set; }

        /// <summary>
        /// The account of the kind of server in use.
        /// </summary>
        public CExternalUserDesc AdminUser
        {
            get { return UseOnPremisesExchange ? AdminUserDescOnPremises : AdminUserDescHosted; }
        }

        public ExchangeVersion ExchangeVersion { get; set; }
    }
}
