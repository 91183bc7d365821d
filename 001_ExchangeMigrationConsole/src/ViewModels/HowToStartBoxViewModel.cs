using C2Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using System;
using System.Linq;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// View model to display how-to-start-migration-job information.
	/// </summary>
	internal class HowToStartBoxViewModel : C2Wpf.Common.Mvvm.ViewModelBase
	{
		private readonly IMigrationExchangeService m_serviceExchange;
		private IServiceConnections m_serviceConnections;
		private readonly IDialogServiceEx m_dialogService;
		private readonly IServiceMigrationJobs m_jobsService;
		private string m_strHowToStartText;       // text of the how-to-start box
		private Visibility m_howToStartIsVisible;
		private ICertificateStore m_certificateStore;
		/// <summary>
		/// Method for executing the HowToStartLink command.
		/// </summary>
		public RelayCommand CommandHowToStartLink
		{
			get;
			private set;
		}

		/// <summary>
		/// Method for executing the Close command.
		/// </summary>
		public RelayCommand CommandClose
		{
			get;
			private set;
		}
		/// <summary>
		/// Create a new instance of the <see cref="HowToStartBoxViewModel"/> class.
		/// </summary>
		public HowToStartBoxViewModel(IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections, IServiceMigrationJobs jobsService, IDialogServiceEx dialogService, ICertificateStore certificateStore)
		{
			Ensure.ParamNotNull(serviceExchange, "serviceExchange");
			Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
			m_serviceExchange = serviceExchange;
			m_certificateStore = certificateStore;
			m_serviceConnections = serviceConnections;
			m_dialogService = dialogService;
			m_jobsService = jobsService;

			// Runs before visibility is read, so a closed box reappears when no source connection
			// or no job exists.
			ConfigureSettings();

			// Set up the view
			m_howToStartIsVisible = (Settings.Default.HowToStartWasClosedFlag) ? Visibility.Collapsed : Visibility.Visible;
			// The wording depends on whether any source connection exists yet.
			m_strHowToStartText = IsSourceConnectionEmpty ? Resources.IDS_MSG_HOW_TO_START_NO_SOURCE : Resources.IDS_MSG_HOW_TO_START_IS_SOURCE;

			// Set up commands
			CommandHowToStartLink = new RelayCommand(OnCommandHowToStartLink);
			CommandClose = new RelayCommand(OnCommandClose);
		}
		/// <summary>
		/// Reset settings so that the "how to start" page is rediplayed (if it has been closed by the user)
		/// </summary>
		private void ConfigureSettings()
		{
			// Resets the user's choice to close the box while setup is unfinished, so the guide
			// returns until a source connection and at least one job exist.
			if (IsSourceConnectionEmpty || (m_jobsService.MigrationJobs.Count == 0))
			{
				Settings.Default.HowToStartWasClosedFlag = false;
				Settings.Default.Save();
			}
		}

		private void OnCommandHowToStartLink()
		{
			try
			{
				if (ChooseMigrationType())
				{
					// Switches to the jobs tab only after a job was stored; a null id means no job
					// is preselected.
					MessengerFactory.Default.Send<MessageTabSelectedJobs>(new MessageTabSelectedJobs(null));
				}

				// Settings are re-evaluated after the wizard, because a new connection or job may
				// change both visibility and text.
				ConfigureSettings();

				HowToStartIsVisible = (Settings.Default.HowToStartWasClosedFlag) ? Visibility.Collapsed : Visibility.Visible;

				HowToStartText = IsSourceConnectionEmpty ? Resources.IDS_MSG_HOW_TO_START_NO_SOURCE : Resources.IDS_MSG_HOW_TO_START_IS_SOURCE;
			}
			catch (Exception ex)
			{
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_JOB_WIZARD);

				// write exception to the Log file
				CLogFile.Instance.LogException(ex);

			}
		}
		private void OnCommandClose()
		{
			try
			{
				// record the user preference (So that the next time the viewer is launched the how-to-start box will not be shown)
				HowToStartIsVisible = Visibility.Collapsed;
				// Persisted so the box stays hidden on later launches, until ConfigureSettings
				// clears it.
				Settings.Default.HowToStartWasClosedFlag = true;
				Settings.Default.Save();
			}
			catch (Exception ex)
			{
				// write exception to the Log file
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_CLOSE_HOW_TO_START_BOX);
			}
		}
		/// <summary>
		/// Returns true only if both dialogs were confirmed and the job was stored; a cancel or a
		/// failure returns false.
		/// </summary>
		private bool ChooseMigrationType()
		{
			try
			{
				DlgNewMigrationJobSourceServerViewModel dlgSourceServer = new DlgNewMigrationJobSourceServerViewModel(m_dialogService, m_dialogService.MessageBoxService);
				if (!m_dialogService.ShowDialog(dlgSourceServer).GetValueOrDefault())
				{
					return false;
				}
				DlgWizardMigrationJobBaseViewModel dlgWizard = null;
				// IMAP sources use their own wizard; every other choice goes to the Exchange
				// wizard, with the Office 365 flag passed in.
				if (dlgSourceServer.IsSelectedImapServer)
				{
					dlgWizard = new DlgWizardMigrationJobImapViewModel(m_serviceExchange, m_serviceConnections, m_jobsService, m_dialogService, m_dialogService.MessageBoxService, m_certificateStore);
				}
				else
				{
					dlgWizard = new DlgWizardMigrationJobExchangeViewModel(m_serviceExchange, m_serviceConnections, m_jobsService, m_dialogService, m_dialogService.MessageBoxService, dlgSourceServer.IsSelectedOffice365Server, m_certificateStore);
				}

				// A null dialog result counts as confirmation here; only an explicit false
				// cancels.
				if (m_dialogService.ShowDialog((ViewModelBase)dlgWizard) == false)
					return false;
				var job = dlgWizard.MigrationJob;
				var assignments = dlgWizard.MigrationAssignments;
				m_jobsService.StoreMigrationJob(job, assignments, dlgWizard.RefreshMigrationAssignments);
				return true;
			}
			catch (Exception ex)
			{
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_ADD_NEW_JOB);
			}
			return false;
		}
		private bool IsSourceConnectionEmpty
		{
			get { return !m_serviceConnections.SourceConnections.Any(); }
		}
		/// <summary>
		/// The text of the how-to-start box.
		/// </summary>
		public string HowToStartText
		{
			get
			{
				return m_strHowToStartText;
			}
			set
			{
				SetProperty(ref m_strHowToStartText, value, nameof(HowToStartText));
			}
		}
		/// <summary>
		/// Determines whether the how-to-start-jobs box is displayed or not.
		/// </summary>
		public Visibility HowToStartIsVisible
		{
			get
			{
				return m_howToStartIsVisible;
			}
			set
			{
				SetProperty(ref m_howToStartIsVisible, value, nameof(HowToStartIsVisible));
			}
		}
	}
}
