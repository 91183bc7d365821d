/*
 * Code-behind for a modal pattern-editing dialog backed by a PlaceholdersBuilderViewModel, which
 * must be the DataContext before the window is shown. When the handle is created, the view model
 * gets one callback that accepts and closes the window and another that focuses the text box and
 * selects a substring. From then on, selection changes feed the caret index back to the view
 * model, and the insert button opens a context menu from resources beside itself.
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
    /// Interaction logic for DlgNewUserDisplayNameFormat.xaml
    /// </summary>
    public partial class DlgNewUserDisplayNameFormat
    {
        public DlgNewUserDisplayNameFormat()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
            C2ExchangeMigration.Native.Interop.WindowStyle.HideMinimizeAndMaximizeButtons(this);

            if (DataContext is PlaceholdersBuilderViewModel viewModel)
            {
                // Setting DialogResult only works on a window opened with ShowDialog, which also
                // makes the result visible to the caller.
                viewModel.ActionFinish = () =>
                {
                    DialogResult = true;
                    Close();
                };
                viewModel.HighlightText = x =>
                {
                    m_wndTextBlockPattern.Focus();
                    // Focus comes first so that the selection is visible; for "{First}.{Last}" and
                    // x = "{Last}", characters 8 to 13 are selected.
                    m_wndTextBlockPattern.Select(m_wndTextBlockPattern.Text.IndexOf(x, StringComparison.Ordinal), x.Length);
                };
            }

            m_wndTextBlockPattern.Focus();
            // The caret starts at the end of the pattern, for example at index 10 when the text
            // has 10 characters.
            m_wndTextBlockPattern.CaretIndex = m_wndTextBlockPattern.Text.Length;
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(DataContext is PlaceholdersBuilderViewModel viewModel)) return;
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
                // A resource of another type yields null and nothing opens, but a missing key
                // still makes FindResource throw, which the catch logs.
                var contextMenu = this.FindResource("ContextMenuAddCondition") as ContextMenu;

                if (contextMenu != null)
                {
                    contextMenu.PlacementTarget = m_wndButtonAdd;
                    // Placement is measured against m_wndButtonAdd, so the menu appears to the
                    // right of that button.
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
