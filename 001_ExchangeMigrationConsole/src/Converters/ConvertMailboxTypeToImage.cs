/*
 * Maps a MailboxType value to the relative path of a small icon for display. The path is returned
 * as a plain string rather than an image object, and only the forward direction is implemented.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ExchangeMigration.Console.Data;

namespace ExchangeMigration.Console.Converters
{
    public class ConvertMailboxTypeToImage: IValueConverter
    {
        public object Convert(object value,
            Type targetType, object parameter, CultureInfo culture)
        {

            MailboxType type = (MailboxType)value;
            string imageName;
                switch (type)
            {
                case MailboxType.Archive:
                    imageName = "/Images/archive-mailbox.png";
                    break;

                case MailboxType.PublicFolders:
                  
                    imageName = "/Images/Filter.Public.Folders.Small.png";
                    break;
            case MailboxType.Primary:
                imageName = "/Images/Mailbox.Small.png";
                break;
                // Any MailboxType value not listed above gets the mailbox-none icon.
                default:
                    imageName = "/Images/mailbox-none.png";
                    break;
            }

            return imageName;


        }


        /// <summary>
        /// Converting an image path back to a MailboxType is not supported, so null is returned.
        /// </summary>
        public object ConvertBack
        (
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
