// Stand-in for the maker's C2Wpf.Controls.ViewModels.DialogViewModel: base of the view models of modal dialogs.
// Holds the WPF-typed message box service only as a reference, so it runs without WPF.
using System;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace C2Wpf.Controls.ViewModels
{
    /// <summary>
    /// A dialog with OK and Cancel. Its view closes on OnViewModelClose with the result given there, and asks
    /// OnClosing before closing for any other reason (e.g. the window's close button).
    /// </summary>
    public abstract class DialogViewModel : ViewModelBase
    {
        /// <summary>
        /// A dialog that opens no further dialogs and shows no message boxes.
        /// </summary>
        protected DialogViewModel() : this(null, null)
        {
        }

        protected DialogViewModel(IDialogService serviceDialogs, IMessageBoxService serviceMessageBoxes)
        {
            DialogService = serviceDialogs;
            MessageBoxService = serviceMessageBoxes;
            CommandOk = new RelayCommand(OnCommandOk);
            CommandCancel = new RelayCommand(OnCommandCancel);
        }

        public IDialogService DialogService { get; }

        public IMessageBoxService MessageBoxService { get; }

        public RelayCommand CommandOk { get; }

        public RelayCommand CommandCancel { get; }

        /// <summary>
        /// Raised when the dialog is to close.
        /// </summary>
        public event EventHandler<ViewModelCloseEventArgs> OnViewModelClose;

        /// <summary>
        /// Whether the dialog may close with bDialogResult; a derived dialog refuses (false) e.g. while its input is
        /// invalid, and takes its results here.
        /// </summary>
        public virtual bool OnClosing(bool? bDialogResult)
        {
            return true;
        }

        /// <summary>
        /// Closes with true.
        /// </summary>
        protected virtual void OnCommandOk()
        {
            Close(true);
        }

        /// <summary>
        /// Closes with false.
        /// </summary>
        protected virtual void OnCommandCancel()
        {
            Close(false);
        }

        /// <summary>
        /// Closes with dialogResult if OnClosing allows it.
        /// </summary>
        protected void Close(bool? dialogResult)
        {
            if (OnClosing(dialogResult))
                OnViewModelClose?.Invoke(this, new ViewModelCloseEventArgs(dialogResult));
        }

        /// <summary>
        /// Closes with dialogResult once the running handler is done (the view closes on its dispatcher; here at once).
        /// </summary>
        protected void PostViewModelClose(bool? dialogResult)
        {
            Close(dialogResult);
        }
    }

    public class ViewModelCloseEventArgs : EventArgs
    {
        public ViewModelCloseEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        /// <summary>
        /// The dialog's result: true for OK, false for Cancel.
        /// </summary>
        public bool? DialogResult { get; }
    }
}
