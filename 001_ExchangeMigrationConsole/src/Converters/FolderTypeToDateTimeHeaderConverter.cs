/*
 * Picks the column header text for an item's date from the bound FolderDataType, so the header
 * names the date that kind of folder's items are listed by. ConvertBack returns null, so binding
 * is one-way.
 */
using C2ExchangeMigration.Common;
using System;
using System.Windows.Data;

namespace ExchangeMigration.Console.Converters
{
    internal class FolderTypeToDateTimeHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value makes this unboxing cast throw; no fallback header is returned in that
            // case.
            switch ((FolderDataType)value)
            {
                case FolderDataType.GenericItems:
                case FolderDataType.OneNoteItems:
                case FolderDataType.Drafts:
                case FolderDataType.Junk:
                case FolderDataType.Outbox:
                // The cases above share the default, so any type not named below, such as contact,
                // note or recoverable folders, also gets "Last modified".
                default:
                    return "Last modified";

                case FolderDataType.MailItems:
                case FolderDataType.SharedMailItems:
                    return "Sent/received";

                case FolderDataType.AppointmentItems:
                case FolderDataType.ScheduleItems:
                case FolderDataType.JournalItems:
                case FolderDataType.SharedJournalItems:
                    return "End date";

                // Task folders name both dates in one header.
                case FolderDataType.TaskItems:
                case FolderDataType.ScheduleTasks:
                    return "Due date/Last modified";

            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
