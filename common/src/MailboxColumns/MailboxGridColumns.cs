using System;
using System.ComponentModel;

namespace C2ExchangeMigration.Common.MailboxColumns
{
    /// <summary>
    /// Columns of the mailbox grid of a job; the description is the column header.
    /// </summary>
    [Serializable]
    public enum MailboxGridColumns
    {
        /// <summary>
        /// Must stay first, at value 0, because ColumnNameToEnum returns the default value when no
        /// header matches.
        /// </summary>
        [Description("Unknown")] Unknown,
        /// <summary>
        /// ColumnNameToEnum matches these headers ignoring case, so two members must not share one.
        /// Changing a header also changes which saved column names it still matches.
        /// </summary>
        [Description("Source mailbox")] SourceMailboxEmail,
        [Description("Email address")] EmailAddress,
        [Description("Mailbox display name")] MailboxDisplayName,
        [Description("Display name")] DisplayName,
        [Description("First name")] FirstName,
        [Description("Last name")] LastName,
        [Description("Alias")] Alias,
        [Description("Department")] Department,
        [Description("Server")] Server,
        [Description("Exchange database")] ExchangeDatabase,
        [Description("Mailbox type")] MailboxType,
        [Description("Binding type")] BindingType,
        [Description("Target mailbox")] TargetMailbox,
        [Description("Target mailbox display name")] TargetMailboxDisplayName,
        [Description("Target mailbox type")] TargetMailboxType,
        [Description("Match action")] MatchAction,
        [Description("Automatch result details")] AutomatchResultDetails,
        [Description("License")] License,
        [Description("Priority")] Priority,
        [Description("Migration status")] MigrationStatus,
        [Description("Total items")] TotalItemCount,
        [Description("Migrated items")] MigratedItemsCount,
        [Description("Excluded items")] ExcludedItemsCount,
        [Description("Failed items")] FailedItemsCount,
        [Description("Speed")] Speed,
        [Description("Time left")] TimeLeft,
    }
}
