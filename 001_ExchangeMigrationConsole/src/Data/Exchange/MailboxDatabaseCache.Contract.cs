/*
 * Serializable root of the mailbox database cache, holding per-connection items that
 * MailboxDatabaseCacheManager loads from and stores to XML.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ExchangeMigration.Console.Data.Exchange
{
	[DataContract(Namespace = "http://www.calnelia.com")]
	public class MailboxDatabaseCache
	{
		#region Properties

		/// <summary>
		/// The private setter still lets DataContractSerializer fill the list.
		/// </summary>
		[DataMember]
		public List<MailboxDatabaseCacheItem> Items { get; private set; }

		#endregion

		#region Constructor

		public MailboxDatabaseCache()
		{
			Items = new List<MailboxDatabaseCacheItem>();
		}

		#endregion
	}
}
