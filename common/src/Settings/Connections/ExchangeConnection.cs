using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// An on-premises Exchange connection: the EWS endpoint, found by autodiscover or given by URL,
    /// and the account's domain.
    /// </summary>
    [Serializable]
    public class ExchangeConnection : EwsConnection
    {
        public ExchangeConnection()
            : this(Guid.NewGuid())
        {
        }

        public ExchangeConnection(Guid id)
            : base(id)
        {
            UseAutodiscover = true;
            Url = string.Empty;
            ServerName = string.Empty;
            Domain = string.Empty;
        }

        public ExchangeConnection(Guid id, string strSmtpAddress, string strUserPrincipalName, string strPassword,
            bool bUseAutodiscover, string strUrl, string strServerName, string strDomain)
            : this(id)
        {
            SmtpAddress = strSmtpAddress ?? string.Empty;
            UserPrincipalName = strUserPrincipalName ?? string.Empty;
            Password = new EncryptedString(strPassword ?? string.Empty);
            UseAutodiscover = bUseAutodiscover;
            Url = strUrl ?? string.Empty;
            ServerName = strServerName ?? string.Empty;
            Domain = strDomain ?? string.Empty;
        }

        public bool UseAutodiscover { get; set; }

        /// <summary>
        /// EWS URL, used when autodiscover is off.
        /// </summary>
        public string Url { get; set; }

        public string ServerName { get; set; }

        public string Domain { get; set; }
    }
}
