using System.Windows.Controls;
using System.Windows.Navigation;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Page taking the details of an application registered by hand: tenant, client, and a client
    /// secret or a certificate.
    /// </summary>
    public partial class PageOffice365ManualApplicationRegistration : UserControl
    {
        public PageOffice365ManualApplicationRegistration()
        {
            InitializeComponent();
        }

        private void OnHyperlinkNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The page is not hosted in a navigation window, so the link opens in the browser.
            e.Handled = true;
            C2Common.HyperlinkNavigator.Open(e.Uri.AbsoluteUri);
        }
    }
}
