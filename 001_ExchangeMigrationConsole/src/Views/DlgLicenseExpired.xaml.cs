using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Tells that the time-limited licence has expired; OK leads on to the licence dialog.
    /// </summary>
    public partial class DlgLicenseExpired : DialogWindow
    {
        public DlgLicenseExpired()
        {
            InitializeComponent();
        }
    }
}
