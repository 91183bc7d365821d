/*
 * Totals the AffectedItemCount values of a bound list of migration failures or exclusions for
 * display. Any other value, or an error while summing, yields 0.
 */
using C2ExchangeMigration.Common.Statistics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Data;

namespace ExchangeMigration.Console.Converters
{
    internal class AffectedItemsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Only a List of exactly these element types matches; a List of a derived element
                // type, or any other collection, falls through to 0.
                if (value is List<BaseMigrationFailure> failures)
                {
                    return failures.Sum(x => x.AffectedItemCount);
                }
                else if (value is List<BaseMigrationExclusion> exclusions)
                {
                    return exclusions.Sum(x => x.AffectedItemCount);
                }
            }
            catch (Exception ex)
            {
                // A null element makes the lambda throw; the error is only traced, and the
                // converter still returns 0.
                Trace.WriteLine("Error: " + ex.Message);
            }
            return 0;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
