using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard box of the latest good or bad news (AlertsGoodNewsGlobalViewModel, AlertsBadNewsGlobalViewModel).
    /// </summary>
    public partial class CtrlAlertsBox : UserControl
    {
        public CtrlAlertsBox()
        {
            InitializeComponent();
        }
    }
}
