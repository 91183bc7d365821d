using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Throttling page of an IMAP connection: sessions, hourly and daily limits, and back-off time.
    /// </summary>
    public partial class PageImapThrottling : UserControl
    {
        public PageImapThrottling()
        {
            InitializeComponent();
        }
    }
}
