using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Wizard page for the job's delta migration scheduler: whether it runs, whether scheduled runs
    /// only rescan, and the schedule itself, edited as in the report scheduler.
    /// </summary>
    internal class PageMigrationSchedulerViewModel : PageMigrationJobConfiguration
    {
        private bool m_bIsSchedulerEnabled;
        private bool m_bIsRescan;

        public bool IsSchedulerEnabled
        {
            get => m_bIsSchedulerEnabled;
            set => SetProperty(ref m_bIsSchedulerEnabled, value);
        }

        public bool IsRescan
        {
            get => m_bIsRescan;
            set => SetProperty(ref m_bIsRescan, value);
        }

        /// <summary>
        /// The week grid and the choice between every week and individual weeks.
        /// </summary>
        public DlgReportSchedulerViewModel Scheduler { get; private set; }

        public PageMigrationSchedulerViewModel(MigrationJobConfigurationModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base("Scheduler", configuration, serviceDialogs, serviceMessageBox)
        {
            m_bIsSchedulerEnabled = configuration.MigrationScheduler.Enable;
            m_bIsRescan = configuration.MigrationScheduler.IsRescan;
            Scheduler = new DlgReportSchedulerViewModel(serviceDialogs, serviceMessageBox, configuration.MigrationScheduler.Scheduler);
        }

        /// <summary>
        /// An enabled scheduler needs at least one scheduled hour; a disabled one keeps its
        /// schedule for later.
        /// </summary>
        public override bool OnPageLeaving()
        {
            ISchedule schedule = Scheduler.Value;
            if (m_bIsSchedulerEnabled && schedule.IsEmpty)
            {
                ServiceMessageBox.ShowWarning(Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY);
                return false;
            }

            Configuration.MigrationScheduler = new MigrationJobScheduleSettings(schedule, m_bIsSchedulerEnabled, m_bIsRescan);
            return base.OnPageLeaving();
        }
    }
}
