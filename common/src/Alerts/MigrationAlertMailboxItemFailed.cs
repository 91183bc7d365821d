using System;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// A mailbox item failed to migrate.
    /// </summary>
    [Serializable]
    public class MigrationAlertMailboxItemFailed : MigrationAlertMailboxBase
    {
    }
}
