using System.Windows.Controls;
using System.Windows.Navigation;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Page choosing automatic application registration (after an Office 365 login) or a
    /// registration made by hand.
    /// </summary>
    public partial class PageOffice365ApplicationRegistrationType : UserControl
    {
        public PageOffice365ApplicationRegistrationType()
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
