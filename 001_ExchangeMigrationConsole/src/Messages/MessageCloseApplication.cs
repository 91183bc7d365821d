/*
 * Empty marker message that carries no data, so its type alone is the signal.
 */
namespace ExchangeMigration.Console.Messages
{
	internal class MessageCloseApplication
	{
		public MessageCloseApplication()
		{
		}
	}
}
