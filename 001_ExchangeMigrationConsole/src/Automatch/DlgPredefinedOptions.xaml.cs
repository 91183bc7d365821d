/*
 * Code-behind for the predefined options dialog. It hides the window icon and chrome buttons, and
 * gives the view model a callback that closes the dialog with a true result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.Extensions;
using ExchangeMigration.Console.ViewModels;
using C2ExchangeMigration.Native.Interop;

namespace ExchangeMigration.Console.Automatch
{
    public partial class DlgPredefinedOptions
    {
        public DlgPredefinedOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OnSourceInitialized is the first point in WPF at which the window's native handle
        /// exists.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            this.HideWindowIcon();
            // DataContext must already be a PredefinedOptionsViewModel here, because the direct
            // cast below throws otherwise.
            this.HideMinimizeAndMaximizeButtons();
            ((PredefinedOptionsViewModel)this.DataContext).ActionFinish = new Action(() =>
                {
                    this.DialogResult = true;
                    this.Close();
                });
        }
    }
}
