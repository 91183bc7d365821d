using System.Windows.Controls;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Jobs tab box with the selected job's settings; its DataContext is a
    /// ControlJobSummaryViewModel.
    /// </summary>
    public partial class CtrlJobSummaryBox : UserControl
    {
        public CtrlJobSummaryBox()
        {
            InitializeComponent();
        }
    }
}
