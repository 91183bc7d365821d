using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page choosing the target connection.
    /// </summary>
    public partial class PageTargetMailboxes : UserControl
    {
        public PageTargetMailboxes()
        {
            InitializeComponent();
        }
    }
}
