using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Picks one of the Exchange servers found by MAPI discovery (Refresh runs it).
    /// </summary>
    public partial class DlgExchangeServerPicker : DialogWindow
    {
        public DlgExchangeServerPicker()
        {
            InitializeComponent();
        }
    }
}
