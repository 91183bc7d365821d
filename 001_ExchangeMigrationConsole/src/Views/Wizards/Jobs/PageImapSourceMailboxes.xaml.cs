/*
 * Code-behind for a wizard page that lists IMAP source mailboxes in a grid. On load it subscribes
 * to the view model's users-loaded event and focuses the connections combo box. Each time users
 * load, it makes every grid column visible again and then collapses the columns the view model
 * reports as empty. It also stops the user from opening the connection drop-down once a connection
 * is selected and the view model marks it as not editable. Exceptions are written to the shared
 * log file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    public partial class PageImapSourceMailboxes : UserControl
    {
        /// <summary>
        /// Maps a CSV column kind to its position in m_loadedUsersGrid.Columns; only these five
        /// columns can ever be collapsed.
        /// </summary>
        private Dictionary<EnumCsvColumn, int> m_columnsDictionary = new Dictionary<EnumCsvColumn, int>();

        public PageImapSourceMailboxes()
        {
            InitializeComponent();
            Loaded += OnControlLoaded;

            m_columnsDictionary.Add(EnumCsvColumn.Destination, 2);
            m_columnsDictionary.Add(EnumCsvColumn.Password, 3);
            m_columnsDictionary.Add(EnumCsvColumn.DestinationPassword, 4);
            m_columnsDictionary.Add(EnumCsvColumn.Surname, 5);
            m_columnsDictionary.Add(EnumCsvColumn.GivenName, 6);
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataContext is PageImapSourceMailboxesViewModel viewModel)
                {
                    viewModel.UsersLoadedEvent += OnUsersLoaded;
                }

                ComboboxConnections.Focus();
            }
            catch (Exception exc)
            {
                CSingletonT<CLogFile>.Instance.LogException(exc);
            }
        }

        private void OnUsersLoaded(object sender, EventArgs e)
        {
            try
            {
                PageImapSourceMailboxesViewModel viewModel = DataContext as PageImapSourceMailboxesViewModel;

                if (viewModel == null)
                {
                    return;
                }

                // Resetting first lets a column collapsed by an earlier load reappear when the new
                // data fills it.
                foreach (DataGridColumn column in m_loadedUsersGrid.Columns)
                {
                    column.Visibility = Visibility.Visible;
                }

                // Empty columns without a grid position are skipped, so the indexer below never
                // sees a missing key; e.g. Password and Surname empty collapse columns 3 and 5.
                foreach (EnumCsvColumn emptyColumn in viewModel.EmptyColumnsList.Where((EnumCsvColumn emptyColumn) =>
                {
                    return m_columnsDictionary.ContainsKey(emptyColumn);
                }))
                {
                    m_loadedUsersGrid.Columns[m_columnsDictionary[emptyColumn]].Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exc)
            {
                CSingletonT<CLogFile>.Instance.LogException(exc);
            }
        }

        private void OnConnectionsDropDownOpened(object sender, EventArgs e)
        {
            try
            {
                if (!(DataContext is PageImapSourceMailboxesViewModel))
                {
                    return;
                }

                PageImapSourceMailboxesViewModel viewModel = (DataContext as PageImapSourceMailboxesViewModel);

                // An editable connection may be changed freely, so the drop-down opens as usual.
                if (viewModel.IsConnectionEditable)
                {
                    return;
                }
                // With nothing selected yet, the user still has to be able to choose a source.
                if (viewModel.ComboBoxViewModel.SelectedItem == null)
                {
                    return;
                }

                MessageBox.Show("You can't change the source server for a migration job that has already started.", ApplicationInfo.Name, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // The drop-down has already opened, so it is closed here to block picking another
                // connection.
                ComboboxConnections.IsDropDownOpen = false;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
