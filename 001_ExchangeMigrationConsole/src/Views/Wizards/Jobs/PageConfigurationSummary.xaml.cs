using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Last job wizard page: a read-only summary of the job.
    /// </summary>
    public partial class PageConfigurationSummary : UserControl
    {
        public PageConfigurationSummary()
        {
            InitializeComponent();
        }
    }
}
