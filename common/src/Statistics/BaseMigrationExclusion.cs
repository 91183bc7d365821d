using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Reason why items were left out of a migration on purpose (e.g. by a filter).
    /// </summary>
    [Serializable]
    public abstract class BaseMigrationExclusion
    {
        public long AffectedItemCount { get; protected set; }

        public string Description { get; protected set; }

        protected BaseMigrationExclusion(long affectedItemCount, string strDescription)
        {
            AffectedItemCount = affectedItemCount;
            Description = strDescription;
        }
    }
}
