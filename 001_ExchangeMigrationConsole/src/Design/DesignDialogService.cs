using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.Design
{
    /// <summary>
    /// Dialogs for the XAML designer, which opens none: every dialog closes at once with no result.
    /// </summary>
    internal class DesignDialogService : IDialogServiceEx
    {
        public bool? ShowDialog(ViewModelBase vm) => null;

        public IMessageBoxService MessageBoxService => new MessageBoxService();

        public IPickerService PickerService => null;

        public IReportDialogService ReportDialogService => null;
    }
}
