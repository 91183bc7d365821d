using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page for the time filter and the contacts option.
    /// </summary>
    public partial class PageMigrationTimeFilter : UserControl
    {
        public PageMigrationTimeFilter()
        {
            InitializeComponent();
        }
    }
}
