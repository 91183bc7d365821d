using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Migration counts of one folder with its subfolders; a mailbox's statistics hold the root.
    /// </summary>
    [Serializable]
    public class FolderMigrationStatistics
    {
        public string Name { get; set; }

        public FolderDataType FolderType { get; set; }

        /// <summary>
        /// Items in this folder alone, not in its subfolders.
        /// </summary>
        public long TotalItemCount { get; set; }

        public long MigratedItemCount { get; set; }

        public List<BaseMigrationExclusion> Exclusions { get; private set; }

        public List<BaseMigrationFailure> Failures { get; private set; }

        public List<FolderMigrationStatistics> Folders { get; private set; }

        public FolderMigrationStatistics(string strName, FolderDataType folderType)
        {
            Name = strName;
            FolderType = folderType;
            Exclusions = new List<BaseMigrationExclusion>();
            Failures = new List<BaseMigrationFailure>();
            Folders = new List<FolderMigrationStatistics>();
        }
    }
}
