/*
 * Chooses a scheduler tooltip text from the runtime type of the schedule object: weekly recurrence
 * for ScheduleForEveryWeek, individual weeks for anything else.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Console.Properties;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterSchedulerTypeToDescription : ValueConverter
    {
        #region nterface  IValueConverter

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The is test also matches subclasses. Null and every other type fall through to the
            // individual-weeks text, not only individual-week schedules.
            if (value is ScheduleForEveryWeek)
            {
                return Resources.IDS_SCHEDULER_TOOLTIP_DESCRIPTION_WEEKRECURENCE;
            }

            // else
            return Resources.IDS_SCHEDULER_TOOLTIP_DESCRIPTION_INDIVIDUALWEEKS;
        }

        /// <summary>
        /// One-way converter; returns null.
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
