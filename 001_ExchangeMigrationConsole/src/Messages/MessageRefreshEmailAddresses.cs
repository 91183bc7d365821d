/*
 * Immutable message holding one flag, set once in the constructor, for whether all mailboxes are
 * covered.
 */
using System;

namespace ExchangeMigration.Console.Messages
{
	internal class MessageRefreshEmailAddresses
	{
		public bool AllMailboxes { get; private set; }

		public MessageRefreshEmailAddresses(bool bAllMailboxes)
		{
			AllMailboxes = bAllMailboxes;
		}
	}
}
