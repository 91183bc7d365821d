using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Lists the management roles the admin account lacks and lets the user pick those to assign.
    /// </summary>
    public partial class DlgPromptMissingRoles : DialogWindow
    {
        public DlgPromptMissingRoles()
        {
            InitializeComponent();
        }
    }
}
