namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// Represents possible CSV load errors.
    /// </summary>
    internal enum CsvLoadError
    {
        /// <summary>
        /// None means the row loaded without error.
        /// </summary>
        None,
        DuplicatedEntry,
        NoLoginOrEmailProvided,
        EmptyPassword
    }
}
