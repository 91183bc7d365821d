using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Failure affecting a folder's items as a whole (e.g. access denied).
    /// </summary>
    [Serializable]
    public class FolderMigrationFailure : BaseMigrationFailure
    {
        public FolderMigrationFailure(long affectedItemCount, string strDescription)
            : base(affectedItemCount, strDescription)
        {
        }
    }
}
