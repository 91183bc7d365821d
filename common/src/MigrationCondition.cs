using System;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Condition of a migration: its status, timing, problem flags and the state of creating and
    /// validating the target mailbox. Exchanged with the migration service.
    /// </summary>
    [Serializable]
    public class MigrationCondition
    {
        public MigrationStatus Status { get; set; }

        /// <summary>
        /// Null until the migration starts.
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Null until the migration finishes or stops.
        /// </summary>
        public DateTime? FinishTime { get; set; }

        public bool IsCriticalError { get; set; }

        public bool IsWarning { get; set; }

        /// <summary>
        /// End of a pause (e.g. outside the scheduled hours); null when not paused.
        /// </summary>
        public DateTime? SuspensionEnd { get; set; }

        public bool IsMailboxCreationRequested { get; set; }

        public MailboxCreationStatus MailboxCreationStatus { get; set; }

        public bool IsMailboxValidationRequested { get; set; }

        public MailboxValidationStatus MailboxValidationStatus { get; set; }

        /// <summary>
        /// A condition with only a status: no times, no problems, no mailbox creation or validation.
        /// </summary>
        public MigrationCondition(MigrationStatus status)
            : this(status, null, null, false, false, false, MailboxCreationStatus.NotCreated, false, MailboxValidationStatus.NotRequested)
        {
        }

        public MigrationCondition(MigrationStatus status, DateTime? startTime, DateTime? finishTime, bool isCriticalError, bool isWarning,
            bool isMailboxCreationRequested, MailboxCreationStatus mailboxCreationStatus,
            bool isMailboxValidationRequested, MailboxValidationStatus mailboxValidationStatus)
        {
            Status = status;
            StartTime = startTime;
            FinishTime = finishTime;
            IsCriticalError = isCriticalError;
            IsWarning = isWarning;
            IsMailboxCreationRequested = isMailboxCreationRequested;
            MailboxCreationStatus = mailboxCreationStatus;
            IsMailboxValidationRequested = isMailboxValidationRequested;
            MailboxValidationStatus = mailboxValidationStatus;
        }
    }
}
