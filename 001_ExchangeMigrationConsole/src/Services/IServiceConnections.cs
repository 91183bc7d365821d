using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Common;
using System.Collections.Generic;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Represents an interface of a type providing connection settings management, both: local and global.
    /// </summary>
    interface IServiceConnections
    {
        /// <summary>
        /// Gets observable list of a source connections.
        /// </summary>
        ObservableListEx<Connection> SourceConnections
        {
            // The list can be observed, so the UI updates when connections are registered or
            // reloaded.
            get;
        }

        /// <summary>
        /// Registers a given source connection settings within management system.
        /// </summary>
        void RegisterSourceConnection(Connection connection);

        /// <summary>
        /// Registers a given target connection settings within a management system.
        /// </summary>
        void RegisterTargetConnection(EwsConnection connection);

        /// <summary>
        /// Replaces current (in-memory) list of a source connections with a given one.
        /// </summary>
        void ReloadSourceConnections(IEnumerable<Connection> connections);

        /// <summary>
        /// Replaces current (in-memory) list of a target connections with a given one.
        /// </summary>
        void ReloadTargetConnections(IEnumerable<EwsConnection> connections);

        /// <summary>
        /// Gets observable list of a target connections.
        /// </summary>
        ObservableListEx<EwsConnection> TargetConnections
        {
            get;
        }

        /// <summary>
        /// Returns the settings for the connection service.
        /// </summary>
        IServiceConnectionsSettings GetConnectionServiceSettings();
    }
}
