using System;
using System.ComponentModel;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Progress of creating the target mailbox of a migration.
    /// </summary>
    [Serializable]
    public enum MailboxCreationStatus
    {
        [Description("None")] None,
        [Description("Not created")] NotCreated,
        [Description("Pending")] Pending,
        [Description("Creating mailbox")] InProgress,
        [Description("Created")] Created,
        [Description("Mailbox created")] Complete,
        [Description("Creation failed")] Failed,
        [Description("Error")] Error,
    }
}
