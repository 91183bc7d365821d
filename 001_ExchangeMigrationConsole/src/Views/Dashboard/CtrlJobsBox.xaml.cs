using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard box listing the migration jobs; a job's name opens it on the jobs tab (JobsBoxViewModel).
    /// </summary>
    public partial class CtrlJobsBox : UserControl
    {
        public CtrlJobsBox()
        {
            InitializeComponent();
        }
    }
}
