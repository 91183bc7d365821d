using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Csv;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Dialogs;
using ExchangeMigration.Console.ViewModels.Wizards;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using ExchangeMigration.Tests.MailServers;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The job wizard's jobs. The program's wizards and their source, matching and CSV pages wait for the connection
    /// and matching dialogs (not yet in the build), so each wizard here holds the pages in the build, and what a
    /// missing page would leave in the configuration is set as that page sets it. The job is then stored as the
    /// jobs list stores a finished wizard's job.
    /// </summary>
    [Collection("Services")]
    public class WizardJobTests
    {
        class Wizard : DlgWizardMigrationJobBaseViewModel
        {
            public Wizard(MigrationJobConfigurationModel configuration, GridDialogs dialogs, bool bEdit = false)
                : base(configuration, bEdit, true, ExchangeService, dialogs, dialogs) { }

            /// <summary>
            /// Presses Enter on every page: Next, then Finish on the last; stores the job.
            /// </summary>
            public MigrationJob Run(params PageBaseViewModel[] pages)
            {
                Pages.AddRange(pages);
                foreach (var page in pages)
                    CommandKeyEnter.Execute(null);
                NewJobs().StoreMigrationJob(MigrationJob, MigrationAssignments, RefreshMigrationAssignments);
                return MigrationJob;
            }
        }

        static readonly GridDialogs Dialogs = new GridDialogs();

        static ServiceConnections Connections(Connection source, EwsConnection target)
        {
            var connections = new ServiceConnections();
            connections.RegisterSourceConnection(source);
            connections.RegisterTargetConnection(target);
            return connections;
        }

        static T Stored<T>(MigrationJob job) where T : MigrationJob => (T)new ServiceMigrationJobsManagementCaller().Service.DownloadMigrationJob(job.UniqueID);

        static async Task<string> Discover(MigrationJobExchange job, Connection source)
        {
            var found = new List<MigrationSource>();
            await new ServiceSourceMailboxDiscoveryCaller().Service.QueryMailboxesAsync(job.MigrationType, source, job.MailboxesSearchSettings, found.Add, false, CancellationToken.None);
            return string.Join(" ", found.Select(s => s.SourceName));
        }

        static string CsvFile(string strText)
        {
            string strPath = Path.GetTempFileName();
            File.WriteAllText(strPath, strText);
            return strPath;
        }

        [Fact]
        public void ExchangeJobIsStoredWithWhatEveryPageSet()
        {
            var source = Organizations.Contoso();
            var target = Organizations.Fabrikam();
            var configuration = new MigrationJobConfigurationExchangeModel(false) { SourceConnection = source };
            var pageTarget = new PageTargetMailboxesViewModel(configuration, true, ExchangeService, Connections(source, target), Dialogs, Dialogs, null);
            pageTarget.TargetConnectionsComboBox.SelectConnection(target.ID);
            var pageScheduler = new PageMigrationSchedulerViewModel(configuration, Dialogs, Dialogs) { IsSchedulerEnabled = true, IsRescan = true };
            var week = new ScheduleForWeek();
            week[DayOfWeek.Saturday, 22] = true;
            pageScheduler.Scheduler.GridValue = week;
            var pageFolders = new PageMapiMigrationFoldersFilterViewModel(configuration, Dialogs, Dialogs);
            pageFolders.FolderTypes.Where(f => f.FolderType != FolderDataType.MailItems).ToList().ForEach(f => f.IsChecked = false);
            var pageSummary = new PageConfigurationSummaryViewModel(configuration, Dialogs, Dialogs);

            var job = new Wizard(configuration, Dialogs).Run(
                new PageDisplayNameViewModel(configuration, true, Dialogs, Dialogs) { MigrationJobName = " Sales " },
                new PageSourceTypeViewModel(configuration, NewJobs(), Dialogs, Dialogs) { IsSelectedMigratePrimaryAndArchiveMailboxes = true },
                pageTarget, pageScheduler,
                new PageMigrationTimeFilterViewModel(configuration, Dialogs, Dialogs) { Direction = TimeFrameDirection.Newer, MigrationFrameStartingDate = new DateTime(2024, 1, 1) },
                pageFolders,
                new PageMigrationAdvancedSettingsViewModel(configuration, Dialogs, Dialogs) { ConcurrentMigrationsCount = 10, AllowedMessageSizeMB = 50 },
                pageSummary);

            Assert.Equal(("Sales", 10, 50m), (pageSummary.JobSummary.JobName, pageSummary.JobSummary.ConcurrencySettings, pageSummary.JobSummary.MaxSizeSettings));
            var stored = Stored<MigrationJobExchange>(job);
            Assert.Equal(("Sales", source.ID, target.ID, MigrationType.PrimaryMailboxes | MigrationType.ArchiveMailboxes), (stored.DisplayName, stored.SourceConnectionID, stored.TargetConnectionID, stored.MigrationType));
            Assert.True(stored.MigrationScheduler.Enable && stored.MigrationScheduler.IsRescan && ((ScheduleForEveryWeek)stored.MigrationScheduler.Scheduler)[DayOfWeek.Saturday, 22]);
            Assert.Equal((TimeFrameDirection.Newer, new DateTime(2024, 1, 1)), (stored.MigrationTimeFiltering.Direction, stored.MigrationTimeFiltering.MigrationFrameStartingDate));
            Assert.Equal(FolderDataType.MailItems, stored.MigaratedFolderTypes.FolderTypes.Single());
            Assert.Equal((10, 50L << 20), (stored.ConcurrentMigrationsCount, stored.AllowedMessageSize));
        }

        [Fact]
        public async Task Office365JobSelectsTheUsersPickedForIt()
        {
            var source = Organizations.Fabrikam(Organizations.FabrikamSourceApp, "Fabrikam-Source-Secret");
            var picker = new DlgOffice365UsersPickerViewModel(source, ExchangeService, Dialogs, Dialogs, "Included users", false);
            picker.UsersPickerViewModel.ItemsSelected.AddRange((await picker.UsersPickerViewModel.DataSource.GetItemsAsync("eve", CancellationToken.None)).Cast<object>());
            Assert.True(GridDialogs.Close(picker, () => picker.CommandOk.Execute(null)));
            var configuration = new MigrationJobConfigurationExchangeModel(true) { SourceConnection = source, TargetConnection = Organizations.Fabrikam() };
            // The Office 365 source page replaces "all users" with the users picked.
            configuration.MailboxesSearchSettings = new MailboxesSearchSettings(picker.Mailboxes.Select(m => new MailboxSearchUserOffice365(m)), null);

            var job = new Wizard(configuration, Dialogs).Run(
                new PageDisplayNameViewModel(configuration, true, Dialogs, Dialogs) { MigrationJobName = "Fabrikam" },
                new PageSourceTypeViewModel(configuration, NewJobs(), Dialogs, Dialogs));

            var stored = Stored<MigrationJobExchange>(job);
            Assert.True(stored.MigrateFromOffice365);
            Assert.Equal("eve.adams@fabrikam.com", await Discover(stored, source));
        }

        [Fact]
        public void ImapJobFromACsvFileHasOneMailboxPerValidRow()
        {
            var columns = new CsvColumnAssociationsDictionary { [EnumCsvColumn.LOGIN_EMAIL] = 0, [EnumCsvColumn.PASSWORD] = 1, [EnumCsvColumn.FIRST_NAME] = 2 };
            string strPath = CsvFile("Login,Password,First name\nann@imap.example,s1,Ann\nbob@imap.example,,Bob\n,s3,\nANN@imap.example,s4,\ncarl@imap.example, s 5 ,\n");
            var loader = new CsvImapUsersLoader(new CsvFileParsingSettings(strPath, "utf-8", ',', '"', true, columns));
            loader.ParseCsvFile();
            File.Delete(strPath);
            var configuration = new MigrationJobConfigurationImapModel { SourceConnection = new ImapConnection(Guid.NewGuid(), "imap.example", 993, true, null), TargetConnection = Organizations.Fabrikam() };
            // The IMAP source page makes an assignment of each mailbox read.
            configuration.MigrationAssignments.AddRange(loader.Mailboxes.Values.Select(m => new MigrationAssignment(Guid.NewGuid(), m)));

            var job = new Wizard(configuration, Dialogs).Run(
                new PageDisplayNameViewModel(configuration, true, Dialogs, Dialogs) { MigrationJobName = "IMAP users" },
                new PageImapMigrationFoldersFilterViewModel(configuration, Dialogs, Dialogs));

            Assert.Equal(new[] { "3 EmptyPassword", "4 NoLoginOrEmailProvided", "5 DuplicatedEntry" }, loader.UsersWithErrors.Select(r => $"{r.LineNumber} {r.ErrorReason}"));
            Assert.Equal("Destination DestinationPassword Surname", string.Join(" ", loader.EmptyColumnsList));
            Assert.Equal(new[] { "ann@imap.example:s1:Ann", "carl@imap.example: s 5 :" }, NewJobs().DownloadMigrationAssignments(job.UniqueID)
                .Select(a => (MigrationSourceMailboxImap)a.MigrationSource).Select(m => $"{m.EmailAddress}:{m.Password}:{m.FirstName}"));
        }

        [Fact]
        public void ExchangeJobFromACsvFileStoresTheFilesMatches()
        {
            var columns = new CsvColumnAssociationsDictionary { [EnumCsvColumn.SourceEmail] = 0, [EnumCsvColumn.SourceUserId] = 1, [EnumCsvColumn.AdditionalTargetEmail] = 2, [EnumCsvColumn.AdditionalTargetUserId] = 3 };
            string strPath = CsvFile($"anna.smith@contoso.com,{Guid.NewGuid()},anna@fabrikam.com,{Guid.NewGuid()}\n");
            var configuration = new MigrationJobConfigurationExchangeModel(false) { SourceConnection = Organizations.Contoso(), TargetConnection = Organizations.Fabrikam() };
            var pageName = new PageDisplayNameViewModel(configuration, true, Dialogs, Dialogs) { MigrationJobName = "From file", MigrateUsingCSV = true };
            // The CSV page loads the file for the mailbox types chosen.
            var loader = new CsvExchangeMailboxesLoader(new CsvFileParsingSettings(strPath, "utf-8", ',', '"', false, columns), MigrationType.PrimaryMailboxes);
            loader.ParseCsvFile();
            File.Delete(strPath);
            configuration.MigrationAssignments.AddRange(loader.Assignments);

            var job = new Wizard(configuration, Dialogs).Run(pageName, new PageSourceTypeViewModel(configuration, NewJobs(), Dialogs, Dialogs));

            Assert.True(Stored<MigrationJobExchange>(job).MigrateFromCsv);
            Assert.Equal("anna@fabrikam.com", NewJobs().DownloadMigrationAssignments(job.UniqueID).Single().MigrationTarget.TargetName);
        }

        [Fact]
        public async Task EditedJobKeepsItsIdWithTheNewNameAndAddressFilter()
        {
            var source = Organizations.Contoso();
            var target = Organizations.Fabrikam();
            var connections = Connections(source, target);
            var first = new MigrationJobConfigurationExchangeModel(false) { MigrationJobName = "Sales", SourceConnection = source, TargetConnection = target, MigrationType = MigrationType.PrimaryMailboxes };
            NewJobs().StoreMigrationJob(first.StoreConfiguration(), first.MigrationAssignments, true);
            var facade = NewJobs().MigrationJobs.Single(f => f.ID == first.MigrationJobID);
            var configuration = new MigrationJobConfigurationExchangeModel((MigrationJobExchange)facade.GetMigrationJob(), NewJobs().DownloadMigrationAssignments(facade.ID), connections);
            var addresses = new DlgEmailAdressesEditorViewModel("anna.smith@contoso.com;not an address", Dialogs, Dialogs);
            Assert.Null(GridDialogs.Close(addresses, () => addresses.CommandOk.Execute(null)));
            addresses.EmailAddresses = "*smith@contoso.com";
            Assert.True(GridDialogs.Close(addresses, () => addresses.CommandOk.Execute(null)));
            // The source page turns each address of the editor into a filter.
            configuration.MailboxesSearchSettings = new MailboxesSearchSettings(addresses.EmailAddresses.Split(';').Select(a => new MailboxSearchEmailAddress(a)), null);

            var job = new Wizard(configuration, Dialogs, true).Run(
                new PageDisplayNameViewModel(configuration, true, Dialogs, Dialogs) { MigrationJobName = "Sales and Finance" },
                new PageTargetMailboxesViewModel(configuration, true, ExchangeService, connections, Dialogs, Dialogs, null));

            var stored = Stored<MigrationJobExchange>(job);
            Assert.Equal((first.MigrationJobID, "Sales and Finance", target.ID), (stored.UniqueID, stored.DisplayName, stored.TargetConnectionID));
            Assert.Equal("anna.smith@contoso.com", await Discover(stored, source));
        }

        [Theory]
        [InlineData("target")]
        [InlineData("scheduler")]
        [InlineData("folders")]
        public void PageStaysWhileItsChoiceIsMissing(string strPage)
        {
            var configuration = new MigrationJobConfigurationExchangeModel(false);
            var dialogs = new GridDialogs();
            var folders = new PageMapiMigrationFoldersFilterViewModel(configuration, dialogs, dialogs);
            folders.FolderTypes.ForEach(f => f.IsChecked = false);
            PageBaseViewModel page = strPage == "target" ? new PageTargetMailboxesViewModel(configuration, true, ExchangeService, new ServiceConnections(), dialogs, dialogs, null)
                : strPage == "scheduler" ? new PageMigrationSchedulerViewModel(configuration, dialogs, dialogs) { IsSchedulerEnabled = true }
                : (PageBaseViewModel)folders;

            Assert.False(page.OnPageLeaving());
            Assert.Single(dialogs.Messages);
            Assert.True(configuration.TargetConnection == null && !configuration.MigrationScheduler.Enable && configuration.MigratedFolderTypes.FolderTypes.Count == 15);
        }
    }
}
