using System.Windows;
using System.Windows.Controls;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Admin account page of a target Exchange connection. A PasswordBox cannot be bound, so its
    /// password is passed to and from the view model here.
    /// </summary>
    public partial class PageTargetExchangeAccountCredentials : UserControl
    {
        public PageTargetExchangeAccountCredentials()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => m_wndPassword.Password = (e.NewValue as PageTargetExchangeAccountCredentialsViewModel)?.UserPassword ?? string.Empty;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is PageTargetExchangeAccountCredentialsViewModel viewModel)
                viewModel.UserPassword = m_wndPassword.Password;
        }
    }
}
