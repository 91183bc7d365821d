using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page for the delta migration scheduler; its schedule is edited on CtrlScheduler.
    /// </summary>
    public partial class PageMigrationScheduler : UserControl
    {
        public PageMigrationScheduler()
        {
            InitializeComponent();
        }
    }
}
