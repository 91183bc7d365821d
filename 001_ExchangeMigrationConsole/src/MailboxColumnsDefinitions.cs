/*
 * Gives each mailbox grid column a display string. Every property passes one MailboxGridColumns
 * value to ColumnHelpers.ToResourceStringEx and returns the result. Nothing is stored, so each
 * read calls the helper again and reflects what it returns at that moment. The class holds no
 * state and needs no initialisation or particular order of calls.
 */
using C2ExchangeMigration.Common.MailboxColumns;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// Being static, the class cannot be instantiated, and its members are read directly from the
    /// type.
    /// </summary>
    public static class MailboxColumnsDefinitions
    {
        /// <summary>
        /// Property name and enum member match one to one here and throughout. Adding a column
        /// follows the same pattern: add the MailboxGridColumns value, then a property of the same
        /// name here.
        /// </summary>
        public static string Alias => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.Alias);

        public static string BindingType => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.BindingType);

        public static string Department => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.Department);
        public static string MailboxType => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.MailboxType);
        /// <summary>
        /// TargetMailboxType has its own enum value next to MailboxType, so source and target types
        /// get separate strings.
        /// </summary>
        public static string TargetMailboxType => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.TargetMailboxType);
        public static string EmailAddress => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.EmailAddress);

        public static string ExchangeDatabase => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.ExchangeDatabase);

        public static string ExcludedItemsCount => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.ExcludedItemsCount);

        public static string FailedItemsCount => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.FailedItemsCount);

        public static string FirstName => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.FirstName);

        public static string LastName => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.LastName);

        public static string MailboxDisplayName => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.MailboxDisplayName);

        public static string MigratedItemsCount => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.MigratedItemsCount);

        public static string MigrationStatus => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.MigrationStatus);

        public static string Priority => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.Priority);

        public static string Server => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.Server);

        public static string Speed => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.Speed);

        public static string TargetMailbox => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.TargetMailbox);

        public static string TargetMailboxDisplayName => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.TargetMailboxDisplayName);

        public static string TimeLeft => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.TimeLeft);

        public static string TotalItemCount => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.TotalItemCount);

        /// <summary>
        /// Unknown is mapped like any other column, so whatever string the helper returns for it is
        /// exposed under this name as well.
        /// </summary>
        public static string Unknown => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.Unknown);

        public static string MatchAction => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.MatchAction);

        public static string License => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.License);

        /// <summary>
        /// The order of properties has no effect, since each string is looked up by its enum value
        /// alone.
        /// </summary>
        public static string AutomatchResultDetails => ColumnHelpers.ToResourceStringEx(MailboxGridColumns.AutomatchResultDetails);
    }
}
