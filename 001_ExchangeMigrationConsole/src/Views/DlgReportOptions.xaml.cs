using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Options of the job's e-mailed migration reports: content, when they are sent (events or a
    /// schedule) and the connection and recipients they go through.
    /// </summary>
    public partial class DlgReportOptions : DialogWindow
    {
        public DlgReportOptions()
        {
            InitializeComponent();
        }
    }
}
