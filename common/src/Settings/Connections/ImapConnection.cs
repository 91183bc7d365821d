using System;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// An IMAP source server; the mailboxes log on with their own credentials.
    /// </summary>
    [Serializable]
    public class ImapConnection : Connection
    {
        public ImapConnection()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Defaults to port 993 over SSL.
        /// </summary>
        public ImapConnection(Guid id)
            : this(id, string.Empty, 993, true, new ImapThrottlingSettings())
        {
        }

        public ImapConnection(Guid id, string strHostName, int nPort, bool bUseSecureConnection, ImapThrottlingSettings throttlingSettings)
            : base(id)
        {
            // Null host becomes empty, so DisplayName stays empty until a host is set.
            HostName = strHostName ?? string.Empty;
            Port = nPort;
            UseSecureConnection = bUseSecureConnection;
            // Null gives new settings with every limit zero, which means no limit.
            ThrottlingSettings = throttlingSettings ?? new ImapThrottlingSettings();
        }

        public string HostName { get; set; }

        public int Port { get; set; }

        public bool UseSecureConnection { get; set; }

        public ImapThrottlingSettings ThrottlingSettings { get; set; }

        public override string DisplayName
        {
            // An IMAP connection has no account of its own, so the host name names it.
            get { return HostName; }
        }
    }
}
