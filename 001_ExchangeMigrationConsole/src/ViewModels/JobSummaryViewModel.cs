/*
 * Drives the job summary panel for the job chosen elsewhere in the console. It listens on the
 * default messenger: a job-selection message replaces Job, which rebuilds the nested summary view
 * model from downloaded assignments and moves the statistics subscription to the new job, and a
 * license message updates the demo flag. Properties such as the status icon, the time left and the
 * visibility flags are computed on each read from Job.Statistics. OnStatisticsChanged re-raises
 * them by name whenever the statistics report a change. The demo flag only switches icons,
 * tooltips and speed visibility.
 */
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Licensing;
using System;
using System.ComponentModel;

namespace ExchangeMigration.Console.ViewModels
{
    ///// <summary>
    ///// Defines a clas contain summary migration job data
    ///// </summary>
    internal class JobSummaryViewModel : C2Wpf.Common.Mvvm.ViewModelBase
    {
        private ILicensingServiceConsole m_licensingServiceConsole;
        private readonly IServiceConnections m_serviceConnections;
        private readonly IServiceMigrationJobs m_migrationJobsService;
        private MigrationJobFacade m_job;
        private ControlJobSummaryViewModel m_jobSummary;
        /// <summary>
        /// Starts as true, so if reading the license throws in the constructor the view stays in
        /// demo mode; a null license sets it to false.
        /// </summary>
        private bool m_bIsDemo = true;
        private IDialogServiceEx m_serviceDialog;

        /// <summary>
        /// Defines a relay command for handling a logs file view
        /// </summary>
        public C2Wpf.Common.Mvvm.RelayCommand CommandLogFilesView { get; private set; }

        /// <summary>
        /// Defines a relay command for opening migration report
        /// </summary>
        public C2Wpf.Common.Mvvm.RelayCommand CommandOpenMigrationReport { get; private set; }

        ///// <summary>
        ///// Represents a class constructor
        ///// </summary>
        ///// <param name="dialogService">Dialog service</param>
        ///// <param name="serviceConnections"> Service connection</param>
        ///// <param name="migrationJobsService">Migration job service</param>
        ///// <param name="licensingServiceConsole">Licensing service</param>
        public JobSummaryViewModel(IDialogServiceEx dialogService, IServiceConnections serviceConnections, IServiceMigrationJobs migrationJobsService, ILicensingServiceConsole licensingServiceConsole)
        {
            C2Common.Ensure.ParamNotNull(licensingServiceConsole, nameof(licensingServiceConsole));
            C2Common.Ensure.ParamNotNull(migrationJobsService, nameof(migrationJobsService));

            m_migrationJobsService = migrationJobsService;
            m_licensingServiceConsole = licensingServiceConsole;
            try
            {
                LicenseKeyDescEx currLicenseInfo = m_licensingServiceConsole.License;
                m_bIsDemo = (currLicenseInfo != null) && currLicenseInfo.IsTrial;
            }
            catch (Exception)
            {
                // Do nothing on error - demo status can go unnoticed 
            }
            m_serviceDialog = dialogService;

            m_serviceConnections = serviceConnections;
            // An empty job facade gives the bindings and the summary a non-null job before any
            // selection message arrives.
            m_job = new MigrationJobFacade();
            m_jobSummary = new ControlJobSummaryViewModel(m_job, m_serviceConnections, m_migrationJobsService.DownloadMigrationAssignments(m_job.ID));

            this.CommandLogFilesView = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandLogFilesView);
            this.CommandOpenMigrationReport = new C2Wpf.Common.Mvvm.RelayCommand(OnCommandOpenMigrationReport);

            // Both subscriptions go through the shared messenger, so this instance receives every
            // job selection and license change broadcast after construction.
            C2Wpf.Common.Mvvm.MessengerFactory.Default.Listen<MessageJobSelected>(this, OnMessageJobSelected);
            C2Wpf.Common.Mvvm.MessengerFactory.Default.Listen<MessageLicenseChanged>(this, OnLicenseChange);
        }

        ///// <summary>
        ///// Feches a job migration state image path
        ///// </summary>
        public string MigrationStatusImagePath
        {
            get
            {
                // Checks in a fixed order: a null condition gives no image, a critical error beats
                // a warning, and a warning beats the status. For example, a Completed job whose
                // condition has IsWarning set shows the warning icon, and any status not listed
                // falls through to the not-started icon.
                var condition = Job.Statistics.Condition;
                if (condition == null)
                    return null;
                if (condition.IsCriticalError)
                    return @"Images/icon-error.png";
                if (condition.IsWarning)
                    return @"Images/icon-warning.png";

                switch (condition.Status)
                {
                    case C2ExchangeMigration.Common.MigrationStatus.Active:
                        return @"Images/statusJobMigrating.png";
                    case C2ExchangeMigration.Common.MigrationStatus.Completed:
                        return @"Images/statusJobCompleted.png";
                    case C2ExchangeMigration.Common.MigrationStatus.Stopped:
                        return @"Images/statusJobStopped.png";
                    case C2ExchangeMigration.Common.MigrationStatus.Scheduled:
                        return @"Images/statusJobPending.png";
                    case C2ExchangeMigration.Common.MigrationStatus.Suspended:
                        return @"Images/statusJobSuspended.png";
                    default:
                        return @"Images/statusJobNotStarted.png";
                }
            }
        }

        ///// <summary>
        ///// Gets or sets a job summary view model 
        ///// </summary>
        public ControlJobSummaryViewModel JobSummary
        {
            get
            {
                return this.m_jobSummary;
            }
            set
            {
                this.SetProperty(ref this.m_jobSummary, value, nameof(this.JobSummary));
            }
        }

        ///// <summary>
        ///// Gets or sets reference to migration job facade
        ///// </summary>
        public MigrationJobFacade Job
        {
            get
            {
                return this.m_job;
            }
            set
            {
                // Detaches the handler from the outgoing job's statistics; without this the old
                // job would keep raising refreshes here. Removing a freshly created delegate works
                // because C# delegates compare equal by target and method.
                this.m_job.Statistics.PropertyChanged -= new PropertyChangedEventHandler(OnStatisticsChanged);
                this.m_job = value;
                // Builds a new summary view model and downloads the assignments for the new job's
                // ID on every assignment.
                this.JobSummary = new ControlJobSummaryViewModel(m_job, m_serviceConnections, m_migrationJobsService.DownloadMigrationAssignments(m_job.ID));
                OnAnyPropertyChanged();
                // Attached only after the swap and the refresh, so the handler follows the job now
                // held in m_job.
                this.m_job.Statistics.PropertyChanged += new PropertyChangedEventHandler(OnStatisticsChanged);
            }
        }

        ///// <summary>
        ///// Represents statistics property handler
        ///// </summary>
        private void OnStatisticsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises every property that derives from Job.Statistics so bindings read the new
            // values.
            OnPropertyChanged(nameof(IsEstimatedTimeInfoVisible));
            OnPropertyChanged(nameof(IsAvgSpeedInfoVisible));
            OnPropertyChanged(nameof(EstimatedTimeValue));
            OnPropertyChanged(nameof(MigrationStatusImagePath));
        }

        public string EstimatedTimeInfoImagePath
        {
            get
            {
                if (m_bIsDemo)
                {
                    return "Images/oneTimeAlert.png";
                }
                return "../Images/info.png";
            }            
        }

        public string EstimatedTimeInfo
        {
            get
            {
                if (m_bIsDemo)
                {
                    return Resources.IDS_JOB_SUMMARY_TIME_LEFT_TOOLTIP_DEMO;
                }
                return "The time left is estimated based on a few factors, e.g.: current network bandwidth, server throttling policies, machine performance.";
            }
        }

        public bool IsEstimatedTimeInfoVisible
        {
            get
            {
                // True only when TimeLeft is non-empty and does not start with "Calculating" in
                // any letter case; "calculating..." gives false, "1.02:30" gives true.
                return string.IsNullOrEmpty(Job.Statistics.TimeLeft) ? false : !Job.Statistics.TimeLeft.StartsWith("Calculating", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Shown only in demo mode, and only once the speed text no longer starts with
        /// "Calculating".
        /// </summary>
        public bool IsAvgSpeedInfoVisible => m_bIsDemo && !Job.Statistics.BytesPerSecond.StartsWith("Calculating", StringComparison.OrdinalIgnoreCase);

        public string EstimatedTimeValue
        {
            get
            {
                var strTimeLeft = Job.Statistics.TimeLeft;
                if (strTimeLeft.StartsWith("Calculating", StringComparison.OrdinalIgnoreCase))
                    return strTimeLeft;
                // A value of "0.05:12" becomes "0.05:12 (d.hh:mm)"; placeholder text beginning
                // with "Calculating" is passed through without the suffix.
                return $"{strTimeLeft} (d.hh:mm)";
            }
        }

        ///// <summary>
        ///// Represents a callback function which handles a logs files view
        ///// </summary>
        private void OnCommandLogFilesView()
        {
            try
            {
                // The log picker gets the job ID as a string and the same dialog service in both
                // of its roles.
                var dialog = new DlgLogFilePickerViewModel(m_job.ID.ToString(), m_serviceDialog, m_serviceDialog.MessageBoxService);
                m_serviceDialog.ShowDialog(dialog);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        ///// <summary>
        ///// Represents a callback function which handles command for opening report
        ///// </summary>
        private void OnCommandOpenMigrationReport()
        {
            try
            {
                m_serviceDialog.ReportDialogService.ShowJobReport(m_job.ID);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        ///// <summary>
        ///// Represents a event handler fired when migration job is selected
        ///// </summary>
        private void OnMessageJobSelected(MessageJobSelected message)
        {
            try
            {
                var selectedJob = message.MigrationJob;
                // A null job is replaced by an empty facade, so the Job setter and every computed
                // property always work on a non-null job.
                if (selectedJob == null)
                {
                    selectedJob = new MigrationJobFacade();
                }
                Job = selectedJob;
                OnAnyPropertyChanged();
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_GET_JOB_DATA_SUMMARY_BOX);
            }
        }

        ///// <summary>
        ///// Represents a license change event handler 
        ///// </summary>
        private void OnLicenseChange(MessageLicenseChanged license)
        {
            try
            {
                // Updates the demo flag, then reuses the statistics handler with null arguments to
                // refresh the properties it lists; if the message has no license info, the
                // exception is logged and the flag keeps its old value.
                this.m_bIsDemo = license.LicenseInfo.IsTrial;
                OnStatisticsChanged(this, null);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }
    }
}
