/*
 * Builds a combo box entry from a connection. The entry keeps the connection's ID and a display
 * name prefixed with a label for the connection's type.
 */
using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Common;
using System;

namespace ExchangeMigration.Console.Models
{
    public class ComboBoxItemConnectionModel : ComboBoxItemModel
    {
        public Guid ConnectionID { get; private set; }

        public ComboBoxItemConnectionModel(Connection connection) : base(string.Empty)
        {
            Ensure.ParamNotNull(connection, "connection");
            ConnectionID = connection.ID;
            DisplayName = connection.DisplayName;

            Update(connection);
        }

        /// <summary>
        /// Each type test is a separate if, not an else-if. If an instance passes more than one
        /// test, the last matching test sets the name. A connection that matches none keeps the
        /// plain name set from connection.DisplayName.
        /// </summary>
        private void Update(Connection connection)
        {
            if (connection is MapiConnection)
            {
                // For a MAPI connection named Main, the name becomes the MAPI type label, then " -
                // ", then Main.
                DisplayName = String.Format("{0} - {1}",
                    Resources.IDS_CONNECTION_TYPE_EXCHANGE_MAPI, connection.DisplayName);
            }

            if (connection is ImapConnection)
            {
                DisplayName = String.Format("{0} - {1}", 
                    Resources.IDS_CONNECTION_TYPE_IMAP, connection.DisplayName);
            }

            if (connection is Office365Connection)
            {
                DisplayName = String.Format("{0} - {1}",
                    Resources.IDS_CONNECTION_TYPE_OFFICE365, connection.DisplayName);
            }

            if (connection is ExchangeConnection)
            {
                DisplayName = String.Format("{0} - {1}", 
                    Resources.IDS_CONNECTION_TYPE_EXCHANGE_EWS, connection.DisplayName);
            }
        }
    }
}
