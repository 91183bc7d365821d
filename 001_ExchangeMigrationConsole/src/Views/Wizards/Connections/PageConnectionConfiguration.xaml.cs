using System.Windows.Controls;
using System.Windows.Navigation;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Last page of every connection wizard: the list of configuration checks with their states,
    /// the overall state and the help link (a PageConnectionConfigurationViewModel).
    /// </summary>
    public partial class PageConnectionConfiguration : UserControl
    {
        public PageConnectionConfiguration()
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
