using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page choosing primary, archive, or primary and archive mailboxes.
    /// </summary>
    public partial class PageSourceType : UserControl
    {
        public PageSourceType()
        {
            InitializeComponent();
        }
    }
}
