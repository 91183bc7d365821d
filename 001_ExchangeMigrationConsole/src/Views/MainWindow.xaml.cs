using System.ComponentModel;
using System.Windows;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// The console's main window: the dashboard and jobs tabs over MainWindowViewModel. Closing
    /// asks the view model first and then tells the services to stop.
    /// </summary>
    public partial class MainWindow : Window
    {
        private bool m_bShutdown;

        public MainWindow()
        {
            InitializeComponent();

            // A job chosen on the dashboard opens on the jobs tab.
            MessengerFactory.Default.Listen<MessageTabSelectedJobs>(this, x => m_wndTabJobs.IsSelected = true);
        }

        private MainWindowViewModel ViewModel => (MainWindowViewModel)DataContext;

        private async void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // A fatal error while loading closes the program without asking.
            ViewModel.ShudownApplication = () => { m_bShutdown = true; Close(); };
            await ViewModel.OnWindowLoaded();
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!m_bShutdown && !ViewModel.CanCloseApplication())
            {
                e.Cancel = true;
                return;
            }

            MessengerFactory.Default.Send(new MessageCloseApplication());
        }
    }
}
