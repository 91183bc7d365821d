using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.MailboxColumns
{
    /// <summary>
    /// Default columns of an Exchange (or Office 365) source job.
    /// </summary>
    [DataContract]
    public class ExchangeColumnsCollection : ColumnsCollectionBase
    {
        public ExchangeColumnsCollection()
        {
            // Only a new instance gets these defaults. A loaded layout, built without its
            // constructor, holds just the stored columns.
            Columns.AddRange(new[]
            {
                MailboxGridColumns.SourceMailboxEmail, MailboxGridColumns.MailboxDisplayName, MailboxGridColumns.MailboxType,
                MailboxGridColumns.TargetMailbox, MailboxGridColumns.TargetMailboxType, MailboxGridColumns.MigrationStatus,
                MailboxGridColumns.Priority, MailboxGridColumns.TotalItemCount, MailboxGridColumns.MigratedItemsCount,
                MailboxGridColumns.FailedItemsCount, MailboxGridColumns.Speed, MailboxGridColumns.TimeLeft,
            });
        }
    }
}
