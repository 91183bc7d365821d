using System.Windows;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Asks for an account allowed to check or assign management roles. A PasswordBox cannot be
    /// bound, so its password is passed to the view model here.
    /// </summary>
    public partial class DlgManageRoleCredentials : DialogWindow
    {
        public DlgManageRoleCredentials()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is DlgManageRoleCredentialsViewModel viewModel)
                viewModel.UserPassword = m_wndPassword.Password;
        }
    }
}
