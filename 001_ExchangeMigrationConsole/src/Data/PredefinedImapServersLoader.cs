/*
 * Builds the preset IMAP connections offered for well-known public mail providers. Each call
 * returns a new list, and every entry except the first gets a newly generated Guid.
 */
using C2ExchangeMigration.Common.Settings.Connections;
using System;
using System.Collections.Generic;

namespace ExchangeMigration.Console.Data
{
    static class PredefinedImapServersLoader
    {
        public static IEnumerable<ImapConnection> Load()
        {
            // The first entry uses its own connection type; each other entry gets a host, a port,
            // a boolean that is true with 993 (the standard IMAP-over-TLS port) and false with 143
            // (the standard plain IMAP port), and default throttling settings.
            var list = new List<ImapConnection>();

            // GMail
            list.Add(new GmailConnection());

            // Outlook.com
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap-mail.outlook.com", 993, true, new ImapThrottlingSettings()));

            // Yahoo
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap.mail.yahoo.com", 993, true, new ImapThrottlingSettings()));

            // 1&1 Mail & Media GmbH, GMX Email
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap.gmx.com", 993, true, new ImapThrottlingSettings()));

            // AOL (America On Line)
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap.aol.com", 993, true, new ImapThrottlingSettings()));

            // Zoho Mail
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap.zoho.com", 993, true, new ImapThrottlingSettings()));

            // Lycos Mail
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap.lycos.com", 143, false, new ImapThrottlingSettings()));

            // Inbox.com Mail
            list.Add(new ImapConnection(System.Guid.NewGuid(), "imap.inbox.com", 993, true, new ImapThrottlingSettings()));

            return list;
        }
    }
}
