using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Page choosing EWS or MAPI for a source Exchange connection.
    /// </summary>
    public partial class PageExchangeProtocol : UserControl
    {
        public PageExchangeProtocol()
        {
            InitializeComponent();
        }
    }
}
