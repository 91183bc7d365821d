/*
 * Pairs a mailbox grid column with the checked state and display name kept by the base check list
 * item, so each checked entry identifies its column.
 */
using ExchangeMigration.Console.ViewModels;
using C2ExchangeMigration.Common.MailboxColumns;

namespace ExchangeMigration.Console.Models
{
    public class ColumnCheckListItemModel : CheckListItemModel
    {
        public MailboxGridColumns Column { get; private set; }
       
        public ColumnCheckListItemModel(MailboxGridColumns column, bool bIsChecked, string strDisplayName) : base(bIsChecked, strDisplayName)
        {
            Column = column;
        }
    }
}
