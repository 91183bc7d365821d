using System;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Picks the mailbox database of a new on-premises mailbox, or leaves the choice to the server; the
    /// mounted databases are listed once the window is shown.
    /// </summary>
    public partial class DlgMailboxDatabasePicker : DialogWindow
    {
        public DlgMailboxDatabasePicker()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            (DataContext as DlgMailboxDatabasePickerViewModel)?.ExecuteOperation();
        }
    }
}
