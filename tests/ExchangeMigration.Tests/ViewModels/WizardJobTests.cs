using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Csv;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Dialogs;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Console.ViewModels.Wizards;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using Xunit;
using static ExchangeMigration.Tests.MailServers.Organizations;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The job wizards shown by the jobs list's new-job and edit commands, walked page by page through GridDialogs;
    /// the list stores what they finish with. The CSV loading dialogs bind OK to a WPF Window, absent under Mono, so
    /// the file is read by the loader the pages' load commands use and its mailboxes put in the wizard's configuration.
    /// </summary>
    [Collection("Services")]
    public class WizardJobTests
    {
        // The jobs list over the connections given, less those of the side strMissing names.
        static MigrationJobsListViewModel List(GridDialogs dialogs, Connection source, EwsConnection target, string strMissing = null)
        {
            var connections = new ServiceConnections();
            connections.RegisterSourceConnection(source);
            connections.RegisterTargetConnection(target);
            // Clearing after registering removes that whole side, so the wizard has nothing to
            // pick and its page must refuse with the missing-server warning.
            if (strMissing == "source")
                connections.SourceConnections.Clear();
            if (strMissing == "target")
                connections.TargetConnections.Clear();
            return new MigrationJobsListViewModel(ExchangeService, connections, NewJobs(), dialogs, new ConsoleSettingsService(new ServiceSettingsStorageCaller().Service), MainJobsListTests.Licence(), MainJobsListTests.Certificates);
        }

        /// <summary>
        /// On each page shown: names the job, picks the connections given, runs fill, presses Enter; until the wizard
        /// finishes or a page stays. Answers whether it finished.
        /// </summary>
        static bool? Walk(ViewModelBase vm, string strName, Connection source, Connection target, Action<PageBaseViewModel> fill = null)
        {
            var wizard = (DlgWizardViewModel)vm;
            bool bFinished = false;
            wizard.ActionFinish = () => bFinished = true;
            // n starts at -1 so the first page always runs. The loop ends when Enter leaves the
            // index unchanged (the page refused) or ActionFinish ran.
            for (int n = -1; n != wizard.SelectedPageIndex && !bFinished;)
            {
                var page = wizard.SelectedPage;
                // Read before Enter so the loop condition compares it with the index Enter leads
                // to.
                n = wizard.SelectedPageIndex;
                if (page is PageDisplayNameViewModel name)
                    name.MigrationJobName = strName;
                var csv = page as PageMailboxesCsvViewModel;
                // Edits pass no connections, so the combo boxes keep what the stored job already
                // holds.
                if (source != null)
                {
                    ((page as PageSourceMailboxesViewModel)?.ConnectionsComboBox ?? (page as PageImapSourceMailboxesViewModel)?.ComboBoxViewModel as ConnectionsComboBoxViewModel ?? csv?.SourceConnectionsComboBox)?.SelectConnection(source.ID);
                    ((page as PageTargetMailboxesViewModel)?.TargetConnectionsComboBox ?? csv?.TargetConnectionsComboBox)?.SelectConnection(target.ID);
                }
                fill?.Invoke(page);
                wizard.CommandKeyEnter.Execute(null);
            }
            return bFinished;
        }

        // The configuration the pages share (protected in the wizard).
        static MigrationJobConfigurationModel Configuration(ViewModelBase wizard) => (MigrationJobConfigurationModel)typeof(DlgWizardMigrationJobBaseViewModel)
            .GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);

        /// <summary>
        /// The Exchange job's other choices; the one named by strMissing is left out.
        /// </summary>
        static void Fill(PageBaseViewModel page, string strMissing = null)
        {
            switch (page)
            {
                case PageSourceTypeViewModel p: p.IsSelectedMigratePrimaryAndArchiveMailboxes = true; break;
                case PageMigrationSchedulerViewModel p:
                    var week = new ScheduleForWeek();
                    // For "scheduler" the week stays empty, which the scheduler page must refuse.
                    week[DayOfWeek.Saturday, 22] = strMissing != "scheduler";
                    p.IsSchedulerEnabled = p.IsRescan = true;
                    p.Scheduler.GridValue = week;
                    break;
                case PageMigrationTimeFilterViewModel p: p.Direction = TimeFrameDirection.Newer; p.MigrationFrameStartingDate = new DateTime(2024, 1, 1); break;
                // Unchecks every folder type but mail items. For "folders" it unchecks all of
                // them, which the filter page must refuse.
                case PageMapiMigrationFoldersFilterViewModel p: p.FolderTypes.Where(f => strMissing == "folders" || f.FolderType != FolderDataType.MailItems).ToList().ForEach(f => f.IsChecked = false); break;
                // The megabytes are stored as bytes: 50 << 20 = 52,428,800.
                case PageMigrationAdvancedSettingsViewModel p: p.ConcurrentMigrationsCount = 10; p.AllowedMessageSizeMB = 50; break;
            }
        }

        static ExchangeConnection OnPremises()
        {
            var source = Contoso();
            source.UseNoDomain = false;
            return source;
        }

        static MigrationJobExchange Stored(MigrationJobsListViewModel list) => (MigrationJobExchange)new ServiceMigrationJobsManagementCaller().Service.DownloadMigrationJob(list.SelectedItem.ID);

        // The mailboxes of the selected job as its grid shows them: target by source.
        static string Mailboxes(MigrationJobsListViewModel list) => string.Join(" ", NewJobs().DownloadMigrationAssignments(list.SelectedItem.ID)
            .Select(a => a.MigrationSource.SourceName + (a.MigrationTarget is MigrationTargetNone ? "" : ">" + a.MigrationTarget.TargetName)));

        [Fact]
        public void ExchangeJobIsStoredWithWhatEveryPageSet()
        {
            var source = OnPremises();
            var target = Fabrikam();
            // The padded name checks that the stored display name is trimmed to "Sales".
            var dialogs = new GridDialogs { OnShow = vm => Walk(vm, " Sales ", source, target, page => Fill(page)) };
            var list = List(dialogs, source, target);

            list.CommandNewExchangeMigrationJob.Execute(null);

            var stored = Stored(list);
            Assert.Equal(("Sales", source.ID, target.ID, MigrationType.PrimaryMailboxes | MigrationType.ArchiveMailboxes), (stored.DisplayName, stored.SourceConnectionID, stored.TargetConnectionID, stored.MigrationType));
            Assert.True(stored.MigrationScheduler.Enable && stored.MigrationScheduler.IsRescan && ((ScheduleForEveryWeek)stored.MigrationScheduler.Scheduler)[DayOfWeek.Saturday, 22]);
            Assert.Equal((TimeFrameDirection.Newer, new DateTime(2024, 1, 1)), (stored.MigrationTimeFiltering.Direction, stored.MigrationTimeFiltering.MigrationFrameStartingDate));
            // Only mail items survive the folder filter set in Fill.
            Assert.Equal(FolderDataType.MailItems, stored.MigaratedFolderTypes.FolderTypes.Single());
            Assert.Equal((10, 50L << 20), (stored.ConcurrentMigrationsCount, stored.AllowedMessageSize));
        }

        /// <summary>
        /// The matching page lists the source's mailboxes for a job not stored yet; the one given a target there is
        /// stored matched, the others unmatched.
        /// </summary>
        [Fact]
        public void ExchangeJobIsStoredWithTheMatchesOfItsMatchingPage()
        {
            var source = OnPremises();
            var target = Fabrikam();
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm =>
            {
                if (vm is DlgOperationProgressSimpleViewModel progress)
                {
                    var closed = new TaskCompletionSource<bool?>();
                    progress.OnViewModelClose += (s, e) => closed.TrySetResult(e.DialogResult);
                    progress.ExecuteOperation();
                    // Waits up to 20 s for the progress dialog to close. A timeout answers null,
                    // as if it had been dismissed.
                    return closed.Task.Wait(20000) ? closed.Task.Result : null;
                }
                if (vm is DlgMailboxMatchingEditorViewModel editor)
                {
                    // Selecting one assignment and entering its address manually opens the address
                    // editor, answered below through this same OnShow. Save then stores the match.
                    editor.Selection = editor.CurrentAssignments.Where(m => m.MigrationSource.SourceName == "anna.smith@contoso.com").ToList();
                    editor.CommandEnterAddressManually.Execute(null);
                    editor.CommandSave.Execute(null);
                    return true;
                }
                if (vm is DlgTargetMailboxAddressEditorViewModel address)
                {
                    address.EmailAddress = "anna@fabrikam.com";
                    return true;
                }
                // Any other dialog is the wizard itself.
                return Walk(vm, "Matched", source, target, page =>
                {
                    (page as PageExchangeSourceMailboxesViewModel)?.CommandInsertAllUsers.Execute(null);
                    (page as PageMailboxMatchingViewModel)?.CommandMailboxMatching.Execute(null);
                });
            };
            var list = List(dialogs, source, target);

            list.CommandNewExchangeMigrationJob.Execute(null);

            Assert.Empty(dialogs.Messages);
            // Every listed source mailbox is stored, including the public folders and the admin
            // account. Only the one matched on the page gets a target.
            Assert.Equal("Public Folders migadmin@contoso.com anna.smith@contoso.com>anna@fabrikam.com bob.jones@contoso.com carol.white@contoso.com", Mailboxes(list));
        }

        [Fact]
        public void Office365JobSelectsTheUsersPickedForIt()
        {
            var source = Fabrikam(FabrikamSourceApp, "Fabrikam-Source-Secret");
            var target = Fabrikam();
            var dialogs = new GridDialogs { OnShow = vm =>
            {
                if (!(vm is DlgOffice365UsersPickerViewModel picker))
                    return Walk(vm, "Fabrikam", source, target, page => (page as PageOffice365SourceMailboxesViewModel)?.CommandIncludeUsers.Execute(null));
                // Run on the thread pool, where no synchronization context is captured, so
                // blocking on Result cannot wait on this thread.
                picker.UsersPickerViewModel.ItemsSelected.AddRange(Task.Run(() => picker.UsersPickerViewModel.DataSource.GetItemsAsync("eve", CancellationToken.None)).Result.Cast<object>());
                return GridDialogs.Close(picker, () => picker.CommandOk.Execute(null));
            } };
            var list = List(dialogs, source, target);

            list.CommandNewOffice365MigrationJob.Execute(null);

            var stored = Stored(list);
            Assert.True(stored.MigrateFromOffice365);
            Assert.Equal("eve.adams@fabrikam.com", Mailboxes(list));
        }

        [Fact]
        public void ImapJobFromACsvFileHasOneMailboxPerValidRow()
        {
            string strPath = Path.GetTempFileName();
            File.WriteAllText(strPath, "Login,Password,First name\nann@imap.example,s1,Ann\nbob@imap.example,,Bob\n,s3,\nANN@imap.example,s4,\ncarl@imap.example, s 5 ,\n");
            var loader = new CsvImapUsersLoader(new CsvFileParsingSettings(strPath, "utf-8", ',', '"', true,
                new CsvColumnAssociationsDictionary { [EnumCsvColumn.LOGIN_EMAIL] = 0, [EnumCsvColumn.PASSWORD] = 1, [EnumCsvColumn.FIRST_NAME] = 2 }));
            var source = new ImapConnection(Guid.NewGuid(), "imap.example", 993, true, null);
            var target = Fabrikam();
            var dialogs = new GridDialogs { OnShow = vm => Walk(vm, "IMAP users", source, target, page =>
            {
                if (!(page is PageImapSourceMailboxesViewModel))
                    return;
                loader.ParseCsvFile();
                // Loaded in the page step instead of the CSV dialog, each mailbox given a new
                // assignment ID.
                Configuration(vm).MigrationAssignments.AddRange(loader.Mailboxes.Values.Select(m => new MigrationAssignment(Guid.NewGuid(), m)));
            }) };
            var list = List(dialogs, source, target);

            list.CommandNewImapMigrationJob.Execute(null);
            File.Delete(strPath);

            Assert.Equal(new[] { "3 EmptyPassword", "4 NoLoginOrEmailProvided", "5 DuplicatedEntry" }, loader.UsersWithErrors.Select(r => $"{r.LineNumber} {r.ErrorReason}"));
            Assert.Equal(new[] { "ann@imap.example:s1:Ann", "carl@imap.example: s 5 :" }, NewJobs().DownloadMigrationAssignments(list.SelectedItem.ID)
                .Select(a => (MigrationSourceMailboxImap)a.MigrationSource).Select(m => $"{m.EmailAddress}:{m.Password}:{m.FirstName}"));
        }

        [Fact]
        public void ExchangeJobFromACsvFileStoresTheFilesMatches()
        {
            string strPath = Path.GetTempFileName();
            // No header row. Columns are source address, source ID, target address and target ID,
            // as mapped below.
            File.WriteAllText(strPath, $"anna.smith@contoso.com,{Guid.NewGuid()},anna@fabrikam.com,{Guid.NewGuid()}\n");
            var source = OnPremises();
            var target = Fabrikam();
            var dialogs = new GridDialogs { OnShow = vm => Walk(vm, "From file", source, target, page =>
            {
                if (page is PageDisplayNameViewModel name)
                    name.MigrateUsingCSV = true;
                if (!(page is PageMailboxesCsvViewModel))
                    return;
                var loader = new CsvExchangeMailboxesLoader(new CsvFileParsingSettings(strPath, "utf-8", ',', '"', false,
                    new CsvColumnAssociationsDictionary { [EnumCsvColumn.SourceEmail] = 0, [EnumCsvColumn.SourceUserId] = 1, [EnumCsvColumn.AdditionalTargetEmail] = 2, [EnumCsvColumn.AdditionalTargetUserId] = 3 }), Configuration(vm).MigrationType);
                loader.ParseCsvFile();
                Configuration(vm).MigrationAssignments.AddRange(loader.Assignments);
            }) };
            var list = List(dialogs, source, target);

            list.CommandNewExchangeMigrationJob.Execute(null);
            File.Delete(strPath);

            Assert.True(Stored(list).MigrateFromCsv);
            Assert.Equal("anna@fabrikam.com", NewJobs().DownloadMigrationAssignments(list.SelectedItem.ID).Single().MigrationTarget.TargetName);
        }

        /// <summary>
        /// A job of all users edited to exclude an address filter lists its mailboxes again when stored.
        /// </summary>
        [Fact]
        public void EditedJobKeepsItsIdWithTheNewNameAndAddressFilter()
        {
            var source = OnPremises();
            var target = Fabrikam();
            var job = new MigrationJobExchange(Guid.NewGuid()) { DisplayName = "Sales", SourceConnectionID = source.ID, TargetConnectionID = target.ID };
            // Starts as an all-users job, so the edit is what narrows the stored mailboxes.
            job.MailboxesSearchSettings.Conditions.Add(new MailboxSearchAllUsers());
            new ServiceConnectionsSettingsCaller().Service.RegisterSourceConnection(source);
            NewJobs().StoreMigrationJob(job, new MigrationAssignments(), true);
            Func<DlgEmailAdressesEditorViewModel, string, bool?> ok = (d, s) => { d.EmailAddresses = s; return GridDialogs.Close(d, () => d.CommandOk.Execute(null)); };
            // The first answer has an invalid entry, so its message is shown and the dialog stays
            // open (Close is null). The ?? then answers again with the wildcard filter.
            var dialogs = new GridDialogs { OnShow = vm => vm is DlgEmailAdressesEditorViewModel a ? ok(a, "anna.smith@contoso.com;not an address") ?? ok(a, "*smith@contoso.com")
                : Walk(vm, "Sales and Finance", null, null, page => (page as PageExchangeSourceMailboxesViewModel)?.CommandInsertEmailAddresses.Execute(false)) };
            var list = List(dialogs, source, target);
            list.SelectedItem = list.MigrationJobs.Single(f => f.ID == job.UniqueID);

            list.CommandEditMigrationJob.Execute(null);

            // The message lists each invalid entry followed by a newline.
            Assert.Equal(string.Format(Resources.IDS_INVALID_EMAIL_ADDRESSES, "not an address" + Environment.NewLine), dialogs.Messages.Single());
            var stored = Stored(list);
            Assert.Equal((job.UniqueID, "Sales and Finance", target.ID), (stored.UniqueID, stored.DisplayName, stored.TargetConnectionID));
            Assert.Equal("migadmin@contoso.com bob.jones@contoso.com carol.white@contoso.com", Mailboxes(list));
        }

        /// <summary>
        /// A new Exchange job's page lacking its choice stays with a warning; nothing is stored.
        /// </summary>
        [Theory]
        [InlineData("source", "IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED")]
        [InlineData("target", "IDS_JOB_WIZARD_NO_TARGET_SERVER_SELECTED")]
        [InlineData("scheduler", "IDS_ERROR_WEEKSCHEDULE_IS_EMPTY")]
        [InlineData("folders", "IDS_JOB_FOLDERFILTER_ANY_TYPE_OF_FOLDER_IS_NOT_SELECTED")]
        public void PageStaysWhileItsChoiceIsMissing(string strMissing, string strWarning)
        {
            var source = OnPremises();
            var target = Fabrikam();
            var dialogs = new GridDialogs { OnShow = vm => Walk(vm, "Refused", source, target, page => Fill(page, strMissing)) };
            var list = List(dialogs, source, target, strMissing);

            list.CommandNewExchangeMigrationJob.Execute(null);

            // The warning resources take the job kind as argument. The last message is taken
            // because the walk may show others first.
            Assert.Equal(string.Format(Resources.ResourceManager.GetString(strWarning), "Exchange"), dialogs.Messages.Last());
            Assert.DoesNotContain(list.MigrationJobs, f => f.JobName == "Refused");
        }
    }
}
