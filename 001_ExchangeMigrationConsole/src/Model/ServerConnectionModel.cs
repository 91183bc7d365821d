/*
 * Bindable wrapper that exposes a connection together with its display name and a localized label
 * for its type. The constructor writes the backing fields directly, so it raises no change
 * notifications. Update goes through the private setters, so SetProperty can notify bound views of
 * each new value. Both reject a null connection and get the label from GetTypeName, which throws
 * for any connection type it does not recognize.
 */
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Model
{
    internal class ServerConnectionModel : BindableBase
    {
        #region fields

        private string m_strDisplayName;
        private string m_strTypeName;
        private Connection m_Data;

        #endregion

        #region properties

        public string DisplayName
        {
            get
            {
                return m_strDisplayName;
            }
            private set
            {
                SetProperty(ref m_strDisplayName, value);
            }
        }

        public string TypeName
        {
            get
            {
                return m_strTypeName;
            }
            private set
            {
                SetProperty(ref m_strTypeName, value);
            }
        }

        public Connection Data
        {
            get
            {
                return m_Data;
            }
            private set
            {
                SetProperty(ref m_Data, value);
            }
        }

        #endregion

        #region constructor

        public ServerConnectionModel(Connection connection)
        {
            Ensure.ParamNotNull(connection, "connection");

            // Fields are assigned directly because no view is bound yet while the object is being
            // constructed.
            m_Data = connection;
            m_strDisplayName = connection.DisplayName;
            m_strTypeName = GetTypeName(connection);
        }

        #endregion

        #region public methods

        public void Update(Connection connection, bool bAuthorizationError)
        {
            Ensure.ParamNotNull(connection, "connection");

            // Each assignment goes through SetProperty, so a view bound to this model can refresh
            // the changed values.
            this.Data = connection;
            this.DisplayName = connection.DisplayName;
            this.TypeName = GetTypeName(connection);
        }

        #endregion

        #region private methods

        /// <summary>
        /// The checks run top to bottom and the first matching type wins. If one of these
        /// connection classes derives from another, the more derived check must stay above its
        /// base.
        /// </summary>
        private string GetTypeName(Connection connection)
        {
            if (connection is MapiConnection)
            {
                return Resources.IDS_CONNECTION_TYPE_EXCHANGE_MAPI;
            }
            else if (connection is ImapConnection)
            {
                return Resources.IDS_CONNECTION_TYPE_IMAP;
            }
            else if (connection is Office365Connection)
            {
                return Resources.IDS_CONNECTION_TYPE_OFFICE365;
            }
            else if (connection is ExchangeConnection)
            {
                return Resources.IDS_CONNECTION_TYPE_EXCHANGE_EWS;
            }
            else
            {
                // Any other type, including a plain Connection, throws here, so the constructor
                // and Update fail with it.
                throw new System.ArgumentOutOfRangeException("connection");
            }
        }

        #endregion
    }
}
