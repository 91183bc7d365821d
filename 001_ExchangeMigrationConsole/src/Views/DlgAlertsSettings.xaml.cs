using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Alert settings: which success and failure alerts are shown or e-mailed, how often, and the
    /// connection and recipients the e-mails go through.
    /// </summary>
    public partial class DlgAlertsSettings : DialogWindow
    {
        public DlgAlertsSettings()
        {
            InitializeComponent();
        }
    }
}
