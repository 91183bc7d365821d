/*
 * Creates and wires the console's services at startup and shuts their background work down on
 * exit. The constructor builds the certificate store and the Exchange client, then the job,
 * settings, alert, dialog and connection services. It also starts three updater threads and
 * assembles the licensing client. It subscribes to the close-application message so StopEngine
 * runs on exit, which stops the threads and disposes the Exchange client and HTTP client. Services
 * are exposed as properties with private setters, so they stay fixed after construction.
 */
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.PublicClient;
using EVVEREL.Licensing.PublicClient.Proxies;
using EVVEREL.Licensing.PublicClient.TrialId;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;

using C2ExchangeMigration.Engine;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Loggers;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Exchange.Client;
using ExchangeMigration.Licensing;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using C2ExchangeMigration.Common.Certificates;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Disposable fields are released by StopEngine instead of through an IDisposable
    /// implementation.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Do poprawy")]
    internal class ServiceDispatcher
    {
        ThreadMailboxMigrationsUpdater m_threadMailboxMigrationsUpdater;
        ThreadMigrationJobStatusUpdater m_threadJobsStatusUpdater;
        ThreadMigrationAlertsUpdater m_threadAlertsUpdater;

        public IMigrationExchangeService ExchangeService { get; private set; }
        public IServiceConnections ConnectionsService { get; private set; }
        public IMailboxMigrationsService MailboxMigrationsService { get; private set; }
        public IAlertsService AlertsService { get; private set; }        
        public IDialogServiceEx DialogService { get; private set; }
        public IServiceMigrationJobs JobsService { get; private set; }
        public IConsoleSettingsService ConsoleSettingsService { get; private set; }
        public ILicensingServiceConsole LicensingServiceConsole { get; private set; }
        public ICertificateStore CertificateStore { get; private set; }

        /// <summary>
        /// Kept alongside ExchangeService so StopEngine can dispose the underlying client.
        /// </summary>
        ExchangeMigration.Exchange.Client.ExchangeService m_exchangeService;
        HttpClient m_httpClient;

        public ServiceDispatcher()
        {
            // Created first because the Exchange service wrapper below takes it.
            CertificateStore = new CertificateStore(StoreName.My,StoreLocation.CurrentUser);

            var log = CSingletonT<CLogFile>.Instance;
            var logFileManaged = new ExchangeClientLogFileManaged();
            // The Exchange client log is opened before it is passed to the client.
            logFileManaged.Open();

            m_exchangeService = ExchangeMigration.Exchange.Client.ExchangeService.Create(C2ExchangeMigration.Common.Directories.ProgramData, logFileManaged);
            ExchangeService = new MigrationExchangeService(m_exchangeService, CertificateStore);
            
            var jobsStorageClient = new ServiceMigrationJobsManagementCaller();
            JobsService = new ServiceMigrationJobs(jobsStorageClient.Service, ExchangeService);

            var settingsStorageClient = new ServiceSettingsStorageCaller();

            MailboxMigrationsProviderManager mailboxMigrationsProviderManager = new MailboxMigrationsProviderManager();            
            MailboxMigrationsService = new MailboxMigrationsService(mailboxMigrationsProviderManager);
            // The provider manager is shared between the mailbox migrations service and its
            // updater thread.
            m_threadMailboxMigrationsUpdater = new ThreadMailboxMigrationsUpdater(mailboxMigrationsProviderManager);
            m_threadMailboxMigrationsUpdater.Start();

            // The thread starts polling JobsService as soon as it is created, before the rest of
            // construction finishes.
            m_threadJobsStatusUpdater = new ThreadMigrationJobStatusUpdater(JobsService);
            m_threadJobsStatusUpdater.Start();

            ConsoleSettingsService = new ConsoleSettingsService(settingsStorageClient.Service);
            // Depends on ConsoleSettingsService, so it is built after it.
            AlertsService = new AlertsService(ConsoleSettingsService, jobsStorageClient.Service);
            DialogService = new DialogService();
            ConnectionsService = new ServiceConnections();
            
            m_threadAlertsUpdater = new ThreadMigrationAlertsUpdater(AlertsService, jobsStorageClient.Service);
            m_threadAlertsUpdater.Start();

            //
            // LICENSING
            //

            var licenseConfig = new MigrationLicenseConfig();
            var trialIdGenerator = new TrialIdGeneratorsFactory().Create(TrialIdGeneratorType.Hardware);
            var licenseInfoLoader = new LicenseInfoLoader(licenseConfig.PathToFile, licenseConfig.LicenseProductID, trialIdGenerator.Proceed());
            ILegacyLicenseReader legacyLicenseReader = new LegacyLicenseReaderV1(licenseConfig.PathToFileV1);
            // The V2 file reader is built around the V1 reader and replaces it in the variable, so
            // only the combined reader is passed on.
            legacyLicenseReader = new LegacyLicenseReaderV1(licenseConfig.PathToFileV2, legacyLicenseReader);

            ProductSeatVersion productSeatVersion = ProductSeatVersion.V1;

            var webClientHandler = EVVEREL.Licensing.Http.WebRequestHandlerFactory.CreateLicensingHandler(licenseConfig.ClientCertificateThumbprint, true);
            // Passing true makes the HttpClient dispose the licensing handler when the client
            // itself is disposed.
            m_httpClient = new HttpClient(webClientHandler, true);
            var licensingClient = new LicensingPublicWebApiClient2(m_httpClient, licenseConfig.PublicServiceUrl, productSeatVersion);
            LicensingServiceConsole = new LicensingServiceConsole(licensingClient, licenseInfoLoader, licenseConfig, legacyLicenseReader, CSingletonT<CLogFile>.Instance);

            //
            // Shutdown routine
            //

            MessengerFactory.Default.Listen<MessageCloseApplication>(this, (x) => {
                // StopEngine runs when the close-application message is sent.
                StopEngine();
            });
        }

        public void StopEngine()
        {
            try
            {
                // Each thread is stopped with a timeout argument of 2000 and then disposed, in the
                // order the threads were started.
                m_threadMailboxMigrationsUpdater.Stop(2000);
                m_threadMailboxMigrationsUpdater.Dispose();

                m_threadJobsStatusUpdater.Stop(2000);
                m_threadJobsStatusUpdater.Dispose();

                m_threadAlertsUpdater.Stop(2000);
                m_threadAlertsUpdater.Dispose();

                // Only the Exchange client is null-checked; the HTTP client is disposed directly.
                m_exchangeService?.Dispose();
                m_httpClient.Dispose();


            }
            catch (Exception ex) 
            {
                // All steps share one try block, so an exception skips the remaining shutdown
                // steps and is only logged, not rethrown.
                CSingletonT<CLogFile>.Instance.LogException(ex);
            }
        }
    }
}
