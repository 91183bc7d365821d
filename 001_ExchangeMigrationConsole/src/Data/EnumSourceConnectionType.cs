/*
 * Distinguishes the two kinds of migration source connection: IMAP and Exchange.
 */
namespace ExchangeMigration.Console.Data
{
    internal enum EnumSourceConnectionType
    {
        IMAP,
        Exchange
    }
}
