/*
 * Chooses the relative path of a status icon for a MigrationCondition, or returns null when the
 * value is not a condition. The status first picks a base icon. The error and warning flags then
 * override that icon in any status, with the error icon taking precedence.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using C2ExchangeMigration.Common;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterMigrationConditionToImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

             string imageStatus;
             // The as cast yields null for null or for a value of another type, and that case
             // returns null just below.
             MigrationCondition mc = value as MigrationCondition;
            
             if (mc == null) {
                 return null;
             }

            switch (mc.Status)
            {
                case MigrationStatus.Migrating:
                    imageStatus = ("/Images/statusJobMigrating.png");
                    break;
                case MigrationStatus.Completed:
                    imageStatus = ("/Images/statusJobCompleted.png"); 
                    break;
                case MigrationStatus.Stopped:
                    imageStatus = ("/Images/statusJobStopped.png"); 
                    break;
                case MigrationStatus.Pending:
                    imageStatus = ("/Images/statusJobPending.png"); 
                    break;
                case MigrationStatus.Suspended:
                    imageStatus = ("/Images/statusJobSuspended.png"); 
                    break;
                // Any other status, such as OnlyListingMailboxes, shows the not-started icon.
                default:
                    imageStatus = ("/Images/statusJobNotStarted.png");
                    break;
            }

            // Unlike the description text, these overrides are not limited to completed
            // migrations. For example, a Migrating condition with IsWarning set shows
            // icon-warning.png.
            if (mc.IsCriticalError)
            {
                imageStatus = ("/Images/icon-error.png");
            }
            else if (mc.IsWarning)
            {
                imageStatus = ("/Images/icon-warning.png");
            }

            return imageStatus;
        }

        /// <summary>
        /// One-way converter; returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
