/*
 * Composes the migration-jobs tab from five child view models, each created once in the
 * constructor. The children receive the same injected service instances, so they share those
 * services. No arguments are checked here, and the private setters keep each child fixed for the
 * tab's lifetime.
 */
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    class ControlMainTabMigrationJobsViewModel : ViewModelBase
    {
        public JobSummaryViewModel JobSummaryVM { get; private set; }
        public AlertsGoodNewsJobViewModel AlertsGoodNewsJobVM { get; private set; }
        public AlertsBadNewsJobViewModel AlertsBadNewsJobVM { get; private set; }
        public MigrationAssignmentsListViewModel MigrationAssignmentsListVM { get; private set; }
        public MigrationJobsListViewModel MigrationJobsListVM { get; private set; }

        public ControlMainTabMigrationJobsViewModel(IMigrationExchangeService serviceExchange,
                                                    IServiceConnections serviceConnections,
                                                    ILicensingServiceConsole licensingService,
                                                    IAlertsService alertsService,
                                                    IServiceMigrationJobs migrationJobsService, 
                                                    IMailboxMigrationsService mailboxMigrationsService,
                                                    IConsoleSettingsService consoleSettingsService,
                                                    IDialogServiceEx dialogServiceEx,
                                                    C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
        {
            // The job summary needs only dialogs, connections, jobs and licensing.
            JobSummaryVM = new JobSummaryViewModel(dialogServiceEx, serviceConnections, migrationJobsService,licensingService);
            // The good-news and bad-news job alert models take the same six services in the same
            // order.
            AlertsGoodNewsJobVM = new AlertsGoodNewsJobViewModel(serviceExchange, serviceConnections, dialogServiceEx, alertsService, licensingService, certificateStore);
            AlertsBadNewsJobVM = new AlertsBadNewsJobViewModel(serviceExchange, serviceConnections, dialogServiceEx, alertsService, licensingService, certificateStore);
            // The assignments list is the only child given the mailbox migrations service, and
            // together with the two alert models it is one of the three given the alerts service.
            MigrationAssignmentsListVM = new MigrationAssignmentsListViewModel(dialogServiceEx,
                                                                               migrationJobsService,
                                                                               mailboxMigrationsService,
                                                                               consoleSettingsService,
                                                                               serviceExchange,
                                                                               serviceConnections,
                                                                               alertsService,
                                                                               certificateStore);
            // The jobs list is the only child here that gets both console settings and licensing.
            MigrationJobsListVM = new MigrationJobsListViewModel(serviceExchange, serviceConnections, migrationJobsService, dialogServiceEx, consoleSettingsService, licensingService, certificateStore);
        }
    }
}
