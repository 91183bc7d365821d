/*
 * Extends the shared dialog service with access to message boxes, pickers and job report dialogs
 * through three read-only properties.
 */
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.Services
{
    interface IDialogServiceEx: IDialogService
    {
        IMessageBoxService MessageBoxService
        {
            get;
        }

        IPickerService PickerService
        {
            get;
        }

        IReportDialogService ReportDialogService
        {
            get;
        }
    }
}
