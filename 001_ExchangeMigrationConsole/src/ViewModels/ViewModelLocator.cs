/*
 * Creates the view models the XAML views bind to and exposes each as a property. At design time it
 * builds only a jobs box over design-time services. At run time it opens the log, creates one
 * ServiceDispatcher, builds the main window view model from its services, and copies that model's
 * dashboard and jobs tab child view models into its own properties. For Office 365 builds it then
 * may extend this process's PSModulePath.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common.Configuration;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Design;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    class ViewModelLocator
    {
        public JobSummaryViewModel JobSummary { get; private set; }
        public MigrationJobsListViewModel JobsList { get; private set; }
        public MigrationAssignmentsListViewModel MailboxesList { get; private set; }

        public MainWindowViewModel MainWindow { get; private set; }
        public AlertsBadNewsGlobalViewModel GlobalBadAlerts { get; private set; }
        public AlertsGoodNewsGlobalViewModel GlobalGoodAlerts { get; private set; }

        public AlertsBadNewsJobViewModel JobBadAlerts { get; private set; }
        public AlertsGoodNewsJobViewModel JobGoodAlerts { get; private set; }


        public JobsBoxViewModel DashboardJobsBox { get; private set; }
        public HowToStartBoxViewModel HowToStartBox { get; private set; }
        public SourceConnectionsBoxViewModel SourceConnectionsBox { get; private set; }
        public TargetConnectionsBoxViewModel TargetConnectionsBox { get; private set; }
        public HelpBoxViewModel HelpBox { get; private set; }

        public ViewModelLocator()
        {
            // In the designer only DashboardJobsBox is set; every other property stays null.
            if (ViewModelBase.IsDesignMode)
            {
                DesignInitialization();
                return;
            }

            RuntimeInitialization();

            // Runs after runtime initialization and is skipped in design mode, because that branch
            // returns early.
            if (C2ExchangeMigration.Common.ApplicationInfo.IsOffice365)
            {
                SetMSOnlineEnviromentVariable();
            }
            
        }

        private void DesignInitialization()
        {
            // design jobs list
            var jobs = new DesignJobsService();
            var ds = new DesignDialogService();
            // Passes null for every service but the design jobs and dialog services and a current
            // user personal certificate store.
            DashboardJobsBox = new JobsBoxViewModel(null, null, jobs, ds, null, null, new C2ExchangeMigration.Common.Certificates.CertificateStore(StoreName.My, StoreLocation.CurrentUser));
        }

        private void RuntimeInitialization()
        {
            // The log must be opened before the messages below are written.
            CLogFile.Instance.Open();
            CLogFile.Instance.LogInfoMessage("Application started, initializing");

            m_dataDispatcher = new ServiceDispatcher();

            // The main window builds the tabs' view models on the dispatcher's services; the
            // locator hands out those same instances.
            MainWindow = new MainWindowViewModel(m_dataDispatcher.ExchangeService, m_dataDispatcher.ConnectionsService, m_dataDispatcher.AlertsService, m_dataDispatcher.JobsService, m_dataDispatcher.MailboxMigrationsService, m_dataDispatcher.ConsoleSettingsService, m_dataDispatcher.DialogService, m_dataDispatcher.LicensingServiceConsole, m_dataDispatcher.CertificateStore);
            // The locator creates none of these tab view models itself, so the properties below
            // point to the same instances the main window uses.
            var dashboard = MainWindow.CtrlDashboardTabVM;
            var jobsTab = MainWindow.CtrlJobsTabVM;

            SourceConnectionsBox = dashboard.SourceConnectionsBoxVM;
            TargetConnectionsBox = dashboard.TargetConnectionsBoxVM;
            MailboxesList = jobsTab.MigrationAssignmentsListVM;
            JobSummary = jobsTab.JobSummaryVM;
          
            GlobalBadAlerts = dashboard.AlertsBadNewsGlobalVM;
            GlobalGoodAlerts = dashboard.AlertsGoodNewsGlobalVM;
            JobGoodAlerts = jobsTab.AlertsGoodNewsJobVM;
            JobBadAlerts = jobsTab.AlertsBadNewsJobVM;
            
            DashboardJobsBox = dashboard.JobsBoxVM;
            JobsList = jobsTab.MigrationJobsListVM;
            HowToStartBox = dashboard.HowToStartBoxVM;
            HelpBox = dashboard.HelpBoxVM;

            CLogFile.Instance.LogInfoMessage("Initialization finished");
        }

        private void SetMSOnlineEnviromentVariable()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            // The module path is changed only when the OS version is exactly 6.0; any other
            // version leaves the environment untouched.
            if (osInfo.Version.Major == 6 && osInfo.Version.Minor == 0)
            {
                //https://blogs.msdn.microsoft.com/emeaexchange/2014/02/03/exchange-onlineoffice-365-powershell-on-windows-2008-r2/
                //set the enviroment variable path
                string psModulePath = Environment.GetEnvironmentVariable("PSModulePath");

                // Picks the module folder name by OS bitness, and both names are combined under
                // the x86 common program files folder.
                string targetFolder = "MSol32";
                if (Environment.Is64BitOperatingSystem)
                {
                    targetFolder = "MSol64";
                }

                string msolPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), targetFolder);
                // The substring check keeps the path from being appended again if it is already
                // present.
                if (!psModulePath.Contains(msolPath))
                {
                    // The change applies to this process, and processes it starts later, only.
                    Environment.SetEnvironmentVariable("PSModulePath", psModulePath + ";" + msolPath, EnvironmentVariableTarget.Process);
                }
            }
        }

        /// <summary>
        /// Single dispatcher created in RuntimeInitialization; it is never set in design mode.
        /// </summary>
        private ServiceDispatcher m_dataDispatcher;
    }
}
