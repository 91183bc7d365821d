using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Checks that the admin account can open the mailbox of a given address.
    /// </summary>
    public partial class DlgCheckApplicationImpersonationForUser : DialogWindow
    {
        public DlgCheckApplicationImpersonationForUser()
        {
            InitializeComponent();
        }
    }
}
