/*
 * Runs the mailbox automatching dialog's background job and fills MatchingResult with one
 * AutomatchReportRecord per matched source entry. The worker runs up to three steps in order: an
 * optional public folder check on the target, listing the target's users, and then matching the
 * source mailboxes either by automatic comparison or from CSV file settings. The check must run
 * first, because the automatch step reads m_data.IsPublicFoldersOnTarget, which the check writes.
 * Each step reports its state by posting closures through ReportProgress, which
 * OnWorkerOperationProgress invokes. When the job completes, the summary counters are tallied and
 * the dialog's buttons are switched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using EVVEREL;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Services.MailboxMatching;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    /// <summary>
    /// Progress dialog whose three OperationStatusModel rows mirror the three worker steps; the
    /// base class drives the worker and calls the overridden hooks.
    /// </summary>
    internal class DlgMailboxAutomatchingProcessViewModel : DlgOperationProgressViewModel
    {
        #region Members

        private readonly IMigrationExchangeService m_exchangeService;
        /// <summary>
        /// Shared job data: the check step writes IsPublicFoldersOnTarget here, and the matching
        /// steps read the source mailboxes and settings from it.
        /// </summary>
        private AutomatchProcessingData m_data;

        private bool m_bIsCancelVisible = true;
        private bool m_bIsOkVisible;
        private bool m_bIsCloseVisible;
        private bool m_bIsSummaryVisible;

        /// <summary>
        /// Copied once from AutomatchSettings.UseFileMatching; it chooses the matching path and can
        /// also force the archive target list to be filled.
        /// </summary>
        private bool m_bMatchUsersFromCsv;

        /// <summary>
        /// These counters are only incremented, in CaluclateMatchingResults, after a successful
        /// run.
        /// </summary>
        private int m_nMailboxesAutomatchedCount;
        private int m_nMailboxesAlreadyMatchedCount;
        private int m_nMailboxesNotMatchedCount;

        #endregion

        #region Properties

        /// <summary>
        /// True when at least one source entry is a public folder source; only then does the worker
        /// run the public folder check.
        /// </summary>
        public bool CheckPublicFolders { get; private set; }

        public bool IsOkVisible
        {
            get => m_bIsOkVisible;
            set => SetProperty(ref m_bIsOkVisible, value);
        }

        public bool IsCloseVisible
        {
            get => m_bIsCloseVisible;
            set => SetProperty(ref m_bIsCloseVisible, value);
        }

        public bool IsCancelVisible
        {
            get => m_bIsCancelVisible;
            set => SetProperty(ref m_bIsCancelVisible, value);
        }

        public MigrationType MigrationType { get; private set; }

        #endregion

        #region Operations

        public OperationStatusModel OperationCheckPublicFolders { get; private set; }
        public OperationStatusModel OperationEnumerateUsers { get; private set; }
        public OperationStatusModel OperationAutomatchUsers { get; private set; }

        #endregion

        #region Summary

        public bool IsSummaryVisible
        {
            get => m_bIsSummaryVisible;
            private set => SetProperty(ref m_bIsSummaryVisible, value);
        }

        public int MailboxesAutomatchedCount
        {
            get => m_nMailboxesAutomatchedCount;
            set => SetProperty(ref m_nMailboxesAutomatchedCount, value);
        }

        public int MailboxesAlreadyMatchedCount
        {
            get => m_nMailboxesAlreadyMatchedCount;
            set => SetProperty(ref m_nMailboxesAlreadyMatchedCount, value);
        }

        public int MailboxesNotMatchedCount
        {
            get => m_nMailboxesNotMatchedCount;
            set => SetProperty(ref m_nMailboxesNotMatchedCount, value);
        }

        /// <summary>
        /// Collects the records from whichever matching path ran: already-matched entries, public
        /// folder entries and comparison results.
        /// </summary>
        public List<AutomatchReportRecord> MatchingResult { get; set; }

        #endregion

        #region Commands

        public RelayCommand CommandClose { get; private set; }

        #endregion

        #region Constructor & Dispose

        public DlgMailboxAutomatchingProcessViewModel(
                AutomatchProcessingData data,
                IMigrationExchangeService consoleExchangeService, 
                IDialogServiceEx serviceDialog, 
                MigrationType migrationType) : base(serviceDialog)
        {
            m_exchangeService = consoleExchangeService;
            MatchingResult = new List<AutomatchReportRecord>();
            m_data = data;

            m_bMatchUsersFromCsv = m_data.AutomatchSettings.UseFileMatching;

            MigrationType = migrationType;

            // 1 - Check of Public Folders on target
            OperationCheckPublicFolders = new OperationStatusModel("Search for Public Folders on the target server.");

            // 2 - Scan users on target
            OperationEnumerateUsers = new OperationStatusModel("List AD users from the target server.");

            // 3 - Automatic mailbox matching
            OperationAutomatchUsers = new OperationStatusModel("Automatch mailboxes.");

            // Example: two user mailboxes and one public folder source give true; user mailboxes
            // alone give false, and OperationCheckPublicFolders is never updated.
            CheckPublicFolders = m_data.SourceMailboxes.Any(item => item.MigrationSource is MigrationSourcePublicFolders);

            CommandClose = new RelayCommand(OnCommandClose);
        }


        /// <summary>
        /// Any exception raised while posting the close request is swallowed, so the Close button
        /// never throws.
        /// </summary>
        private void OnCommandClose()
        {
            try
            {
                // Close window
                base.PostViewModelClose(false);
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// A dialog result with a value means the dialog is being closed by the code, so it closes
        /// at once. With no value, the user is closing the window directly, and only a Yes answer
        /// lets it close; No or Cancel keep the dialog open.
        /// </summary>
        public override bool OnClosing(bool? bDialogResult)
        {
            if (bDialogResult.HasValue)
                return true;

            if (MessageBoxResult.Yes == MessageBoxService.ShowWarning(Resources.IDS_AUTOMATCH_MAILBOX_CANCEL_QUESTION, MessageBoxButton.YesNoCancel))
            {
                // Cancel real job confirmed.
                base.OnClosing(bDialogResult);
                return true;
            }

            return false;
        }

        #region Protected functions

        /// <summary>
        /// Cancelling the running job needs the same Yes confirmation; any other answer leaves the
        /// job running.
        /// </summary>
        protected override void OnCommandCancel()
        {
            if (MessageBoxResult.Yes != MessageBoxService.ShowWarning(Resources.IDS_AUTOMATCH_MAILBOX_CANCEL_QUESTION, MessageBoxButton.YesNoCancel))
                return;

            base.OnCommandCancel();
        }

        /// <summary>
        /// Runs on the worker with the token the base class supplies. The async enumeration is
        /// blocked on with GetAwaiter().GetResult(), so its exceptions surface here unwrapped
        /// rather than as an AggregateException. An exception from enumeration stops the job before
        /// any matching happens.
        /// </summary>
        protected override void OnWorkerOperationExecute(CancellationToken cancellation)
        {
            if (CheckPublicFolders)
                OnOperationCheckPublicFolders(cancellation);

            Task<(List<UserDescription>, List<UserDescription>)> operationEnumerateUsers = OnOperationEnumerateUsers(cancellation);
            (List<UserDescription> targets, List<UserDescription> archiveTargets) = operationEnumerateUsers.GetAwaiter().GetResult();

            if (!m_bMatchUsersFromCsv)
                OnOperationAutomatchMailboxes(targets, archiveTargets, cancellation);
            else
                OnOperationMatchUsersFromFile(targets,archiveTargets, cancellation);
        }

        /// <summary>
        /// Only Action payloads, such as those built by PostReportProgress, are run; any other
        /// progress object is ignored.
        /// </summary>
        protected override void OnWorkerOperationProgress(object progress)
        {
            if (progress is not Action action)
                return;

            action.Invoke();
        }

        /// <summary>
        /// If the worker left an Exception, it is shown and the dialog closes with a false result,
        /// so the buttons are never switched. Otherwise a successful run computes the counts and
        /// shows the summary, OK and Cancel, while an unsuccessful one shows only Close.
        /// </summary>
        protected override void OnWorkerOperationCompleted(bool bIsSuccessfull)
        {
            if (Exception != null)
            {
                ShowException(Exception);
                base.PostViewModelClose(false);
                return;
            }

            if (bIsSuccessfull)
                CaluclateMatchingResults();

            IsSummaryVisible = bIsSuccessfull;
            IsCancelVisible = bIsSuccessfull;
            IsOkVisible = bIsSuccessfull;
            IsCloseVisible = !bIsSuccessfull;
        }
        
        /// <summary>
        /// A ConnectionDiscrepancyException, either thrown directly or as the immediate inner
        /// exception, gets a template dialog with a help link. Every other exception goes to the
        /// generic message box.
        /// </summary>
        private void ShowException(Exception ex)
        {
            if (ex is ConnectionDiscrepancyException ||
                ex.InnerException is ConnectionDiscrepancyException)
            {
                DlgTemplateMessageBoxViewModel dlgException = new(
                    strDescription: ex.Message,
                    strUrl: Urls.HelpConfigurationEwsServerConnectionFailedMismatch);

                DialogService.ShowDialog(dlgException);
                return;
            }

            MessageBoxService.Show(ex);
        }

        #endregion

        #region Operation funtions
        /// <summary>
        /// Failure here is not fatal. Any exception, including cancellation, is turned into a
        /// warning row and swallowed, and the job goes on to enumeration. IsPublicFoldersOnTarget
        /// is only assigned when the query succeeds; otherwise it keeps its existing value.
        /// </summary>
        private void OnOperationCheckPublicFolders(CancellationToken cancellation)
        {
            try
            {
                PostReportProgress(OperationCheckPublicFolders, CheckActionState.InProgress, Resources.IDS_JOB_WIZARD_AUTOMATCH_ACTION_CONNECTING_TO_TARGET);

                EwsConnection targetConnection = m_data.ConnectionTarget;
                // Opens its own EWS connection to the target; enumeration connects again
                // separately.
                var targetEwsClient = m_exchangeService.ConnectEwsAsync(targetConnection, cancellation).GetAwaiter().GetResult();
                var connectTargetExchange = new ConnectTargetExchange(targetEwsClient);
                m_data.IsPublicFoldersOnTarget = connectTargetExchange.PublicFoldersExists(cancellation).GetAwaiter().GetResult();

                if (m_data.IsPublicFoldersOnTarget)
                {
                    PostReportProgress(
                        OperationCheckPublicFolders,
                        CheckActionState.Finished,
                        Resources.IDS_JOB_WIZARD_AUTOMATCH_ACTION_PF_FOUND_ON_TARGET);
                }
                else
                {
                    PostReportProgress(
                        OperationCheckPublicFolders,
                        CheckActionState.Warning,
                        Resources.IDS_JOB_WIZARD_AUTOMATCH_ACTION_PF_NOT_FOUND_ON_TARGET);
                }
            }
            catch (Exception)
            {
                PostReportProgress(
                        OperationCheckPublicFolders,
                        CheckActionState.Warning,
                        Resources.IDS_JOB_WIZARD_AUTOMATCH_ACTION_PF_NOT_FOUND_ON_TARGET);
            }
        }

        /// <summary>
        /// Returns the target users and a second list of candidates for archive matching.
        /// Cancellation is rethrown unchanged. Any other error marks the row as a warning and is
        /// rethrown as an InvalidOperationException whose message joins the row text with the
        /// original message.
        /// </summary>
        private async Task<(List<UserDescription>, List<UserDescription>)> OnOperationEnumerateUsers(CancellationToken cancellation)
        {
            try
            {
                //Connect to target account
                EwsConnection targetConnection = m_data.ConnectionTarget;
                PostReportProgress(OperationEnumerateUsers, CheckActionState.InProgress, $"Listing AD users from the target server...");

                var targetEwsClient = await m_exchangeService.ConnectEwsAsync(targetConnection, cancellation);

                // Connecting alone is not treated as enough: the account is verified before any
                // enumeration, and a failure lands in the general catch below.
                await EwsConnectionVerifier.VerifyConnectionAccount(targetEwsClient, targetConnection, false, cancellation);

                List<UserDescription> targetUsers = null;
                // An Office 365 target is enumerated through Graph; any other connection is
                // treated as on-premises Exchange and enumerated through PowerShell.
                if (targetConnection is Office365Connection office365Connection)
                {
                    // enumerate target users
                    var hostedConnection = m_exchangeService.ConnectGraph(office365Connection);
                    var enumInterface = new UsersEnumeratorHosted(hostedConnection);

                    targetUsers = await enumInterface.EnumerateAsync(cancellation);
                }
                else
                {
                    var psClient = await m_exchangeService.ConnectPsAsync(targetConnection as ExchangeConnection, cancellation);

                    var enumInterface = new UsersEnumeratorOnPremises(psClient);
                    targetUsers = await enumInterface.EnumerateAsync(cancellation);
                }

                //Make copy (archive mailbox exists only on source and on target by default)
                List<UserDescription> targetArchives = new();
                // The archive list is filled either when archives are part of the migration type,
                // or when CSV matching is on and the column map contains an ArchiveSourceA or
                // ArchiveSourceB column. For example, a non-archive migration that uses CSV
                // matching with an ArchiveSourceB column still gets the copy. In every other case
                // the list stays empty.
                if (MigrationType.HasFlag(MigrationType.ArchiveMailboxes) ||
                    (m_bMatchUsersFromCsv &&
                     (m_data?.AutomatchSettings?.FileMatchingSettings?.CsvColumnsDicionary?.ContainsKey(EnumCsvColumn.ArchiveSourceA) == true ||
                      m_data?.AutomatchSettings?.FileMatchingSettings?.CsvColumnsDicionary?.ContainsKey(EnumCsvColumn.ArchiveSourceB) == true)))
                {
                    // A new list holding the same UserDescription objects as targetUsers, so
                    // changes to either list's membership do not affect the other.
                    targetArchives = new List<UserDescription>(targetUsers);
                }

                PostReportProgress(OperationEnumerateUsers, CheckActionState.Finished, $"{targetUsers.Count} AD users found on the target server.");

                return (targetUsers, targetArchives);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string strDescription = $"Failed to list AD users from the target server.";
                PostReportProgress(OperationEnumerateUsers, CheckActionState.Warning, strDescription);
                throw new InvalidOperationException($"{strDescription}\n\n{ex.Message}", ex);
            }
        }

        /// <summary>
        /// Sorts each source entry into one of three groups. Existing matches are kept unless
        /// rematching is on. Public folder entries are resolved here from the check result.
        /// Everything else is collected for comparison, and primary and archive mailboxes are
        /// compared separately.
        /// </summary>
        private void OnOperationAutomatchMailboxes(List<UserDescription> targets, List<UserDescription> archiveTargets, CancellationToken cancellation)
        {
            try
            {
                PostReportProgress(OperationAutomatchUsers, CheckActionState.InProgress, "Automatching mailboxes...");

                List<MigrationSourceMailbox> mailboxes = new List<MigrationSourceMailbox>();
                foreach (var mailboxEntry in m_data.SourceMailboxes)
                {
                    // An entry counts as already matched only when RematchMailboxes is off and its
                    // TargetMatching is anything other than TargetMatchingNoneModel; its record is
                    // flagged AlreadyMatch = true. With RematchMailboxes on, every entry goes
                    // through matching again.
                    if (!m_data.AutomatchSettings.RematchMailboxes && !(mailboxEntry.TargetMatching is TargetMatchingNoneModel))
                    {
                        AutomatchReportRecord automatchReportRecordAlreadyMatched = new AutomatchReportRecord(mailboxEntry.MigrationSource, mailboxEntry.TargetMatching, true);
                        MatchingResult.Add(automatchReportRecordAlreadyMatched);
                    }
                    else if (mailboxEntry.MigrationSource is MigrationSourcePublicFolders)
                    {
                        AutomatchReportRecord automatchReportRecord = new AutomatchReportRecord(mailboxEntry.MigrationSource, mailboxEntry.TargetMatching, false);
                        // Without public folders on the target, the record gets a None target with
                        // the not-found reason, so the summary counts it as not matched. With
                        // them, it is marked as automatched to the target's public folders.
                        if (!m_data.IsPublicFoldersOnTarget)
                        {
                            automatchReportRecord.TargetMailbox = new TargetMatchingNoneModel()
                            {
                                Description = new MatchingDescription(
                                    MatchingMode.Empty,
                                    $"{Resources.IDS_AUTOMATCH_REPORT_REASON_PUBLICFOLDER_NOT_FOUND}"),
                            };
                        }
                        else
                        {
                            automatchReportRecord.TargetMailbox = new TargetMatchingPublicFoldersModel(
                                true,
                                new MatchingDescription(MatchingMode.Automatch));
                        }
                        MatchingResult.Add(automatchReportRecord);
                    }
                    else
                    {
                        mailboxes.Add(mailboxEntry.MigrationSource as MigrationSourceMailbox);
                    }
                }

                // Example: sources A, B and an archive of A give localMailboxes [A, B], compared
                // against targets, and archiveMailboxes [archive of A], compared against
                // archiveTargets. An empty group skips its comparison.
                var localMailboxes = mailboxes.Where(s => !(s is MigrationSourceMailboxArchive)).ToList();
                if (localMailboxes.Count > 0)
                {
                    List<AutomatchReportRecord> localMatchingResult = new();
                    var comp = new ComparisonProcessManager(localMailboxes, targets, m_data);
                    comp.Proceed(localMatchingResult, cancellation);
                    MatchingResult.AddRange(localMatchingResult);
                }

                var archiveMailboxes = mailboxes.Where(s => (s is MigrationSourceMailboxArchive)).ToList();
                if (archiveMailboxes.Count > 0)
                {
                    List<AutomatchReportRecord> localMatchingResult = new();
                    // Archives are compared only against archiveTargets, which is empty unless the
                    // enumeration conditions filled it.
                    var comp = new ComparisonProcessManager(archiveMailboxes, archiveTargets, m_data);
                    comp.Proceed(localMatchingResult, cancellation);
                    MatchingResult.AddRange(localMatchingResult);
                }

                PostReportProgress(OperationAutomatchUsers, CheckActionState.Finished, "Finished automatching mailboxes.");
            }
            catch
            {
                // The row is marked as a warning before the exception is rethrown, so
                // OnWorkerOperationCompleted still sees the failure.
                PostReportProgress(OperationAutomatchUsers, CheckActionState.Warning, "Failed to automatch mailboxes.");
                throw;
            }
        }

        /// <summary>
        /// CSV path: FileMailboxMatcher receives both target lists and the migration type and
        /// returns the full record list. The classification done by OnOperationAutomatchMailboxes
        /// is not applied here.
        /// </summary>
        private void OnOperationMatchUsersFromFile(List<UserDescription> targets, List<UserDescription> archiveTargets, CancellationToken cancellation)
        {
            try
            {
                PostReportProgress(OperationAutomatchUsers, CheckActionState.InProgress, "Automatching mailboxes...");

                var matchingComparer =  new FileMailboxMatcher(m_data);
                List<AutomatchReportRecord> matchingResult = matchingComparer.MatchMailboxes(targets, archiveTargets, MigrationType, cancellation);

                MatchingResult.AddRange(matchingResult);

                PostReportProgress(OperationAutomatchUsers, CheckActionState.Finished, "Finished automatching mailboxes.");
            }
            catch (Exception)
            {
                PostReportProgress(OperationAutomatchUsers, CheckActionState.Warning, "Failed to automatch mailboxes.");
                throw;
            }
        }

        /// <summary>
        /// The state change is wrapped in a closure instead of being applied directly;
        /// ReportProgress hands it to OnWorkerOperationProgress, which runs it, so the worker never
        /// writes the row itself.
        /// </summary>
        private void PostReportProgress(OperationStatusModel operation, CheckActionState state, string strDescription)
        {
            Action action = () =>
            {
                operation.State = state;
                operation.Description = strDescription;
            };
            this.ReportProgress(action);
        }

        /// <summary>
        /// Each record is counted in at most one bucket. AlreadyMatch goes to already matched.
        /// Otherwise a None target goes to not matched, and a target in Automatch mode goes to
        /// automatched. Example: records {AlreadyMatch}, {None}, {Automatch} give 1/1/1, and a
        /// record in any other mode is counted nowhere.
        /// </summary>
        private void CaluclateMatchingResults()
        {
            foreach (AutomatchReportRecord automatchReportRecord in MatchingResult)
            {
                if (automatchReportRecord.AlreadyMatch)
                {
                    MailboxesAlreadyMatchedCount++;
                }
                else
                {
                    if (automatchReportRecord.TargetMailbox is TargetMatchingNoneModel)
                        MailboxesNotMatchedCount++;
                    else
                        if (automatchReportRecord.TargetMailbox.Mode == MatchingMode.Automatch)
                        MailboxesAutomatchedCount++;
                }
            }
        }
        #endregion

    }
}
