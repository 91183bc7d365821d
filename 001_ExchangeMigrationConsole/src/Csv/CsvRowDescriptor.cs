namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// One row of a users CSV file (IMAP users, or users already matched to targets), with the
    /// reason it was rejected.
    /// </summary>
    internal class CsvRowDescriptor
    {
        public long LineNumber { get; set; }
        public string LoginOrEmail { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }
        public string SourceType { get; set; }
        public string TargetType { get; set; }
        public string MatchedToEmail { get; set; }
        public CsvLoadError ErrorReason { get; set; }
    }
}
