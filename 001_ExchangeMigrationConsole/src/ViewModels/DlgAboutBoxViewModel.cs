using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Defines viewmodel of the About dialog
    /// </summary>
    internal class DlgAboutBoxViewModel : ViewModelBase
    {
        //------------------------------------------------------------------------------
        public DlgAboutBoxViewModel()
        {
        }
    }
}
