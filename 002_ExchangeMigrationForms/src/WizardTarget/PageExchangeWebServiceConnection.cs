/*
 * Builds a target-wizard page on the EWS endpoint configuration control and turns on its
 * IP-address checker, with resource warning text and a help-link URL.
 */
using System.Windows.Forms;
using C2ExchangeMigration.Common.Configuration;
using C2EWSUI.ConnectionWizard;
using C2EWSUI.ConnectionWizard2;
using C2WinUI;

namespace ExchangeMigration.Forms.WizardTarget
{
	public partial class PageExchangeWebServiceConnection : C2EWSUI.ConnectionWizard.CCtrlEwsEndpointConfig
	{
		public PageExchangeWebServiceConnection()
		{
			this.InitializeComponent();

			// Any exception, for example from loading the help config, is swallowed, so the page
			// is still built but IPCheckerConfig stays unassigned.
			try
			{
				this.IPCheckerConfig = new C2EWSUI.ConnectionWizard.CIPCheckerConfig()
				{
					Enabled = true,
					Warning = Properties.Resources.IDS_WIZARD_WARNING_IP_SERVER_CONNECTION,
					WarningUrlText = Properties.Resources.IDS_WIZARD_WARNING_IP_SERVER_CONNECTION_LINK_TEXT,
					WarningUrl = CHelpConfigLoader<HelpConfig>.Load().UrlHelpTargetWizardServerConnectionWithIP
				};
			}
			catch
			{
			}
		}
	}
}
