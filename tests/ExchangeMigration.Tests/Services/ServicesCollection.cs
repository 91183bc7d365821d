using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Loggers;
using ExchangeMigration.Console.Services;
using Xunit;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace ExchangeMigration.Tests.Services
{
    /// <summary>
    /// The service tests share one migration service store and one program data folder, so they
    /// run one after another.
    /// </summary>
    [CollectionDefinition("Services")]
    public class ServicesCollection
    {
        /// <summary>
        /// The mail servers' client as ServiceDispatcher builds it.
        /// </summary>
        internal static readonly IMigrationExchangeService ExchangeService = new MigrationExchangeService(
            ExchangeMigration.Exchange.Client.ExchangeService.Create(Directories.ProgramData, new ExchangeClientLogFileManaged()),
            new CertificateStore(StoreName.My, StoreLocation.CurrentUser));

        /// <summary>
        /// The console's job service as ServiceDispatcher joins it; it reads the stored jobs.
        /// </summary>
        internal static ServiceMigrationJobs NewJobs()
        {
            return new ServiceMigrationJobs(new ServiceMigrationJobsManagementCaller().Service, ExchangeService);
        }

        /// <summary>
        /// The console's alerts service as ServiceDispatcher joins it, showing the given alert
        /// types (the default ones when none are given).
        /// </summary>
        internal static AlertsService NewAlerts(params AlertReportingConfiguration[] shown)
        {
            var settings = new ConsoleSettingsService(new ServiceSettingsStorageCaller().Service);
            settings.UploadAlertFilterSettings(shown.Length == 0 ? new AlertsReportingConfiguration()
                : new AlertsReportingConfiguration(shown, null, AlertEmailSendingFrequency.Day, 1, AlertEmailSendingFrequency.Day, 1, 200, 200));
            return new AlertsService(settings, new ServiceMigrationJobsManagementCaller().Service);
        }

        internal static MigrationAssignment Assignment(string strSource, string strTarget)
        {
            var source = new MigrationSourceMailboxExchange(Guid.NewGuid(), strSource);
            return strTarget == null
                ? new MigrationAssignment(Guid.NewGuid(), source)
                : new MigrationAssignment(Guid.NewGuid(), source, new MigrationTargetMailboxExchange(Guid.NewGuid(), strTarget));
        }
    }

    internal static class TemporaryDataFolder
    {
        /// <summary>
        /// Points the program data folder at a fresh temporary folder before anything reads it,
        /// unless the run already sets one; the folder goes when the run ends.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseTemporaryDataFolder()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(Directories.RootVariable)))
                return;
            string strFolder = Path.Combine(Path.GetTempPath(), "ExchangeMigration.Tests." + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Directories.RootVariable, strFolder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(strFolder, true); } catch (IOException) { } };
        }
    }

    internal static class ConsoleApplication
    {
        /// <summary>
        /// The console's application (App in the program), one per AppDomain as in WPF, whose
        /// dispatcher the updaters hand their changes to.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void CreateApplication()
        {
            new System.Windows.Application();
        }
    }
}
