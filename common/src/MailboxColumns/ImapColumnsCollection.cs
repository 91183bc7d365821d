using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.MailboxColumns
{
    /// <summary>
    /// Default columns of an IMAP source job, which has no mailbox types.
    /// </summary>
    [DataContract]
    public class ImapColumnsCollection : ColumnsCollectionBase
    {
        public ImapColumnsCollection()
        {
            // No MailboxType or TargetMailboxType columns. Only a new instance gets these
            // defaults, and a loaded layout holds just the stored columns.
            Columns.AddRange(new[]
            {
                MailboxGridColumns.SourceMailboxEmail, MailboxGridColumns.MailboxDisplayName, MailboxGridColumns.TargetMailbox,
                MailboxGridColumns.MigrationStatus, MailboxGridColumns.Priority, MailboxGridColumns.TotalItemCount,
                MailboxGridColumns.MigratedItemsCount, MailboxGridColumns.FailedItemsCount, MailboxGridColumns.Speed,
                MailboxGridColumns.TimeLeft,
            });
        }
    }
}
