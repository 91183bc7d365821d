using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard tab: the how-to-start, jobs and connections boxes beside the news and help boxes (CtrlDashboardTabViewModel).
    /// </summary>
    public partial class CtrlDashboardTab : UserControl
    {
        public CtrlDashboardTab()
        {
            InitializeComponent();
        }
    }
}
