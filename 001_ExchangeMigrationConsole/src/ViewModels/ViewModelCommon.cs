using System;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents a common view model for common dialog operations.
    /// </summary>
    internal abstract class ViewModelCommon : ViewModelBase
    {
        /// <summary>
        /// A dialog service to show dialog within a main window of an application.
        /// </summary>
        protected IDialogServiceEx DialogService { get; set; }

        protected ViewModelCommon(IDialogServiceEx serviceDialogs)
        {
            DialogService = serviceDialogs;
        }

        /// <summary>
        /// Returns true only when the dialog result is true. A false or null result counts as not
        /// confirmed.
        /// </summary>
        public Boolean ShowDialog(ViewModelBase model)
        {
            if (DialogService == null)
            {
                // no dialog service - assume everything is OK
                return true;
            }

            return DialogService.ShowDialog(model) == true;
        }
    }
}
