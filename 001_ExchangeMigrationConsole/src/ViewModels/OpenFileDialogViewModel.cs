/*
 * Carries the filter and default extension for an open-file dialog, and the chosen file name.
 */
using System;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels
{
    internal class OpenFileDialogViewModel : ViewModelBase
    {
        public String Filter { get; protected set; }

        public String DefaultExtension { get; protected set; }

        /// <summary>
        /// Publicly settable so the chosen file name can be stored back.
        /// </summary>
        public String FileName { get; set; }

        public OpenFileDialogViewModel(String strFilter, String strDefaultExtension)
        {
            Filter = strFilter;
            DefaultExtension = strDefaultExtension;
        }
    }
}
