using System;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Condition of a whole migration job; adds whether the service is still listing its mailboxes.
    /// </summary>
    [Serializable]
    public class MigrationJobCondition : MigrationCondition
    {
        public bool IsEnumerating { get; set; }

        public MigrationJobCondition(MigrationStatus status, bool isEnumerating)
            : base(status)
        {
            IsEnumerating = isEnumerating;
        }
    }
}
