using System;
using System.Collections.Generic;
using System.Linq;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The assignments of a job.
    /// </summary>
    [Serializable]
    public class MigrationAssignments : List<MigrationAssignment>
    {
        public MigrationAssignments()
        {
        }

        public MigrationAssignments(IEnumerable<MigrationAssignment> assignments)
            : base(assignments)
        {
        }

        /// <summary>
        /// The assignment with the given ID, or null when the job has none.
        /// </summary>
        public MigrationAssignment this[Guid assignmentID]
        {
            get { return this.FirstOrDefault(a => a.AssignmentID == assignmentID); }
        }
    }
}
