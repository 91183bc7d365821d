/*
 * Edits an IMAP source connection, including its per-mailbox throttling limits, and rebuilds a
 * connection from the edited values. If the host is the Gmail IMAP server, the rebuilt object is a
 * GmailConnection that receives the throttling settings through its constructor. Any other host
 * gives a plain ImapConnection with the settings assigned as a property.
 */
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [ExcludeFromCodeCoverage]
    internal class ConnectionConfigurationImapModel : ConnectionConfigurationModel
    {
        public ConnectionConfigurationImapModel() : this(new ImapConnection())
        {
        }

        public ConnectionConfigurationImapModel(ImapConnection connection) : base(connection)
        {
            

            // Requires a non-null connection with non-null ThrottlingSettings, since fields of
            // both are read directly.
            HostName = connection.HostName;
            Port = connection.Port;
            UseSecureConnection = connection.UseSecureConnection;

            //throttling configuration
            CustomBackoffTime = connection.ThrottlingSettings.CustomBackoffTime;
            MaxImapSessionsPerMailbox = connection.ThrottlingSettings.MaxImapSessionsPerMailbox;
            HourlyAllowedBytesPerMailbox = connection.ThrottlingSettings.HourlyAllowedBytesPerMailbox;
            DailyAllowedBytesPerMailbox = connection.ThrottlingSettings.DailyAllowedBytesPerMailbox;
        }

        protected override Connection OnConfigureConnection(Guid id)
        {
            // The throttling values are gathered once and used by both branches below.
            var throttlingSettings = new ImapThrottlingSettings
            {
                CustomBackoffTime = CustomBackoffTime,
                MaxImapSessionsPerMailbox = MaxImapSessionsPerMailbox,
                HourlyAllowedBytesPerMailbox = HourlyAllowedBytesPerMailbox,
                DailyAllowedBytesPerMailbox = DailyAllowedBytesPerMailbox
            };

            // HostName must be non-null here. The match ignores case, so "IMAP.Gmail.com" takes
            // the Gmail branch, but surrounding spaces or any other host name do not.
            if (HostName.Equals("imap.gmail.com", StringComparison.OrdinalIgnoreCase))
                return new GmailConnection(id, throttlingSettings)
                {
                    HostName = HostName,
                    Port = Port,
                    UseSecureConnection = UseSecureConnection                   
                };

            return new ImapConnection(id)
            {
                HostName = HostName,
                Port = Port,
                UseSecureConnection = UseSecureConnection,               
                ThrottlingSettings = throttlingSettings
            };
        }



        public string HostName { get; set; }
        public int Port { get; set; }
        public bool UseSecureConnection { get; set; }

        public int CustomBackoffTime { get; set; }
        public int MaxImapSessionsPerMailbox { get; set; }       
        public long HourlyAllowedBytesPerMailbox { get; set; }       
        public long DailyAllowedBytesPerMailbox { get; set; }
    }
}
