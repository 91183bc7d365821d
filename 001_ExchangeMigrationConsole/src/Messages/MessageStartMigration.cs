/*
 * Message types passed to whatever receives them. Seven of the eight are empty markers, so their
 * type alone is the signal. Only the mailbox-matching message carries data: an all-mailboxes flag
 * that is set once at construction and read-only afterwards.
 */
namespace ExchangeMigration.Console.Messages
{
	internal class MessageMigrationJobStart
	{
		public MessageMigrationJobStart()
		{
		}
	}


	internal class MessageMigrationJobStop
	{
		public MessageMigrationJobStop()
		{
		}
	}


	internal class MessageEditSourceMailboxPassword
	{
		public MessageEditSourceMailboxPassword()
		{
		}
	}


	internal class MessageMatchMailboxes
	{
		public bool AllMailboxes { get; private set; }

		public MessageMatchMailboxes(bool bAllMailboxes)
		{
			AllMailboxes = bAllMailboxes;
		}
	}


	internal class MessageResetMailboxMigrationState
	{
		public MessageResetMailboxMigrationState()
		{
		}
	}


	internal class MessageSetPriorityForMailboxesSelected
	{
		public MessageSetPriorityForMailboxesSelected()
		{
		}
	}


	internal class MessageSourceConnectionsChanged
	{
		public MessageSourceConnectionsChanged()
		{
		}
	}


	internal class MessageTargetConnectionsChanged
	{
		public MessageTargetConnectionsChanged()
		{
		}
	}
}
