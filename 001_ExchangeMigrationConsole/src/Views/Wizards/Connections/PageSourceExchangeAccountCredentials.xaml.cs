using System.Windows;
using System.Windows.Controls;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Admin account page of a source Exchange connection with a domain. A PasswordBox cannot be
    /// bound, so its password is passed to and from the view model here.
    /// </summary>
    public partial class PageSourceExchangeAccountCredentials : UserControl
    {
        public PageSourceExchangeAccountCredentials()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => m_wndPassword.Password = (e.NewValue as PageSourceExchangeAccountCredentialsViewModel)?.UserPassword ?? string.Empty;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is PageSourceExchangeAccountCredentialsViewModel viewModel)
                viewModel.UserPassword = m_wndPassword.Password;
        }
    }
}
