/*
 * Code-behind for a modal dialog that edits a pattern string in m_wndTextBlockPattern for a
 * PlaceholdersBuilderViewModel. In OnSourceInitialized it trims the window chrome and, when the
 * view model is the DataContext, hands it a finish action and a highlight action.
 * OnSelectionChanged then keeps the view model's CaretPosition current, and
 * OnButtonInsertPlaceholder shows the resource menu "ContextMenuAddCondition" next to the add
 * button.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using C2ExchangeMigration.Native.Interop;
using ExchangeMigration.Console.ViewModels.Csv;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Interaction logic for DlgNewUserEmailFormat.xaml
    /// </summary>
    public partial class DlgNewUserEmailFormat
    {
        public DlgNewUserEmailFormat()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
            C2ExchangeMigration.Native.Interop.WindowStyle.HideMinimizeAndMaximizeButtons(this);

            if (DataContext is PlaceholdersBuilderViewModel viewModel)
            {
                // The dialog closes with a true result, which ShowDialog returns to the caller;
                // this needs a modal window.
                viewModel.ActionFinish = () =>
                {
                    DialogResult = true;
                    Close();
                };
                viewModel.HighlightText = x =>
                {
                    m_wndTextBlockPattern.Focus();
                    // Only the first ordinal match is selected; in "{Alias}@{Domain}" with x =
                    // "{Domain}", that is start 8 and length 8.
                    m_wndTextBlockPattern.Select(m_wndTextBlockPattern.Text.IndexOf(x, StringComparison.Ordinal), x.Length);
                };
            }

            m_wndTextBlockPattern.Focus();
            // Focusing and moving the caret to Text.Length lets typing continue at the end of any
            // existing pattern.
            m_wndTextBlockPattern.CaretIndex = m_wndTextBlockPattern.Text.Length;
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(DataContext is PlaceholdersBuilderViewModel viewModel)) return;
                // Copies the caret index on each selection change, whether from the keyboard, the
                // mouse or the highlight callback.
                viewModel.CaretPosition = m_wndTextBlockPattern.CaretIndex;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        private void OnButtonInsertPlaceholder(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-ContextMenu resource becomes null and is skipped; a missing key throws
                // inside the try and is logged.
                var contextMenu = this.FindResource("ContextMenuAddCondition") as ContextMenu;

                if (contextMenu != null)
                {
                    contextMenu.PlacementTarget = m_wndButtonAdd;
                    contextMenu.Placement = PlacementMode.Right;
                    contextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }
    }
}
