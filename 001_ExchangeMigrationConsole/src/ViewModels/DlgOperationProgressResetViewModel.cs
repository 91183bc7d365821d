/*
 * Runs a caller-supplied reset operation in the base progress dialog's worker and shows its latest
 * progress model. Operation receives a reporting callback and the cancellation token. Each report
 * passes through ReportProgress to OnWorkerOperationProgress, which updates InProgress and Model.
 * Completion closes the dialog through OK on success and through Cancel otherwise. A cancellation
 * request first turns IsCancellable off.
 */
using System;
using System.Threading;
using ExchangeMigration.Console.Models;
using C2Wpf.Common;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Interaction logic for DlgOperationProgress.xaml
    /// </summary>
    internal class DlgOperationProgressResetViewModel : DlgOperationProgressViewModel
	{
        private bool m_bIsCancellable = true;
        private OperationProgressResetModel m_model;
        private bool m_bInProgress;

        public Action<Action<OperationProgressResetModel>, CancellationToken> Operation { get; set; }

        public OperationProgressResetModel Model
        {
            get
            {
                return m_model;
            }
            set
            {
                SetProperty(ref m_model, value);
            }
        }

        public bool IsCancellable
        {
            get { return m_bIsCancellable; }
            set { SetProperty(ref m_bIsCancellable, value); }
        }

        public bool InProgress
        {
            get
            {
                return m_bInProgress;
            }

            set
            {
                SetProperty(ref m_bInProgress, value);
            }
        }

        protected override void OnWorkerOperationExecute(CancellationToken cancellation)
        {
            // If Operation is null, nothing runs in the worker.
            Operation?.Invoke((assignment =>
            {
                ReportProgress(assignment);
            }), cancellation);
        }

        protected override void OnWorkerOperationProgress(object progress)
        {
            // Set on the first report, even one that is not a reset model, and never cleared here.
            InProgress = true;

            // Progress objects of any other type leave Model unchanged.
            if (progress is OperationProgressResetModel)
            {
                this.Model = (OperationProgressResetModel)progress;
            }
        }

        protected override void OnWorkerOperationCompleted(bool bIsSuccessfull)
        {
            if (bIsSuccessfull)
            {
                CommandOk.Execute(null);
            }
            else
            {
                CommandCancel.Execute(null);
            }
        }

        protected override void OnRequestOperationCancellation()
        {
            // IsCancellable goes false before the base cancellation logic runs, and nothing here
            // sets it back.
            IsCancellable = false;
            base.OnRequestOperationCancellation();
        }
    }
}
