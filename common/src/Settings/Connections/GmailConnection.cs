using System;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// The Gmail IMAP server, imap.gmail.com on port 993 over SSL.
    /// </summary>
    [Serializable]
    public class GmailConnection : ImapConnection
    {
        public GmailConnection()
            : this(Guid.NewGuid(), new ImapThrottlingSettings())
        {
        }

        public GmailConnection(Guid id, ImapThrottlingSettings throttlingSettings)
            : base(id, "imap.gmail.com", 993, true, throttlingSettings)
        {
        }
    }
}
