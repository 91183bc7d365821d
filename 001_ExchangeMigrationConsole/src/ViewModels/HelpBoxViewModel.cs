/*
 * Backs a help panel with commands that open the logs folder, show the about and licensing
 * dialogs, open a check-for-updates web page and launch a quick-tour program. It also exposes
 * whether the current license is retail. That flag is read once in the constructor and updated
 * whenever a license-changed message arrives through the messenger. Each command handler catches
 * its own exceptions and shows them through the dialog service's message box, so a failing command
 * never reaches the view.
 */
using C2Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// View model to display help information.
	/// </summary>
	internal class HelpBoxViewModel : C2Wpf.Common.Mvvm.ViewModelBase
	{
		private IDialogServiceEx m_dialogService;
		/// <summary>
		/// Backs IsFullVersion and stays false unless a license reports itself as retail.
		/// </summary>
		private bool m_bIsFullVersion;
		private ILicensingServiceConsole m_licensingServiceConsole;

		/// <summary>
		/// Method for executing the About Box command.
		/// </summary>
		public C2Wpf.Common.Mvvm.RelayCommand CommandAboutBox
		{
			get;
			private set;
		}
		/// <summary>
		/// Method for executing the Check For Updates command.
		/// </summary>
		public C2Wpf.Common.Mvvm.RelayCommand CommandCheckForUpdates
		{
			get;
			private set;
		}
		/// <summary>
		/// Method for executing the Licensing command.
		/// </summary>
		public C2Wpf.Common.Mvvm.RelayCommand CommandLicensing
		{
			get;
			private set;
		}
		/// <summary>
		/// Method for executing the Quick Tour command.
		/// </summary>
		public C2Wpf.Common.Mvvm.RelayCommand CommandQuickTour
		{
			get;
			private set;
		}
		/// <summary>
		/// Method for executing the OpenLogFiles command.
		/// </summary>
		public C2Wpf.Common.Mvvm.RelayCommand CommandOpenLogFiles
		{
			get;
			private set;
		}
		/// <summary>
		/// Read-only property that indicates whether the user is using full-version license.
		/// </summary>
		public bool IsFullVersion
		{
			get { return m_bIsFullVersion; }
			private set
			{
				SetProperty(ref m_bIsFullVersion, value, nameof(IsFullVersion));
			}
		}
		/// <summary>
		/// Create a new instance of the HelpBoxViewModel class.
		/// </summary>
		/// <param name="dialogService"><see cref="IDialogServiceEx"/> object.</param>
		/// <param name="licensingServiceConsole"><see cref="ILicensingServiceConsole"/> object.</param>
		public HelpBoxViewModel(IDialogServiceEx dialogService, ILicensingServiceConsole licensingServiceConsole)
		{
			Ensure.ParamNotNull(dialogService, nameof(dialogService));
			Ensure.ParamNotNull(licensingServiceConsole, nameof(licensingServiceConsole));
			m_dialogService = dialogService;
			m_licensingServiceConsole = licensingServiceConsole;

			CommandQuickTour = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandQuickTour);
			CommandLicensing = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandLicensing);
			CommandCheckForUpdates = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandCheckForUpdates);
			CommandAboutBox = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandAboutBox);
			CommandOpenLogFiles = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandOpenLogFiles);

			// Subscribes this instance to license-change messages so IsFullVersion follows a newly
			// entered key without rebuilding the view model.
			MessengerFactory.Default.Listen<MessageLicenseChanged>(this, OnNewLicenseKeyEntered);

			// A null license keeps the default false, and an exception while reading the license
			// forces false, so the view falls back to the non-full state.
			try
			{
				var license = m_licensingServiceConsole.License;
				if (license != null)
					IsFullVersion = license.IsRetail;
			}
			catch
			{
				IsFullVersion = false;
			}
		}
		private void OnCommandOpenLogFiles()
		{
			try
			{
				Process.Start(C2ExchangeMigration.Common.Directories.Logs);
			}
			catch (Exception ex)
			{
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}
		private static void OpenHyperlink(string strHyperlink)
		{
			HyperlinkNavigator.Open(strHyperlink);
		}
		private void OnCommandAboutBox()
		{
			try
			{
				DlgAboutBoxViewModel dlgVM = new DlgAboutBoxViewModel();
				m_dialogService.ShowDialog(dlgVM);
			}
			catch (Exception ex)
			{
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}
		private void OnCommandCheckForUpdates()
		{
			try
			{
				string strVersion = C2ExchangeMigration.Common.ApplicationInfo.Version;
				ExchangeMigration.Licensing.LicenseKeyDescEx license = m_licensingServiceConsole.License;
				// With no license there is no retail flag to send, so the command silently does
				// nothing.
				if (license == null)
					return;
				// The help-config URL template gets the version as placeholder {0} and this flag
				// as {1}: "1" for a retail license, "0" otherwise.
				string strFullVersionAsString = license.IsRetail ? "1" : "0";
				string strUrl = string.Format(C2WinUI.CHelpConfigLoader<C2ExchangeMigration.Common.Configuration.HelpConfig>.Load().UrlCheckForUpdate, strVersion, strFullVersionAsString);
				OpenHyperlink(strUrl);
			}
			catch (Exception ex)
			{
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}
		private void OnCommandLicensing()
		{
			try
			{
				// The dialog gets the same licensing service, so a key entered there is seen by
				// this view model through the license-changed message.
				DlgLicenseInfoViewModelEx dlgVM = new DlgLicenseInfoViewModelEx(m_licensingServiceConsole, m_dialogService, m_dialogService.MessageBoxService);
				m_dialogService.ShowDialog(dlgVM);
			}
			catch (Exception ex)
			{
				// Uses a literal message instead of the shared resource string, unlike the other
				// handlers.
				m_dialogService.MessageBoxService.Show(ex, "Failed to open the licensing window. Restart the program and try again.");
			}
		}
		private void OnNewLicenseKeyEntered(MessageLicenseChanged message)
		{
			try
			{
				// Errors from the message payload, such as a null LicenseInfo, are swallowed,
				// which leaves the previous flag value in place.
				IsFullVersion = message.LicenseInfo.IsRetail;
			}
			catch (Exception)
			{
				// Do not signal...
			}
		}
		private void OnCommandQuickTour()
		{
			try
			{
				// The quick-tour program is looked up next to the running assembly, not in the
				// current working directory.
				string strProgramFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // UseShellExecute is set explicitly so the shell launches the program.
                var psi = new ProcessStartInfo(Path.Combine(strProgramFolder, "C2ExchangeMigrationQuickTour.exe"))
                {
                    UseShellExecute = true
                };
                Process.Start(psi);
			}
			catch (Exception ex)
			{
				// write exception to the Log file
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_QUICKTOUR_WND);
			}
		}
	}
}
