using System;
using System.ComponentModel;
using System.Threading;
using ExchangeMigration.Console.Services;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents a dialog operation progress view model class.
    /// </summary>
    internal abstract class DlgOperationProgressViewModel : DialogViewModel, IDisposable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DlgOperationProgressViewModel(IDialogServiceEx serviceDialogs)
            : base(serviceDialogs, serviceDialogs?.MessageBoxService)
        {
            // Both flags must be set, or ReportProgress and CancelAsync on the worker would throw
            // InvalidOperationException.
            m_worker.WorkerReportsProgress = true;
            m_worker.WorkerSupportsCancellation = true;

            m_worker.DoWork += WorkerOperationExecute;
            m_worker.ProgressChanged += WorkerOperationProgress;
            m_worker.RunWorkerCompleted += WorkerOperationCompleted;
        }

        /// <summary>
        /// Without a dialog service, the base receives null for both services.
        /// </summary>
        public DlgOperationProgressViewModel() : this(null)
        {
        }

        #region Public Methods

        /// <summary>
        /// Executes an unit of work in a separate thread.
        /// Progress and exceptions are reported to the view model.
        /// </summary>
        public void ExecuteOperation()
        {
            // The hook runs before state is reset, so a subclass can still read the previous
            // Exception.
            OnRequestExecuteOperation();

            Exception = null;
            IsRunnning = true;

            // The worker is not reset, so calling this again while it is running makes
            // BackgroundWorker throw InvalidOperationException.
            m_worker.RunWorkerAsync(m_cts.Token);
        }

        /// <summary>
        /// Reports the progress of the operation.
        /// The parameter could be any instance to show in a dialog.
        /// For example, the string progress message.
        /// </summary>
        public void ReportProgress(Object progress)
        {
            // The percentage is always 0. Only the state object carries information.
            m_worker.ReportProgress(0, progress);
        }

        /// <summary>
        /// Requests a cancellation of any operations and close the dialog.
        /// </summary>
        public void RequestOperationCancellation()
        {
            // The backing field is set directly, so no change notification is raised for
            // IsCancelled.
            m_bIsCancelled = true;

            // cancel all async work in the background
            m_cts.Cancel();
            // Both are signalled because work may watch either the token or CancellationPending.
            // After Dispose, m_cts is null and this would throw NullReferenceException.
            m_worker.CancelAsync();

            OnRequestOperationCancellation();
        }

        /// <summary>
        /// Throws an exception occured in an operation thread.
        /// </summary>
        public void ThrowOnError()
        {
            if (Exception != null)
            {
                throw Exception;
            }
        }

        #endregion

        #region DialogViewModel Related

        /// <inheritdoc />
        protected override void OnCommandCancel()
        {
            try
            {
                RequestOperationCancellation();

                // Any exception during cancellation is swallowed, so the base cancel may be
                // skipped without notice.
                base.OnCommandCancel();
            }
            catch
            {
            }
        }

        /// <inheritdoc />
        public override bool OnClosing(bool? bDialogResult)
        {
            if (IsRunnning)
            {
                // Closing is refused while work runs. Completion later drives the close through
                // the subclass.
                RequestOperationCancellation();

                return false;
            }

            return base.OnClosing(bDialogResult);
        }

        #endregion

        /// <summary>
        /// Called when the user request a cancellation of operation in progress.
        /// </summary>
        protected virtual void OnRequestOperationCancellation()
        {
        }

        /// <summary>
        /// Called when the user has requested an operation execution.
        /// </summary>
        protected virtual void OnRequestExecuteOperation()
        {
        }

        /// <summary>
        /// Called to execute an unit of work in a separate thread.
        /// </summary>
        protected abstract void OnWorkerOperationExecute(CancellationToken cancellation);

        /// <summary>
        /// Called by framework to report operation progress.
        /// </summary>
        protected abstract void OnWorkerOperationProgress(Object progress);

        /// <summary>
        /// Called by BackgroundWorker when RunWorkerCompleted event is raised.
        /// </summary>
        /// <param name="bIsSuccessfull">Is true when the operation completed successfully.</param>
        protected abstract void OnWorkerOperationCompleted(Boolean bIsSuccessfull);

        #region Public Properties

        /// <summary>
        /// Gets an exception generated during an operation.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Is true when the operation is running.
        /// </summary>
        public Boolean IsRunnning
        {
            get
            {
                return m_bIsRunning;
            }

            set
            {
                SetProperty(ref m_bIsRunning, value);
            }
        }

        /// <summary>
        /// Is true when the operation has been cancelled by user.
        /// </summary>
        public Boolean IsCancelled
        {
            get
            {
                return m_bIsCancelled;
            }

            set
            {
                SetProperty(ref m_bIsCancelled, value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Dispose all unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            m_worker.DoWork -= WorkerOperationExecute;
            m_worker.ProgressChanged -= WorkerOperationProgress;
            m_worker.RunWorkerCompleted -= WorkerOperationCompleted;

            if (m_cts != null)
            {
                m_cts.Dispose();
                m_cts = null;
            }
        }

        private void WorkerOperationExecute(Object sender, DoWorkEventArgs e)
        {
            try
            {
                // Cancellation that surfaces as OperationCanceledException is not treated as an
                // error, so Exception stays null. Success is then decided by m_bIsCancelled.
                OnWorkerOperationExecute((CancellationToken)(e.Argument));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exc)
            {
                // The worker swallows the exception, so RunWorkerCompleted's Error stays null and
                // this property is the only place the failure is recorded.
                Exception = exc;
            }
        }

        private void WorkerOperationProgress(Object sender, ProgressChangedEventArgs e)
        {
            try
            {
                OnWorkerOperationProgress(e.UserState);
            }
            catch (Exception exc)
            {
                Exception = exc;
            }
        }

        private void WorkerOperationCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsRunnning = false;
                // A run counts as successful only if the user did not cancel and no step,
                // including progress handling, set Exception.
                var bSuccessfull = (!m_bIsCancelled && (Exception == null));

                OnWorkerOperationCompleted(bSuccessfull);
            }
            catch (Exception exc)
            {
                Exception = exc;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// One token source for the whole life of the object. Once cancelled, every later run
        /// starts already cancelled.
        /// </summary>
        private CancellationTokenSource m_cts = new CancellationTokenSource();

        private BackgroundWorker m_worker = new BackgroundWorker();

        private Boolean m_bIsRunning;

        private Boolean m_bIsCancelled;

        #endregion
    }
}
