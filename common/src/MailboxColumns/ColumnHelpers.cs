using System;
using System.Linq;

namespace C2ExchangeMigration.Common.MailboxColumns
{
    /// <summary>
    /// Converts between mailbox grid columns and their headers.
    /// </summary>
    public static class ColumnHelpers
    {
        /// <summary>
        /// Header text of the column.
        /// </summary>
        public static string ToResourceStringEx(this MailboxGridColumns column)
        {
            return column.ToDescription();
        }

        /// <summary>
        /// Column whose header (or member name) matches, ignoring case; Unknown when none does.
        /// </summary>
        public static MailboxGridColumns ColumnNameToEnum(string strColumnName)
        {
            return Enum.GetValues(typeof(MailboxGridColumns)).Cast<MailboxGridColumns>()
                .FirstOrDefault(column => string.Equals(column.ToResourceStringEx(), strColumnName, StringComparison.OrdinalIgnoreCase)
                                       || string.Equals(column.ToString(), strColumnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
