using System;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Shows the progress text of an operation run by the view model; the view model closes the
    /// dialog when the operation ends.
    /// </summary>
    public partial class DlgOperationProgressSimple : DialogWindow
    {
        public DlgOperationProgressSimple()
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
