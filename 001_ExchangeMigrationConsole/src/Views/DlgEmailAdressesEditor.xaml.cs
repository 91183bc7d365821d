using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Edits a semicolon-separated list of email addresses; the view model checks them on OK.
    /// </summary>
    public partial class DlgEmailAdressesEditor : DialogWindow
    {
        public DlgEmailAdressesEditor()
        {
            InitializeComponent();
        }
    }
}
