using System;
using System.ComponentModel;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// State of a migration job or of one mailbox migration; the description is the text shown
    /// to the user. A migrating job is read as Idle by the jobs list, Active by the job summary, Running by the
    /// grid and the licence dialog and Migrating by the status image: one state under four names.
    /// </summary>
    [Serializable]
    public enum MigrationStatus
    {
        [Description("Unknown")] None,
        [Description("Not started")] NotStarted,
        [Description("Listing mailboxes")] OnlyListingMailboxes,
        [Description("Not migrated")] NotMigrated,
        [Description("Don't migrate")] DontMigrate,
        [Description("Scheduled")] Scheduled,
        [Description("Pending")] Pending,
        [Description("Queued")] Queued,
        [Description("Initializing")] Initializing,
        [Description("Enumerating")] Enumerating,
        [Description("Preparing")] Preparing,
        [Description("Migrating")] Idle,
        [Description("Notice")] Notice,
        [Description("In progress")] InProgress,
        [Description("Staged")] Staged,
        [Description("Final sync in progress")] FinalSyncInProgress,
        [Description("Finalizing")] Finalizing,
        [Description("Committing")] Committing,
        [Description("Paused")] Paused,
        [Description("Suspended")] Suspended,
        [Description("Stopping")] StopRequested,
        [Description("Stopped")] Stopped,
        [Description("Cancelled")] Cancelled,
        [Description("Skipped")] Skipped,
        [Description("Completed")] Completed,
        [Description("Completed with errors")] CompletedWithErrors,
        [Description("Ended")] End,
        [Description("Error")] Error,
        [Description("Migrating")] Active = Idle,
        [Description("Migrating")] Running = Idle,
        [Description("Migrating")] Migrating = Idle,
    }
}
