using System;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Shows which mailbox's migration state is being reset and how far the reset is; the view
    /// model closes the dialog when the operation ends.
    /// </summary>
    public partial class DlgOperationProgressReset : DialogWindow
    {
        public DlgOperationProgressReset()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The operation starts once the window is visible.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            (DataContext as DlgOperationProgressViewModel)?.ExecuteOperation();
        }
    }
}
