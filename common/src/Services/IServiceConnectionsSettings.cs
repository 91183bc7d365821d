using C2ExchangeMigration.Common.Settings.Connections;

namespace C2ExchangeMigration.Common.Services
{
    /// <summary>
    /// Migration service storage of the saved source and target connections.
    /// </summary>
    public interface IServiceConnectionsSettings
    {
        Connection[] QuerySourceConnections();

        Connection[] QueryTargetConnections();

        void RegisterSourceConnection(Connection connection);

        void RegisterTargetConnection(Connection connection);

        /// <summary>
        /// Replaces all saved source connections with the given ones.
        /// </summary>
        void ReloadSourceConnections(Connection[] connections);

        /// <summary>
        /// Replaces all saved target connections with the given ones.
        /// </summary>
        void ReloadTargetConnections(Connection[] connections);
    }
}
