using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// One source of a job (a mailbox, an archive or the public folders) and the target it is
    /// migrated to.
    /// </summary>
    [Serializable]
    public class MigrationAssignment
    {
        /// <summary>
        /// An assignment without a target yet.
        /// </summary>
        public MigrationAssignment(Guid assignmentID, MigrationSource migrationSource)
            : this(assignmentID, migrationSource, new MigrationTargetNone())
        {
        }

        /// <summary>
        /// Enabled unless the target is MigrationTargetNone, which is never migrated.
        /// </summary>
        public MigrationAssignment(Guid assignmentID, MigrationSource migrationSource, MigrationTarget migrationTarget)
        {
            AssignmentID = assignmentID;
            MigrationSource = migrationSource;
            MigrationTarget = migrationTarget ?? new MigrationTargetNone();
            MatchingDescription = new MatchingDescription();
            Enabled = !(MigrationTarget is MigrationTargetNone);
        }

        public Guid AssignmentID { get; set; }

        public MigrationSource MigrationSource { get; set; }

        public MigrationTarget MigrationTarget { get; set; }

        public MatchingDescription MatchingDescription { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Assignments with a lower number are migrated first.
        /// </summary>
        public int Priority { get; set; }
    }
}
