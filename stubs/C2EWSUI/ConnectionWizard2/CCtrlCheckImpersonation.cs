// Stand-in for the maker's C2EWSUI.ConnectionWizard2.CCtrlCheckImpersonation: checks over remote
// PowerShell that the administrator holds the ApplicationImpersonation role.
using System;
using System.Linq;
using System.Net;
using C2Common.LogFile;
using C2EWS;
using C2EWS.Exchange.Autodiscover;
using C2EWS.PowerShell;
using C2EWSUI.ConnectionWizard;
using Microsoft.Exchange.WebServices.Data;

namespace C2EWSUI.ConnectionWizard2
{
    public class CCtrlCheckImpersonation : CCtrlCheckBase
    {
        private const string ImpersonationRole = "ApplicationImpersonation";

        private readonly ICheckConfig m_config;
        private readonly bool m_bCheckWarnings;
        private string m_strUserUPN = string.Empty;

        public interface ICheckConfig
        {
            string GetFailureDescription(string strUserUPN, ICtrlCheckState state);
        }

        public CCtrlCheckImpersonation(string strApplicationName, ICheckConfig config, bool bCheckWarnings = false)
            : base(strApplicationName)
        {
            m_config = config;
            m_bCheckWarnings = bCheckWarnings;
        }

        /// <summary>
        /// Autodiscover in the domain OnRequestDomainName gives (else each address's own), signed
        /// in as the administrator.
        /// </summary>
        protected virtual CAutodiscoverLocal CreateAutodiscoverService(CExternalUserDesc adminUser)
        {
            return new CAutodiscoverLocal(ExchangeVersion.Exchange2010_SP1, OnRequestDomainName(), new NetworkCredential(adminUser.LogonName, adminUser.Password));
        }

        protected virtual string OnRequestDomainName()
        {
            return null;
        }

        /// <summary>
        /// Office 365's remote PowerShell.
        /// </summary>
        protected virtual CManagementRolesEnum CreateManagementRolesEnumerator(string strEmailAddress, string strPassword)
        {
            return new CManagementRolesEnum(new CPowerShellExecutor(strEmailAddress, strPassword));
        }

        /// <summary>
        /// The remote PowerShell of the on-premises server.
        /// </summary>
        protected virtual CManagementRolesEnum CreateManagementRolesEnumerator(string strHostName, string strUserName, string strPassword)
        {
            return new CManagementRolesEnum(new CPowerShellExecutor(new Uri("http://" + strHostName + "/PowerShell/"), strUserName, strPassword));
        }

        /// <summary>
        /// A warning about the endpoint, or null: EWS reached without HTTPS.
        /// </summary>
        protected virtual CCtrlState CheckWarnings(Uri uriEws)
        {
            return uriEws.Scheme == Uri.UriSchemeHttps ? null : new CCtrlState(null, "The Exchange Web Services endpoint " + uriEws + " is not reached over HTTPS.");
        }

        protected override ICtrlCheckState PerformCheckInternal(CSettingsExchangeConnection settings, IC2LogFile2 log)
        {
            CExternalUserDesc admin = settings.AdminUser;
            m_strUserUPN = admin.LogonName;
            Uri url = CCtrlCheckServerConnectivity.FindEwsUrl(settings, CreateAutodiscoverService);
            CManagementRolesEnum roles = settings.UseOnPremisesExchange
                ? CreateManagementRolesEnumerator(url.Host, admin.LogonName, admin.Password)
                : CreateManagementRolesEnumerator(admin.Email, admin.Password);
            if (!roles.Enumerate(admin.LogonName).Contains(ImpersonationRole, StringComparer.OrdinalIgnoreCase))
                return new CCtrlState(string.Format("The account '{0}' is not assigned the {1} role.", admin.LogonName, ImpersonationRole));
            return (m_bCheckWarnings ? CheckWarnings(url) : null) ?? new CCtrlState(null, null);
        }

        protected override string TitleNotPerformed { get { return "Check impersonation rights"; } }

        protected override string TitlePerforming { get { return "Checking impersonation rights"; } }

        protected override string TitleSuccess { get { return "Administrator can impersonate mailboxes"; } }

        protected override string TitleFailure { get { return "Administrator cannot impersonate mailboxes"; } }

        protected override string TitleWarning { get { return "Impersonation rights may be insufficient"; } }

        protected override string DescriptionSuccess { get { return "The account " + m_strUserUPN + " holds the " + ImpersonationRole + " role."; } }

        protected override string DescriptionFailure
        {
            get { return m_config != null ? m_config.GetFailureDescription(m_strUserUPN, State) : "The impersonation rights of " + m_strUserUPN + " could not be confirmed."; }
        }

        protected override string DescriptionWarning { get { return State.Message; } }
    }
}
