/*
 * Code-behind for the pattern editor dialog. Once the window is set up, it hides the icon and the
 * minimize and maximize buttons, and gives the view model an ActionFinish callback that closes the
 * dialog with a true result.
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
    public partial class DlgPatternEditor
    {
        public DlgPatternEditor()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // If any step here fails, for example because DataContext is not an
            // AutomatchPatternEditorViewModel, the exception is swallowed and the dialog still
            // opens, but without the finish callback.
            try
            {
                this.HideWindowIcon();
                this.HideMinimizeAndMaximizeButtons();
                ((AutomatchPatternEditorViewModel)this.DataContext).ActionFinish = new Action(() =>
                    {
                        // This makes ShowDialog return true to the caller.
                        this.DialogResult = true;
                        this.Close();
                    });
            }
            catch (Exception)
            {
            }
        }
    }
}
