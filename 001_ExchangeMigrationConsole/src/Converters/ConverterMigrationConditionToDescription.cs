/*
 * Builds a status text for a MigrationCondition. A value of any other type is replaced by a
 * default condition that only lists mailboxes, with nothing created or validated. While mailboxes
 * are being listed, creation and validation progress take precedence. A completed migration
 * reports Error for a critical error and a check-report hint for a warning. In every other case
 * the status description is shown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using C2ExchangeMigration.Common;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Converters
{
    class ConverterMigrationConditionToDescription : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This default is used when the bound value is null or of another type, and it
            // resolves to the description of OnlyListingMailboxes.
            MigrationCondition mc = new MigrationCondition(MigrationStatus.OnlyListingMailboxes, null, null, false, false, false, MailboxCreationStatus.NotCreated, false, MailboxValidationStatus.NotRequested);

            if (value is MigrationCondition)
            {
                mc = (MigrationCondition)value;
            }

            if (mc.Status == MigrationStatus.OnlyListingMailboxes)
            {
                // Creation is checked before validation, so a mailbox that is both being created
                // and being validated reads "Creating mailbox".
                if (MailboxCreationStatus.InProgress == mc.MailboxCreationStatus)
                {
                    return "Creating mailbox";
                }
                else if (MailboxCreationStatus.Complete == mc.MailboxCreationStatus)
                {
                    return "Mailbox created";
                }
                else if (MailboxValidationStatus.InProgress == mc.MailboxValidationStatus)
                {
                    return "Validating";
                }
            }

            // A critical error wins over a warning when both are set. Neither text appears until
            // the status is Completed.
            if (mc.IsCriticalError && mc.Status == MigrationStatus.Completed)
            {                
                return "Error";
            }
            else if (mc.IsWarning && mc.Status == MigrationStatus.Completed)
            {
                return "Finished (check report)";

            }

            return mc.Status.ToDescription();

        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

}
