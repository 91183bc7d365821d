using System;

namespace C2ExchangeMigration.Common.Settings.Scheduler
{
    /// <summary>
    /// Hour by hour search shared by the schedules.
    /// </summary>
    internal static class ScheduleSearch
    {
        private static readonly DateTime s_lastHour = DateTime.MaxValue.AddHours(-1);

        /// <summary>
        /// Steps through whole hours from the hour holding <paramref name="from"/> up to
        /// <paramref name="to"/>; a begin is looked for only up to <paramref name="lastBegin"/>.
        /// </summary>
        internal static bool FindBeginAndEnd(
            DateTime from,
            DateTime to,
            DateTime lastBegin,
            Func<DateTime, bool> isChosen,
            out DateTime begin,
            out DateTime end)
        {
            begin = DateTime.MinValue;
            end = DateTime.MinValue;

            if (from >= to)
            {
                return false;
            }

            DateTime hour = new DateTime(from.Year, from.Month, from.Day, from.Hour, 0, 0, from.Kind);
            for (; hour < to && hour <= lastBegin; hour = NextHour(hour))
            {
                if (!isChosen(hour))
                {
                    continue;
                }

                begin = hour < from ? from : hour;
                do
                {
                    hour = NextHour(hour);
                }
                while (hour < to && isChosen(hour));

                end = hour > to ? to : hour;
                return true;
            }

            return false;
        }

        private static DateTime NextHour(DateTime hour)
        {
            return hour < s_lastHour ? hour.AddHours(1) : DateTime.MaxValue;
        }
    }
}
