using System;
using System.ComponentModel;
using System.Windows;
using ExchangeMigration.Console.ViewModels.Wizards;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Window of the source Exchange, target, Office 365 and IMAP connection wizards; Finish closes
    /// it with true and Cancel with false.
    /// </summary>
    public partial class DlgConnectionWizard : Window
    {
        private bool m_bClosedByViewModel;

        public DlgConnectionWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog service sets DataContext before showing, so the close callbacks are wired
        /// here.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            if (DataContext is DlgWizardViewModel viewModel)
            {
                viewModel.ActionFinish = () => CloseByViewModel(true);
                viewModel.ActionCancel = () => CloseByViewModel(false);
            }
        }

        /// <summary>
        /// The close box works as Cancel, so a running check is cancelled first and the view model
        /// closes the window when it is done.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!m_bClosedByViewModel && DataContext is DlgWizardViewModel viewModel)
            {
                e.Cancel = true;
                // A window cannot be closed from its own Closing handler, so Cancel runs after it.
                Dispatcher.BeginInvoke(new Action(() => viewModel.CommandCancel.Execute(null)));
            }

            base.OnClosing(e);
        }

        private void CloseByViewModel(bool bResult)
        {
            m_bClosedByViewModel = true;
            DialogResult = bResult;
        }
    }
}
