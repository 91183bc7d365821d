/*
 * Produces a short status text for a MigrationCondition: Error when a completed migration has a
 * critical error, otherwise the description of its status. It uses the same default condition as
 * the description converter but has no creation, validation or warning texts.
 */
using System;
using System.Globalization;
using System.Windows;
using C2ExchangeMigration.Common;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Converters
{
	class ConverterMigrationConditionToString : ValueConverter
	{
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Fallback for a value that is not a MigrationCondition; it resolves to the
            // OnlyListingMailboxes description.
            MigrationCondition mc = new MigrationCondition(MigrationStatus.OnlyListingMailboxes, null, 
                                            null, false, false, false, MailboxCreationStatus.NotCreated, false, 
                                            MailboxValidationStatus.NotRequested);

            if (value is MigrationCondition)
            {
                mc = (MigrationCondition)value;
            }

            if (mc.IsCriticalError && mc.Status == MigrationStatus.Completed)
            {
                return "Error";
            }
            else
            {
                return mc.Status.ToDescription();
            }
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
