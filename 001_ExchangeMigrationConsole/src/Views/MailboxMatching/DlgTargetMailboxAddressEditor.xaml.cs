using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Takes the target primary or archive mailbox address typed by hand; Verify checks it on the target server.
    /// </summary>
    public partial class DlgTargetMailboxAddressEditor : DialogWindow
    {
        public DlgTargetMailboxAddressEditor()
        {
            InitializeComponent();
        }
    }
}
