using System.Windows.Controls;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Jobs tab box with the selected job's progress, counts and times; its DataContext is the
    /// JobSummaryViewModel.
    /// </summary>
    public partial class CtrlJobMigrationStatusBox : UserControl
    {
        public CtrlJobMigrationStatusBox()
        {
            InitializeComponent();
        }
    }
}
