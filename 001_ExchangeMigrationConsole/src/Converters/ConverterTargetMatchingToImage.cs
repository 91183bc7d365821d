/*
 * Picks an automatch summary icon, as a BitmapImage built from a relative URI, from the runtime
 * type of a target matching model. Null, none and inactive matches share the don't-migrate icon,
 * and all three existing-target kinds share the migrate-to-existing icon.
 */
using System;
using System.Windows.Media.Imaging;
using System.Globalization;
using ExchangeMigration.Console.Models.MailboxMatching;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterTargetMatchingToImage : ValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return new BitmapImage(new Uri("/Images/automatch_total_dont_migrate_icon.png", UriKind.Relative));
            }

            var targetMatching = value as TargetMatchingModel;
            // Activity is tested before the type, so any inactive match shows the don't-migrate
            // icon.
            if (targetMatching is TargetMatchingNoneModel || !targetMatching.IsActive)
            {
                return new BitmapImage(new Uri("/Images/automatch_total_dont_migrate_icon.png", UriKind.Relative));
            }

            // Primary mailbox, archive mailbox and public folder targets all map to the same icon
            // here, although the text converter words the archive case differently.
            if (targetMatching is TargetMatchingMailboxModel || targetMatching is TargetMatchingArchiveMailboxModel || targetMatching is TargetMatchingPublicFoldersModel)
            {
                return new BitmapImage(new Uri("/Images/automatch_total_migrate_to_existing_icon.png", UriKind.Relative));
            }
            if (targetMatching is TargetMatchingNewMailboxModel)
            {
                return new BitmapImage(new Uri("/Images/automatch_total_create_new_user_icon.png", UriKind.Relative));
            }
            if (targetMatching is TargetMatchingUserModel)
            {
                return new BitmapImage(new Uri("/Images/automatch_total_create_new_mailbox_icon.png", UriKind.Relative));
            }
            // New mailbox and user matches each get their own icon above; an active model of any
            // other type gets null.
            return null;
        }
        /// <summary>
        /// One-way converter; returns null.
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
