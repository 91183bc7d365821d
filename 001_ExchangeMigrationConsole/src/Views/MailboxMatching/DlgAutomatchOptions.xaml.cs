using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// The options an automatch runs with: the automatch patterns or file, and the mailbox creation settings.
    /// </summary>
    public partial class DlgAutomatchOptions : DialogWindow
    {
        public DlgAutomatchOptions()
        {
            InitializeComponent();
        }
    }
}
