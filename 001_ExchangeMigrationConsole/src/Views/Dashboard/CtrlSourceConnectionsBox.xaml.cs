using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard box listing the source connections; a name opens its connection (SourceConnectionsBoxViewModel).
    /// </summary>
    public partial class CtrlSourceConnectionsBox : UserControl
    {
        public CtrlSourceConnectionsBox()
        {
            InitializeComponent();
        }
    }
}
