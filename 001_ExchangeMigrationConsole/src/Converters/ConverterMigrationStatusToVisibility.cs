/*
 * Shows an element only when the bound MigrationStatus equals the ExpectedStatus set on this
 * converter instance, and collapses it otherwise; ConvertBack returns null, so binding is one-way.
 */
using C2ExchangeMigration.Common;
using C2Wpf.Common;
using System;
using System.Windows;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterMigrationStatusToVisibility : ValueConverter
    {
        public MigrationStatus? ExpectedStatus { get; set; } = null;
        public override object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var actualStatus = value as MigrationStatus?;

            // With no ExpectedStatus configured, or a value that is null or not a MigrationStatus,
            // the result is Collapsed, never Visible.
            if (ExpectedStatus == null || actualStatus == null)
            {
                return Visibility.Collapsed;
            }

            return actualStatus == ExpectedStatus
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
