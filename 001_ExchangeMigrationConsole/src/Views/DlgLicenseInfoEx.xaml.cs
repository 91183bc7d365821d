using System.Windows;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Shows the licence the licence server reports (fetched when the window opens) and offers to
    /// enter a new key or buy one.
    /// </summary>
    public partial class DlgLicenseInfoEx : DialogWindow
    {
        public DlgLicenseInfoEx()
        {
            InitializeComponent();
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as DlgLicenseInfoViewModelEx)?.CommandRefresh?.Execute(null);
        }
    }
}
