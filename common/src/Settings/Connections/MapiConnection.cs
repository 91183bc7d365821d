using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// An on-premises Exchange source reached over MAPI with a service account.
    /// </summary>
    [Serializable]
    public class MapiConnection : Connection
    {
        public MapiConnection()
            : base(Guid.NewGuid())
        {
            Username = string.Empty;
            Password = new EncryptedString(string.Empty);
        }

        public bool EnableAutodiscover { get; set; }

        public MapiServerInfo ServerInfo { get; set; }

        public string Username { get; set; }

        public EncryptedString Password { get; set; }

        /// <summary>
        /// The server name once known, the account otherwise.
        /// </summary>
        public override string DisplayName
        {
            get { return string.IsNullOrEmpty(ServerInfo?.FQDN) ? Username : ServerInfo.FQDN; }
        }
    }
}
