/*
 * Backs the mailbox grid of the selected migration job: it holds the grid's rows, selection and
 * context-menu state, and turns commands from the grid and from messenger broadcasts into dialogs
 * and service calls. A MessageJobSelected message drives everything else: it closes the previous
 * job's mailbox-migrations provider, opens one for the new job, binds that provider's item
 * collection to MailboxesMigrations and recomputes the summary text. Priority, password, matching,
 * reset and email-address refresh commands read the current selection and m_job, show a dialog,
 * write changes through IServiceMigrationJobs, and several then re-run or re-send job selection to
 * reload the grid. Match and reset enablement is recomputed from the job status and the selection
 * whenever the selection changes, and is also overwritten by job start, stop and editable
 * messages. Most handlers catch exceptions and report them through DialogService or the log file.
 */
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Ews.Client.Abstractions.Extensions;
using C2Common;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2WinUI;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Common.Formatters;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Data.Office365;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Models.Office365;
using ExchangeMigration.Console.Reports;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Services.Office365;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Console.ViewModels.Wizards;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Until a MessageJobSelected message arrives, m_job is null; ConditionExceptionVisibility,
    /// ImapContextMenuVisibility, OnCommandEditConditionException and
    /// SetUnmatchAndResetOptionEnabledState test for that before using it.
    /// </summary>
    class MigrationAssignmentsListViewModel : ViewModelBase
    {
        private readonly IMigrationExchangeService m_serviceExchange;

        private IServiceConnections m_serviceConnections;
        /// <summary>
        /// Starts true, but the constructor's call to UpdateUnmatchAndResetOption sets it to false
        /// because no job is selected yet.
        /// </summary>
        private bool m_bMatchMailboxContext = true;
        private string m_strMatchMailboxesDescription;
        private string m_strResetMailboxStateCommandDescription;
        private bool m_bResetMailboxStateContext;
        /// <summary>
        /// Replaced as a whole on job selection: first by an empty collection, then by the
        /// collection the job's provider exposes, so the grid binds directly to the provider's
        /// items.
        /// </summary>
        private ObservableCollection<MigrationAssignmentListItem> m_mailboxes = new ObservableCollection<MigrationAssignmentListItem>();
        /// <summary>
        /// Always a materialized list of MigrationAssignmentListItem, because the SelectedItems
        /// setter converts whatever the grid passes; the command handlers enumerate it several
        /// times per call.
        /// </summary>
        private IEnumerable<MigrationAssignmentListItem> m_selection = new List<MigrationAssignmentListItem>();
        /// <summary>
        /// -1 means no row is selected; OnProviderEnumeratingStatusChanged relies on that value to
        /// pick the first row once enumeration completes.
        /// </summary>
        private int m_selectedIndex = -1;

        private IMailboxMigrationsService m_serviceMailboxMigrations;

        internal IConsoleSettingsService m_serviceConsoleSettings;

        private IServiceMigrationJobs m_serviceMigrationJobs;

        private IAlertsService m_serviceAlerts;

        /// <summary>
        /// Null before any job is selected and after a MessageJobSelected that carries no job.
        /// </summary>
        internal MigrationJobFacade m_job = null;

        /// <summary>
        /// Provider opened for m_job; its EnumeratingStatusChanged handler must be removed before
        /// the provider is closed on the next job selection.
        /// </summary>
        private IMailboxMigrationsProvider m_providerMailboxMigrations;

        /// <summary>
        /// Set on job selection and again after the condition wizard is accepted; the two paths
        /// compute it the same way for each job type.
        /// </summary>
        private string m_strConditionExceptionSummary;

        /// <summary>
        /// The default enum value is Visible, so the loading indicator shows until the first
        /// enumeration status event for the job arrives.
        /// </summary>
        private Visibility m_loadingInfoVisibility;
        private ICertificateStore m_certificateStore;

        /// <summary>
        /// Visible whenever a job is selected, whatever its type; since it is computed rather than
        /// stored, OnMessageJobSelected raises its change notification by hand.
        /// </summary>
        public System.Windows.Visibility ConditionExceptionVisibility
        {
            get
            {
                if (null == m_job)
                    return System.Windows.Visibility.Collapsed;

                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Visible only when a job is selected and its MigrationJobType is IMAP; change
        /// notification also comes from the end of OnMessageJobSelected.
        /// </summary>
        public Visibility ImapContextMenuVisibility
        {
            get
            {
                if (null == m_job)
                    return System.Windows.Visibility.Collapsed;

                if (m_job.MigrationJobType == EnumSourceConnectionType.IMAP)
                    return System.Windows.Visibility.Visible;

                return System.Windows.Visibility.Collapsed;
            }
        }

        public IDialogServiceEx DialogService { get; private set; }

        public Visibility LoadingInfoVisibility
        {
            get { return m_loadingInfoVisibility; }
            set { SetProperty(ref m_loadingInfoVisibility, value); }
        }

        public string ConditionExceptionSummary
        {
            get { return m_strConditionExceptionSummary; }
            set { SetProperty(ref m_strConditionExceptionSummary, value); }
        }

        public ObservableCollection<MigrationAssignmentListItem> MailboxesMigrations
        {
            get { return m_mailboxes; }
            set { SetProperty(ref m_mailboxes, value); }
        }

        public string MatchMailboxesCommandDescription
        {
            get { return m_strMatchMailboxesDescription; }
            set { SetProperty(ref m_strMatchMailboxesDescription, value); }
        }

        public string ResetMailboxStateCommandDescription
        {
            get { return m_strResetMailboxStateCommandDescription; }
            set { SetProperty(ref m_strResetMailboxStateCommandDescription, value); }
        }

        /// <summary>
        /// Accepts any IEnumerable from the grid: OfType keeps only MigrationAssignmentListItem
        /// entries and ToList copies them, so later changes to the grid's own collection do not
        /// reach m_selection until the setter runs again. Null becomes an empty list.
        /// </summary>
        public IEnumerable SelectedItems
        {
            get { return m_selection; }
            set
            {
                IList<MigrationAssignmentListItem> list = null;

                if (value != null)
                    list = value.OfType<MigrationAssignmentListItem>().ToList();
                else
                    list = new List<MigrationAssignmentListItem>();

                SetProperty(ref m_selection, list);

                // Menu texts and enablement depend on the selection, so they are recomputed on
                // every assignment, including the clearing done in OnMessageJobSelected.
                UpdateUnmatchAndResetOption();
            }
        }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set { SetProperty(ref m_selectedIndex, value); }
        }

        public bool IsMatchMailboxContextEnabled
        {
            get { return m_bMatchMailboxContext; }
            // Private setter: only code in this class decides when matching is offered; the job
            // messages and SetUnmatchAndResetOptionEnabledState all write through it.
            private set { SetProperty(ref m_bMatchMailboxContext, value); }
        }

        public bool IsResetMailboxStateContextEnabled
        {
            get { return m_bResetMailboxStateContext; }
            set { SetProperty(ref m_bResetMailboxStateContext, value); }
        }

        public RelayCommand CommandViewMailboxReport
        {
            get;
            private set;
        }

        public RelayCommand CommandResetMigrationAssignmentState
        {
            get;
            private set;
        }

        public RelayCommand CommandSetPriority
        {
            get;
            private set;
        }

        public RelayCommand CommandMatchTargetMailbox
        {
            get;
            private set;
        }

        public RelayCommand CommandEditConditionException
        {
            get;
            private set;
        }

        public RelayCommand CommandChangePassword
        {
            get;
            private set;
        }

        public RelayCommand CommandShowMailboxAlertDetails
        {
            get;
            private set;
        }

        public RelayCommand CommandShowLogFiles
        {
            get;
            private set;
        }

        public MigrationAssignmentsListViewModel(
            IDialogServiceEx serviceDialogs,
            IServiceMigrationJobs serviceMigrationJobs,
            IMailboxMigrationsService serviceMailboxMigrations,
            IConsoleSettingsService serviceConsoleSettings,
            IMigrationExchangeService serviceExchange,
            IServiceConnections serviceConnections,
            IAlertsService serviceAlerts,
            ICertificateStore certificateStore)
        {
            // Only these two arguments are checked; the remaining services are stored exactly as
            // passed.
            Ensure.ParamNotNull(serviceExchange, nameof(m_serviceExchange));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_serviceMailboxMigrations = serviceMailboxMigrations;

            m_serviceExchange = serviceExchange;
            m_serviceConnections = serviceConnections;
            m_certificateStore = certificateStore;
            DialogService = serviceDialogs;

            m_serviceMigrationJobs = serviceMigrationJobs;
            m_serviceConsoleSettings = serviceConsoleSettings;
            m_serviceAlerts = serviceAlerts;

            CommandViewMailboxReport = new RelayCommand(OnCommandViewMailboxReport);
            CommandEditConditionException = new RelayCommand(OnCommandEditConditionException);
            CommandResetMigrationAssignmentState = new RelayCommand(OnCommandResetMigrationAssignmentState);
            CommandSetPriority = new RelayCommand(OnCommandSetPriority);
            CommandMatchTargetMailbox = new RelayCommand(OnCommandMatchTargetMailbox);
            CommandChangePassword = new RelayCommand(OnCommandChangePassowrd);

            CommandShowMailboxAlertDetails = new RelayCommand(OnCommandShowMailboxAlertDetails);
            CommandShowLogFiles = new RelayCommand(OnCommandShowLogFiles);

            // Each Listen call registers this instance with a handler; the lambdas either unwrap
            // the AllMailboxes flag or drop the message before forwarding to the matching command
            // method.
            MessengerFactory.Default.Listen<MessageJobSelected>(this, OnMessageJobSelected);

            MessengerFactory.Default.Listen<MessageReportForMigrationAssignmentSelected>(
                    this, 
                    x => OnMessageReportForMigrationAssignmentSelected());
            
            MessengerFactory.Default.Listen<MessageMatchMailboxes>(
                    this, 
                    x => OnCommandMatchTargetMailboxFromRibbon(x.AllMailboxes));
            
            MessengerFactory.Default.Listen<MessageSetPriorityForMailboxesSelected>(
                    this,
                    x => OnMessageSetPriorityForMailboxesSelected());
            
            MessengerFactory.Default.Listen<MessageResetMailboxMigrationState>(
                    this,
                    x => OnMessageResetMailboxMigrationState());
            
            MessengerFactory.Default.Listen<MessageEditSourceMailboxPassword>(
                    this,
                    x => OnMessageEditSourceMailboxPassword());
            
            MessengerFactory.Default.Listen<MessageMigrationJobStart>(
                    this, 
                    x => OnMessageMigrationJobStart());
            
            MessengerFactory.Default.Listen<MessageMigrationJobStop>(
                    this, 
                    x => OnMessageMigrationJobStop());
            
            MessengerFactory.Default.Listen<MessageMigrationJobEditable>(this, OnMessageMigrationJobEditable);

            MessengerFactory.Default.Listen<MessageRefreshEmailAddresses>(this, x => OnMessageRefreshEmailAddresses(x.AllMailboxes));

            // With no job and an empty selection this sets the singular menu texts and disables
            // both match and reset.
            UpdateUnmatchAndResetOption();
        }

        /// <summary>
        /// Picks singular or plural menu texts from the selection size and then refreshes
        /// enablement. Example: 0 or 1 selected rows give the singular texts, 2 or more the _MANY
        /// variants. Errors are shown through the dialog service, if one exists, instead of
        /// escaping into the SelectedItems setter that called this.
        /// </summary>
        private void UpdateUnmatchAndResetOption()
        {
            try
            {
                int nSelectedCount = m_selection.Count();

                MatchMailboxesCommandDescription =
                    nSelectedCount > 1
                    ? Properties.Resources.IDS_JOB_TAB_MAILBOXES_GRID_CONTEXT_MENU_MATCH_MANY
                    : Properties.Resources.IDS_JOB_TAB_MAILBOXES_GRID_CONTEXT_MENU_MATCH;

                ResetMailboxStateCommandDescription =
                    nSelectedCount > 1
                    ? Properties.Resources.IDS_JOB_TAB_MAILBOXES_GRID_CONTEXT_MENU_RESET_MANY
                    : Properties.Resources.IDS_JOB_TAB_MAILBOXES_GRID_CONTEXT_MENU_RESET;

                SetUnmatchAndResetOptionEnabledState();
            }
            catch (Exception e)
            {
                DialogService?.MessageBoxService.Show(
                        e,
                        Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Edits the IMAP source password for the selected rows. The current password is read from
        /// the first selected row, and the method stops without a message when that row's source is
        /// not IMAP.
        /// </summary>
        private void OnCommandChangePassowrd()
        {
            try
            {
                if (m_selection.Count() < 1)
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_INFO_EDIT_PASSWORD_SELECT_MAILBOXES);

                    return;
                }
           
                var assignment = m_selection.FirstOrDefault();
                var imapSource = assignment.Assignment.Data.MigrationSource as MigrationSourceMailboxImap;
                if (imapSource == null)
                    return;

                string strCurrentPassword = imapSource.Password.ToString();

                // With several rows selected the editor starts blank instead of being prefilled
                // with the first row's password.
                if (m_selection.Count() > 1)
                    strCurrentPassword = string.Empty;

                DlgPasswordEditorViewModel dlg = new DlgPasswordEditorViewModel(DialogService, strCurrentPassword);
                // Only an explicit true result continues; any other dialog result leaves every
                // assignment untouched.
                if (true != DialogService.ShowDialog(dlg))
                    return;

                // update imap assignments
                foreach (var item in m_selection)
                {
                    // Each IMAP source is replaced by a new MigrationSourceMailboxImap with the
                    // same email address and the new password; rows with other source types keep
                    // their source.
                    var migrationAssignment = item.Assignment.Data;

                    if (migrationAssignment.MigrationSource is MigrationSourceMailboxImap source)
                        item.Assignment.Data.MigrationSource = new MigrationSourceMailboxImap(source.EmailAddress, dlg.Password);
                }

                // The whole selection, unchanged rows included, is written for the current job in
                // a single UpdateMigrationAssignments call.
                m_serviceMigrationJobs.UpdateMigrationAssignments(
                        m_job.ID, 
                        new MigrationAssignments(m_selection.Select(x => x.Assignment.Data)));
            }
            catch (Exception e)
            {
                DialogService.MessageBoxService.Show(
                    e, 
                    Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Opens the report dialog only when exactly one row is selected; zero or several rows show
        /// an information message instead.
        /// </summary>
        private void OnCommandViewMailboxReport()
        {
            try
            {
                if (m_selection.Count() != 1)
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_REPORT_OPEN_MSG_INFO_MULTISELECTION);

                    return;
                }

                var mailboxReportData = new MailboxReportDataFacade(m_selection.First());
                var dialog = new DlgMailboxReportViewModel(DialogService, mailboxReportData);
          
                DialogService.ShowDialog(dialog);
            }
            catch (Exception e)
            {
                DialogService.MessageBoxService.Show(
                    e, 
                    Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_REPORT_MAILBOX);
            }
        }

        /// <summary>
        /// Asks for a priority and applies it to every selected row. The dialog is prefilled with
        /// the row's own priority when one row is selected and with 1 when several are.
        /// </summary>
        private void OnCommandSetPriority()
        {
            try
            {
                if (m_selection.Count() == 0)
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_INFO_SET_PRIORITY_SELECT_MAILBOXES);

                    return;
                }

                int nCurrentPriority = 1;
                if (m_selection.Count() == 1)
                    nCurrentPriority = m_selection.FirstOrDefault().Assignment.Priority;

                var dialog = new DlgMailboxPriorityViewModel(
                        nCurrentPriority,
                        DialogService,
                        DialogService?.MessageBoxService);

                // Only an explicit false result cancels; SetPrioritiesForSelectedRows then ignores
                // a returned priority of 0.
                if (false == DialogService.ShowDialog(dialog))
                    return;

                SetPrioritiesForSelectedRows(dialog.Priority);
            }
            catch (Exception e)
            {
                DialogService.MessageBoxService.Show(
                        e,
                        Properties.Resources.IDS_EXCEPTION_FAILED_SET_PRIORITY);
            }
        }

        /// <summary>
        /// Updates one row's priority in memory and persists that single assignment; unlike
        /// SetPrioritiesForSelectedRows it does not reload the grid, and it needs m_job to be set.
        /// </summary>
        public void OnUpdatePriority(MigrationAssignmentListItem model, int nPriority)
        {
            model.Assignment.Priority = nPriority;

            m_serviceMigrationJobs.UpdateMigrationAssignment(
                    m_job.ID,
                    model.Assignment.Data);
        }

        /// <summary>
        /// Resets migration state for the selected rows after two checks and a confirmation: an
        /// empty selection and a disabled reset option each produce an information message and
        /// stop.
        /// </summary>
        private void OnCommandResetMigrationAssignmentState()
        {
            try
            {
                if (0 == m_selection.Count())
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_INFO_RESET_MAILBOX_STATE_SELECT_MAILBOXES);

                    return;
                }

                if (!IsResetMailboxStateContextEnabled)
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_INFO_RESET_MAILBOX_STATE_NOTHING_TO_RESET);

                    return;
                }

                // Decision dialog whose help link comes from the help configuration; only an
                // explicit false result cancels.
                var dialogDecision = new DlgTemplateMessageBoxViewModel(
                        Properties.Resources.IDS_RESET_MIGRATION_STATE_DECSISION_MESSAGEBOX_TITLE,
                        "ResetMailboxMigrationState",
                        CHelpConfigLoader<HelpConfig>.Load().UrlResetMailboxMsgBox,
                        MessageBoxButton.YesNoCancel);

                if (false == DialogService.ShowDialog(dialogDecision))
                    return;

                // Shared with ResetMigrationAssignmentsStates, which adds assignments that failed
                // or were left over by cancellation; a non-empty list is shown in a failures
                // dialog afterwards.
                var failures = new List<MigrationAssignment>();

                using (var dlgProgress = new DlgOperationProgressResetViewModel())
                {
                    // Rows whose status is CompletedWithErrors are excluded here. The query is
                    // deferred, so it is only evaluated when the progress operation enumerates it.
                    var assignments = m_selection
                        .Where(item => item.Statistics.Condition.Status != MigrationStatus.CompletedWithErrors)
                        .Select(item => item.Assignment.Data);

                    // The progress dialog supplies the progress callback and cancellation token
                    // when it runs this delegate; the target connection comes from the current
                    // job.
                    dlgProgress.Operation = (progress, cancellation) =>
                        ResetMigrationAssignmentsStates(
                                m_job.TargetConnectionID,
                                assignments, 
                                progress,
                                failures,
                                cancellation);

                    // On a false result ThrowOnError is called before the using block disposes the
                    // progress dialog; any exception it throws is handled by the catch below.
                    if (false == DialogService.ShowDialog(dlgProgress))
                        dlgProgress.ThrowOnError();
                }

                if (!failures.Any())
                    return;

                DialogService.ShowDialog(new DlgListResetFailuresViewModel(failures, DialogService.MessageBoxService));
            }
            catch (Exception e)
            {
                // Connection mismatches, raised directly or wrapped as the inner exception by
                // ResetMigrationAssignmentsStates, get a message box with a help link; any other
                // exception goes to the generic exception box.
                if (e is ConnectionDiscrepancyException || e.InnerException is ConnectionDiscrepancyException)
                {
                    var dlgMsg = new DlgTemplateMessageBoxViewModel(e.Message, Urls.HelpConfigurationEwsServerConnectionFailedMismatch, MessageBoxImage.Error);
                    DialogService.ShowDialog(dlgMsg);
                }
                else
                {
                    DialogService.MessageBoxService.Show(e);
                }
            }
        }

        /// <summary>
        /// Verifies the target EWS connection once, then resets each enabled assignment in order,
        /// reporting progress before each one. If connectionID is not among TargetConnections it
        /// returns without resetting anything and without adding to failures.
        /// </summary>
        private void ResetMigrationAssignmentsStates(
                Guid connectionID,
                IEnumerable<MigrationAssignment> assignments,
                Action<OperationProgressResetModel> progress,
                List<MigrationAssignment> failures,
                System.Threading.CancellationToken cancellation)
        {
            var ewsConnection = m_serviceConnections.TargetConnections.FirstOrDefault(element => element.ID == connectionID);
            if (ewsConnection == null)
                return;

            try
            {
                // The async calls are blocked on with GetAwaiter().GetResult(), so their
                // exceptions arrive unwrapped rather than as AggregateException and the
                // ConnectionDiscrepancyException catch below can match them directly.
                EwsConnectionVerifier
                        .VerifyConnectionAccount(
                                m_serviceExchange.ConnectEwsAsync(ewsConnection, cancellation).GetAwaiter().GetResult(),
                                ewsConnection,
                                false,
                                cancellation)
                        .GetAwaiter().GetResult();
            }
            catch (ConnectionDiscrepancyException e)
            {
                // Rethrown with a lead-in sentence while the original stays as InnerException,
                // which the caller's catch checks.
                throw new InvalidOperationException(
                    $"Failed to reset the migration state for the selected mailboxes.\n\n{e.Message}",
                    e);
            }

            // Disabled assignments are dropped here: they are neither reset nor reported as
            // failures.
            var enabledAssignments = assignments.Where(element => element.Enabled).ToList();

            for (int i = 0; i < enabledAssignments.Count; ++i)
            {
                // Cancellation is checked before each assignment. Example: with 5 enabled
                // assignments and cancellation seen at i = 2, the three not yet processed (indexes
                // 2, 3 and 4) are added to failures.
                if (cancellation.IsCancellationRequested)
                {
                    failures.AddRange(enabledAssignments.Skip(i));
                    return;
                }

                var assignment = enabledAssignments[i];
                try
                {
                    // Progress receives the assignment, the total enabled count and the zero-based
                    // index of the one about to be reset; for the first of 5 that is (assignment,
                    // 5, 0).
                    progress.Invoke(new OperationProgressResetModel(assignment, enabledAssignments.Count, i));

                    try
                    {
                        // Only a ServiceResponseException that is a resource-not-found error or
                        // RequestExceedsConfiguredLimits is caught right here, and it is answered
                        // by removing the assignment's statistics; any other exception reaches the
                        // outer catch.
                        m_serviceMigrationJobs.ResetMigrationState(m_job.ID, assignment, ewsConnection);
                    }
                    catch (Microsoft.Exchange.WebServices.Data.ServiceResponseException e) when (e.IsResourceNotFoundException() || e.ErrorCode == Microsoft.Exchange.WebServices.Data.ServiceError.RequestExceedsConfiguredLimits)
                    {
                        // trick to reset in job in progress
                        m_serviceMigrationJobs.RemoveMigrationAssignmentStatistics(m_job.ID, assignment.AssignmentID);
                    }
                }
                catch (Exception e)
                {
                    // Any other failure for one assignment is logged with its source and target
                    // names and recorded in failures, and the loop carries on with the next
                    // assignment.
                    CSingletonT<CLogFile>.Instance.LogErrorMessage(
                            $"Failed to reset cache for migration assignment - {assignment.MigrationSource.SourceName} ; {assignment.MigrationTarget?.TargetName}. {e}");

                    failures.Add(assignment);
                }
            }
        }

        /// <summary>
        /// Reopens the job wizard on the page that defines which mailboxes the job covers, for
        /// Exchange and IMAP jobs; other job types, a cancelled wizard or no selected job end
        /// without change. Editing is refused while the job is Enumerating or Initializing.
        /// </summary>
        private void OnCommandEditConditionException()
        {
            try
            {
                if (m_job == null)
                    return;

                if (m_job.Statistics.Condition.Status == MigrationStatus.Enumerating || m_job.Statistics.Condition.Status == MigrationStatus.Initializing)
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_EXCEPTION_EDIT_WHILE_MIGRATION_IS_RUNNING);

                    return;
                }

                var migrationJob = m_job.GetMigrationJob();
                DlgWizardMigrationJobBaseViewModel dialog = null;
                
                if (migrationJob is MigrationJobExchange jobExchange)
                {
                    dialog = EditConditionException(jobExchange);
                }
                else if (migrationJob is MigrationJobImap jobImap)
                {
                    dialog = EditConditionException(jobImap);
                }

                if (dialog == null)
                    return;

                // Stores the job, its assignments and the wizard's refresh flag together, then
                // broadcasts MessageJobSelected so this view model and any other listener reload
                // the job.
                m_serviceMigrationJobs.StoreMigrationJob(
                    dialog.MigrationJob,
                    dialog.MigrationAssignments,
                    dialog.RefreshMigrationAssignments);

                MessengerFactory.Default.Send(new MessageJobSelected(m_job));
            }
            catch (Exception e)
            {
                DialogService.MessageBoxService.Show(
                    e, 
                    Properties.Resources.IDS_EXCEPTION_FAILED_EDIT_CONDITION_EXCEPTION);
            }
        }

        /// <summary>
        /// CSV-based Exchange jobs open on the CSV page and summarize as a mailbox count; other
        /// Exchange jobs open on the source mailboxes page and summarize their search settings.
        /// Returns null when the wizard is not accepted, leaving ConditionExceptionSummary
        /// unchanged.
        /// </summary>
        private DlgWizardMigrationJobBaseViewModel EditConditionException(MigrationJobExchange jobExchange)
        {
            // Downloaded before the wizard opens; the CSV branch counts this same list once the
            // wizard closes.
            var mailboxes = m_serviceMigrationJobs.DownloadMigrationAssignments(m_job.ID);

            // The running flag passed to the wizard is true only when the job status is Running.
            var dialog = new DlgWizardMigrationJobExchangeViewModel(
                jobExchange,
                mailboxes,
                m_job.Statistics.Condition.Status == MigrationStatus.Running,
                m_serviceExchange,
                m_serviceConnections,
                m_serviceMigrationJobs,
                DialogService,
                DialogService.MessageBoxService,
                m_certificateStore);

            if (jobExchange.MigrateFromCsv)
            {
                // FindIndex selects the first page of the given type as the page the wizard starts
                // on.
                dialog.SelectedPageIndex = dialog.Pages.FindIndex(x => x is PageMailboxesCsvViewModel);

                if (true != DialogService.ShowDialog(dialog))
                    return null;

                // Example: a count of 1 uses the singular resource, 0 or 3 use the plural one, and
                // a period is appended to the formatted text.
                int cnt = mailboxes.Count;
                ConditionExceptionSummary = String.Format(
                    cnt == 1
                        ? Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_SINGLE
                        : Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL,
                    cnt) + ".";
            }
            else
            {
                dialog.SelectedPageIndex = dialog.Pages.FindIndex(x => x is PageSourceMailboxesViewModel);

                if (true != DialogService.ShowDialog(dialog))
                    return null;

                var formatter = new MailboxesSearchSettingsFormatter();

                ConditionExceptionSummary = formatter.Format(jobExchange.MailboxesSearchSettings);
            }

            return dialog;
        }

        /// <summary>
        /// IMAP variant: opens on the IMAP source mailboxes page and, when accepted, counts the
        /// wizard's own MigrationAssignments rather than the list downloaded before it opened.
        /// </summary>
        private DlgWizardMigrationJobBaseViewModel EditConditionException(MigrationJobImap jobImap)
        {
            var dialog = new DlgWizardMigrationJobImapViewModel(
                jobImap,
                m_serviceMigrationJobs.DownloadMigrationAssignments(m_job.ID),
                m_job.Statistics.Condition.Status == MigrationStatus.Running,
                m_serviceExchange,
                m_serviceConnections,
                m_serviceMigrationJobs,
                DialogService,
                DialogService.MessageBoxService,
                m_certificateStore);

            dialog.SelectedPageIndex = dialog.Pages.FindIndex(x => x is PageImapSourceMailboxesViewModel);

            if (true != DialogService.ShowDialog(dialog))
                return null;

            int cnt = dialog.MigrationAssignments.Count;
            ConditionExceptionSummary = String.Format(
                cnt == 1
                    ? Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_SINGLE
                    : Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL,
                cnt) + ".";

            return dialog;
        }

        /// <summary>
        /// Switches the grid to the job in the message. For a previous job it first detaches and
        /// closes that job's provider, shows the loading indicator and clears rows and selection;
        /// clearing SelectedItems also recomputes menu texts and enablement. A message without a
        /// job leaves the grid empty and m_job null.
        /// </summary>
        private void OnMessageJobSelected(MessageJobSelected message)
        {
            try
            {
                if (null != m_job)
                {
                    // Detaching before closing keeps events from the old provider away from
                    // OnProviderEnumeratingStatusChanged.
                    m_providerMailboxMigrations.EnumeratingStatusChanged -= OnProviderEnumeratingStatusChanged;
                    m_serviceMailboxMigrations.CloseMailboxMigrationsProvider(m_job.ID);

                    LoadingInfoVisibility = Visibility.Visible;
                    MailboxesMigrations = new ObservableCollection<MigrationAssignmentListItem>();
                    SelectedItems = new List<MigrationAssignmentListItem>();
                }

                m_job = message.MigrationJob;
                if (null == m_job)
                    return;

                // The new provider's MailboxMigrationsItems collection becomes the grid source;
                // its EnumeratingStatusChanged event later hides the loading indicator.
                m_providerMailboxMigrations = m_serviceMailboxMigrations.OpenMailboxMigrationsProvider(m_job.ID);
                m_providerMailboxMigrations.EnumeratingStatusChanged += OnProviderEnumeratingStatusChanged;
                MailboxesMigrations = m_providerMailboxMigrations.MailboxMigrationsItems;

                // The summary is a mailbox count for CSV Exchange jobs and IMAP jobs and the
                // formatted search settings for other Exchange jobs; any other job type keeps the
                // previous summary text.
                if (m_job.GetMigrationJob() is MigrationJobExchange exchangeJob)
                {
                    if (exchangeJob.MigrateFromCsv)
                    {
                        var cnt = m_serviceMigrationJobs.DownloadMigrationAssignments(m_job.ID).Count;

                        ConditionExceptionSummary = String.Format(
                                cnt == 1
                                    ? Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_SINGLE
                                    : Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL,
                                cnt) + ".";
                    }
                    else
                    {
                        MailboxesSearchSettingsFormatter formatter = new MailboxesSearchSettingsFormatter();
                        ConditionExceptionSummary = formatter.Format(exchangeJob.MailboxesSearchSettings);
                    }
                }
                else if (m_job.GetMigrationJob() is MigrationJobImap)
                {
                    var cnt = m_serviceMigrationJobs.DownloadMigrationAssignments(m_job.ID).Count;

                    ConditionExceptionSummary = String.Format(
                                cnt == 1
                                    ? Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_SINGLE
                                    : Properties.Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL,
                                cnt) + ".";
                }

                // Both visibilities are computed from m_job, so their change has to be raised
                // explicitly after it is replaced.
                OnPropertyChanged(nameof(ConditionExceptionVisibility));

                OnPropertyChanged(nameof(ImapContextMenuVisibility));
            }
            catch (Exception e)
            {
                // Failures during selection are written to the log only; no message box is shown.
                CSingletonT<CLogFile>.Instance.LogException(e, "Migration job selection failed");
            }
        }

        /// <summary>
        /// Ignores events whose job ID differs from the current provider's. Any status change for
        /// the current job hides the loading indicator, and when enumeration is complete with no
        /// row selected, the first row is selected.
        /// </summary>
        private void OnProviderEnumeratingStatusChanged(Guid jobID, bool isComplete)
        {
            try
            {
                if (jobID != m_providerMailboxMigrations.JobID)
                    return;

                if (isComplete && SelectedIndex == -1)
                    SelectedIndex = 0;

                LoadingInfoVisibility = Visibility.Collapsed;
            }
            catch (Exception e)
            {
                CSingletonT<CLogFile>.Instance.LogException(e, "Provider enumerating status change failed in MigrationAssignmentsListViewModel");
            }
        }

        /// <summary>
        /// Context-menu entry point: matches only the selected rows, with no selection prompt.
        /// </summary>
        private void OnCommandMatchTargetMailbox()
        {
            OnCommandMatchTargetMailbox(false);
        }

        /// <summary>
        /// Opens the mailbox matching editor for the selected rows or, with bAllMailboxes, for
        /// every row. While the job is Enumerating or Initializing, or when there are no target
        /// connections, it only refreshes the menu enablement and returns.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Do refactoryzacji jak ktoś sie podejmie")]
        private void OnCommandMatchTargetMailbox(bool bAllMailboxes)
        {
            try
            {
                if (m_job.Statistics.Condition.Status == MigrationStatus.Enumerating || m_job.Statistics.Condition.Status == MigrationStatus.Initializing)
                {
                    SetUnmatchAndResetOptionEnabledState();

                    return;
                }

                var ewsConnections = m_serviceConnections.TargetConnections;
                if (!ewsConnections.Any())
                {
                    SetUnmatchAndResetOptionEnabledState();

                    return;
                }

                // Either connection is null when its ID is not found in the configured
                // connections; both are passed on as found.
                var targetConnection = ewsConnections.FirstOrDefault(c => c.ID == m_job.TargetConnectionID);
                var sourceConnection = m_serviceConnections.SourceConnections.FirstOrDefault(x => x.ID == m_job.SourceConnectionID);

                List<MigrationAssignment> mailboxes;
                if (bAllMailboxes)
                {
                    mailboxes = m_mailboxes.Select(selectedItem => selectedItem.Assignment.Data).ToList();
                }
                else
                {
                    mailboxes = m_selection.Select(selectedItem => selectedItem.Assignment.Data).ToList();
                }

                // Outside Office 365 an empty licensing model is passed; inside, a null result
                // from the download means the progress dialog ended without a model, and matching
                // is abandoned.
                var tenantLicensing = new TenantLicensingModel();
                if (ApplicationInfo.IsOffice365)
                {
                    using (new WaitCursor())
                    {
                        tenantLicensing = DownloadTenantLicensingInfo(targetConnection as Office365Connection);

                        if (tenantLicensing == null)
                            return;
                    }
                }

                // The migration type combines flags: a job migrating primary and archive mailboxes
                // passes PrimaryMailboxes | ArchiveMailboxes, one migrating neither passes None.
                // The editor receives the chosen rows as selection plus the assignment data of
                // every row.
                DlgMailboxMatchingEditorViewModel dialog = new DlgMailboxMatchingEditorViewModel(
                    (m_job.MigratePrimaryMailboxes ? MigrationType.PrimaryMailboxes : MigrationType.None) | (m_job.MigrateArchiveMailboxes ? MigrationType.ArchiveMailboxes : MigrationType.None),
                    m_job.MailboxCreationSettings,
                    m_job.AutomatchSettings,
                    selection: mailboxes,
                    targetConnection,
                    sourceConnection,
                    serviceMigrationJobs: m_serviceMigrationJobs,
                    m_serviceExchange,
                    DialogService,
                    m_job.ID,
                    tenantLicensing,
                    m_mailboxes.Select(x => x.Assignment.Data),
                    serviceConsoleSettings: m_serviceConsoleSettings,
                    m_job.JobName,
                    m_job.MigrateFromCsv);

                // After an accepted edit the job is reselected locally to reload the grid; no
                // message is broadcast to other listeners.
                if (true != DialogService.ShowDialog(dialog))
                    return;

                OnMessageJobSelected(new MessageJobSelected(m_job));
            }
            catch (Exception e)
            {
                CSingletonT<CLogFile>.Instance.LogException(e);

                DialogService.MessageBoxService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Ribbon entry point: checks that there is something to match and, when fewer than all
        /// rows are chosen, warns that only part of the list is affected before calling the
        /// matching method.
        /// </summary>
        private void OnCommandMatchTargetMailboxFromRibbon(bool bAllMailboxes)
        {
            try
            {
                List<MigrationAssignment> mailboxes;
                if (bAllMailboxes)
                    mailboxes = m_mailboxes.Select(selectedItem => selectedItem.Assignment.Data).ToList();
                else
                    mailboxes = m_selection.Select(selectedItem => selectedItem.Assignment.Data).ToList();

                if (!mailboxes.Any())
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_INFO_MATCH_SELECTED_SELECT_MAILBOXES);

                    return;
                }

                // The prompt is skipped when it has been suppressed or when the chosen rows are
                // the whole list. Example: 3 of 10 rows chosen gives the plural warning with 3,
                // and 1 of 10 gives the singular one.
                var mailboxesCount = mailboxes.Count;

                // if not all mailboxes are selected 
                if (!Properties.Settings.Default.SuppressPromptMailboxesMatchingSelection
                    && mailboxesCount != m_mailboxes.Count)
                {
                    //show prompt notification
                    var strSelectionWarning = Properties.Resources.IDS_WARNING_FEATURE_FOR_SELECTED_ONE_MAILBOX_CTRL_A;
                    if (mailboxesCount > 1)
                    {
                        strSelectionWarning = string.Format(
                            Properties.Resources.IDS_WARNING_FEATURE_FOR_SELECTED_MANY_MAILBOXES_CTRL_A,
                            mailboxesCount);
                    }

                    var dlg = new DlgPromptWindowViewModel(
                        strSelectionWarning,
                        true,
                        buttons: MessageBoxButton.YesNoCancel);

                    var dialogResult = DialogService.ShowDialog(dlg);
                    // The suppression choice is saved even when the prompt is cancelled; only an
                    // explicit false result stops matching.
                    Properties.Settings.Default.SuppressPromptMailboxesMatchingSelection = dlg.DontShowQuestion;
                    Properties.Settings.Default.Save();

                    if (false == dialogResult)
                        return;
                }
            }
            catch (Exception e)
            {
                // After a caught exception is logged and shown, control falls through to the
                // matching call after the try; the returns inside the try skip that call.
                CSingletonT<CLogFile>.Instance.LogException(e);
                DialogService.MessageBoxService.ShowError(e.Message);
            }

            // matching itself
            OnCommandMatchTargetMailbox(bAllMailboxes);
        }

        /// <summary>
        /// The messenger handlers below forward to the same command methods the context menu uses,
        /// so both paths share the same selection checks.
        /// </summary>
        private void OnMessageReportForMigrationAssignmentSelected()
        {
            OnCommandViewMailboxReport();
        }

        private void OnMessageSetPriorityForMailboxesSelected()
        {
            OnCommandSetPriority();
        }

        private void OnMessageResetMailboxMigrationState()
        {
            OnCommandResetMigrationAssignmentState();
        }

        private void OnMessageEditSourceMailboxPassword()
        {
            OnCommandChangePassowrd();
        }

        /// <summary>
        /// Job start disables both menu options outright, without looking at the selection.
        /// </summary>
        private void OnMessageMigrationJobStart()
        {
            IsMatchMailboxContextEnabled = false;
            IsResetMailboxStateContextEnabled = false;
        }

        /// <summary>
        /// Job stop enables both options, reset included even when no selected row is matched; the
        /// next selection change recomputes them.
        /// </summary>
        private void OnMessageMigrationJobStop()
        {
            IsMatchMailboxContextEnabled = true;
            IsResetMailboxStateContextEnabled = true;
        }

        /// <summary>
        /// Matching follows the editable flag. Reset is enabled only when the job is editable and
        /// at least one selected row has a matching mode other than NotSpecified; with an empty
        /// selection it stays disabled.
        /// </summary>
        private void OnMessageMigrationJobEditable(MessageMigrationJobEditable message)
        {
            IsMatchMailboxContextEnabled = message.IsEditable;

            if (message.IsEditable)
            {
                bool hasMatchedMailboxes = m_selection.Any(x => x.Assignment.Data.MatchingDescription.Mode != MatchingMode.NotSpecified);

                IsResetMailboxStateContextEnabled = hasMatchedMailboxes;
            }
            else
            {
                IsResetMailboxStateContextEnabled = message.IsEditable;
            }
        }

        /// <summary>
        /// Applies a non-zero priority to every selected row in memory, writes them in one update
        /// and reloads the grid by reselecting the job; a priority of 0 changes nothing.
        /// </summary>
        private void SetPrioritiesForSelectedRows(int nPriority)
        {
            if (nPriority == 0)
                return;

            MigrationAssignments migrationAssignments = new MigrationAssignments();
            foreach (MigrationAssignmentListItem selectedItem in m_selection)
            {
                selectedItem.Assignment.Priority = nPriority;
                migrationAssignments.Add(selectedItem.Assignment.Data);
            }

            m_serviceMigrationJobs.UpdateMigrationAssignments(m_job.ID, migrationAssignments);

            OnMessageJobSelected(new MessageJobSelected(m_job));
        }

        /// <summary>
        /// Returns licensing data for matching: an empty model for on-premises connections,
        /// otherwise plans from the per-connection cache or, on a cache miss, downloaded and
        /// written to the cache. Mailbox creations are then discovered in the same operation in
        /// both cases.
        /// </summary>
        private TenantLicensingModel DownloadTenantLicensingInfo(Office365Connection connection)
        {
            if (connection.Cloud == CloudType.OnPremises)
                return new TenantLicensingModel();

            var tenantLicensingUpdater = new TenantLicensingUpdater(m_serviceExchange);
            var tenantLicensingModel = new TenantLicensingModel();

            using (var dlgProgress = new DlgOperationProgressSimpleViewModel(
                    ApplicationInfo.Name,
                    Properties.Resources.IDS_OPERATION_NAME_DOWNLOADING_TENANT_LICENSES))
            {
                dlgProgress.Operation = (progress, cancellation) =>
                {
                    var tenantLicensingCacheManager = new TenantsLicensingCacheManager();
                    // A cache hit copies each cached plan into a new LicensingPlanModel; a miss
                    // replaces the model with the downloaded one and caches its plans.
                    if (tenantLicensingCacheManager.Find(connection.ID, out var item))
                    {
                        tenantLicensingModel.Plans.AddRange(item.Plans.Select(p => new LicensingPlanModel(p.PlanID, p.PlanName, p.TotalLicensesCount, p.AvailableLicensesCount)));
                    }
                    else
                    {
                        tenantLicensingModel =
                            tenantLicensingUpdater.DownloadTenantLicenseInfoAsync(connection, cancellation).GetAwaiter().GetResult();
                        tenantLicensingCacheManager.Update(new TenantsLicensingCacheItem(connection.ID, tenantLicensingModel.Plans.Select(p => new LicensingPlanDescription(p.PlanID, p.PlanName, p.TotalLicensesCount, p.AvailableLicensesCount))));
                    }

                    tenantLicensingUpdater.DiscoverMailboxCreations(tenantLicensingModel, m_serviceMigrationJobs, cancellation);
                };

                // On a false result ThrowOnError is called; if it returns, null tells
                // OnCommandMatchTargetMailbox to stop.
                if (false == DialogService.ShowDialog(dlgProgress))
                {
                    dlgProgress.ThrowOnError();

                    return null;
                }
            }

            return tenantLicensingModel;
        }

        /// <summary>
        /// Shows the newest alert for the single selected row whose type matches that row's status:
        /// Completed gives MailboxCompleted, CompletedWithErrors gives MailboxCompletedWithErrors,
        /// any other status MailboxFailed. With no such alert, or with zero or several rows
        /// selected, nothing is shown.
        /// </summary>
        private void OnCommandShowMailboxAlertDetails()
        {
            try
            {
                if (m_selection.Count() != 1)
                    return;

                var mailbox = m_selection.FirstOrDefault();

                AlertType alertType = AlertType.MailboxFailed;

                if (mailbox.Statistics.Condition.Status == MigrationStatus.Completed)
                {
                    alertType = AlertType.MailboxCompleted;
                }
                if (mailbox.Statistics.Condition.Status == MigrationStatus.CompletedWithErrors)
                {
                    alertType = AlertType.MailboxCompletedWithErrors;
                }

                // Sorting by OccurrenceTime descending before filtering makes FirstOrDefault
                // return the most recent matching alert.
                AlertFacadeAbstract alert = m_serviceAlerts.Alerts
                    .OrderByDescending(a => a.OccurrenceTime)
                    .Where(a => (a.AssignmentID == mailbox.Assignment.Data.AssignmentID) && (a.AlertType == alertType))
                    .FirstOrDefault();

                if (alert != null)
                {
                    DlgAlertDetailsViewModel alertDetailsViewModel = CreateAlertDetailsViewModel(alert);
                    
                    DialogService.ShowDialog(alertDetailsViewModel);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Failed-mailbox alerts are wrapped in a cumulative facade holding just this one alert,
        /// with the failed-mailbox title and singular details text; other alert types are shown as
        /// they are.
        /// </summary>
        private DlgAlertDetailsViewModel CreateAlertDetailsViewModel(AlertFacadeAbstract alert)
        {
            if (alert.AlertType == AlertType.MailboxFailed)
            {
                return new DlgAlertDetailsViewModel(
                    new AlertCumulativeFacade(
                        AlertType.MailboxFailed,
                        new List<AlertFacadeAbstract>() { alert },
                        Properties.Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE,
                        Properties.Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE_DETAILS_SING,
                        String.Empty));
            }

            return new DlgAlertDetailsViewModel(alert);
        }

        /// <summary>
        /// Opens the log folder of the first selected row, built as Logs, Jobs, the job ID and the
        /// source name; when that folder does not exist an information message is shown instead.
        /// </summary>
        private void OnCommandShowLogFiles()
        {
            try
            {
                ExchangeMigration.Console.Data.MigrationAssignmentListItem mailbox = m_selection.FirstOrDefault();

                if (mailbox == null)
                    return;

                string assignmentLogFolder = Path.Combine(
                    C2ExchangeMigration.Common.Directories.Logs,
                    "Jobs",
                    m_job.ID.ToString(),
                    mailbox.Assignment.Data.MigrationSource.SourceName);

                if (!Directory.Exists(assignmentLogFolder))
                {
                    DialogService.MessageBoxService.ShowInfo(
                            Properties.Resources.IDS_MSG_INFORMATION_NO_LOGS_FOUND);

                    return;
                }

                System.Diagnostics.Process.Start(assignmentLogFolder);
            }
            catch (Exception ex)
            {
                DialogService.MessageBoxService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Refreshes email addresses for the selected rows or for all rows. Jobs with UseNoDomain
        /// are refused with a help message, and an empty choice shows an information message; a
        /// missing source or target connection ends the method without a message.
        /// </summary>
        private void OnMessageRefreshEmailAddresses(bool bAllMailboxes)
        {
            try
            {
                IEnumerable<MigrationAssignmentListItem> mailboxItems;

                if (m_job.UseNoDomain)
                {
                    var dlgMsg = new DlgTemplateMessageBoxViewModel(
                        Properties.Resources.IDS_MSG_CANNOT_REFRESH_EMAIL_OUTSIDE_DOMAIN,
                        Urls.HelpRefreshEmailAddressesOutsideSourceExchangeDomain,
                        MessageBoxImage.Information
                    );

                    DialogService.ShowDialog(dlgMsg);

                    return;
                }

                if (bAllMailboxes)
                    mailboxItems = m_mailboxes;
                else
                    mailboxItems = m_selection;

                if (!mailboxItems.Any())
                {
                    DialogService.MessageBoxService.ShowInfo(
                        Properties.Resources.IDS_INFO_REFRESH_EMAIL_ADDRESSES_FOR_SELECTED_SELECT_MAILBOXES);

                    return;
                }

                // Unlike the matching prompt's setting, this one stores whether to show the
                // prompt, so it is saved as the negation of DontShowQuestion.
                bool showConfirmationPrompt = Properties.Settings.Default.ShowRefreshAddressesPrompt;
                
                // Prompts only when a strict subset of rows is chosen and prompting is on.
                // Example: 1 of 10 rows gives the singular warning, 4 of 10 the plural one with 4.
                if (!(mailboxItems.Count() == m_mailboxes.Count) && showConfirmationPrompt)
                {
                    string msgTextRefreshBehaviour = mailboxItems.Count() == 1
                        ? Properties.Resources.IDS_WARNING_FEATURE_FOR_SELECTED_ONE_MAILBOX_CTRL_A
                        : string.Format(Properties.Resources.IDS_WARNING_FEATURE_FOR_SELECTED_MANY_MAILBOXES_CTRL_A, mailboxItems.Count());

                    var dlg = new DlgPromptWindowViewModel(
                        msgTextRefreshBehaviour,
                        true,
                        MessageBoxButton.YesNoCancel);

                    var refreshBehaviourBoxStatus = DialogService.ShowDialog(dlg);

                    Properties.Settings.Default.ShowRefreshAddressesPrompt = !dlg.DontShowQuestion;
                    Properties.Settings.Default.Save();

                    if (false == refreshBehaviourBoxStatus)
                        return;
                }

                // Assignment data is downloaded again by AssignmentID instead of being taken from
                // the grid rows.
                var assignments = m_serviceMigrationJobs.DownloadMigrationAssignments(m_job.ID, mailboxItems.Select(element => element.AssignmentID));
                if (!assignments.Any())
                    return;

                var sourceConnection = m_serviceConnections.SourceConnections.FirstOrDefault(element => element.ID == m_job.SourceConnectionID);
                if (sourceConnection == null)
                    return;

                var targetConnection = m_serviceConnections.TargetConnections.FirstOrDefault(element => element.ID == m_job.TargetConnectionID);
                if (targetConnection == null)
                    return;

                var dlgProgress = new DlgOperationRefreshEmailAddressesViewModel(
                    m_job,
                    assignments,
                    sourceConnection,
                    targetConnection,
                    m_serviceExchange,
                    new ServiceEmailAddressResolver(m_serviceExchange),
                    m_serviceMigrationJobs,
                    m_serviceAlerts,
                    DialogService);

                if (false == DialogService.ShowDialog(dlgProgress))
                    return;

                // After a completed refresh, the job is reselected to reload the grid, and the report is
                // written to the Reports folder and opened, as the automatch report is.
                OnMessageJobSelected(new MessageJobSelected(m_job));
                System.Diagnostics.Process.Start(dlgProgress.Report.CreateHtmlReport());
            }
            catch (Exception ex)
            {
                DialogService.MessageBoxService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The one rule for menu enablement: both options are off without a job or while it is
        /// Enumerating or Initializing; otherwise matching is on and reset is on only if some
        /// selected row has a matching mode other than NotSpecified, so an empty selection disables
        /// reset.
        /// </summary>
        private void SetUnmatchAndResetOptionEnabledState()
        {
            if (m_job == null 
                || m_job.Statistics.Condition.Status == MigrationStatus.Enumerating 
                || m_job.Statistics.Condition.Status == MigrationStatus.Initializing)
            {
                IsMatchMailboxContextEnabled = false;
                IsResetMailboxStateContextEnabled = false;

                return;
            }

            IsMatchMailboxContextEnabled = true;

            bool hasMatchedMailboxes = m_selection.Any(x => x.Assignment.Data.MatchingDescription.Mode != MatchingMode.NotSpecified);
            IsResetMailboxStateContextEnabled = hasMatchedMailboxes;
        }
    }
}
