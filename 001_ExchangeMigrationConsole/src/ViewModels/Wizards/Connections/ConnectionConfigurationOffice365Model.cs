/*
 * Edits an Office 365 connection that can be set up manually or automatically. There are two
 * ConnectionConfigurationOffice365 holders, one per mode. IsManualConfiguration picks which one
 * the constructor fills, which one Current returns, and which one OnConfigureConnection turns into
 * an Office365Connection. That connection carries a client-secret, certificate or plain
 * application description. Flipping the mode raises OnIsManualConfigurationChanged so the view can
 * react, while each holder keeps its own values.
 */
using System;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Common;
using EVVEREL.Authentication;
using Microsoft.Identity.Client;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// Plain holder for one mode's values. All strings start empty rather than null, and
    /// WithClientSecret starts false.
    /// </summary>
    internal class ConnectionConfigurationOffice365
    {
        #region Members

        public string UserEmailAddress { get; set; }
        public string ValidationID { get; set; }

        public string TenantId { get; set; }
        public string ClientId { get; set; }
        public string CertificateThumbPrint { get; set; }
        public bool WithClientSecret { get; set; }
        public string ClientSecret { get; set; }
        #endregion

        #region Constructor/Destructors

        public ConnectionConfigurationOffice365()
        {
            UserEmailAddress = string.Empty;
            ValidationID = string.Empty;

            TenantId = string.Empty;
            ClientId = string.Empty;
            ClientSecret = string.Empty;
            WithClientSecret = false;
            CertificateThumbPrint = string.Empty;
        }

        #endregion
    }    

    internal class ConnectionConfigurationOffice365Model : ConnectionConfigurationModel
    {
        #region Construction

        public ConnectionConfigurationOffice365Model()
            : this(new Office365Connection())
        {
        }

        public ConnectionConfigurationOffice365Model(Office365Connection connection)
            : base(connection)
        {
            C2Common.Ensure.ParamNotNull(connection, "connection");

            // Setting the property here raises no change event, because no handler can be attached
            // while the object is still being constructed.
            IsManualConfiguration = connection.ManualConfiguration;

            ManualConfiguration = new ConnectionConfigurationOffice365();
            AutomaticConfiguration = new ConnectionConfigurationOffice365();

            // Only the holder that matches the stored mode is filled. The other keeps its empty
            // defaults, so switching mode in the UI shows blank fields.
            if (IsManualConfiguration)
            {
                this.SetConfiguration(ManualConfiguration, connection);
            }
            else
            {
                this.SetConfiguration(AutomaticConfiguration, connection);
            }
        }

        private void SetConfiguration(ConnectionConfigurationOffice365 configuration, Office365Connection connection)
        {
            configuration.UserEmailAddress = connection.SmtpAddress;
            configuration.ValidationID = connection.ValidationID;

            configuration.TenantId = connection.Application.TenantId;
            configuration.ClientId = connection.Application.ClientId;

            // determine the type of application
            if (connection.Application is ApplicationDescClientSecret cl)
            {
                configuration.WithClientSecret = true;
                configuration.ClientSecret = cl.ClientSecret.ToString();
                configuration.CertificateThumbPrint = string.Empty;
            }
            else if (connection.Application is ApplicationDescCertificate cc)
            {
                configuration.WithClientSecret = false;
                configuration.ClientSecret = string.Empty;
                configuration.CertificateThumbPrint = cc.CertificateThumbprint;
            }
        }

        #endregion

        #region Implementation of ConnectionConfigurationModel 

        protected override Connection OnConfigureConnection(System.Guid id)
        {
            ConnectionConfigurationOffice365 config;

            if (IsManualConfiguration)
            {
                config = ManualConfiguration;
            }
            else
            {
                config = AutomaticConfiguration;               
            }

            ApplicationDesc app;

            // A client secret wins whenever WithClientSecret is set, even if the secret is empty.
            // Otherwise a certificate needs thumbprint, tenant and client ID all non-blank, and
            // failing that a bare ApplicationDesc is used. For example, WithClientSecret false
            // with a thumbprint but a blank TenantId gives the bare description.
            if (config.WithClientSecret)
            {
                app = new ApplicationDescClientSecret(new C2Common.Crypt.EncryptedString(config.ClientSecret), config.TenantId, config.ClientId);
            }
            else if (!string.IsNullOrWhiteSpace(config.CertificateThumbPrint) && 
                     !string.IsNullOrWhiteSpace(config.TenantId) &&
                     !string.IsNullOrWhiteSpace(config.ClientId))
            {
                app = new ApplicationDescCertificate(config.CertificateThumbPrint, config.TenantId, config.ClientId);
            }
            else
                app = new ApplicationDesc();

            // The cloud type is always Public. The connection records the current mode, so it is
            // loaded back into the same holder next time.
            var connection = new Office365Connection(
                ID,
                config.UserEmailAddress,
                 CloudType.Public,
                IsManualConfiguration, 
                app)
            {
                ValidationID = config.ValidationID
            };

            return connection;
        }

        public bool IsManualConfiguration
        {
            get { return m_bIsManualConfiguration; }

            set
            {
                // Raises the event only on an actual change, so assigning the same value twice
                // notifies once. The handler is copied to a local first, so an unsubscribe between
                // the check and the call cannot leave it null.
                if (m_bIsManualConfiguration != value)
                {
                    m_bIsManualConfiguration = value;

                    var onIsManualConfigurationChanged = OnIsManualConfigurationChanged;

                    if (onIsManualConfigurationChanged != null)
                        onIsManualConfigurationChanged(value);
                }
            }
        }

        public ConnectionConfigurationOffice365 ManualConfiguration { get; set; }

        public ConnectionConfigurationOffice365 AutomaticConfiguration { get; set; }

        /// <summary>
        /// Read-only view of the holder for the active mode. It follows IsManualConfiguration on
        /// every read.
        /// </summary>
        public ConnectionConfigurationOffice365 Current
        {
            get
            {
                return IsManualConfiguration ? ManualConfiguration : AutomaticConfiguration;
            }
        }

        #endregion

        #region Outstanding token

        public OAuthToken OAuthToken { get; set; }

        #endregion
        #region Events

        public event Action<bool> OnIsManualConfigurationChanged;

        #endregion

        #region Members

        private bool m_bIsManualConfiguration; // true - manual configuration, false - automatic (default)

        #endregion
    }
}
