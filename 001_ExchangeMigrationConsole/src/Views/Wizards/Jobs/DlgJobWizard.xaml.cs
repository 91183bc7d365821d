using System;
using System.Windows;
using ExchangeMigration.Console.ViewModels.Wizards;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Window of the Exchange, Office 365 and IMAP job wizards; Finish closes it with true and
    /// Cancel with false.
    /// </summary>
    public partial class DlgJobWizard : Window
    {
        public DlgJobWizard()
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
                viewModel.ActionFinish = () => DialogResult = true;
                viewModel.ActionCancel = () => DialogResult = false;
            }
        }
    }
}
