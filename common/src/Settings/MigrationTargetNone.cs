using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// No target: the source is not matched and is not migrated.
    /// </summary>
    [Serializable]
    public class MigrationTargetNone : MigrationTarget
    {
        public override string TargetName
        {
            get { return string.Empty; }
        }
    }
}
