using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// The report schedule (DlgReportSchedulerViewModel), edited on CtrlScheduler.
    /// </summary>
    public partial class DlgReportScheduler : DialogWindow
    {
        public DlgReportScheduler()
        {
            InitializeComponent();
        }
    }
}
