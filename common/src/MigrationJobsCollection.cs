using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Settings;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Migration jobs as registered with the migration service.
    /// </summary>
    [Serializable]
    public class MigrationJobsCollection : List<MigrationJob>
    {
        public MigrationJobsCollection()
        {
        }

        public MigrationJobsCollection(IEnumerable<MigrationJob> jobs)
            : base(jobs)
        {
        }
    }
}
