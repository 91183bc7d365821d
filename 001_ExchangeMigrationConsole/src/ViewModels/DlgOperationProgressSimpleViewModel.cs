/*
 * Runs a caller-supplied operation in the progress dialog. The operation gets a callback for its
 * status text and a cancellation token. Each text it reports becomes OperationDescription. When
 * the worker ends, the OK command runs on success and the Cancel command otherwise.
 */
using System;
using System.Threading;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents a simple dialog operation progress view model class.
    /// </summary>
    internal class DlgOperationProgressSimpleViewModel : DlgOperationProgressViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DlgOperationProgressSimpleViewModel(String strCaption, String strOperationDescription)
        {
            m_strOperationDescription = strOperationDescription;
            DialogCaption = strCaption;
        }

        #region Public Properties

        /// <summary>
        /// Receives a text-reporting callback and the cancellation token; it runs on the background
        /// worker thread, not the UI thread.
        /// </summary>
        public Action<Action<String>, CancellationToken> Operation { get; set; }

        public String DialogCaption { get; private set; }

        public String OperationDescription
        {
            get
            {
                return m_strOperationDescription;
            }

            set
            {
                SetProperty(ref m_strOperationDescription, value);
            }
        }

        /// <summary>
        /// Starts true; once cancellation is requested it is set to false so the cancel action
        /// cannot be repeated.
        /// </summary>
        public Boolean IsCancellable
        {
            get
            {
                return m_bIsCancellable;
            }

            set
            {
                SetProperty(ref m_bIsCancellable, value);
            }
        }

        #endregion

        #region DlgOperationProgressViewModel Related

        /// <inheritdoc />
        protected override void OnWorkerOperationExecute(CancellationToken cancellation)
        {
            // With no operation the worker does nothing. It finishes without an exception, and
            // unless cancelled the dialog ends through the OK command.
            if (Operation == null)
            {
                return;
            }

            // Wraps ReportProgress so the operation never touches the dialog model directly. Each
            // reported string goes through the worker's progress event and arrives in
            // OnWorkerOperationProgress.
            Action<String> report = (strDescription) =>
            {
                ReportProgress(strDescription);
            };

            Operation(report, cancellation);
        }

        /// <inheritdoc />
        protected override void OnWorkerOperationProgress(Object progress)
        {
            // A null or non-string progress object clears the description instead of showing stale
            // text.
            var strProgress = progress as String;
            if (strProgress == null)
            {
                strProgress = String.Empty;
            }
            OperationDescription = strProgress;
        }

        /// <inheritdoc />
        protected override void OnWorkerOperationCompleted(Boolean bIsSuccessfull)
        {
            // The flag is true only when the user did not cancel and no exception was caught in
            // the worker or progress handlers.
            if (bIsSuccessfull)
            {
                CommandOk.Execute(null);
            }
            else
            {
                CommandCancel.Execute(null);
            }
        }

        /// <inheritdoc />
        protected override void OnRequestOperationCancellation()
        {
            // Called after the token and worker have already been told to cancel; this only
            // updates the view state.
            OperationDescription = "Canceling the operation...";
            IsCancellable = false;

            base.OnRequestOperationCancellation();
        }

        #endregion

        #region Private Members

        private String m_strOperationDescription = String.Empty;

        private Boolean m_bIsCancellable = true;

        #endregion
    }
}
