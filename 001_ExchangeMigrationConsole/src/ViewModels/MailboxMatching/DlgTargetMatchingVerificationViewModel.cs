/*
 * Runs a background check of a chosen target matching against the target Exchange server and shows
 * the result as a description plus a state. The worker step chooses a path by matching type.
 * Mailbox and archive matchings are probed on the target. Any other matching first has its email
 * address checked for prior use, and only then does the derived class run its own steps. Updates
 * travel as Action closures built by ReportProgress and are executed in OnWorkerOperationProgress.
 * On completion, a failed run closes the dialog, and a run with no warning gets a type-specific
 * success message and the Finished state.
 */
using C2Common;
using C2Common.LogFile;
using C2ExchangeMigration.Common;
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Ews.Client.Abstractions.Services.Mailboxes;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    /// <summary>
    /// Derived classes supply OnWorkerOperationExecuteAdditionalSteps, which runs only for
    /// matchings that are neither mailbox nor archive models and whose address the target does not
    /// already confirm.
    /// </summary>
    internal abstract class DlgTargetMatchingVerificationViewModel : DlgOperationProgressViewModel
    {
        /// <summary>
        /// Target server client; the constructor requires it to be non-null, and it serves both the
        /// address lookups and the archive folder probe.
        /// </summary>
        protected readonly IEwsClient m_ewsClientTarget;

        // Used to pass the matching entity to the thread
        private TargetMatchingModel m_matching;

        private string m_strOperationDescription = string.Empty;

        private CheckActionState m_operationState;

        protected abstract void OnWorkerOperationExecuteAdditionalSteps(TargetMatchingModel matching, CancellationToken cancellation);

        private bool m_bUseCache;
        #region Properties

        public string OperationDescription
        {
            get { return m_strOperationDescription; }
            set { SetProperty(ref m_strOperationDescription, value); }
        }

        public CheckActionState OperationState
        {
            get { return m_operationState; }
            set { SetProperty(ref m_operationState, value); }
        }

        #endregion

        #region Constructor

        protected DlgTargetMatchingVerificationViewModel(IDialogServiceEx serviceDialogs,  TargetMatchingModel matching, IEwsClient ewsClientTarget) : base(serviceDialogs)
        {
            // matching is required
            Ensure.ParamNotNull(matching, nameof(matching));
            Ensure.ParamNotNull(ewsClientTarget, nameof(ewsClientTarget));

            m_matching = matching;
            m_ewsClientTarget = ewsClientTarget;
        }

        #endregion

        #region TaskDialogViewmodel overrides

        /// <summary>
        /// Blocks on the async lookups with GetAwaiter().GetResult(), so their exceptions propagate
        /// out of this method unwrapped rather than as AggregateException.
        /// </summary>
        protected override void OnWorkerOperationExecute(CancellationToken cancellation)
        {
            ReportProgress("Verifying data on the target server...", CheckActionState.InProgress);

            // Enabling a mailbox or archive
            if (m_matching is TargetMatchingMailboxModel || m_matching is TargetMatchingArchiveMailboxModel)
            {
                OnProcessMailboxMatching(m_matching, cancellation).GetAwaiter().GetResult();
            }
            // Creating a mailbox
            else if (m_ewsClientTarget.MailboxService.ConfirmMailboxesAsync(new [] { m_matching.EmailAddress }, cancellation).GetAwaiter().GetResult().Any())
            {
                ReportProgress(string.Format("Address '{0}' is already used by another user on the target server. Provide a different email address.", m_matching.EmailAddress), CheckActionState.Warning);
            }
            else
            {
                // Action to derived view model
                OnWorkerOperationExecuteAdditionalSteps(m_matching, cancellation);
            }
        }

        protected override void OnWorkerOperationProgress(object progress)
        {
            // Only Action payloads, as built by ReportProgress, are handled; any other progress
            // object is ignored.
            if (!(progress is Action progressAction))
            {
                return;
            }

            progressAction.Invoke();
        }

        protected override void OnWorkerOperationCompleted(bool bIsSuccessfull)
        {
            // Forward result test
            if (!bIsSuccessfull)
            {
                // A failed operation closes the dialog with a false result and sets no success
                // text.
                PostViewModelClose(false);
                return;
            }

            // A Warning reported during the run keeps its message; the success text and the
            // Finished state are applied only when no warning occurred.
            if (OperationState != CheckActionState.Warning)
            {
                if (m_matching is TargetMatchingNewMailboxModel)
                {
                    OperationDescription = "Verification successful. You can create a new user using the data you have provided.";
                }
                else if(m_matching is TargetMatchingArchiveMailboxModel)
                {
                    OperationDescription = string.Format(Properties.Resources.IDS_TARGET_MATCHING_VERIFICATION_SUCCESSFUL_MAILBOX, Properties.Resources.IDS_ARCHIVE_MAILBOX_CAPITALIZED, m_matching.EmailAddress);
                }
                else if (m_matching is TargetMatchingMailboxModel)
                {
                    OperationDescription = string.Format(Properties.Resources.IDS_TARGET_MATCHING_VERIFICATION_SUCCESSFUL_MAILBOX, Properties.Resources.IDS_PRIMARY_MAILBOX_IMPLICITE_CAPITALIZED, m_matching.EmailAddress);
                }
                else
                {
                    OperationDescription = "Verification successful. You can enable this mailbox using the data you have provided.";
                }

                OperationState = CheckActionState.Finished;
            }
        }

        /// <summary>
        /// Always allows the dialog to close, whatever the base implementation returns.
        /// </summary>
        public override bool OnClosing(bool? bDialogResult)
        {
            base.OnClosing(bDialogResult);

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wraps both property updates in one Action, so description and state change together when
        /// OnWorkerOperationProgress runs it.
        /// </summary>
        protected void ReportProgress(string strOperationDescription, CheckActionState state)
        {
            Action Progress = () =>
            {
                OperationDescription = strOperationDescription;
                OperationState = state;
            };

            ReportProgress(Progress);
        }
        #endregion

        /// <summary>
        /// Shared verification logic e.g. mailbox and archive verification are shared between
        /// proxy-guid implicit matchings and PowerShell matchings, so they exist in the base
        /// view model.
        /// </summary>
        private async Task OnProcessMailboxMatching(TargetMatchingModel matching, CancellationToken cancellationToken)
        {
            Ensure.ParamNotNull(matching, nameof(matching));

            // Stays false unless the archive folder lookup completes without throwing.
            bool matchedMailbox = false;
            if (m_matching is TargetMatchingArchiveMailboxModel)
            {
                try
                {
                    // The folder GUID isn't needed for mailbox matching logic. However, try
                    // to get it anyway so we have a perfect chance to verify.
                    _ = await m_ewsClientTarget.GetDataServiceArchiveMailbox(matching.EmailAddress).GetMainFolderIdAsync(cancellationToken); ;

                    // Reached only if the folder id call did not throw; the returned id itself is
                    // discarded.
                    matchedMailbox = true;
                }
                catch (Exception ex)
                {
                    // Lookup errors are logged with the exception message and turned into a
                    // warning below, instead of failing the whole operation.
                    C2LogFileManaged.Instance.LogErrorMessage("Cannot find target archive mailbox " + matching.EmailAddress + ". " + ex.Message);
                }

                if (matchedMailbox)
                {
                    return;
                }


                ReportProgress(String.Format(Properties.Resources.IDS_TARGET_MATCHING_VERIFICATION_WARNING, Properties.Resources.IDS_ARCHIVE_MAILBOX_CAPITALIZED, matching.EmailAddress), CheckActionState.Warning);
                return;
            }

            // Check if we are using implicit mailbox matching. Implicit mailbox matching can find missing email address
            // on the target without the use of properties -ProxyGuid or -PrimarySmtpAddress
            bool bFound = (await m_ewsClientTarget.MailboxService.ConfirmMailboxesAsync(new [] { matching.EmailAddress }, cancellationToken).ConfigureAwait(false)).Any();


            // Success reports nothing, so OperationState stays InProgress until
            // OnWorkerOperationCompleted sets Finished.
            if (bFound)
            {
                // everything is fine
                return;
            }

            // A missing primary mailbox becomes a Warning, which also stops
            // OnWorkerOperationCompleted from replacing this message with success text.
            ReportProgress(string.Format(Properties.Resources.IDS_TARGET_MATCHING_VERIFICATION_WARNING, Properties.Resources.IDS_PRIMARY_MAILBOX_IMPLICITE_CAPITALIZED, matching.EmailAddress), CheckActionState.Warning);
        }
    }
}
