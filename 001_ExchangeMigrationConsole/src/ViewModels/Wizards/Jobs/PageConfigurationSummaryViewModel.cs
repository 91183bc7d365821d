/*
 * Runs the last page of the job wizard, which shows a summary of the shared migration job
 * configuration through a ControlJobSummaryViewModel. The summary is built once in the constructor
 * and built again on every page entry, so changes made on earlier pages show up.
 */
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;
using System;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    class PageConfigurationSummaryViewModel : PageMigrationJobConfiguration
    {
        #region Fields
        private ControlJobSummaryViewModel m_jobSummary;
        #endregion Fields

        #region Constructors
        public PageConfigurationSummaryViewModel(
            MigrationJobConfigurationModel configuration,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            : base("Job summary", configuration, serviceDialogs, serviceMessageBox)
        {
            this.m_jobSummary = new ControlJobSummaryViewModel(configuration);
        }
        #endregion Constructors

        #region Properties
        public ControlJobSummaryViewModel JobSummary
        {
            get
            {
                return this.m_jobSummary;
            }
            set
            {
                base.SetProperty(ref this.m_jobSummary, value, "JobSummary");
            }
        }
        #endregion Properties

        #region base methods

        public override void OnPageEntered()
        {
            this.JobSummary = new ControlJobSummaryViewModel(Configuration);
            // Cleared on every entry, after the summary is rebuilt and before the base handler
            // runs, so the page starts out not dirty each time it is shown.
            IsDirty = false;
            base.OnPageEntered();
        }
        #endregion base methods
    }
}
