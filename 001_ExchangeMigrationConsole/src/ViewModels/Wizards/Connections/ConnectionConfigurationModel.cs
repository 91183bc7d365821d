/*
 * Base for the wizard's connection editors. It keeps the ID of the connection it was loaded from.
 * ConfigureConnection hands that ID to the subclass's OnConfigureConnection, so the rebuilt
 * connection keeps the same identity.
 */
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [ExcludeFromCodeCoverage]
    internal abstract class ConnectionConfigurationModel
    {
        #region Construction

        protected ConnectionConfigurationModel(Connection connection)
        {
            Ensure.ParamNotNull(connection, "connection");

            ID = connection.ID;
        }

        #endregion

        #region Operations

        public Connection ConfigureConnection()
        {
            return OnConfigureConnection(ID);
        }

        protected abstract Connection OnConfigureConnection(Guid id);

        #endregion

        #region Properties

        public Guid ID { get; private set; }

        #endregion
    }
}
