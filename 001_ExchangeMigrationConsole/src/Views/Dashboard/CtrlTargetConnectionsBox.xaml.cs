using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard box listing the target connections; a name opens its connection (TargetConnectionsBoxViewModel).
    /// </summary>
    public partial class CtrlTargetConnectionsBox : UserControl
    {
        public CtrlTargetConnectionsBox()
        {
            InitializeComponent();
        }
    }
}
