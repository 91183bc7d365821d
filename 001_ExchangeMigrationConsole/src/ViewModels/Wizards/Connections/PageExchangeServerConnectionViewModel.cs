using C2Common;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using System;
using C2WinUI;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// Represents a page of connection settings window that manages server connection for the exchange connection type.
    /// Provides ability to pick up autodiscovery method or enter complete url for path.
    /// </summary>
    internal class PageExchangeServerConnectionViewModel : PageConnectionSettingsBaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Value indicates whether user have to discover server automatically or not.
        /// </summary>
        private bool m_bUseAutodiscover = true;

        /// <summary>
        /// In general autodiscover don't required for Exchange on-premises but in some cases not allowed for target configuration.
        /// For example source EWS had been setup successfully some vars were updated and only target configuration is affected.
        ///
        /// So allow cntrol is switch to manual version.
        /// </summary>
        private bool m_bUseAutodiscoverEnabled = true;

        /// <summary>
        /// Value indicates whether is the page allow to perform manual connection setup.
        /// </summary>
        private bool m_bUseManualConnection = false;

        /// <summary>
        /// Name of the server used for manual configration.
        /// </summary>
        private string m_strExchangeServerName = string.Empty;

        /// <summary>
        /// If an ip address specified as an exchange server name we have to change manual binding connection decription control.
        /// </summary>
        private bool m_bIpAddressInUse = false;

        /// <summary>
        /// EWS url.
        /// </summary>
        private string m_strExchangeWebServicesUrl = "https://<servername>/EWS/Exchange.asmx";

        private bool m_bIsSourceConnection;

        /// <summary>
        /// Show domain option.
        /// </summary>
        private bool m_bUseDomain = true;

        /// <summary>
        /// Enable use domain option.
        /// </summary>
        private bool m_bUseDomainEnabled = true;

        /// <summary>
        /// Underlying field for <see cref="UseNoDomain"/>.
        /// </summary>
        private bool m_bUseNoDomain = false;

        #endregion

        #region Public events

        /// <summary>
        /// Event is raised when property <see cref="UseNoDomain"/> was changes.
        /// </summary>
        public event Action<bool> UseNoDomainChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// Boolean value indicates whether exchange server can be discovered automatically...
        /// or manual configuration have to be used or a manual ews url provided on Page No.1.
        /// </summary>
        public bool UseAutodiscover
        {
            get
            {
                return m_bUseAutodiscover;
            }
            set
            {
                // The follow-up logic runs only on a real change, so setting the same value causes
                // no domain toggling.
                var fUseAutoDiscoverChanged = SetProperty(ref m_bUseAutodiscover, value, "UseAutodiscover");
                if (!fUseAutoDiscoverChanged)
                    return;

                // Turning autodiscover on forces the with-domain login mode back on.
                if (m_bUseAutodiscover && m_bUseNoDomain)
                {
                    // UseDomain is set first, so subscribers get UseNoDomainChanged(false).
                    // Setting UseNoDomain to false raises no event.
                    UseDomain = true;
                    UseNoDomain = false;
                }
            }
        }

        /// <summary>
        /// Boolean value indicates whether auto-discover allowed to use. first page configuration could be disabled it to make target connection invariant to source connection.
        /// </summary>
        public bool UseAutodiscoverEnabled
        {
            get
            {
                return m_bUseAutodiscoverEnabled;
            }
            set
            {
                SetProperty( ref m_bUseAutodiscoverEnabled, value, "UseAutodiscoverEnabled" );
            }
        }

        /// <summary>
        /// Indicates whether manual connection settings are used.
        /// </summary>
        public bool UseManualConnection
        {
            get
            {
                return m_bUseManualConnection;
            }
            set
            {
                // The IP flag is recalculated only on an actual change. Switching manual mode off
                // always clears it.
                var fUseManualChanged = SetProperty(ref m_bUseManualConnection, value, "UseManualConnection");
                if (!fUseManualChanged)
                    return;

                // Notify UI whether server name is an ip address when manual connection is in use.
                IpAddressInUse = value && CInternetProtocolAddress.IsValidFormat( ExchangeServerName );
            }
        }

        /// <summary>
        /// Exchange remote server name to access. Useful in case if autodiscover can't detect settings.
        /// </summary>
        public string ExchangeServerName
        {
            get
            {
                return m_strExchangeServerName;
            }
            set
            {
                var fExchangeNameChanged = SetProperty(ref m_strExchangeServerName, value, "ExchangeServerName");
                if ( !fExchangeNameChanged )
                    return;

                // This runs only when the name actually changed, so the EWS URL typed by the user
                // is not overwritten by a repeated set of the same name.
                OnExchangeServerNameChanged(value);
            }
        }

        /// <summary>
        /// Specifies URL for the remote exchange server EWS requests.
        /// </summary>
        public string ExchangeWebServicesUrl
        {
            get
            {
                return m_strExchangeWebServicesUrl;
            }
            set
            {
                SetProperty(ref m_strExchangeWebServicesUrl, value, "ExchangeWebServicesUrl");
            }
        }

        /// <summary>
        /// Indicates whether value in ExchangeServerName property is ip address..
        /// </summary>
        public bool IpAddressInUse
        {
            get
            {
                return m_bIpAddressInUse;
            }
            set { SetProperty( ref m_bIpAddressInUse, value, "IpAddressInUse" ); }
        }

        /// <summary>
        /// Indicates whether current page is in use for source or target connections.
        /// </summary>
        public bool IsSourceConnection
        {
            get
            {
                return m_bIsSourceConnection;
            }
            set { SetProperty( ref m_bIsSourceConnection, value, "IsSourceConnection" ); }
        }

        /// <summary>
        /// Indicates need user's login given with domain name.
        /// </summary>
        public bool UseDomain
        {
            get
            {
                return m_bUseDomain;
            }
            set
            {
                // The event fires only when the value changes to true. Clearing UseDomain raises
                // nothing.
                var anyChange = SetProperty( ref m_bUseDomain, value, "UseDomain" );
                if ( !anyChange )
                    return;

                if (value)
                    UseNoDomainChanged?.Invoke(false);
            }
        }

        /// <summary>
        /// Indicates whether option Use Domain is enabled.
        /// </summary>
        public bool UseDomainEnabled
        {
            get
            {
                return m_bUseDomainEnabled;
            }
            set { SetProperty( ref m_bUseDomainEnabled, value, "UseDomainEnabled" ); }
        }

        /// <summary>
        /// Indicates need to negotiate user's login NOT given with domain name.
        /// </summary>
        public bool UseNoDomain
        {
            get
            {
                return m_bUseNoDomain;
            }
            set
            {
                var anyChange = SetProperty(ref m_bUseNoDomain, value, "UseNoDomain");
                if (!anyChange)
                    return;

                // Only the transition to true is announced. A false value is reported through
                // UseDomain instead.
                if (value)
                    UseNoDomainChanged?.Invoke(true);
            }
        }

        #endregion

        #region Public constructor

        /// <summary>
        /// Initializes an instance of Page that represents server connection parameters for Exchange On-Premises.
        /// </summary>
        /// <param name="configuration">Configuration models contains all parameters for connection configuration.</param>
        /// <param name="bIsSourceConnection">Flag to determine whether this is source or target connection configuration.</param>
        /// <param name="serviceDialogs">Dialog service.</param>
        /// <param name="serviceMessageBox">Message window service.</param>
        /// <param name="bJobUseNoDomain">Flag to determine whether the job uses login without domain name.</param>
        public PageExchangeServerConnectionViewModel( ConnectionConfigurationExchangeModel configuration, bool bIsSourceConnection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, bool bJobUseNoDomain = false )
            :base( configuration, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NAME,   serviceDialogs, serviceMessageBox )
        {
            Ensure.ParamNotNull( configuration, "configuration" );

            // Set initial values filled from configurations
            m_bUseAutodiscover              = configuration.UseAutodiscover;
            // Manual connection always starts as the opposite of the stored autodiscover flag.
            m_bUseManualConnection          = ( !configuration.UseAutodiscover );
            m_strExchangeServerName         = configuration.ExchangeServerName;
            m_strExchangeWebServicesUrl     = configuration.ExchangeWebServicesUrl;

            // Server name is empty or autodiscover == true
            m_bIpAddressInUse               = ( m_bUseManualConnection && CInternetProtocolAddress.IsValidFormat( configuration.ExchangeServerName ) );

            m_bIsSourceConnection           = bIsSourceConnection;

            m_bUseDomain = !configuration.UseNoDomain;
            m_bUseNoDomain = configuration.UseNoDomain;

            // A source connection in a job without domain logins is locked to manual setup and
            // no-domain login. Fields are set directly, so no change events fire during
            // construction.
            if (bIsSourceConnection & bJobUseNoDomain)
            {
                m_bUseAutodiscover = false;
                m_bUseAutodiscoverEnabled = false;
                m_bUseManualConnection = true;

                m_bUseDomain = false;
                m_bUseDomainEnabled = false;
                m_bUseNoDomain = true;
            }
        }

        #endregion //Public constructor

        #region Public methods

        /// <summary>
        /// Invokes when user moves from the page.
        /// </summary>
        /// <returns>true if the page can be left; otherwise false.</returns>
        public override bool OnPageLeaving()
        {
            try
            {
                var configModel = Configuration as ConnectionConfigurationExchangeModel;
                // Any other configuration type blocks leaving the page rather than throwing.
                if ( null == configModel )
                    return false;

                // The domain and autodiscover choices are saved before validation, so they persist
                // even if the URL check below fails.
                configModel.UseNoDomain      = UseNoDomain;
                configModel.UseAutodiscover      = UseAutodiscover;
                if ( UseAutodiscover )
                {
                    //If we use autodiscover then all connection settings are already in model. so we have nothing more to do.
                    return true;
                }

                // Check the url settings for manual configuration.
                if ( string.IsNullOrEmpty( ExchangeWebServicesUrl ) )
                {
                    throw new UserInputValidationException("You didn't provide an EWS URL address.");
                }

                Uri urlTest = null;
                // Only an absolute URI passes. A relative path or plain host name is rejected.
                if ( false == Uri.TryCreate( ExchangeWebServicesUrl, UriKind.Absolute, out urlTest ) )
                {
                    throw new UserInputValidationException("It looks like you have entered an invalid EWS URL address."); //Fails, exit immediately.
                }

                // Save connection details
                configModel.ExchangeServerName      = ExchangeServerName;
                configModel.ExchangeWebServicesUrl  = ExchangeWebServicesUrl;
                
                return true;
            }
            catch ( UserInputValidationException ex )
            {
                ServiceMessageBox.ShowWarning( ex.Message );
            }

            // This is reached only after a validation warning was shown.
            return false;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Event raised when sver name was changed.
        /// </summary>
        /// <param name="strValue">New value of exchange server</param>
        private void OnExchangeServerNameChanged( string strValue )
        {
            // Exceptions from the IP check or property setters are swallowed, so typing in the
            // name box never throws.
            try
            {
                // Suggest URL... 
                if ( !string.IsNullOrEmpty( strValue ) )
                    ExchangeWebServicesUrl = "https://" + strValue + "/EWS/Exchange.asmx";
                else
                    ExchangeWebServicesUrl = "https://<servername>/EWS/Exchange.asmx";

                // The IP flag follows the name even when manual mode is off. The
                // UseManualConnection setter ANDs it with the mode.
                IpAddressInUse = CInternetProtocolAddress.IsValidFormat( strValue );
            }
            catch ( Exception )
            {
            }
        }

        #endregion
    }
}
