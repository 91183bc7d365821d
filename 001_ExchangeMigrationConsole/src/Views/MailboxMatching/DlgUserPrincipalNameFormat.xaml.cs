/*
 * Code-behind for a modal dialog that edits a pattern string in m_wndTextBlockPattern under a
 * PlaceholdersBuilderViewModel. When the window handle is created, the chrome is trimmed and the
 * view model, if it is the DataContext at that moment, receives a callback that accepts the dialog
 * and one that selects a substring. Selection changes then push the caret index to the view model,
 * and the insert button pops up a resource context menu.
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
    /// Interaction logic for DlgUserPrincipalNameFormat.xaml
    /// </summary>
    public partial class DlgUserPrincipalNameFormat
    {
        public DlgUserPrincipalNameFormat()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
            C2ExchangeMigration.Native.Interop.WindowStyle.HideMinimizeAndMaximizeButtons(this);

            if (DataContext is PlaceholdersBuilderViewModel viewModel)
            {
                // Returns true from ShowDialog and closes the window; DialogResult may only be set
                // on a window shown modally.
                viewModel.ActionFinish = () =>
                {
                    DialogResult = true;
                    Close();
                };
                viewModel.HighlightText = x =>
                {
                    m_wndTextBlockPattern.Focus();
                    // Selects the first ordinal occurrence of x; for "{First}{Last}" and x =
                    // "{Last}", that is start 7 and length 6.
                    m_wndTextBlockPattern.Select(m_wndTextBlockPattern.Text.IndexOf(x, StringComparison.Ordinal), x.Length);
                };
            }

            m_wndTextBlockPattern.Focus();
            // The initial caret sits after the pattern, for example at index 13 when the text has
            // 13 characters.
            m_wndTextBlockPattern.CaretIndex = m_wndTextBlockPattern.Text.Length;
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(DataContext is PlaceholdersBuilderViewModel viewModel)) return;

                // Keeps viewModel.CaretPosition in step with the text box on every selection
                // change.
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
                // The as-cast turns a resource of the wrong type into null so nothing opens; a
                // missing key throws and is logged below.
                var contextMenu = this.FindResource("ContextMenuAddCondition") as ContextMenu;

                if (contextMenu != null)
                {
                    contextMenu.PlacementTarget = m_wndButtonAdd;
                    // The menu is placed to the right of m_wndButtonAdd, which is set just above
                    // as its PlacementTarget.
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
