using System.Windows;
using System.Windows.Controls;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Service account page of a MAPI connection. A PasswordBox cannot be bound, so its password is
    /// passed to and from the view model here.
    /// </summary>
    public partial class PageMapiServiceAccount : UserControl
    {
        public PageMapiServiceAccount()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => m_wndPassword.Password = (e.NewValue as PageMapiServiceAccountViewModel)?.ServiceAccountPassword ?? string.Empty;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is PageMapiServiceAccountViewModel viewModel)
                viewModel.ServiceAccountPassword = m_wndPassword.Password;
        }
    }
}
