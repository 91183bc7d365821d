using System;
using System.ComponentModel;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Progress of validating the target mailbox of a migration.
    /// </summary>
    [Serializable]
    public enum MailboxValidationStatus
    {
        [Description("Not requested")] NotRequested,
        [Description("Validating")] InProgress,
        [Description("Invalid")] Invalid,
    }
}
