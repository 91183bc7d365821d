/*
 * Lists the reasons a CSV mailbox entry can be rejected, with None for no error.
 */
namespace ExchangeMigration.Console.Csv
{
    internal enum CsvMailboxLoadError
    {
        None,
        NoSourceEmailProvided,
        NoSourceIdProvided,
        NoTargetEmailProvided,
        NoTargetIdProvided,
        WrongSourceTypeProvided,
        DuplicatedSourceIdAndType,
        WrongTargetTypeProvided
    }
}
