using System.Windows;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// The program's start. The main window and its services join as their files come into the build.
    /// </summary>
    public partial class App : Application
    {
    }
}
