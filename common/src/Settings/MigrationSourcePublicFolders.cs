using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The public folders of the source organization.
    /// </summary>
    [Serializable]
    public class MigrationSourcePublicFolders : MigrationSource
    {
        public MigrationSourcePublicFolders()
            : base("Public.Folders.Id")
        {
        }

        public override string SourceName
        {
            get { return "Public Folders"; }
        }
    }
}
