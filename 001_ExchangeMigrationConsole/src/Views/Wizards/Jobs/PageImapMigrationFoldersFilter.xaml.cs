using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page checking the kinds of IMAP folders to migrate.
    /// </summary>
    public partial class PageImapMigrationFoldersFilter : UserControl
    {
        public PageImapMigrationFoldersFilter()
        {
            InitializeComponent();
        }
    }
}
