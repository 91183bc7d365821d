using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// An Office 365 connection through an application registered in the tenant, either by the
    /// program or by hand (ManualConfiguration).
    /// </summary>
    [Serializable]
    public class Office365Connection : EwsConnection
    {
        public Office365Connection()
            : this(Guid.NewGuid(), string.Empty, CloudType.Public, false, new ApplicationDesc())
        {
        }

        public Office365Connection(Guid id, string strSmtpAddress, CloudType cloud, bool bManualConfiguration, ApplicationDesc application)
            : base(id)
        {
            SmtpAddress = strSmtpAddress ?? string.Empty;
            UserPrincipalName = SmtpAddress;
            Cloud = cloud;
            ManualConfiguration = bManualConfiguration;
            Application = application;
        }

        /// <summary>
        /// A connection logging on with the administrator's address and password.
        /// </summary>
        public Office365Connection(Guid id, string strUserPrincipalName, string strPassword)
            : this(id, strUserPrincipalName, CloudType.Public, false, new ApplicationDesc())
        {
            Password = new EncryptedString(strPassword ?? string.Empty);
        }

        public CloudType Cloud { get; set; }

        public bool ManualConfiguration { get; set; }

        public ApplicationDesc Application { get; set; }
    }
}
