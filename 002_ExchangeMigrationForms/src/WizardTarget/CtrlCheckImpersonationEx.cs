using System.Diagnostics.CodeAnalysis;
using System.Management.Automation;
using C2ExchangeMigration.Common.PowerShell;

namespace ExchangeMigration.Forms.WizardTarget
{
    using System;
    using System.Windows.Forms;
    using C2EWSUI.ConnectionWizard2;

    using C2EWS;
    using C2EWS.PowerShell;
    using C2Common.LogFile;
    using C2EWS.Exchange.Autodiscover;
    using C2ExchangeMigration.Common;
    using Microsoft.Exchange.WebServices.Data;
    using C2WinUI;
    using C2ExchangeMigration.Common.Configuration;
    using C2ExchangeMigration.Common.Settings.Connections;
    using C2ExchangeMigration.Common.PowerShell.Exchange;
    using ExchangeMigration.Forms.WizardTarget;
    using C2EWSUI.ConnectionWizard;

    /// <summary>
    /// The autodiscover, domain and result-dialog overrides read m_settings, which only
    /// PerformCheckInternal sets. Before the first check it is null.
    /// </summary>
    internal class CtrlCheckImpersonationEx 
        : CCtrlCheckImpersonation
    {
        #region Private members
        private SettingsExchangeConnection m_settings;

        string m_strAminUserEmail = string.Empty;
        #endregion

        #region Public functions
        public CtrlCheckImpersonationEx(string strApplicationName, ICheckConfig config, bool bCheckWarnings = false)
            : base(strApplicationName, config, bCheckWarnings)
        {
        }
        #endregion

        #region Overriden functions
        protected override C2EWSUI.ConnectionWizard.ICtrlCheckState PerformCheckInternal(C2EWS.CSettingsExchangeConnection settings, C2Common.LogFile.IC2LogFile2 log)
        {
            C2Common.Ensure.ParamNotNull(settings, "settings");
            // If settings is not a SettingsExchangeConnection, the as cast yields null, and the
            // Convert call below then throws.
            m_settings = settings as SettingsExchangeConnection;
            m_strAminUserEmail = settings.AdminUser.Email;

            // The connection gets an empty ID because it only feeds the rights processor here.
            var exchangeConnection = m_settings.Convert(Guid.Empty);
            var applicationImpersonationRightsProcessor = new ApplicationImpersonationRightsProcessor();
            applicationImpersonationRightsProcessor.Execute(exchangeConnection);
            
            // The check always ends in info mode and returns a state with empty text.
            SwitchToInfoMode(true);
      
            return new CCtrlState(string.Empty);
        }

        protected override CAutodiscoverLocal CreateAutodiscoverService(CExternalUserDesc adminUser)
        {
            // With no domain set, the base autodiscover is used. Otherwise autodiscover targets
            // that domain with the admin's credentials.
            string strDomain = m_settings.Domain;
            if (string.IsNullOrEmpty(strDomain))
            {        
                return base.CreateAutodiscoverService(adminUser);
            }
            
            return new CAutodiscoverLocal(ExchangeVersion.Exchange2010_SP1, strDomain, new System.Net.NetworkCredential(adminUser.LogonName, adminUser.Password), null);
        }

        protected override string OnRequestDomainName()
        {
            return m_settings.Domain;
        }

        protected override CManagementRolesEnum CreateManagementRolesEnumerator(string strEmailAddress, string strPassword)
        {
            return base.CreateManagementRolesEnumerator(strEmailAddress, strPassword);
        }

        protected override CManagementRolesEnum CreateManagementRolesEnumerator(string strHostName, string strUserName, string strPassword)
        {
            // Enumeration by host name goes through the Exchange PowerShell executor.
            return new ManagementRolesEnumerator(new ExchangePowerShellExecutor(strHostName, strUserName, strPassword));
        }

        /// <summary>
        /// No warning state is produced from the EWS URL.
        /// </summary>
        protected override CCtrlCheckBase.CCtrlState CheckWarnings(Uri uriEws)
        {
            return null;
        }

        /// <summary>
        /// The result texts embed the admin email taken at the last check, which is empty before
        /// any check, plus a help link.
        /// </summary>
        protected override string DescriptionSuccess
        {
            get
            {
                return String.Format(Properties.Resources.IDS_CHECK_IMPRESONATION_TARGET_SUCCESS, m_strAminUserEmail, CHelpConfigLoader<HelpConfig>.Load().UrlTargetImpersonationCheckMoreInfo);
            }
        }

        protected override string DescriptionWarning
        {
            get
            {
                return String.Format(Properties.Resources.IDS_CHECK_IMPERSONATION_TARGET_WARNING, m_strAminUserEmail, CHelpConfigLoader<HelpConfig>.Load().UrlTargetImpersonationCheckWarningMoreInfo);
            }
        }

        protected override string DescriptionFailure
        {
            get
            {
                return String.Format(Properties.Resources.IDS_CHECK_IMPERSONATION_TARGET_FAILURE, m_strAminUserEmail, CHelpConfigLoader<HelpConfig>.Load().UrlTargetImpersonationCheckMoreInfo);
            }
        }

        protected override void OnResultLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The result dialog gets this control and the settings stored by the last check.
            using (var dlgCheckResult = new DlgCheckResultEx(this, this.m_settings))
            {
                dlgCheckResult.ShowDialog();
            }
        }
        #endregion
    }
}
