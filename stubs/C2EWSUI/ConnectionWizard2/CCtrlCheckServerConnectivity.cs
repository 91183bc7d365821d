// Stand-in for the maker's C2EWSUI.ConnectionWizard2.CCtrlCheckServerConnectivity: connects to the
// EWS endpoint (autodiscovered, given, or Office 365's) as the administrator.
using System;
using System.Net;
using C2Common.LogFile;
using C2EWS;
using C2EWS.Exchange;
using C2EWS.Exchange.Autodiscover;
using C2EWSUI.ConnectionWizard;
using Microsoft.Exchange.WebServices.Data;

namespace C2EWSUI.ConnectionWizard2
{
    public class CCtrlCheckServerConnectivity : CCtrlCheckBase
    {
        internal static readonly Uri Office365EwsUrl = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");

        private readonly ICheckConfig m_config;
        private string m_strServerName = string.Empty;
        private string m_strUserUPN = string.Empty;

        public interface ICheckConfig
        {
            string GetFailureDescription(string strUserUPN, ICtrlCheckState state);

            string GetSuccessDescription(string strServerName, string strUserUPN);
        }

        public CCtrlCheckServerConnectivity(string strApplicationName, ICheckConfig config)
            : base(strApplicationName)
        {
            m_config = config;
        }

        /// <summary>
        /// Autodiscover in the domain of each address, signed in as the administrator.
        /// </summary>
        protected virtual CAutodiscoverLocal CreateAutodiscoverService(CExternalUserDesc adminUser)
        {
            return new CAutodiscoverLocal(ExchangeVersion.Exchange2010_SP1, null, new NetworkCredential(adminUser.LogonName, adminUser.Password));
        }

        /// <summary>
        /// The EWS endpoint the settings lead to; autodiscover runs through the overridable
        /// service.
        /// </summary>
        internal static Uri FindEwsUrl(CSettingsExchangeConnection settings, Func<CExternalUserDesc, CAutodiscoverLocal> autodiscover)
        {
            if (!settings.UseOnPremisesExchange)
                return Office365EwsUrl;
            if (settings.EwsEndpointOnPremises.UseAutodiscover)
                return autodiscover(settings.AdminUser).GetEwsUrl(settings.AdminUser.Email);
            return settings.EwsEndpointOnPremises.GetManualEwsUri() ?? throw new InvalidOperationException("No Exchange server is given.");
        }

        protected override ICtrlCheckState PerformCheckInternal(CSettingsExchangeConnection settings, IC2LogFile2 log)
        {
            m_strUserUPN = settings.AdminUser.LogonName;
            Uri url = FindEwsUrl(settings, CreateAutodiscoverService);
            m_strServerName = url.Host;
            new CExchangeService(settings.ExchangeVersion).Connect(url, new WebCredentials(settings.AdminUser.LogonName, settings.AdminUser.Password));
            return new CCtrlState(null, null);
        }

        protected override string TitleNotPerformed { get { return "Check connection to Exchange server"; } }

        protected override string TitlePerforming { get { return "Checking connection to Exchange server"; } }

        protected override string TitleSuccess { get { return "Connected to Exchange server"; } }

        protected override string TitleFailure { get { return "Failed to connect to Exchange server"; } }

        protected override string TitleWarning { get { return TitleFailure; } }

        protected override string DescriptionSuccess
        {
            get { return m_config != null ? m_config.GetSuccessDescription(m_strServerName, m_strUserUPN) : "Connected to " + m_strServerName + "."; }
        }

        protected override string DescriptionFailure
        {
            get { return m_config != null ? m_config.GetFailureDescription(m_strUserUPN, State) : "Could not connect as " + m_strUserUPN + "."; }
        }

        protected override string DescriptionWarning { get { return DescriptionFailure; } }
    }
}
