namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// One row of an Exchange mailboxes CSV file, with the reason it was rejected.
    /// </summary>
    internal class CsvMailboxRowDescriptor
    {
        public long LineNumber { get; set; }
        public string SourceEmail { get; set; }
        public string SourceId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }
        public string TargetEmail { get; set; }
        public string TargetId { get; set; }
        public string SourceType { get; set; }
        public string TargetType { get; set; }
        public CsvMailboxLoadError ErrorReason { get; set; }
    }
}
