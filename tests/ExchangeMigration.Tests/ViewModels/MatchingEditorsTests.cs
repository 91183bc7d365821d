using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2Common.Crypt;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Models.Office365;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Services.Office365;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Tests.MailServers;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The matching editor's dialogs for targets to be made: a new mailbox and its name formats, a mailbox for
    /// an existing user, and the automatch patterns; and the editor itself over a stored job.
    /// </summary>
    [Collection("Services")]
    public class MatchingEditorsTests
    {
        /// <summary>
        /// Answers each dialog by letting the test fill it in first.
        /// </summary>
        private class FillingDialogs : IDialogServiceEx
        {
            /// <summary>
            /// Inner records the messages. Dialogs shown through this class are added to its Shown
            /// as well.
            /// </summary>
            public readonly GridDialogs Inner = new GridDialogs();
            /// <summary>
            /// By default a dialog is accepted without being touched.
            /// </summary>
            public Func<ViewModelBase, bool?> Fill = vm => true;
            public bool? ShowDialog(ViewModelBase vm) { Inner.Shown.Add(vm); return Fill(vm); }
            public IMessageBoxService MessageBoxService => Inner;
            public IPickerService PickerService => null;
            public IReportDialogService ReportDialogService => null;
        }

        static ExchangeConnection Contoso()
        {
            var connection = Organizations.Contoso();
            connection.UserPrincipalName = "migadmin@contoso.com";
            return connection;
        }

        static MigrationSourceMailbox Jane()
        {
            return new MigrationSourceMailboxExchange(Guid.NewGuid(), "jane.doe@source.com") { FirstName = "Jane", LastName = "Doe" };
        }

        [Fact]
        public void NewMailboxTakesItsNamesFromTheCreationFormats()
        {
            var dialogs = new GridDialogs();
            // A password is set so the first OK is accepted; it is cleared below to show the same
            // OK being refused.
            var settings = new MailboxCreationSettings { Password = new EncryptedString("Pa55word!") };
            var editor = new DlgNewUserEditorViewModel(dialogs, Organizations.NewService(), settings, Contoso(), Jane());

            Assert.Equal("Jane Doe", editor.DisplayName);
            // The address is compared without regard to case.
            Assert.Equal("j.doe@contoso.com", editor.EmailAddress, StringComparer.OrdinalIgnoreCase);
            // Close returns true when OK closes the dialog and null when the dialog stays open.
            Assert.True(GridDialogs.Close(editor, () => editor.CommandOk.Execute(null)));
            Assert.Equal(MatchingMode.NewMailbox, editor.Result.Description.Mode);

            // With an empty password, OK leaves the dialog open.
            editor.Password = "";
            Assert.Null(GridDialogs.Close(editor, () => editor.CommandOk.Execute(null)));
        }

        /// <summary>
        /// A pattern without '@' gives no address. OK then does not finish, and no format is kept.
        /// </summary>
        [Theory]
        [InlineData("{FirstName}_{LastName}@contoso.com", true)]
        [InlineData("{FirstNameLetter}.{LastName}@{TargetDomain}", true)]
        [InlineData("{FirstName}{LastName}", false)]
        public void EmailFormatIsTakenOnlyWhenItGivesAnAddress(string strPattern, bool bTaken)
        {
            var dialogs = new FillingDialogs();
            var format = new DlgNewUserEmailFormatViewModel(dialogs, (PlaceholderEmail)new MailboxCreationSettings().EmailFormat);
            bool bFinished = false;
            format.ActionFinish = () => bFinished = true;

            format.PlaceholderText = strPattern;
            format.CommandButtonOk.Execute(null);

            Assert.Equal(bTaken, bFinished);
            // An accepted pattern is kept exactly as it was typed.
            Assert.Equal(bTaken ? strPattern : null, format.PlaceholderComplex?.Format.ToString());
        }

        [Fact]
        public void ExistingUserGetsAMailboxAddressFromTheFormat()
        {
            var target = new TargetMatchingUserModel { UserPrincipalName = "dave.brown@contoso.com", Name = "Dave Brown" };
            var editor = new DlgExistingUserEditorViewModel(new GridDialogs(), Organizations.NewService(), new MailboxCreationSettings(), Contoso(), Jane(), target, true);

            Assert.True(GridDialogs.Close(editor, () => editor.CommandOk.Execute(null)));
            Assert.Equal("j.doe@contoso.com", editor.Result.EmailAddress, StringComparer.OrdinalIgnoreCase);
        }

        [Fact]
        public void CustomPatternsAreAddedEditedAndRequired()
        {
            var dialogs = new FillingDialogs();
            var options = new DlgAutomatchPatternOptionsViewModel(dialogs, new AutomatchSettings(), MigrationType.PrimaryMailboxes);
            // OK before any custom pattern is added gives no settings.
            options.CommandOk.Execute(null);
            Assert.Null(options.Settings);

            // The first sentence serves the Add dialog and the second the Edit dialog. The edit
            // replaces the added pattern, so one pattern remains with the second sentence.
            var sentences = new Queue<string>(new[] { "{FirstName}.{LastName}", "{FirstName}{LastName}" });
            dialogs.Fill = vm =>
            {
                var editor = (AutomatchPatternEditorViewModel)vm;
                editor.SourceSentence = editor.TargetSentence = sentences.Dequeue();
                return true;
            };
            options.CommandAddCustomPattern.Execute(null);
            options.CommandEditPattern.Execute(null);
            options.CommandOk.Execute(null);

            Assert.Equal("{FirstName}{LastName}", options.Settings.Patterns.Single().SentenceTarget.ToString());
        }

        [Fact]
        public void UnmatchedAndTypedTargetsAreSavedToTheJob()
        {
            var job = new MigrationJobExchange(Guid.NewGuid());
            var jobs = NewJobs();
            // Anna is matched to herself, and Bob has no target. This gives one row to unmatch and
            // one to type in.
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { Assignment("anna.smith@contoso.com", "anna.smith@contoso.com"), Assignment("bob.jones@contoso.com", null) }), false);
            var stored = jobs.DownloadMigrationAssignments(job.UniqueID);
            // Only the manual address dialog is expected here; any other dialog breaks the cast.
            var dialogs = new FillingDialogs { Fill = vm => { ((DlgTargetMailboxAddressEditorViewModel)vm).EmailAddress = "bob.jones@contoso.com"; return true; } };
            var editor = new DlgMailboxMatchingEditorViewModel(MigrationType.PrimaryMailboxes, new MailboxCreationSettings(), new AutomatchSettings(), stored,
                Contoso(), new ExchangeConnection(), jobs, Organizations.NewService(), dialogs, job.UniqueID, null, stored, new ConsoleSettingsService(null), "job", false);

            // The first row (Anna) is unmatched, and the second (Bob) gets the typed address.
            editor.Selection = editor.CurrentAssignments.Take(1).ToList();
            editor.CommandUnmatchTarget.Execute(null);
            editor.Selection = editor.CurrentAssignments.Skip(1).ToList();
            editor.CommandEnterAddressManually.Execute(null);
            editor.CommandSave.Execute(null);

            // The assignments are read through a new service, in their stored order.
            var saved = NewJobs().DownloadMigrationAssignments(job.UniqueID).ToList();
            Assert.IsType<MigrationTargetNone>(saved[0].MigrationTarget);
            Assert.Equal("bob.jones@contoso.com", ((MigrationTargetSmtpMailbox)saved[1].MigrationTarget).EmailAddress);
        }

        [Fact]
        public void AutomatchPairsSourcesWithTargetUsersByPattern()
        {
            var pattern = new AutomatchPattern();
            pattern.SentenceSource.AddRange(new ExchangeMigration.Console.Automatch.PlaceholdersExtractor().ExtractPlaceholdersFromText("{FirstName}{LastName}"));
            pattern.SentenceTarget.AddRange(pattern.SentenceSource);
            var automatch = new AutomatchSettings();
            // The default patterns are cleared, so only {FirstName}{LastName} decides the matches.
            automatch.Patterns.Clear();
            automatch.Patterns.Add(pattern);
            var data = new ExchangeMigration.Console.Automatch.AutomatchProcessingData(new MailboxCreationSettings(), automatch, Organizations.Contoso(), true);
            var anna = new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.NewGuid(), "anna@source.com") { FirstName = "Anna", LastName = "Smith" }));
            var zed = new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.NewGuid(), "zed@source.com") { FirstName = "Zed", LastName = "Nobody" }));
            var erin = new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.NewGuid(), "erin@source.com") { FirstName = "Erin", LastName = "Green" }));
            data.SourceMailboxes.AddRange(new[] { anna, zed, erin });

            using (var process = new DlgMailboxAutomatchingProcessViewModel(data, Organizations.NewService(), new FillingDialogs(), MigrationType.PrimaryMailboxes))
            {
                process.ExecuteOperation();
                // SpinUntil gives up after 20000 ms without failing, so a timeout shows up as
                // failed assertions below.
                SpinWait.SpinUntil(() => !process.IsRunnning && (process.IsOkVisible || process.IsCloseVisible), 20000);

                // Of the three sources, only Anna counts as automatched. Zed has no target user,
                // and Erin is skipped rather than matched.
                Assert.Equal(1, process.MailboxesAutomatchedCount);
                // The results are keyed by source address; a duplicate address would throw here.
                var results = process.MatchingResult.ToDictionary(r => ((MigrationSourceMailbox)r.MigrationSource).EmailAddress, r => r.TargetMailbox);
                Assert.Equal("anna.smith@contoso.com", results["anna@source.com"].EmailAddress);
                Assert.IsType<TargetMatchingNoneModel>(results["zed@source.com"]);
                // Erin is a mail user of the target: skipped, with its description.
                Assert.Equal((MatchingMode.Skipped, string.Format(ExchangeMigration.Console.Properties.Resources.IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_EXCHANGE, "erin.green@contoso.com")),
                    (results["erin@source.com"].Description.Mode, results["erin@source.com"].Description.Details));
            }
        }

        /// <summary>
        /// Automatch from the editor with the options dialog's two check boxes ticked (and its patterns dialog taken):
        /// a matched row is matched again by the pattern and a row without a target user gets a new mailbox.
        /// </summary>
        [Fact]
        public void AutomatchOptionsRematchAndProposeNewMailboxes()
        {
            var pattern = new AutomatchPattern();
            pattern.SentenceSource.AddRange(new ExchangeMigration.Console.Automatch.PlaceholdersExtractor().ExtractPlaceholdersFromText("{FirstName}{LastName}"));
            pattern.SentenceTarget.AddRange(pattern.SentenceSource);
            var automatch = new AutomatchSettings();
            // This pattern is added after the default patterns, which are not cleared here.
            automatch.Patterns.Add(pattern);
            var job = new MigrationJobExchange(Guid.NewGuid());
            var anna = new MigrationSourceMailboxExchange(Guid.NewGuid(), "anna@source.com") { FirstName = "Anna", LastName = "Smith" };
            var zed = new MigrationSourceMailboxExchange(Guid.NewGuid(), "zed@source.com") { FirstName = "Zed", LastName = "Nobody" };
            var jobs = NewJobs();
            // Anna starts matched to bob.jones, so only a rematch can change her row. Zed starts
            // with no target.
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { new MigrationAssignment(Guid.NewGuid(), anna, new MigrationTargetMailboxExchange(Guid.NewGuid(), "bob.jones@contoso.com")), new MigrationAssignment(Guid.NewGuid(), zed) }), false);
            var stored = jobs.DownloadMigrationAssignments(job.UniqueID);
            var dialogs = new FillingDialogs();
            dialogs.Fill = vm =>
            {
                if (vm is DlgAutomatchOptionsViewModel options)
                {
                    // Both boxes are ticked before the patterns dialog is opened from the options.
                    options.RematchMailboxes = options.EnableMailboxCreation = true;
                    options.CommandAutomatchPatternOptions.Execute(null);
                }
                else if (vm is DlgAutomatchPatternOptionsViewModel patterns)
                    patterns.CommandOk.Execute(null);
                else
                {
                    // Any other dialog must be the automatch process. It is run to the end before
                    // it counts as accepted.
                    var process = (DlgMailboxAutomatchingProcessViewModel)vm;
                    process.ExecuteOperation();
                    SpinWait.SpinUntil(() => !process.IsRunnning && (process.IsOkVisible || process.IsCloseVisible), 20000);
                }
                return true;
            };
            var editor = new DlgMailboxMatchingEditorViewModel(MigrationType.PrimaryMailboxes, new MailboxCreationSettings(), automatch, stored,
                Contoso(), new ExchangeConnection(), jobs, Organizations.NewService(), dialogs, job.UniqueID, null, stored, new ConsoleSettingsService(null), "job", false);

            editor.CommandAutomatchAll.Execute(null);

            // The job is removed before the assertions, so a failure does not leave it in the
            // shared store.
            jobs.RemoveMigrationJob(job.UniqueID);
            Assert.Empty(dialogs.Inner.Messages);
            Assert.Equal((true, true), (editor.AutomatchSettings.RematchMailboxes, editor.AutomatchSettings.EnableMailboxCreation));
            var rows = editor.CurrentAssignments.ToDictionary(r => ((MigrationSourceMailbox)r.MigrationSource).EmailAddress, r => r.TargetMatching);
            // Anna is moved from bob.jones to the user that her pattern finds.
            Assert.Equal("anna.smith@contoso.com", rows["anna@source.com"].EmailAddress);
            // Zed gets a new mailbox named by the creation format, first letter then last name,
            // compared without regard to case.
            Assert.Equal("z.nobody@contoso.com", Assert.IsType<TargetMatchingNewMailboxModel>(rows["zed@source.com"]).EmailAddress, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A file of already matched users against Contoso: a user with a mailbox is reused, and Dave Brown, who
        /// has none, gets a mailbox enabled.
        /// </summary>
        [Fact]
        public void AlreadyMatchedUsersFileEnablesAMailboxForAUserWithoutOne()
        {
            string strCsv = System.IO.Path.GetTempFileName();
            // There are two source;target rows with no header row, matching the column map below.
            System.IO.File.WriteAllText(strCsv, "anna@source.com;anna.smith@contoso.com\ndave@source.com;dave.brown@contoso.com\n");
            // Column 0 holds the source login, and column 1 the target it is matched with.
            var columns = new CsvColumnAssociationsDictionary { [EnumCsvColumn.LOGIN_EMAIL] = 0, [EnumCsvColumn.MATCH_WITH] = 1 };
            var automatch = new AutomatchSettings { UseFileMatching = true, FileMatchingSettings = new CsvFileParsingSettings(strCsv, "utf-8", ';', '"', false, columns) };
            var data = new ExchangeMigration.Console.Automatch.AutomatchProcessingData(new MailboxCreationSettings(), automatch, Organizations.Contoso(), true);
            data.SourceMailboxes.AddRange(new[] { "anna@source.com", "dave@source.com" }.Select(x => new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.NewGuid(), x)))));

            using (var process = new DlgMailboxAutomatchingProcessViewModel(data, Organizations.NewService(), new FillingDialogs(), MigrationType.PrimaryMailboxes))
            {
                process.ExecuteOperation();
                SpinWait.SpinUntil(() => !process.IsRunnning && (process.IsOkVisible || process.IsCloseVisible), 20000);
                // The file is deleted once processing has ended, before the assertions that could
                // fail.
                System.IO.File.Delete(strCsv);

                Assert.Null(process.Exception);
                // The type names are cut down to "Mailbox" or "User", in the order of the sources:
                // Anna is reused and Dave gets a mailbox enabled.
                Assert.Equal(new[] { "Mailbox", "User" }, process.MatchingResult.Select(r => r.TargetMailbox.GetType().Name.Replace("TargetMatching", "").Replace("Model", "")));
                Assert.Equal("dave.brown@contoso.com", ((TargetMatchingUserModel)process.MatchingResult[1].TargetMailbox).UserPrincipalName);
            }
        }

        /// <summary>
        /// On an Office 365 target, with the tenant licensing the job list gives the editor: a plan assigned to a
        /// new mailbox takes one of its licences, "don't assign" gives it back and turns the row off, and a refresh
        /// reads the tenant's counts again (in the progress dialog, as the view runs it).
        /// </summary>
        [Fact]
        public void LicencePlanIsAssignedDroppedAndRefreshed()
        {
            var target = Organizations.Fabrikam();
            var job = new MigrationJobExchange(Guid.NewGuid()) { TargetConnectionID = target.ID };
            var jobs = NewJobs();
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { new MigrationAssignment(Guid.NewGuid(), Jane(), new MigrationTargetMailboxNew(true) { EmailAddress = "jane.doe@fabrikam.com" }) }), false);
            var stored = jobs.DownloadMigrationAssignments(job.UniqueID);
            var updater = new TenantLicensingUpdater(Organizations.NewService());
            // The licensing is built the same way the job list builds it. Blocking on Result keeps
            // the test synchronous.
            var licensing = updater.DownloadTenantLicenseInfoAsync(target, CancellationToken.None).Result;
            // This counts the stored job's new mailboxes against the tenant's plans.
            updater.DiscoverMailboxCreations(licensing, jobs, CancellationToken.None);
            var dialogs = new GridDialogs { OnShow = vm =>
            {
                var progress = (DlgOperationProgressSimpleViewModel)vm;
                var closed = new TaskCompletionSource<bool?>();
                progress.OnViewModelClose += (s, e) => closed.TrySetResult(e.DialogResult);
                progress.ExecuteOperation();
                // If the progress dialog does not close within 10 s, this returns null, as if it
                // had been cancelled.
                return closed.Task.Wait(10000) ? closed.Task.Result : null;
            } };
            var editor = new DlgMailboxMatchingEditorViewModel(MigrationType.PrimaryMailboxes, new MailboxCreationSettings(), new AutomatchSettings(), stored,
                target, new ExchangeConnection(), jobs, Organizations.NewService(), dialogs, job.UniqueID, licensing, stored, new ConsoleSettingsService(null), "job", false);
            var row = editor.CurrentAssignments.Single();
            var e3 = editor.TenantLicensing.Plans.Single(p => p.PlanName == "fabrikam:ENTERPRISEPACK");
            // All rows are selected, which here is only the one row.
            editor.Selection = editor.CurrentAssignments;

            LicensingOptionModel option = new LicensingOptionPlanModel(new LicensePlan(e3.PlanID, e3.PlanName));
            editor.CommandLicenseChange.Execute(option);
            // The E3 plan takes one licence, so its available count goes from 10 to 9. The row
            // stays active and counts as one user to create.
            Assert.Equal((option, "Office 365 E3", 9, true, 1), (row.TargetMatching.LicensingOption, row.TargetMatching.LicensingOption.DisplayName, e3.AvailableLicensesCount, row.IsActive, editor.TotalUserCreateCount));
            editor.CommandLicenseChange.Execute(option = new LicensingOptionNoneModel());
            // Dropping the plan gives the licence back (9 to 10) and turns the row off, so it
            // counts as not matched.
            Assert.Equal((option, 10, false, 1), (row.TargetMatching.LicensingOption, e3.AvailableLicensesCount, row.IsActive, editor.TotalNotMatchedCount));
            editor.CommandRefreshLicense.Execute(null);

            jobs.RemoveMigrationJob(job.UniqueID);
            // The values are compared as tuples, so one failure shows all of them. The refresh
            // must run in one progress dialog, with no message and no error.
            Assert.Equal((0, null), (dialogs.Messages.Count, ((DlgOperationProgressSimpleViewModel)dialogs.Shown.Single()).Exception));
            // After the refresh, the tenant shows 17 licences, 14 available, and E3's count stays
            // at 10.
            Assert.Equal((17, 14, 10), (editor.TenantLicensing.TotalLicensesCount, editor.TenantLicensing.AvailableLicensesCount, e3.AvailableLicensesCount));
        }
    }
}
