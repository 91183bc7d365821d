using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Exclusion of a single item.
    /// </summary>
    [Serializable]
    public class ItemMigrationExclusion : BaseMigrationExclusion
    {
        public string Subject { get; private set; }

        /// <summary>
        /// Item date the time filter compared (UTC); null when no date filter applied.
        /// </summary>
        public DateTime? FilteringTime { get; private set; }

        public ItemMigrationExclusion(string strSubject, DateTime? filteringTime, string strDescription)
            : base(1, strDescription)
        {
            Subject = strSubject;
            FilteringTime = filteringTime;
        }
    }
}
