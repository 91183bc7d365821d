using System;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels.MailboxMatching;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Shows the steps of an automatch run and its summary; the run starts once the window is shown.
    /// </summary>
    public partial class DlgMailboxAutomatchingProcess : DialogWindow
    {
        public DlgMailboxAutomatchingProcess()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            (DataContext as DlgMailboxAutomatchingProcessViewModel)?.ExecuteOperation();
        }
    }
}
