/*
 * Composes the dashboard tab from seven box view models, each built once in the constructor from
 * the injected services. Each box gets only the subset of services it uses. The alerts service
 * reaches only the two alert boxes, and console settings reach only the jobs box.
 */
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    class CtrlDashboardTabViewModel : ViewModelBase
    {
        // Properties
        public HowToStartBoxViewModel HowToStartBoxVM { get; private set; }
        public AlertsGoodNewsGlobalViewModel AlertsGoodNewsGlobalVM { get; private set; }
        public AlertsBadNewsGlobalViewModel AlertsBadNewsGlobalVM { get; private set; }
        public JobsBoxViewModel JobsBoxVM { get; private set; }
        public SourceConnectionsBoxViewModel SourceConnectionsBoxVM { get; private set; }
        public TargetConnectionsBoxViewModel TargetConnectionsBoxVM { get; private set; }
        public HelpBoxViewModel HelpBoxVM { get; private set; }

        // CTor
        public CtrlDashboardTabViewModel(IMigrationExchangeService serviceExchange,
            IServiceConnections serviceConnections,
            ILicensingServiceConsole licensingService,
            IAlertsService alertsService,
            IServiceMigrationJobs migrationJobsService,
            IDialogServiceEx dialogServiceEx,
            IConsoleSettingsService consoleSettingsService,
            C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
        {
            // The how-to-start box gets the jobs service but neither alerts nor licensing.
            HowToStartBoxVM = new HowToStartBoxViewModel(serviceExchange, serviceConnections, migrationJobsService, dialogServiceEx, certificateStore);
            // Both global alert boxes take the same six services in the same order.
            AlertsGoodNewsGlobalVM = new AlertsGoodNewsGlobalViewModel(serviceExchange, serviceConnections, dialogServiceEx, alertsService, licensingService, certificateStore);
            AlertsBadNewsGlobalVM = new AlertsBadNewsGlobalViewModel(serviceExchange, serviceConnections, dialogServiceEx, alertsService, licensingService, certificateStore);
            // The jobs box is the only box given console settings.
            JobsBoxVM = new JobsBoxViewModel(serviceExchange, serviceConnections, migrationJobsService, dialogServiceEx, consoleSettingsService, licensingService, certificateStore);
            // The source connections box also gets the jobs service; the target box below does
            // not.
            SourceConnectionsBoxVM = new SourceConnectionsBoxViewModel(serviceExchange, serviceConnections, dialogServiceEx, migrationJobsService, certificateStore);
            TargetConnectionsBoxVM = new TargetConnectionsBoxViewModel(serviceExchange, serviceConnections, dialogServiceEx, certificateStore);
            // The help box needs only dialogs and licensing.
            HelpBoxVM = new HelpBoxViewModel(dialogServiceEx, licensingService);
        }
    }
}
