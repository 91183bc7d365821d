using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page opening the mailbox matching editor.
    /// </summary>
    public partial class PageMailboxMatching : UserControl
    {
        public PageMailboxMatching()
        {
            InitializeComponent();
        }
    }
}
