using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Properties;
using C2Common;
using System;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// Represents a protocol page for exchange connection setup process and determines which client will be created EWS or MAPI.
    /// </summary>
    internal class PageExchangeProtocolViewModel : PageBaseViewModel
    {
        #region Properties
        /// <summary>
        /// Determines whether MAPI client is in use or not.
        /// </summary>
        public bool IsSelectedProtocolMapi
        {
            get
            {
                return m_bIsSelectedProtocolMapi;
            }
            set
            {
                // Changes are raised only when the value becomes true, so only the newly chosen
                // protocol is reported and deselection is silent.
                SetProperty(ref m_bIsSelectedProtocolMapi, value, "IsSelectedProtocolMapi");

                if (value)
                    NotifyProtocolChanged("MAPI");
            }
        }

        /// <summary>
        /// Determines whether EWS client is in use or not.
        /// </summary>
        public bool IsSelectedProtocolEws
        {
            get
            {
                return m_bIsSelectedProtocolEws;
            }
            set
            {
                SetProperty(ref m_bIsSelectedProtocolEws, value, "IsSelectedProtocolEws");

                if (value)
                    NotifyProtocolChanged("EWS");
            }
        }

        #endregion //Properties


        #region Fields

        /// <summary>
        /// Value indicates whether the MAPI option is selected or not.
        /// </summary>
        private bool m_bIsSelectedProtocolMapi;

        /// <summary>
        /// Value indicates whether the EWS option is selected or not.
        /// </summary>
        private bool m_bIsSelectedProtocolEws;

        /// <summary>
        /// Determines whether MAPI configuration can be used or not.
        /// </summary>
        private bool m_bEnableMapiConfiguration = true;

        #endregion //Fields



        #region Events

        /// <summary>
        /// Occurs when the one of selected protocol is changed - either MAPI or EWS.
        /// </summary>
        public event Action<string> ProtocolChanged;

        #endregion //Events






        #region Public constructor

        /// <summary>
        /// Initializes an instance of protocol configuration page.
        /// </summary>
        /// <param name="connection">Connection to configure.</param>
        /// <param name="bEnableMapiConfiguration">true if MAPI configuration can be offered; otherwise false.</param>
        /// <param name="serviceDialog">Dialog service.</param>
        /// <param name="serviceMessageBox">Message window service.</param>
        public PageExchangeProtocolViewModel( Connection connection, bool bEnableMapiConfiguration, IDialogService serviceDialog, IMessageBoxService serviceMessageBox )
            :base(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_PROTOCOL_NAME, serviceDialog, serviceMessageBox)
        {
            // The connection is only checked for null here; it is not stored.
            Ensure.ParamNotNull(connection, "connection");

            m_bEnableMapiConfiguration  = bEnableMapiConfiguration;
            m_bIsSelectedProtocolMapi   = false;
            // EWS is the default choice, so leaving the page unchanged never shows the MAPI
            // prompt.
            m_bIsSelectedProtocolEws    = true;
        }

        #endregion //Public constructor





        #region Public methods

        /// <summary>
        /// Asks user to confirm the MAPI protocol selection.
        /// </summary>
        /// <returns>true if we can move the next page; otherwise false.</returns>
        public override bool OnPageLeaving()
        {
            // EWS needs no confirmation and goes straight to the base check.
            if (m_bIsSelectedProtocolEws)
                return base.OnPageLeaving();

            if (m_bEnableMapiConfiguration)
            {
                //This will show a warning message to user only if we can configure MAPI: WindowsOS and connection is On-Premises
                if ( System.Windows.MessageBoxResult.Yes != ServiceMessageBox.ShowQuestion( Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_CONNECTION_QUESTION, System.Windows.MessageBoxButton.YesNoCancel ) )
                    return false;
            }
            else
            {
                // Notify user that we can't offer any option for MAPI configuration.
                ServiceMessageBox.ShowInfo( Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ONLYONE_MAPI_CONNECTION_WARNING );
                // When MAPI cannot be configured, leaving with MAPI selected is always blocked.
                return false;
            }
            
            return base.OnPageLeaving();
        }

        #endregion //Public methods




        #region Private methods

        /// <summary>
        /// Notifies subscribers that protocol was changed.
        /// </summary>
        /// <param name="strProtocolName">Name of the selected protocol.</param>
        private void NotifyProtocolChanged( string strProtocolName )
        {
            ProtocolChanged?.Invoke(strProtocolName);
        }

        #endregion //Private methods
    }
}
