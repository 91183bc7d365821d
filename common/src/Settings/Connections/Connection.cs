using System;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// A stored source or target server connection, identified by its ID.
    /// </summary>
    [Serializable]
    [KnownType(typeof(ExchangeConnection))]
    [KnownType(typeof(Office365Connection))]
    [KnownType(typeof(ImapConnection))]
    [KnownType(typeof(GmailConnection))]
    [KnownType(typeof(MapiConnection))]
    public abstract class Connection
    {
        protected Connection(Guid id)
        {
            ID = id;
        }

        public Guid ID { get; set; }

        /// <summary>
        /// Name shown in connection lists.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Logs on with a user name that has no domain part; null when not chosen.
        /// </summary>
        public bool? UseNoDomain { get; set; }
    }
}
