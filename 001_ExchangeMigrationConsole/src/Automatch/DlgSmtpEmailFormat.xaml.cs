/*
 * Code-behind for the SMTP e-mail format dialog, which links a PlaceholdersBuilderViewModel to the
 * pattern text box. The view model gets two callbacks: one closes the dialog with a true result,
 * the other selects a given piece of text in the box. The box reports its caret position back on
 * every selection change, and the add button opens a context-menu resource beside it. Failures in
 * the event handlers are logged rather than rethrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ExchangeMigration.Console.ViewModels.Csv;
using C2ExchangeMigration.Native.Interop;

namespace ExchangeMigration.Console.Automatch
{
    public partial class DlgSmtpEmailFormat
    {
        public DlgSmtpEmailFormat()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            this.HideWindowIcon();
            this.HideMinimizeAndMaximizeButtons();

            // The as-cast means that with any other DataContext the callbacks are skipped, but the
            // text box still gets focus.
            var vm = this.DataContext as PlaceholdersBuilderViewModel;
            if (vm != null)
            {
                vm.ActionFinish = new System.Action(() => 
                    {
                        DialogResult = true;
                        Close();
                    });
                vm.HighlightText = x =>
                    {
                        m_wndTextBlockPattern.Focus();
                        // Selects the first ordinal occurrence of x. For example, with the text
                        // "{First}.{Last}" and x = "{Last}", the selection starts at 8 with a
                        // length of 6.
                        m_wndTextBlockPattern.Select(m_wndTextBlockPattern.Text.IndexOf(x, System.StringComparison.Ordinal), x.Length);
                    };
            }

            this.m_wndTextBlockPattern.Focus();
            // Placing the caret at the end means typing appends to the existing pattern.
            this.m_wndTextBlockPattern.CaretIndex = this.m_wndTextBlockPattern.Text.Length;
        }

        void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                PlaceholdersBuilderViewModel vm = this.DataContext as PlaceholdersBuilderViewModel;
                if (vm == null)
                {
                    return;
                }

                // Keeps the view model's CaretPosition equal to the text box caret after every
                // selection change.
                vm.CaretPosition = this.m_wndTextBlockPattern.CaretIndex;
            }
            catch (Exception ex)
            {
                C2Common.Patterns.CSingletonT<CLogFile>.Instance.LogException(ex);
            }
        }


        private void OnButtonInsertPlaceholder(object sender, RoutedEventArgs e)
        {
            try
            {
                // A resource that is found but is not a ContextMenu gives null, and then nothing
                // opens.
                ContextMenu cm = this.FindResource("ContextMenuAddCondition") as ContextMenu;
                if (cm != null)
                {
                    cm.PlacementTarget = this.m_wndButtonAdd;
                    // The menu opens to the right of the add button, not at the mouse position.
                    cm.Placement = PlacementMode.Right;
                    cm.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                C2Common.Patterns.CSingletonT<CLogFile>.Instance.LogException(ex);
            }
        }
    }
}
