using System;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// Alert about one mailbox (or other migration source) of a job.
    /// </summary>
    [Serializable]
    public class MigrationAlertMailboxBase : MigrationAlert
    {
        public Guid AssignmentID { get; set; }

        /// <summary>
        /// Name of the source the alert is about, e.g. the mailbox address.
        /// </summary>
        public string SourceName { get; set; }

        public MigrationAlertMailboxBase()
        {
            SourceName = string.Empty;
        }
    }
}
