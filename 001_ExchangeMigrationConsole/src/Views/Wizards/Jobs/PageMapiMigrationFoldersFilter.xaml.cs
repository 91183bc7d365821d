using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page checking the kinds of Exchange folders to migrate.
    /// </summary>
    public partial class PageMapiMigrationFoldersFilter : UserControl
    {
        public PageMapiMigrationFoldersFilter()
        {
            InitializeComponent();
        }
    }
}
