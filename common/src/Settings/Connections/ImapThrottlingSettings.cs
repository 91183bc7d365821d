using System;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// Limits kept per mailbox when reading an IMAP server; zero means no limit.
    /// </summary>
    [Serializable]
    public class ImapThrottlingSettings
    {
        /// <summary>
        /// Seconds to wait after the server refuses a request.
        /// </summary>
        public int CustomBackoffTime { get; set; }

        public int MaxImapSessionsPerMailbox { get; set; }

        public long HourlyAllowedBytesPerMailbox { get; set; }

        public long DailyAllowedBytesPerMailbox { get; set; }
    }
}
