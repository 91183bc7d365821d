using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The dialog and message box services as the mailbox grid's dialogs see them: records what is shown and answers
    /// every dialog with Answer.
    /// </summary>
    internal class GridDialogs : IDialogServiceEx, IMessageBoxService
    {
        public readonly List<ViewModelBase> Shown = new List<ViewModelBase>();
        public readonly List<string> Messages = new List<string>();
        public bool? Answer = true;
        /// <summary>
        /// When set, answers in place of Answer, e.g. by running the shown wizard.
        /// </summary>
        public Func<ViewModelBase, bool?> OnShow;
        public MessageBoxResult WarningAnswer = MessageBoxResult.OK;

        public bool? ShowDialog(ViewModelBase vm) { Shown.Add(vm); return OnShow != null ? OnShow(vm) : Answer; }
        public IMessageBoxService MessageBoxService => this;
        public IPickerService PickerService => null;
        public IReportDialogService ReportDialogService => null;
        public void Show(Exception exception, string strMessage = null) => Messages.Add(strMessage);
        public void ShowError(string strMessage) => Messages.Add(strMessage);
        public void ShowInfo(string strMessage) => Messages.Add(strMessage);
        public MessageBoxResult ShowWarning(string strMessage, MessageBoxButton buttons = MessageBoxButton.OK) { Messages.Add(strMessage); return WarningAnswer; }
        public MessageBoxResult ShowQuestion(string strMessage, MessageBoxButton buttons) { Messages.Add(strMessage); return MessageBoxResult.Yes; }

        /// <summary>
        /// Runs command and returns the result the dialog closed with; none if it stayed open.
        /// </summary>
        public static bool? Close(DialogViewModel dialog, Action command)
        {
            bool? result = null;
            dialog.OnViewModelClose += (s, e) => result = e.DialogResult;
            command();
            return result;
        }
    }

    /// <summary>
    /// Runs what a BackgroundWorker posts one at a time and in order, as the WPF dispatcher does; the thread pool,
    /// which a test has otherwise, may run a later progress report before an earlier one.
    /// </summary>
    internal sealed class OrderedSynchronizationContext : SynchronizationContext
    {
        private Task m_last = Task.FromResult(0);

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (this)
                m_last = m_last.ContinueWith(_ => callback(state), TaskScheduler.Default);
        }
    }
}
