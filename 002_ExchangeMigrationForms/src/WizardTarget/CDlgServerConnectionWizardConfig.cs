using System.Collections.Generic;
using System.Drawing;
using C2Common.Testing;
using C2EWS;
using C2EWSUI;
using C2EWSUI.ConnectionWizard;
using C2EWSUI.ConnectionWizard2;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.PowerShell.Exchange;
using C2WinUI;

namespace ExchangeMigration.Forms.WizardTarget
{
    // This class is internal by design
    [UrlClassAttribute]
    // ReSharper disable once RedundantNameQualifier
    internal class CDlgServerConnectionWizardConfig : CDlgServerConnectionWizard.IStartupConfig
    {
        #region Private members
        /// <summary>
        /// The wizard reads and replaces the check list state through CheckControlsState, and each
        /// config instance starts with a fresh state.
        /// </summary>
        private CCtrlServerConnectionCheckListState m_stateConnectionCheckList =
            new CCtrlServerConnectionCheckListState();

        /// <summary>
        /// This is the IP check for the EWS endpoint, with its warning text and help link. The help
        /// URL is read once, when the object is built, while the help properties below reload it on
        /// every read.
        /// </summary>
        private CIPCheckerConfig m_IPCheckerEwsEndpointConfig = new CIPCheckerConfig
        {
            Enabled = true,
            Warning = Properties.Resources.IDS_WIZARD_WARNING_IP_SERVER_CONNECTION,
            WarningUrlText = Properties.Resources.IDS_WIZARD_WARNING_IP_SERVER_CONNECTION_LINK_TEXT,
            WarningUrl = CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardServerConnectionWithIP,
        };
        #endregion

        #region Public Functions
        public CDlgServerConnectionWizardConfig() 
        {
            // Only this class can set the description, so callers get an empty string until it is
            // set and never null.
            EwsConnectionDescription = string.Empty;
        }
        #endregion

        #region Public members
        /// <summary>
        /// Each help URL is read again from the help config on every get and is never cached here.
        /// </summary>
        [UrlAttribute]
        public string UrlHelpAdminAccountHosted
        {
            get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardAdminAccountHosted; }
        }

        [UrlAttribute]
        public string UrlHelpAdminAccountOnPremises
        {
            get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardAdminAccountOnPremises; }
        }
        
        [UrlAttribute]
        public string UrlHelpCheckList
        {
            get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardCheckList; }
        }

        [UrlAttribute]
        public string UrlHelpServerLocation
        {
            get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardServerLocation; }
        }

        [UrlAttribute]
        public string UrlHelpServerType
        {
            get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardServerType; }
        }
        #endregion


        #region CDlgServerConnectionWizard.IStartupConfig Members

        public IEnumerable<ICtrlCheck> CheckControls
        {
            get
            {
                var urlMap = new CStateToUrlDictionary();
                urlMap.Add(EnumCheckState.NotConfigured, CHelpConfigLoader<HelpConfig>.Load().UrlTargetPowerShellMoreInfo);
                urlMap.Add(EnumCheckState.Error, CHelpConfigLoader<HelpConfig>.Load().UrlTargetPowerShellMoreInfo);
                urlMap.Add(EnumCheckState.Warning, CHelpConfigLoader<HelpConfig>.Load().UrlTargetPowerShellWarningMoreInfo);

                // Every read builds new check controls, run in this order: connectivity,
                // impersonation, mailbox listing. The impersonation check gets a null config and
                // has warning checks on.
                return new List<ICtrlCheck>
                {
                    new CCtrlCheckServerConnectivityEx(ProductName,  new ServerConnectivityConfigChecker()),
                    new CtrlCheckImpersonationEx(ProductName, null, true),
                    new CCtrlCheckEnumMailboxesEx(ProductName),
                };
            }
        }

        /// <summary>
        /// This is an explicit interface member, so callers can reach it only through
        /// IStartupConfig. The test-connection action gets both the on-premises and the hosted
        /// rights config.
        /// </summary>
        IEnumerable<ICtrlAdditionalAction> CDlgServerConnectionWizard.IStartupConfig.AdditionalActionControls
        {
            get
            {
                return new List<ICtrlAdditionalAction>
                {
                    new CCtrlAdditionalAction(
                        Properties.Resources.IDS_ADDITIONAL_CHECK_THROTTLING_POLICY, 
                        CHelpConfigLoader<HelpConfig>.Load().UrlThrottlingPolicy),
                    new CCtrlAdditionalAction(
                        Properties.Resources.IDS_ADDITIONAL_CHECK_REQUEST_SIZE,
                        CHelpConfigLoader<HelpConfig>.Load().UrlEwsRequestSizeLimit),
                    new CCtrlAdditionalActionTestConnection(
                        new CDlgTestRightsOnPremisesConfig(), 
                        new DlgTestRightsHostedConfig()),
                };
            }
        }

        public CCtrlServerConnectionCheckListState CheckControlsState
        {
            get { return m_stateConnectionCheckList; }
            set { m_stateConnectionCheckList = value; }
        }

        public Image HeaderBarImage
        {
            // The header bar has no image, and the designer of CDlgServerConnectionWizardEx gives
            // it zero height.
            get { return null; }
        }

        public string ProductName
        {
            get { return ApplicationInfo.Name; }
        }

        public CIPCheckerConfig IPCheckerEwsEndpointConfig
        {
            get { return m_IPCheckerEwsEndpointConfig; }
        }

        public string ChecklistDescription
        {
          get { return Properties.Resources.IDS_EXCHANGE_CONNECTION_CONFIG_WIZARD_CHECK_LIST_TITLE; }
        }

        public string MessageFailure
        {
            get { return Properties.Resources.IDS_EXCHANGE_CONNECTION_WIZARD_CONFIG_FAILURE; }
        }

        public string MessageSuccess
        {
            get { return Properties.Resources.IDS_EXCHANGE_CONNECTION_CONFIG_WIZARD_SUCCESS; }        
        }

        public string MessageWarning
        {
            get { return Properties.Resources.IDS_EXCHANGE_CONNECTION_CONFIG_WIZARD_WARNING; }        
        }

        public string EwsConnectionDescription
        {
            get;
            private set;
        }
        #endregion
    }  

}
