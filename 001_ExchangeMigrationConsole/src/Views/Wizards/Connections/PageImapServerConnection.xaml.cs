using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Server page of an IMAP connection: host (typed or picked), port and encryption.
    /// </summary>
    public partial class PageImapServerConnection : UserControl
    {
        public PageImapServerConnection()
        {
            InitializeComponent();
        }
    }
}
