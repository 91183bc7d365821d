/*
 * Supplies the texts for the target server connectivity check, filling resource format strings
 * with the user, the server and a help URL.
 */
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;

namespace ExchangeMigration.Forms.WizardTarget
{
	class ServerConnectivityConfigChecker : C2EWSUI.ConnectionWizard2.CCtrlCheckServerConnectivity.ICheckConfig
	{
		#region ICheckConfig Members

		/// <summary>
		/// The state argument is ignored; the format arguments are the UPN then the more-info URL,
		/// and Load() runs on every call.
		/// </summary>
		public string GetFailureDescription(string strUserUPN, C2EWSUI.ConnectionWizard.ICtrlCheckState state)
		{
			return string.Format(ExchangeMigration.Forms.Properties.Resources.IDS_CHECK_CONNECTIVITY_TARGET_FAILURE, strUserUPN, CHelpConfigLoader<HelpConfig>.Load().UrlTargetServerConnectivityMoreInfo);
		}

		/// <summary>
		/// The format arguments go in this order: server name, UPN, more-info URL.
		/// </summary>
		public string GetSuccessDescription(string strServerName, string strUserUPN)
		{
			return string.Format(ExchangeMigration.Forms.Properties.Resources.IDS_CHECK_CONNECTIVITY_TARGET_SUCCESS, strServerName, strUserUPN, CHelpConfigLoader<HelpConfig>.Load().UrlTargetServerConnectivityMoreInfo);
		}

		#endregion
	}
}
