using System.Windows;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// The program's start. Its resources create the ViewModelLocator, which builds the services
    /// (ServiceDispatcher) and the main window's view model; then the main window opens.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Views.MainWindow().Show();
        }
    }
}
