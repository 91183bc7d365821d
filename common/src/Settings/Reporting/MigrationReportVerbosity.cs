namespace C2ExchangeMigration.Common.Settings.Reporting
{
    /// <summary>
    /// How much a mailed migration report tells.
    /// </summary>
    public enum MigrationReportVerbosity
    {
        /// <summary>Details of every mailbox.</summary>
        DETAILED,

        /// <summary>Details of the mailboxes with errors only.</summary>
        DETAILED_ERROR,

        /// <summary>A summary only.</summary>
        GENERAL,
    }
}
