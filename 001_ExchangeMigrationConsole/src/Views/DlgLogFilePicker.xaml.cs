using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Lists the log folders of a job, opens the selected one and zips all logs.
    /// </summary>
    public partial class DlgLogFilePicker : DialogWindow
    {
        public DlgLogFilePicker()
        {
            InitializeComponent();
        }
    }
}
