/*
 * Records the mailbox database names for one connection; MailboxDatabaseCacheManager.Update
 * replaces any item with the same ConnectionID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ExchangeMigration.Console.Data.Exchange
{
	[DataContract(Namespace = "http://www.calnelia.com")]
	public class MailboxDatabaseCacheItem
	{
		#region Properties

		[DataMember]
		public Guid ConnectionID { get; private set; }

		[DataMember]
		public List<string> MailboxDatabases { get; private set; }

		#endregion

		#region Constructor

		public MailboxDatabaseCacheItem(Guid connectionID, IEnumerable<string> elements)
		{
			ConnectionID = connectionID;
			// Copies the input into a new list, so later changes to the caller's collection don't
			// change the item; a null input throws.
			MailboxDatabases = new List<string>(elements);
		}

		#endregion
	}
}
