using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Asks for the source server type of a new migration job (Exchange, Office 365 or IMAP).
    /// </summary>
    public partial class DlgNewMigrationJobSourceServer : DialogWindow
    {
        public DlgNewMigrationJobSourceServer()
        {
            InitializeComponent();
        }
    }
}
