using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Page choosing Autodiscover or a given Exchange server and EWS URL, and for a source
    /// connection whether the admin logs in with a domain.
    /// </summary>
    public partial class PageExchangeServerConnection : UserControl
    {
        public PageExchangeServerConnection()
        {
            InitializeComponent();
        }
    }
}
