using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Reason why items could not be migrated.
    /// </summary>
    [Serializable]
    public abstract class BaseMigrationFailure
    {
        /// <summary>
        /// This is a count, so one failure can stand for many items; the statistics totals add
        /// these counts.
        /// </summary>
        public long AffectedItemCount { get; protected set; }

        public string Description { get; protected set; }

        protected BaseMigrationFailure(long affectedItemCount, string strDescription)
        {
            AffectedItemCount = affectedItemCount;
            Description = strDescription;
        }
    }
}
