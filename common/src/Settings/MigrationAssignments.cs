using System;
using System.Collections.Generic;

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
    }
}
