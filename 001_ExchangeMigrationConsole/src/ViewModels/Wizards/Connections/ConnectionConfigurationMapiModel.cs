using System;
using System.Diagnostics.CodeAnalysis;
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// MAPI connection settings; the password is kept as plain text while editing and encrypted
    /// when the connection is built.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ConnectionConfigurationMapiModel : ConnectionConfigurationModel
    {
        #region Construction

        public ConnectionConfigurationMapiModel() : this(new MapiConnection())
        {
        }

        public ConnectionConfigurationMapiModel(MapiConnection connection)
            : base(connection)
        {
            UseAutodiscover = connection.EnableAutodiscover;
            ServerInfo = connection.ServerInfo;
            Username = connection.Username;
            Password = connection.Password.ToString();
        }

        #endregion

        #region Overrides of ConnectionConfigurationModel

        /// <summary>
        /// UseNoDomain is always false, whatever the loaded
        /// connection held.
        /// </summary>
        protected override Connection OnConfigureConnection(Guid id)
        {
            return new MapiConnection
            {
                ID = id,
                EnableAutodiscover = UseAutodiscover,
                ServerInfo = ServerInfo,
                Username = Username,
                Password = new C2Common.Crypt.EncryptedString(Password),
                UseNoDomain = false
            };
        }
        #endregion
        #region Members
        /// <summary>
        /// Username part of credentials for logging into Exchange via MAPI.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password part of credentials for logging into Exchange via MAPI.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Use Exchange autodiscover service?
        /// </summary>
        public bool UseAutodiscover { get; set; }

        /// <summary>
        /// Last succesfull MAPI profile to enpoint AD information.
        /// </summary>
        public MapiServerInfo ServerInfo { get; set; }

        #endregion
    }
}
