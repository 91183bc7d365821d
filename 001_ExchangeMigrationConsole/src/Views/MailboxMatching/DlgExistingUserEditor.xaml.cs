using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Edits the e-mail address and database of the mailbox to be made for an existing target user.
    /// </summary>
    public partial class DlgExistingUserEditor : DialogWindow
    {
        public DlgExistingUserEditor()
        {
            InitializeComponent();
        }
    }
}
