/*
 * Wizard check that confirms the target account can list user mailboxes on on-premises Exchange.
 * PerformCheckInternal turns the wizard settings into an ExchangeConnection and runs a mailbox
 * enumeration that asks for a single result. It switches the control to info mode only after the
 * enumeration returns. The title and description overrides provide the text for each state.
 * Warning texts reuse the failure texts, and the failure description includes a help link.
 */
using System.Threading;
using System.Windows.Forms;

using C2Common.LogFile;
using C2EWS;
using C2EWSUI.ConnectionWizard;
using C2EWSUI.ConnectionWizard2;
using C2EWSUI.ConnectionWizard2.WizardModels;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Settings.Connections;
using C2WinUI;

namespace ExchangeMigration.Forms.WizardTarget
{
	internal class CCtrlCheckEnumMailboxesEx : CCtrlCheckBase
	{
		public CCtrlCheckEnumMailboxesEx(string strApplicationName)
			: base(strApplicationName)
		{
		}

		protected override ICtrlCheckState PerformCheckInternal(CSettingsExchangeConnection s, IC2LogFile2 log)
		{
			// The settings must be a SettingsExchangeConnection set for on-premises Exchange. For
			// an Office 365 setting, the "as" cast yields a null conn. The empty Guid is used
			// because this record exists only for the check.
			ExchangeConnection conn = (s as SettingsExchangeConnection).Convert(System.Guid.Empty) as ExchangeConnection;

			UsersEnumeratorExchange usersEnumerator = new UsersEnumeratorExchange(conn);

			// Asking for one result is enough to prove access, and the enumeration result is not
			// kept.
			usersEnumerator.MaxResultSize = 1;
			usersEnumerator.Enumerate(CancellationToken.None);

			SwitchToInfoMode(true);
			return new CCtrlState(null, null);
		}

		protected override void OnResultLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The result dialog gets a new, empty settings object, not the settings that were
			// checked.
			using (DlgCheckResultEx dlg = new DlgCheckResultEx(this, new CSettingsExchangeConnection()))
				dlg.ShowDialog();
		}

		protected override string TitleNotPerformed
		{
			get { return "Check access to user mailboxes"; }
		}

		protected override string TitlePerforming
		{
			get { return "Checking access to user mailboxes"; }
		}

		protected override string TitleSuccess
		{
			get { return Properties.Resources.IDS_CHECK_ENUM_MAILBOXES_TARGET_SUCCESS; }
		}

		protected override string TitleFailure
		{
			get { return "Failed to access user mailboxes"; }
		}

		protected override string TitleWarning
		{
			get { return TitleFailure; }
		}

		protected override string DescriptionSuccess
		{
			get { return Properties.Resources.IDS_CHECK_ENUM_MAILBOXES_TARGET_SUCCESS; }
		}

		protected override string DescriptionFailure
		{
			get 
			{
				// The help URL is put into the placeholder of the resource format string.
				return string.Format(Properties.Resources.IDS_CHECK_ENUM_MAILBOXES_TARGET_ERROR, 
					CHelpConfigLoader<HelpConfig>.Load().UrlTargetPowerShellWarningMoreInfo);
			}
		}

		protected override string DescriptionWarning
		{
			get 
			{
				return DescriptionFailure;
			}
		}
	}
}
