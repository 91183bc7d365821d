/*
 * Backs the main window. The constructor builds the dashboard and jobs tab view models from one
 * shared set of services and subscribes to license changes to refresh the caption. OnWindowLoaded
 * runs the startup order: caption from the cached license, an optional QuickTour launch, a license
 * reload, a second caption refresh and any license dialogs. A failure outside the reload step
 * calls ShudownApplication. CanCloseApplication asks the user for confirmation through the jobs
 * tab whenever a job is active or scheduled.
 */
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Licensing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Threading.Tasks;
using EVVEREL.Licensing.Models.Exceptions;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Main window view model
    /// </summary>
    internal class MainWindowViewModel : C2Wpf.Common.Mvvm.ViewModelBase
    {
        private string m_strWindowCaption;
        private IDialogServiceEx m_dialogService;
        private ILicensingServiceConsole m_licensingServiceConsole;

        ///// <summary>
        ///// Fires a notification when select jobs tab event occurs
        ///// </summary>
        public RelayCommand SelectJobsTab { get; set; }

        ///// <summary>
        ///// Gets or sets window title
        ///// </summary>
        public string WindowCaption
        {
            get { return this.m_strWindowCaption; }
            private set
            {
                this.SetProperty(ref m_strWindowCaption, value, nameof(WindowCaption));
            }
        }

        ///// <summary>
        ///// Gets or sets a shutdown application callback
        ///// </summary>
        public Action ShudownApplication
        {
            // Set by the host; invoked only after a fatal error during window load, and does
            // nothing while null.
            get;
            set;
        }


        /// <summary>
        ///  Gets or sets dashboard tab.
        /// </summary>
        public CtrlDashboardTabViewModel CtrlDashboardTabVM { get; private set; }

        /// <summary>
        /// Also read by CanCloseApplication to find out whether any job is active or scheduled.
        /// </summary>
        public ControlMainTabMigrationJobsViewModel CtrlJobsTabVM { get; private set; }

        ///// <summary>
        ///// Represents class constructor
        ///// </summary>
        ///// <param name="serviceExchange"> Exchange service</param>
        ///// <param name="serviceConnections">Service connections</param>
        ///// <param name="alertsService">Alerts service</param>
        ///// <param name="migrationJobsService">Migration job service</param>
        ///// <param name="mailboxMigrationsService">Ongoing Mailbox migrations service</param>
        ///// <param name="consoleSettingsService">Console settings service</param>
        ///// <param name="dialogService">Dialog service</param>
        ///// <param name="licensingService">License service</param>
        ///// <param name="certificateStore">The certificate store</param>
        public MainWindowViewModel(IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections, IAlertsService alertsService, IServiceMigrationJobs migrationJobsService, IMailboxMigrationsService mailboxMigrationsService, IConsoleSettingsService consoleSettingsService, IDialogServiceEx dialogService, ILicensingServiceConsole licensingService, ICertificateStore certificateStore)
        {
            // Only these two services are checked; the rest go straight into the tab view models.
            C2Common.Ensure.ParamNotNull(licensingService, nameof(licensingService));
            C2Common.Ensure.ParamNotNull(dialogService, nameof(dialogService));

            this.m_licensingServiceConsole = licensingService;
            this.m_dialogService = dialogService;

            // Each license change message rebuilds the caption from the license the message
            // carries.
            MessengerFactory.Default.Listen<MessageLicenseChanged>(this, x =>
            {
                RefreshTitle(x.LicenseInfo);
            });

            this.CtrlDashboardTabVM = new CtrlDashboardTabViewModel(serviceExchange, serviceConnections, licensingService, alertsService, migrationJobsService, dialogService, consoleSettingsService, certificateStore);
            this.CtrlJobsTabVM = new ControlMainTabMigrationJobsViewModel(serviceExchange, serviceConnections, licensingService, alertsService, migrationJobsService, mailboxMigrationsService, consoleSettingsService, dialogService, certificateStore);
        }

        ///// <summary>
        ///// Represents window loaded event handler
        ///// </summary>
        public async Task OnWindowLoaded()
        {
            try
            {
                // The cached license lets the caption appear before the reload, which may be slow
                // or fail.
                var licenseInfo = m_licensingServiceConsole.License;
                RefreshTitle(licenseInfo);
                ShowQuickTour();

                try
                {
                    // A reload that fails keeps the cached value in licenseInfo, so the steps
                    // below still run with the last known license.
                    licenseInfo = await m_licensingServiceConsole.ReloadLicense(System.Threading.CancellationToken.None);
                }
                catch (LicensingAssemblyCertificateException)
                {
                    // A certificate problem in the licensing assembly opens a dedicated dialog
                    // instead of the generic error.
                    m_dialogService.ShowDialog(new DlgFixCapiMessageViewModel());
                }
                catch (Exception ex)
                {
                    // Other reload errors are reported only when there is no cached license at
                    // all; otherwise they are ignored.
                    if (licenseInfo == null)
                    {
                        m_dialogService.MessageBoxService.ShowError(
                            Resources.IDS_LICENSE_CANNOT_DOWNLOAD + "\n\nError: " + ex.Message);
                    }
                }

                RefreshTitle(licenseInfo);
                ShowLicenseInfoMessageBox(licenseInfo);
            }
            catch (Exception ex)
            {
                m_dialogService.MessageBoxService.ShowError(string.Format(Resources.IDS_FMT_FATAL_ERROR, ApplicationInfo.Name, ex.Message));
                OnApplicationShutDown();
            }
        }

        public bool CanCloseApplication()
        {
            // Closing is refused only when a job is active or scheduled and the warning gets any
            // answer other than Yes, so No and Cancel both keep the window open. If the tab or its
            // list is null, the check counts as no active job and closing proceeds.
            if ((CtrlJobsTabVM?.MigrationJobsListVM?.IsAnyJobActiveOrScheduled() ?? false) &&
               MessageBoxResult.Yes != m_dialogService.MessageBoxService.ShowWarning(Resources.IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_THE_APPLICATION, MessageBoxButton.YesNoCancel))
                return false;

            return true;
        }

        ///// <summary>
        ///// Represents application shut down callback
        ///// </summary>
        private void OnApplicationShutDown()
        {
            ShudownApplication?.Invoke();
        }

        ///// <summary>
        ///// Opens a QuickTour application
        ///// </summary>
        private void ShowQuickTour()
        {
            try
            {
                const string strQuickTourLaunchMode = "-startup";
                var args = new List<string>(Environment.GetCommandLineArgs());
                // The process arguments must contain "-startup" exactly; List.Contains compares
                // case-sensitively.
                if (args.Contains(strQuickTourLaunchMode))
                {
                    // The QuickTour executable is resolved in the directory of the running
                    // assembly.
                    Process.Start(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "C2ExchangeMigrationQuickTour.exe")));
                }
            }
            catch (Exception ex)
            {
                // The error is shown and logged but not rethrown, so window loading continues
                // without the tour.
                MessageBox.Show(ex.Message, ApplicationInfo.Name, MessageBoxButton.OK, MessageBoxImage.Error);
                CLogFile.Instance.LogException(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_QUICKTOUR_WND);
            }
        }


        ///// <summary>
        ///// Represents method for refreshing window title
        ///// </summary>
        ///// <param name="licenseInfo">License information</param>
        private void RefreshTitle(LicenseKeyDescEx licenseInfo)
        {
            try
            {
                // Starts from name and version and appends one suffix. A null license gets the
                // not-licensed text, and a license that is not time-limited gets none. Retail and
                // demo each pick expired, one-day or a day count; for example, a retail license
                // with 5 days left gets the count format filled with 5. Any exception is logged
                // and leaves the caption unchanged.
                string title = ApplicationInfo.Name + " " + ApplicationInfo.Version;

                if (licenseInfo == null)
                {
                    title += Resources.IDS_CAPTION_MAIN_WINDOW_NOT_LICENSED;
                    this.WindowCaption = title;
                    return;
                }

                if (!licenseInfo.IsTimeLimited)
                {
                    this.WindowCaption = title;
                    return;
                }

                if (licenseInfo.IsRetail)
                {
                    if (licenseInfo.IsExpired())
                    {
                        title += Resources.IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENSE_EXPIRED;
                    }
                    else if (licenseInfo.DaysLeft() == 1)
                    {
                        title += Resources.IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE_ONE_DAY;
                    }
                    else
                    {
                        title += string.Format(Resources.IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE, licenseInfo.DaysLeft());
                    }
                }
                else
                {
                    if (licenseInfo.IsExpired())
                    {
                        title += Resources.IDS_CAPTION_MAIN_WINDOW_LICENSE_DEMO_EXPIRED;
                    }
                    else if (licenseInfo.DaysLeft() == 1)
                    {
                        title += Resources.IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE_ONE_DAY;
                    }
                    else
                    {
                        title += string.Format(Resources.IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE, licenseInfo.DaysLeft());
                    }
                }

                this.WindowCaption = title;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        ///// <summary>
        ///// Represents method for showing license information message box
        ///// </summary>
        ///// <param name="licenseInfo">License information</param>
        private void ShowLicenseInfoMessageBox(LicenseKeyDescEx licenseInfo)
        {
            // Licenses that are null or not time-limited show nothing.
            if (licenseInfo == null || !licenseInfo.IsTimeLimited)
                return;

            if (licenseInfo.IsExpired())
            {
                var dialog = new DlgLicenseExpiredViewModel(m_dialogService, m_dialogService.MessageBoxService, this.m_licensingServiceConsole);
                bool? dlgResult = this.m_dialogService.ShowDialog(dialog);
                // Only a true result from the expired-license dialog opens the license info
                // dialog; the method then returns either way.
                if (dlgResult == true)
                {
                    var dlgLicenseInfoVM = new DlgLicenseInfoViewModelEx(this.m_licensingServiceConsole, m_dialogService, m_dialogService.MessageBoxService);
                    this.m_dialogService.ShowDialog(dlgLicenseInfoVM);
                }

                return;
            }

            // Only an unexpired demo license gets the days-left notice; an unexpired retail
            // license gets no message.
            if (licenseInfo.IsRetail == false)
            {
                this.m_dialogService.MessageBoxService.ShowInfo(string.Format(Resources.IDS_LICENSE_MSG_DEMO, licenseInfo.DaysLeft()));
            }
        }
    }
}
