using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Takes a licence key and activates it; the window stays open with the reason while the
    /// licence server refuses the key.
    /// </summary>
    public partial class DlgLicenseEnterKeyEx : DialogWindow
    {
        public DlgLicenseEnterKeyEx()
        {
            InitializeComponent();
        }
    }
}
