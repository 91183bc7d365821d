using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page for the job name and the CSV and domain options.
    /// </summary>
    public partial class PageDisplayName : UserControl
    {
        public PageDisplayName()
        {
            InitializeComponent();
        }
    }
}
