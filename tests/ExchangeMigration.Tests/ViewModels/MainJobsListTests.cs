using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common.Mvvm;
using EVVEREL.Licensing.Http;
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.PublicClient.Proxies;
using EVVEREL.Licensing.PublicClient.TrialId;
using ExchangeMigration.Console;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using ExchangeMigration.Licensing;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The jobs tab's job list as MainWindowViewModel builds it, over the migration service stand-in.
    /// </summary>
    [Collection("Services")]
    public class MainJobsListTests
    {
        /// <summary>
        /// Records the messages shown and answers every question with Answer.
        /// </summary>
        internal class Dialogs : IDialogServiceEx, IMessageBoxService
        {
            public readonly List<string> Messages = new List<string>();
            public readonly List<ViewModelBase> Shown = new List<ViewModelBase>();
            /// <summary>
            /// Questions and warnings are answered Yes unless a test sets another answer, as the
            /// delete and close tests do.
            /// </summary>
            public MessageBoxResult Answer = MessageBoxResult.Yes;
            /// <summary>
            /// By default every dialog counts as cancelled, but it is still recorded in Shown, so
            /// tests that need a dialog filled in replace OnShow.
            /// </summary>
            public Func<ViewModelBase, bool?> OnShow = vm => false;
            public bool? ShowDialog(ViewModelBase vm) { Shown.Add(vm); return OnShow(vm); }
            public IMessageBoxService MessageBoxService => this;
            public IPickerService PickerService => null;
            public IReportDialogService ReportDialogService => null;
            /// <summary>
            /// With a null message, only the exception's own text is recorded.
            /// </summary>
            public void Show(Exception exception, string strMessage = null) => Messages.Add(strMessage + exception);
            public void ShowError(string strMessage) => Messages.Add(strMessage);
            public void ShowInfo(string strMessage) => Messages.Add(strMessage);
            public MessageBoxResult ShowWarning(string strMessage, MessageBoxButton buttons = MessageBoxButton.OK) { Messages.Add(strMessage); return Answer; }
            public MessageBoxResult ShowQuestion(string strMessage, MessageBoxButton buttons) { Messages.Add(strMessage); return Answer; }
        }

        /// <summary>
        /// The console's licensing as ServiceDispatcher builds it; its licence server refuses.
        /// </summary>
        internal static LicensingServiceConsole Licence()
        {
            var config = new MigrationLicenseConfig();
            // The client disposes the handler along with itself.
            var client = new LicensingPublicWebApiClient2(new HttpClient(WebRequestHandlerFactory.CreateLicensingHandler(config.ClientCertificateThumbprint, true), true), config.PublicServiceUrl, ProductSeatVersion.V1);
            var loader = new LicenseInfoLoader(config.PathToFile, config.LicenseProductID, new TrialIdGeneratorsFactory().Create(TrialIdGeneratorType.Hardware).Proceed());
            return new LicensingServiceConsole(client, loader, config, new LegacyLicenseReaderV1(config.PathToFileV1), CSingletonT<CLogFile>.Instance);
        }

        internal static MigrationJobsListViewModel List(Dialogs dialogs, ServiceMigrationJobs jobs)
        {
            // Each list gets its own licensing from Licence(), so no licence state passes from one
            // list to the next.
            return new MigrationJobsListViewModel(ExchangeService, new ServiceConnections(), jobs, dialogs,
                new ConsoleSettingsService(new ServiceSettingsStorageCaller().Service), Licence(), Certificates);
        }

        /// <summary>
        /// This is shared with the window tests through their static import. It reads the current
        /// user's personal store.
        /// </summary>
        internal static readonly ICertificateStore Certificates = new CertificateStore(StoreName.My, StoreLocation.CurrentUser);

        /// <summary>
        /// Stores new jobs after the others and returns the list's service holding them.
        /// </summary>
        internal static ServiceMigrationJobs Store(params string[] names)
        {
            // All jobs go into the service that the "Services" collection shares, so they persist
            // across tests. This is why each test gives its jobs names that no other test or case
            // uses.
            var jobs = NewJobs();
            foreach (var name in names)
                jobs.StoreMigrationJob(new MigrationJobExchange(Guid.NewGuid()) { DisplayName = name }, new MigrationAssignments(new[] { Assignment(name + "@contoso.com", name + "@fabrikam.com") }), false);
            // A fresh service is returned rather than the one written to, so the list reads the
            // jobs back from the store.
            return NewJobs();
        }

        /// <summary>
        /// Single throws if the name is missing or used twice, so job names must stay unique in the
        /// shared store.
        /// </summary>
        static MigrationStatus Status(ServiceMigrationJobs jobs, string name) => jobs.DownloadJobStatistics(jobs.MigrationJobs.Single(f => f.JobName == name).ID).Condition.Status;

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StartOrRescanWithoutALicenceIsRefusedReadOnlyAndTheJobStaysIdle(bool bStart)
        {
            // The name includes the case, so the Start and Rescan cases each find only their own
            // job.
            string name = "Unlicensed " + bStart;
            var jobs = Store(name);
            var dialogs = new Dialogs();
            var list = List(dialogs, jobs);
            int nStarts = 0;
            // No start message may be sent once the licence is refused.
            MessengerFactory.Default.Listen<MessageMigrationJobStart>(this, m => nStarts++);
            list.SelectedItem = list.MigrationJobs.Single(f => f.JobName == name);

            (bStart ? list.CommandStartMigrationJob : list.CommandRescanMigrationJob).Execute(null);

            // Start and Rescan both refuse with the same read-only message, and with nothing else.
            Assert.Equal(new[] { Resources.IDS_ERROR_START_JOB_READONLY_MODE }, dialogs.Messages);
            Assert.Equal(MigrationStatus.NotStarted, Status(jobs, name));
            Assert.Equal(0, nStarts);
        }

        [Fact]
        public void StopStopsTheSelectedJobInTheService()
        {
            var jobs = Store("Running");
            var list = List(new Dialogs(), jobs);
            list.SelectedItem = list.MigrationJobs.Single(f => f.JobName == "Running");
            // The updater brings the service's running state into the list. Without it, the list
            // never sees the job as running.
            var updater = new ThreadMigrationJobStatusUpdater(jobs);
            updater.Start();
            // The job is started directly in the service, because the list's own Start is refused
            // without a licence.
            MigrationServiceStore.Instance.StartMigrationJob(list.SelectedItem.ID);
            // The service's running state reaches the list as a running job's.
            Services.UpdatersTests.WaitFor(() => list.IsControlEnabledDuringMigration && !list.IsControlEnabledWhenMigrationStop);
            // It is stopped once the state is seen, so that only the Stop command moves the job
            // afterwards.
            updater.Stop(2000);
            updater.Dispose();

            list.CommandStopMigrationJob.Execute(null);

            // The status is read from the service, not from the list.
            Assert.Equal(MigrationStatus.Stopped, Status(jobs, "Running"));
        }

        [Fact]
        public void EditOpensTheJobsWizardAndStoresWhatItFinishesWith()
        {
            var jobs = Store("Edit");
            var dialogs = new Dialogs { OnShow = vm =>
            {
                // If Edit shows any dialog other than the jobs wizard, this cast throws.
                var wizard = (DlgWizardMigrationJobExchangeViewModel)vm;
                wizard.Pages.OfType<PageDisplayNameViewModel>().Single().MigrationJobName = "Edited";
                wizard.CommandFinish.Execute(null);
                return true;
            } };
            var list = List(dialogs, jobs);
            list.SelectedItem = list.MigrationJobs.Single(f => f.JobName == "Edit");
            var id = list.SelectedItem.ID;

            list.CommandEditMigrationJob.Execute(null);

            // The messages are joined, so a failure shows what was said and not just how many
            // messages there were.
            Assert.Equal("", string.Join("|", dialogs.Messages));
            Assert.Equal("Edited", list.SelectedItem.JobName);
            // The job is read back through a new service to show the rename was stored, not only
            // shown in the list.
            Assert.Equal("Edited", NewJobs().MigrationJobs.Single(f => f.ID == id).JobName);
        }

        /// <summary>
        /// Yes removes B, and C takes its place and selection. No keeps A B C with B still
        /// selected.
        /// </summary>
        [Theory]
        [InlineData(MessageBoxResult.Yes, "A C", "C")]
        [InlineData(MessageBoxResult.No, "A B C", "B")]
        public void DeleteAsksThenRemovesTheJobAndSelectsTheOneInItsPlace(MessageBoxResult answer, string remaining, string selected)
        {
            string p = "Delete " + answer + " ";
            var jobs = Store(p + "A", p + "B", p + "C");
            var dialogs = new Dialogs { Answer = answer };
            var list = List(dialogs, jobs);
            list.SelectedItem = list.MigrationJobs.Single(f => f.JobName == p + "B");

            list.CommandDeleteMigrationJob.Execute(null);

            // The question is formatted with the job's name and is the only message shown.
            Assert.Equal(string.Format(Resources.IDS_QUESTION_DELETE_JOB, p + "B"), dialogs.Messages.Single());
            Assert.Equal(remaining, Names(p));
            Assert.Equal(p + selected, list.SelectedItem.JobName);
        }

        /// <summary>
        /// Moving B up from last gives "B A". Moving it down from last leaves "A B".
        /// </summary>
        [Theory]
        [InlineData(true, "B A")]
        [InlineData(false, "A B")]
        public void MoveUpOrDownReordersTheJobsInTheServiceWithinTheList(bool bUp, string order)
        {
            string p = "Move " + bUp + " ";
            var list = List(new Dialogs(), Store(p + "A", p + "B"));
            list.SelectedItem = list.MigrationJobs.Single(f => f.JobName == p + "B");

            (bUp ? list.CommandMoveMigrationJobUp : list.CommandMoveMigrationJobDown).Execute(null);

            Assert.Equal(order, Names(p));
        }

        /// <summary>
        /// The stored jobs named with prefix p, in the service's order, without p.
        /// </summary>
        static string Names(string p) => string.Join(" ", NewJobs().MigrationJobs.Select(f => f.JobName).Where(n => n.StartsWith(p)).Select(n => n.Substring(p.Length)));
    }
}
