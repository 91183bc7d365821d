/*
 * Code-behind for a modal dialog in which a text pattern is edited in m_wndTextBlockPattern with
 * help from a PlaceholdersBuilderViewModel. Once the window handle exists, a view model already
 * set as DataContext gets two callbacks: one accepts and closes the dialog, the other selects text
 * in the pattern. After that, each caret move is copied into the view model, and the insert button
 * opens a context menu taken from resources.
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
    /// Interaction logic for DlgDisplayNameFormat.xaml
    /// </summary>
    public partial class DlgDisplayNameFormat
    {
        public DlgDisplayNameFormat():base()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
            C2ExchangeMigration.Native.Interop.WindowStyle.HideMinimizeAndMaximizeButtons(this);

            if (DataContext is PlaceholdersBuilderViewModel viewModel)
            {
                // Setting DialogResult requires the window to have been opened with ShowDialog;
                // otherwise WPF throws InvalidOperationException.
                viewModel.ActionFinish = () =>
                {
                    DialogResult = true;
                    Close();
                };
                viewModel.HighlightText = x =>
                {
                    m_wndTextBlockPattern.Focus();
                    // Selects the first ordinal match of x; in "{First} {Last}", x = "{Last}"
                    // gives start 8 and length 6.
                    m_wndTextBlockPattern.Select(m_wndTextBlockPattern.Text.IndexOf(x, StringComparison.Ordinal), x.Length);
                };
            }

            m_wndTextBlockPattern.Focus();
            // Puts the caret after the last character, so a 14-character pattern gets index 14.
            m_wndTextBlockPattern.CaretIndex = m_wndTextBlockPattern.Text.Length;
        }

        private void OnButtonInsertPlaceholder(object sender, RoutedEventArgs e)
        {
            try
            {
                // The direct cast throws if the key is missing or the resource is not a
                // ContextMenu; the catch logs it and no menu opens.
                var contextMenu = (ContextMenu)this.FindResource("ContextMenuAddCondition");
                contextMenu.PlacementTarget = m_wndButtonAdd;
                contextMenu.Placement = PlacementMode.Right;
                contextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(DataContext is PlaceholdersBuilderViewModel viewModel)) return;

                // Runs on every selection change, so the view model always holds the caret index
                // the user last left.
                viewModel.CaretPosition = m_wndTextBlockPattern.CaretIndex;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }
    }
}
