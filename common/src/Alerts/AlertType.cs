using System;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// Kind of a migration alert; notification settings select alerts by these values.
    /// </summary>
    [Serializable]
    public enum AlertType
    {
        /// <summary>
        /// Values follow declaration order, so inserting or reordering members changes the numbers
        /// held by serialized alerts and settings. Unspecified is 0, what a new alert holds until
        /// its type is set.
        /// </summary>
        Unspecified,

        // Jobs
        JobStarted,
        JobStopped,
        JobAborted,
        JobSuspended,
        JobFinished,
        JobFailed,
        JobBlocked,

        // Mailbox migrations
        MigrationStarted,
        MigrationSuspended,
        MigrationEnded,
        MigrationEnded_NoSourceArchive,
        MigrationFailed,
        MigrationCommitted,
        InitMigrationError,
        CopyRequestAlreadyExists,
        StartMigrationSent,
        IncrementalSyncSent,
        HandCopyFull,
        HandCopyPartially,
        FullCopyContinued,
        StatusChange,
        MailboxCompleted,
        MailboxCompletedWithErrors,
        MailboxFailed,
        FailedMailboxCreation,
        FailedItemsReached,
        ALERT_TYPE_ITEM_MIGRATION_FAILURE,
        ALERT_TYPE_FOLDER_MIGRATION_FAILURE,

        // Servers
        SourceHostServerUnavailable,
        TargetHostServerUnavailable,

        // Licensing
        LicenseError,
        LicenseExpired,
        ALERT_TYPE_LICENSE_EXPIRATION_WARNING,
        MigrationsLimit,
        FreeLicenseLimit,
        TrialLicenseLimit,
        TooManyUsers,

        // System
        LogfileChange,
        ALERT_TYPE_SYSTEM,
    }
}
