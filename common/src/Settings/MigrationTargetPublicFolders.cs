using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The public folders of the target organization.
    /// </summary>
    [Serializable]
    public class MigrationTargetPublicFolders : MigrationTarget
    {
        public override string TargetName
        {
            get { return "Public Folders"; }
        }
    }
}
