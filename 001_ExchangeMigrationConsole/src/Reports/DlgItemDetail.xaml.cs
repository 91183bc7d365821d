using System.Windows;

namespace ExchangeMigration.Console.Reports
{
    /// <summary>
    /// Shows the full description of one failure or exclusion from the mailbox report
    /// (ItemDetailViewModel).
    /// </summary>
    public partial class DlgItemDetail : Window
    {
        public DlgItemDetail()
        {
            InitializeComponent();
        }
    }
}
