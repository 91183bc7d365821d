using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page for concurrency and the largest message size.
    /// </summary>
    public partial class PageMigrationAdvancedSettings : UserControl
    {
        public PageMigrationAdvancedSettings()
        {
            InitializeComponent();
        }
    }
}
