/*
 * Shows a dialog for picking a target user from a grid of TargetMatchingModel rows. After the
 * content renders, it shows the public-folder warning that fits Office 365 or Exchange, starts the
 * view model's operation and sorts the grid by its Name column. A text filter on name or email
 * narrows the grid when Enter or the filter button is pressed, and clearing the text removes it.
 * When no rows match, a link for a new user appears. Double-clicking a row runs the view model's
 * OK command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C2ExchangeMigration.Native.Interop;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Engine;

namespace ExchangeMigration.Console.Views.MailboxMatching {

    /// <summary>
    /// Logika interakcji dla klasy DlgTargetUserPicker.xaml
    /// </summary>
    public partial class DlgTargetUserPicker : C2Wpf.Controls.Views.DialogWindow
    {
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The flag is set before the base call, so it is already in place when the base runs.
            HideWindowIcon = true;
            base.OnSourceInitialized(e);
        }

        protected override void OnContentRendered(EventArgs e)
        {
            // Exactly one of the two warning texts is visible, depending on the target platform.
            if (ApplicationInfo.IsOffice365)
            {
                m_wndTextBlockNoPublicFolderWarningOffice365.Visibility = Visibility.Visible;
                m_wndTextBlockNpPublicFolderWarningExchange.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_wndTextBlockNoPublicFolderWarningOffice365.Visibility = Visibility.Collapsed;
                m_wndTextBlockNpPublicFolderWarningExchange.Visibility = Visibility.Visible;
            }

            var viewModel = this.DataContext as DlgTargetUserPickerViewModel;
            // The callback is assigned before ExecuteOperation starts, so it is in place for any
            // refresh the view model reports.
            viewModel.RefreshActionChange = () => OnRefreshActionChange();
            viewModel.ExecuteOperation();

            base.OnContentRendered(e);

            // The grid needs a column whose header text is exactly "Name". Otherwise nameColumn is
            // null and the next line throws, with no catch in this method.
            var nameColumn = m_wndDataGridUsers.Columns.FirstOrDefault(x => x.Header != null && x.Header.ToString() == "Name");
            m_wndDataGridUsers.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameColumn.SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));
            // Setting SortDirection shows the arrow in the column header. The sort itself comes
            // from the SortDescription added above.
            m_wndDataGridUsers.Columns.FirstOrDefault(x => x == nameColumn).SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            m_wndDataGridUsers.Items.Refresh();
        }

        private void OnRefreshActionChange()
        {
            try
            {
                // After a refresh, any active text filter is dropped and the new-user link is
                // hidden. Errors here are swallowed.
                m_wndDataGridUsers.Items.Filter = null;
                m_wndTextBoxNewUserLink.Visibility = Visibility.Hidden;
            }
            catch
            {
                // ignored
            }
        }

        public DlgTargetUserPicker() 
        {
            InitializeComponent();
            m_wndTextBoxUserFilter.Focus();
        }
        /// <summary>
        /// Sprawdza import filtra z BOX-a.
        /// </summary>
        private bool IsFilterEmpty => string.IsNullOrWhiteSpace(m_wndTextBoxUserFilter.Text);

        /// <summary>
        /// An empty or whitespace-only filter removes the filter, and any other text installs a
        /// predicate. Either way, the link's visibility follows the number of rows left visible.
        /// </summary>
        private void FilterMailboxes()
        {
            if(m_wndDataGridUsers == null || m_wndDataGridUsers.Items == null){
                return;
            }
            if(IsFilterEmpty){
                if(m_wndDataGridUsers.Items.Filter != null){
                    m_wndDataGridUsers.Items.Filter = null;
                }
            } else {
                // The predicate reads the box's text each time it is evaluated, not a copy taken
                // here. A row is kept if its Name or EmailAddress contains that text, ignoring
                // case. For example, "smi" matches "John Smith". Null fields and rows that are not
                // TargetMatchingModel never match.
                m_wndDataGridUsers.Items.Filter = delegate (object data){
                    var model = data as TargetMatchingModel;
                    if(model == null){
                        return false;
                    }
                    var dataValues = new List<string>();

                    if(model.Name != null){
                        dataValues.Add(model.Name);
                    }
                    if(model.EmailAddress != null){
                        dataValues.Add(model.EmailAddress);
                    }
                    return dataValues.Any(strValue => strValue.IndexOf(m_wndTextBoxUserFilter.Text, StringComparison.OrdinalIgnoreCase) != -1);
                };
            }
            // Items.Count counts only rows that pass the filter. Zero means nothing matched, so
            // the new-user link is shown.
            if(m_wndDataGridUsers.Items.Count == 0){
                m_wndTextBoxNewUserLink.Visibility = Visibility.Visible;
            } else{
                m_wndTextBoxNewUserLink.Visibility = Visibility.Hidden;
            }


        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Wywołanie z XAML-a")]
        private void OnButtonRunFilterClick(object sender, RoutedEventArgs e)
        {
            try
            {
                FilterMailboxes();
            }
            catch(Exception exc)
            {
                C2Common.Patterns.CSingletonT<CLogFile>.Instance.LogException(exc, "DlgTargetUser.OnButtonRunFilterClick");
            }
        }
        private void OnTextBoxUserFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try 
            {
                // Typing does not filter. Filtering runs only when the box becomes empty, which
                // removes the filter at once. Non-empty text waits for Enter or the filter button.
                if (IsFilterEmpty)
                {
                    FilterMailboxes();
                }
            }
            catch (Exception exc)
            {
                C2Common.Patterns.CSingletonT<CLogFile>.Instance.LogException(exc, "DlgTargetUser.OnTextBoxUserFilterTextChanged");
            }
        }


        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Handled stops the double-click from routing further. The choice is then
                // confirmed exactly as the OK command would confirm it.
                e.Handled = true;
                var vm = this.DataContext as DlgTargetUserPickerViewModel;
                vm.CommandOk.Execute(null);
            }
            catch(Exception exc)
            {
                C2Common.Patterns.CSingletonT<CLogFile>.Instance.LogException(exc, "DlgTargetUser.DataGridRow.MouseDoubleClick");
            }
        }

        private void OnTextBoxUserFilterPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Return key applies the filter. Other keys pass through untouched.
                if (e.Key != Key.Return) { return; }
                FilterMailboxes();
            }
            catch
            {
                // ignored
            }
        }

        private void OnButtonClearClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the text is cleared here. If OnTextBoxUserFilterTextChanged is attached to
                // this box, the empty text then removes the filter.
                m_wndTextBoxUserFilter.Text = string.Empty;
            }
            catch
            {
                // ignored
            }
        }
    }
}
