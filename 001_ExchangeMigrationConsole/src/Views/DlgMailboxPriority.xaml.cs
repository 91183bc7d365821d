using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Edits the migration priority of the selected mailboxes.
    /// </summary>
    public partial class DlgMailboxPriority : DialogWindow
    {
        public DlgMailboxPriority()
        {
            InitializeComponent();
        }
    }
}
