/*
 * Maps the bound FolderDataType to an icon path string under /Images/ItemIcons for a folder or
 * item list. Regular and shared variants of a type share one icon, as do schedule items with
 * appointments and schedule tasks with tasks. ConvertBack returns null, so the binding is one-way.
 */
using C2ExchangeMigration.Common;
using System;
using System.Windows.Data;

namespace ExchangeMigration.Console.Converters
{
    internal class FolderTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, System.Globalization.CultureInfo culture)
        {
            // As in the date header converter, a null value makes the unboxing cast throw before
            // any icon is chosen.
            switch ((FolderDataType)value)
            {
                case FolderDataType.MailItems:
                case FolderDataType.SharedMailItems:
                    return "/Images/ItemIcons/item-list-mail.png";
                case FolderDataType.AppointmentItems:
                case FolderDataType.ScheduleItems:
                    return "/Images/ItemIcons/item-list-appointment.png";
                case FolderDataType.ContactItems:
                case FolderDataType.SharedContactItems:
                    return "/Images/ItemIcons/item-list-contact.png";
                case FolderDataType.TaskItems:
                case FolderDataType.ScheduleTasks:
                    return "/Images/ItemIcons/item-list-task.png";
                case FolderDataType.NoteItems:
                case FolderDataType.SharedNoteItems:
                    return "/Images/ItemIcons/item-list-note.png";
                case FolderDataType.OneNoteItems:
                    // OneNote folders reuse the sent-items icon rather than a dedicated one.
                    return "/Images/ItemIcons/sentItems.png";
                case FolderDataType.JournalItems:
                case FolderDataType.SharedJournalItems:
                    return "/Images/ItemIcons/item-list-journal.png";
                case FolderDataType.RecoverableItems:
                    return "/Images/ItemIcons/deletedItems.png";
                case FolderDataType.Drafts:
                    return "/Images/ItemIcons/drafts.png";
                case FolderDataType.Junk:
                    return "/Images/ItemIcons/junk.png";
                case FolderDataType.Outbox:
                    return "/Images/ItemIcons/outbox.png";
                case FolderDataType.GenericItems:
                // GenericItems and any unlisted value, including numbers with no named enum
                // member, get the default icon.
                default:
                    return "/Images/ItemIcons/item-list-default.png";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
