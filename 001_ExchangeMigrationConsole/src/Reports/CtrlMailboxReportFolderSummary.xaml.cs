using System.Windows.Controls;

namespace ExchangeMigration.Console.Reports
{
    /// <summary>
    /// Counts of the folder selected in the mailbox report; its DataContext is that folder's
    /// FolderMigrationStatistics.
    /// </summary>
    public partial class CtrlMailboxReportFolderSummary : UserControl
    {
        public CtrlMailboxReportFolderSummary()
        {
            InitializeComponent();
        }
    }
}
