using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Interaction logic for DlgFixCapiMessage.xaml
    /// </summary>
    internal class DlgFixCapiMessageViewModel : ViewModelBase
    {
        /// <summary>
        /// Has no state of its own; the dialog shows a fixed message about a licensing certificate
        /// failure.
        /// </summary>
        public DlgFixCapiMessageViewModel()
        {
        }
    }
}
