using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// The viewmodel that displays currently made migration jobs.
	/// </summary>
	internal class JobsBoxViewModel : C2Wpf.Common.Mvvm.ViewModelBase
	{
		readonly IDialogServiceEx m_dialogService;
		readonly IServiceMigrationJobs m_jobsService;
		readonly IServiceConnections m_serviceConnections;
		readonly IConsoleSettingsService m_consoleSettingsService;
		readonly ILicensingServiceConsole m_licensingService;
		readonly C2ExchangeMigration.Common.Services.IMigrationExchangeService m_serviceExchange;
		readonly C2ExchangeMigration.Common.Certificates.ICertificateStore m_certificateStore;

		public bool IsJobsListEmpty
		{
			get => m_bIsJobsListEmpty;
			set
			{
				SetProperty(ref m_bIsJobsListEmpty, value, nameof(IsJobsListEmpty));
			}
		}

		/// <summary>
		/// Exposes the service's collection directly, so jobs added or removed elsewhere appear
		/// without a refresh.
		/// </summary>
		public ObservableCollection<MigrationJobFacade> JobFacades => m_jobsService.MigrationJobs;
		/// <summary>
		/// The method which handles the command for going to the jobs tab
		/// </summary>
		public RelayCommand CommandGoToJobsTab { get; set; }
		/// <summary>
		/// The method which handles the command for edditing a job
		/// </summary>
		public RelayCommand<MigrationJobFacade> CommandEditJob { get; private set; } 

		/// <summary>
		/// Starts true; the constructor then sets it from the current job list.
		/// </summary>
		bool m_bIsJobsListEmpty = true;
		/// <summary>
		/// Creates a new instance of the <see cref="JobsBoxViewModel"/> class.
		/// </summary>
		public JobsBoxViewModel(C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections, IServiceMigrationJobs dataService, IDialogServiceEx dialogService, IConsoleSettingsService consoleSettingsService, ILicensingServiceConsole licensingService, C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
		{
			C2Common.Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
			m_certificateStore = certificateStore;
			CommandGoToJobsTab = new RelayCommand(OnCommandGoToJobsTab);
			CommandEditJob = new RelayCommand<MigrationJobFacade>(OnCommandEditJob);
			m_jobsService = dataService;
			m_dialogService = dialogService;
			m_serviceExchange = serviceExchange;
			m_serviceConnections = serviceConnections;
			m_consoleSettingsService = consoleSettingsService;
			m_licensingService = licensingService;

			// Set through the field, because no view is bound during construction.
			m_bIsJobsListEmpty = !m_jobsService.MigrationJobs.Any();
			// Keeps the empty flag in step with the shared collection. The handler holds this view
			// model for as long as the collection lives.
			m_jobsService.MigrationJobs.CollectionChanged += (s, a) =>
			{
				IsJobsListEmpty = !m_jobsService.MigrationJobs.Any();
			};
		}
		/// <summary>
		/// This method is start when we want to open the jobs tab
		/// </summary>
		private void OnCommandGoToJobsTab()
		{
			try
			{
				MessengerFactory.Default.Send<MessageTabSelectedJobs>(new MessageTabSelectedJobs(null));
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_JOBS_TAB);
			}
		}
		/// <summary>
		/// This method is started when we want to edit a job
		/// </summary>
		private void OnCommandEditJob(MigrationJobFacade data)
		{
			try
			{
				// migrate to jobs tab
				MessengerFactory.Default.Send(new MessageTabSelectedJobs(data.ID));

				// A new list view model is built only to run its edit command for this job. A null
				// data argument fails at data.ID and is reported through the catch below.
				MigrationJobsListViewModel migrationJobsViewModel = new MigrationJobsListViewModel(m_serviceExchange, m_serviceConnections, m_jobsService, m_dialogService, m_consoleSettingsService, m_licensingService, m_certificateStore)
				{
					SelectedItem = data
				};
				migrationJobsViewModel.CommandEditMigrationJob.Execute(data);
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.ShowError(string.Format(Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}
	}
}
