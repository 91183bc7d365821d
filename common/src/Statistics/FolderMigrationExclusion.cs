using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Exclusion of a folder's items as a whole.
    /// </summary>
    [Serializable]
    public class FolderMigrationExclusion : BaseMigrationExclusion
    {
        public FolderMigrationExclusion(long affectedItemCount, string strDescription)
            : base(affectedItemCount, strDescription)
        {
        }
    }
}
