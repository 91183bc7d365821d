/*
 * List of IMAP connections for data-contract serialization; KnownType lets GmailConnection entries
 * serialize as their own subtype.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.Data
{
    [KnownType(typeof(GmailConnection))]
    [CollectionDataContract(Namespace = "http://www.calnelia.com")]
    public class ImapConnectionsCollection : List<ImapConnection>
    {
    }
}
