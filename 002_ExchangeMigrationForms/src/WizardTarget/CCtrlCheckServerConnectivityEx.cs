/*
 * Connectivity check that adds domain handling to the base Autodiscover setup and Office 365
 * titles. PerformCheckInternal stores the settings before calling the base check.
 * CreateAutodiscoverService and the result dialog read the settings stored by the latest call.
 * Every title falls back to the base text unless ApplicationInfo.IsOffice365 is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using C2Common;
using C2EWS.Exchange.Autodiscover;
using C2EWSUI.ConnectionWizard;
using C2EWSUI.ConnectionWizard2;
using C2ExchangeMigration.Common;
using C2WinUI;

namespace ExchangeMigration.Forms.WizardTarget
{
	internal class CCtrlCheckServerConnectivityEx : CCtrlCheckServerConnectivity
	{
		private SettingsExchangeConnection m_settings;

		public CCtrlCheckServerConnectivityEx(string strApplicationName, ICheckConfig config)
			: base(strApplicationName, config)
		{
		}

		protected override CAutodiscoverLocal CreateAutodiscoverService(C2EWS.CExternalUserDesc adminUser)
		{
			string domain = m_settings != null ? m_settings.Domain : null;

			if (string.IsNullOrEmpty(domain) && adminUser.LogonName.Contains("@"))
				domain = adminUser.LogonName.Split(
				new char[] { '@' }).LastOrDefault();

			// When no domain can be found, the base Autodiscover setup is used.
			if (string.IsNullOrEmpty(domain))
				return base.CreateAutodiscoverService(adminUser);

			// Exchange 2010 SP1 is always requested here, with the admin logon and password as
			// credentials.
			return new CAutodiscoverLocal(
				Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1,
				domain,
				new System.Net.NetworkCredential(adminUser.LogonName, adminUser.Password));
		}

		protected override ICtrlCheckState PerformCheckInternal(C2EWS.CSettingsExchangeConnection settings, C2Common.LogFile.IC2LogFile2 log)
		{
			C2Common.Ensure.ParamNotNull(settings, "settings");
			// For settings of the base type, the "as" cast stores null, and the domain then comes
			// from the logon name.
			m_settings = settings as SettingsExchangeConnection;


			return base.PerformCheckInternal(settings, log);
		}

		protected override void OnResultLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The dialog gets the stored settings, which are null if no check has run.
			using (DlgCheckResultEx dlg = new DlgCheckResultEx(this, m_settings))
				dlg.ShowDialog();
		}

		protected override string TitleNotPerformed
		{
			get
			{
				if (ApplicationInfo.IsOffice365)
					return "Check connection to Office 365";
				return base.TitleNotPerformed;
			}
		}

		protected override string TitlePerforming
		{
			get
			{
				if (ApplicationInfo.IsOffice365)
					return "Checking connection to Office 365";
				return base.TitlePerforming;
			}
		}

		protected override string TitleSuccess
		{
			get
			{
				if (ApplicationInfo.IsOffice365)
					return "Connected to Office 365";
				return base.TitleSuccess;
			}
		}

		protected override string TitleFailure
		{
			get
			{
				if (ApplicationInfo.IsOffice365)
					return "Failed to connect to Office 365";
				return base.TitleFailure;
			}
		}
	}
}
