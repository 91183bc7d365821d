using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Forms.WizardTarget
{
    using System;
    using System.Windows.Forms;
    using C2Common;
    using C2EWSUI.ConnectionWizard2;

    // ReSharper disable once RedundantNameQualifier
    public partial class CDlgServerConnectionWizardEx : CDlgServerConnectionWizard
    {
        #region Private members
        private PageExchangeAdministratorCredentials m_wndPageExchangeCredentials
            = new PageExchangeAdministratorCredentials();

        private PageExchangeWebServiceConnection m_wndPageExchangeWebServiceConnection
            = new PageExchangeWebServiceConnection();
        #endregion

        #region Public functions
        public CDlgServerConnectionWizardEx(SettingsExchangeConnection settings)
            : base(new CDlgServerConnectionWizardConfig(), settings)
        {
            // The base constructor has already received settings by the time this check runs.
            Ensure.ParamNotNull(settings, "settings");

            InitializeComponent();

            // With no stored on-premises logon name, the principal field starts blank.
            if (string.IsNullOrEmpty(settings.AdminUserDescOnPremises.LogonName))
            {
                m_wndAdminAccountOnPremises.AdministratorPrincipalName = string.Empty;
            }

            // In on-premises mode, the custom credential and EWS pages replace the content of the
            // base pages. Both custom pages are initialized below in either mode.
            if(settings.UseOnPremisesExchange)
            {
                m_wndAdminAccountOnPremises.Controls.Clear();
                m_wndAdminAccountOnPremises.Controls.Add(m_wndPageExchangeCredentials);
                m_wndPageEwsEndpoint.Controls.Clear();
                m_wndPageEwsEndpoint.Controls.Add(m_wndPageExchangeWebServiceConnection);
                m_wndPageExchangeWebServiceConnection.Dock = DockStyle.Fill;
            }

            m_wndPageExchangeWebServiceConnection.Initialize(m_settings, C2ExchangeMigration.Common.ApplicationInfo.Name);

            m_wndPageExchangeCredentials.Initialize(m_settings as SettingsExchangeConnection);
        }

        /// <summary>
        /// On the on-premises admin page, StoreSettings alone decides whether the wizard moves on,
        /// and the base step is skipped.
        /// </summary>
        protected override bool OnWizardNext()
        {
            if (ReferenceEquals(SelectedTab, m_wndPageAdminAccountOnPremises))
            {
                return m_wndPageExchangeCredentials.StoreSettings();
            }
            
            return base.OnWizardNext();
        }

        protected override void UpdateButtonsState()
        {
            base.UpdateButtonsState();
            // These are the first pages of the hosted and on-premises paths, so there is nothing
            // to go back to.
            if (ReferenceEquals(SelectedTab, m_wndPageAdminAccountHosted) ||
                ReferenceEquals(SelectedTab, m_wndPageEwsEndpoint))
            {
                m_wndButtonPrevious.Enabled = false;
            }
        }

        /// <summary>
        /// Updates the pages collection to start with the first configurable page.
        /// </summary>
        protected override void UpdatePagesPath()
        {
            // Without settings the page path is left unchanged.
            if(null == m_settings)
            {
                return;
            }
            m_listPagesPath.Clear();


            // The on-premises path is EWS endpoint, then admin account, then checklist. The hosted
            // path is admin account, then checklist. The server type page is in neither path.
            if (this.m_settings.UseOnPremisesExchange)
            {
                m_listPagesPath.AddRange(new[]
                {
                    m_wndPageEwsEndpoint,
                    m_wndPageAdminAccountOnPremises,
                    m_wndPageChecklist                
                });
            }
            else
            {
                m_listPagesPath.AddRange(new[]
                {
                    m_wndPageAdminAccountHosted,
                    m_wndPageChecklist                  
                });
            }


            // If the current tab is not in the new path, the wizard moves to the first page of
            // that path.
            if (-1 == m_listPagesPath.IndexOf(SelectedTab) && m_listPagesPath.Count > 0)
            {
                SelectedTab = m_listPagesPath[0];
            }

            // The index is rebuilt only after both the path and the selected tab are final.
            ReloadIndex();
            RefreshIndex();
        }
        #endregion
    }
}
