/*
 * Builds a combo box list of connections followed by two command entries for adding and managing
 * connections. Picking a command entry forwards to the externally assigned CommandAddNewConnection
 * or CommandManageConnections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    internal class ConnectionsComboBoxViewModel : ComboBoxViewModel
    {
        public RelayCommand CommandAddNewConnection { get; set; }

        public RelayCommand CommandManageConnections { get; set; }

        /// <summary>
        /// Starts with no connections, so only the two command entries are present.
        /// </summary>
        public ConnectionsComboBoxViewModel(string strDisplayNameAdd, string strDisplayNameManage) : this(new Connection[0], strDisplayNameAdd, strDisplayNameManage)
        {
        }

        public ConnectionsComboBoxViewModel(IEnumerable<Connection> connections, string strDisplayNameAdd, string strDisplayNameManage) : base(connections.Select(connection => new ComboBoxItemConnectionModel(connection)))
        {
            // The command entries are appended after the connection items, so they sit at the end
            // of the list.
            Items.Add(new ComboBoxItemCommandModel(strDisplayNameAdd, OnCommandAddConnection));
            Items.Add(new ComboBoxItemCommandModel(strDisplayNameManage, OnCommandManageConnections));
        }

        public void SelectConnection(Guid id)
        {
            // Matches only connection items by ConnectionID, so command entries are never selected
            // this way.
            SelectItem<ComboBoxItemConnectionModel>(connection => connection.ConnectionID == id);
        }

        internal void ReloadConnections(IEnumerable<Connection> connections)
        {
	        ReloadItems(connections.Select(element => new ComboBoxItemConnectionModel(element)));
	    }

        private void OnCommandAddConnection()
        {
            try
            {
                // Nothing happens if the owner has not assigned the command, and any exception it
                // throws is discarded.
                CommandAddNewConnection?.Execute(null);
            }
            catch (Exception) { }
        }

        private void OnCommandManageConnections()
        {
            try
            {
                CommandManageConnections?.Execute(null);
            }
            catch (Exception) { }
        }
    }
}
