/*
 * Carries no data; only its type identifies the message.
 */
namespace ExchangeMigration.Console.Messages
{
    internal class MessageAlertOptionsSelectConnectionsTab
    {
    }
}
