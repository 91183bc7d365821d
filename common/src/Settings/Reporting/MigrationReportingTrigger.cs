namespace C2ExchangeMigration.Common.Settings.Reporting
{
    /// <summary>
    /// Events that send a migration report.
    /// </summary>
    public enum MigrationReportingTrigger
    {
        /// <summary>The whole migration of a job has finished.</summary>
        WholeMigrationFinish,

        /// <summary>The scheduler has started a job.</summary>
        SchedulerStart,

        /// <summary>The migration of a mailbox has finished.</summary>
        MailboxMigrationFinish,

        /// <summary>An error has occurred.</summary>
        ErrorOccurr,
    }
}
