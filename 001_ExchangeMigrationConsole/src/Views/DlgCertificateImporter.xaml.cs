using System.Windows;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Imports a .pfx certificate. A PasswordBox cannot be bound, so its password is passed to the
    /// view model here.
    /// </summary>
    public partial class DlgCertificateImporter : DialogWindow
    {
        public DlgCertificateImporter()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is DlgCertificateImporterViewModel viewModel)
                viewModel.Password = m_wndPassword.Password;
        }
    }
}
