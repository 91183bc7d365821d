using System.Windows;
using System.Windows.Navigation;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Shows the state and details of one configuration check, with its help link. The view model
    /// only holds data, so Close (a cancel button) closes the window itself.
    /// </summary>
    public partial class DlgConfigurationDetails : Window
    {
        public DlgConfigurationDetails()
        {
            InitializeComponent();
        }

        private void OnHyperlinkNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The window is not a navigation window, so the link opens in the browser.
            e.Handled = true;
            C2Common.HyperlinkNavigator.Open(e.Uri.AbsoluteUri);
        }
    }
}
