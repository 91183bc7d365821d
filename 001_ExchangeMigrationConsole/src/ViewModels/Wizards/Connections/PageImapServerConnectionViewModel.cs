/*
 * Backs the IMAP connection step of a wizard, exposing host, TCP port and TLS flag as bindable
 * properties seeded from the connection configuration. A list of predefined servers is loaded once
 * at construction. Picking one copies its port and TLS flag, and typing a host that matches none
 * of them clears the pick. Nothing is written to the configuration until OnPageLeaving passes the
 * base checks and a non-blank host test; then all three values are copied into it.
 */
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using System;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// A viewmodel that handles the functionality of the IMAP server connection settings page
    /// </summary>
    internal class PageImapServerConnectionViewModel : PageConnectionSettingsBaseViewModel
    {
        #region Public Properties
        private string m_strImapServerHost = string.Empty;
        /// <summary>
        /// The IMAP server host property
        /// </summary>
        public string ImapServerHost
        {
            get { return m_strImapServerHost; }

            set
            {
                // The selection logic runs only when the value actually changed.
                if (SetProperty(ref m_strImapServerHost, value))
                {
                    if (SelectedServer != null)
                    {
                        // If the user began typing by himself, then reset the selected server
                        if (!PredefinedServers.Any(server =>
                            server.HostName.Equals(value, StringComparison.OrdinalIgnoreCase)))
                        {
                            // Clearing goes through the SelectedServer setter, which does nothing
                            // more for null, so the port and TLS values stay as they were.
                            SelectedServer = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The constructor overwrites this default with the configuration's port.
        /// </summary>
        private int m_nImapServerTcpPort = 993;
        /// <summary>
        /// The IMAP server port property
        /// </summary>
        public int ImapServerTcpPort
        {
            get
            {
                return m_nImapServerTcpPort;
            }

            set
            {
                SetProperty(ref m_nImapServerTcpPort, value);
            }
        }

        private bool m_bUseSecureConnection = true;
        /// <summary>
        /// The IMAP server support TLS property
        /// </summary>
        public bool UseSecureConnection
        {
            get { return m_bUseSecureConnection; }

            set
            {
                SetProperty(ref m_bUseSecureConnection, value);
            }
        }

        private ImapConnection m_selectedServer;
        /// <summary>
        /// The selected predefined IMAP server property
        /// </summary>
        public ImapConnection SelectedServer
        {
            get { return m_selectedServer; }

            set
            {
                // Picking a server copies only its port and TLS flag; the host field is not
                // changed here.
                if (SetProperty(ref m_selectedServer, value))
                {
                    if (value != null)
                    {
                        ImapServerTcpPort = value.Port;
                        UseSecureConnection = value.UseSecureConnection;
                    }
                }
            }
        }

        /// <summary>
        /// The IMAP predefined servers property
        /// </summary>
        public ObservableListEx<ImapConnection> PredefinedServers { get; private set; }
        #endregion

        #region Ctors
        /// <summary>
        /// Creates an instance of <see cref="PageImapServerConnectionViewModel"/>
        /// </summary>
        /// <param name="configuration">The input IMAP connection model representing the source or the destination configurations.</param>
        /// <param name="serviceDialogs">Dialog service.</param>
        /// <param name="serviceMessageBox">Message box service.</param>
        public PageImapServerConnectionViewModel(ConnectionConfigurationImapModel configuration
            , IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration, Resources.IDS_SOURCE_CONNECTION_WIZARD_CONNECTION_STEP, serviceDialogs, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(configuration, nameof(configuration));

            // Fields are written directly rather than through the properties, so no change
            // notifications fire and the host setter's selection logic is skipped.
            m_strImapServerHost = configuration.HostName;
            m_nImapServerTcpPort = configuration.Port;
            m_bUseSecureConnection = configuration.UseSecureConnection;
            // The list is created before loading so AddRange has a target; it stays empty if
            // loading fails.
            PredefinedServers = new ObservableListEx<ImapConnection>();
            TryLoadPredefinedServers();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Validates the viewmodel on user leaving
        /// </summary>
        public override bool OnPageLeaving()
        {
            try
            {
                // A failed base check returns false without showing anything from this method.
                if (!base.OnPageLeaving())
                {
                    return false;
                }

                // A blank or whitespace-only host is thrown as a validation error, which the catch
                // below shows as a warning.
                if (string.IsNullOrWhiteSpace(ImapServerHost))
                {
                    throw new UserInputValidationException(Resources.IDS_WARNING_IMAP_SERVER_HOST_MISSING);

                }
                ConnectionConfigurationImapModel config = Configuration as ConnectionConfigurationImapModel;

                // A configuration that is not the IMAP model is rejected silently.
                if (config == null)
                {
                    return false;
                }

                // Values are copied only after every check passes, so a rejected leave leaves the
                // configuration untouched.
                config.HostName = ImapServerHost;
                config.Port = ImapServerTcpPort;
                config.UseSecureConnection = UseSecureConnection;

                return true;
            }
            catch (UserInputValidationException ex)
            {
                // Only validation errors are caught here; any other exception propagates to the
                // caller.
                ServiceMessageBox.ShowWarning(ex.Message);
            }

            return false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Exceptions from Load are swallowed, so the page still opens with no predefined servers.
        /// </summary>
        private void TryLoadPredefinedServers()
        {
            try
            {
                var serversList = PredefinedImapServersLoader.Load();
                // A null result is treated the same as an empty list.
                if (serversList != null)
                {
                    PredefinedServers.AddRange(serversList);
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }
        #endregion
    }
}
