using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Configuration page of a source Exchange connection without a domain: the checks, and a
    /// button to check impersonation for one mailbox.
    /// </summary>
    public partial class PageExchangeConnectionConfigurationNoDomain : UserControl
    {
        public PageExchangeConnectionConfigurationNoDomain()
        {
            InitializeComponent();
        }
    }
}
