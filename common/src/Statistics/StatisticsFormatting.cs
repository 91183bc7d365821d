using System;
using System.Globalization;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Text form of the remaining time of a migration (the speed is formatted by C2Common).
    /// </summary>
    public static class StatisticsFormatting
    {
        /// <summary>
        /// Remaining time as "d.hh:mm", e.g. "1.02:30"; "Calculating..." while it is unknown.
        /// </summary>
        public static string FormatTimeLeft(this TimeSpan? timeLeft)
        {
            if (timeLeft == null || timeLeft.Value < TimeSpan.Zero)
                return "Calculating...";

            TimeSpan value = timeLeft.Value;
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}:{2:00}", value.Days, value.Hours, value.Minutes);
        }
    }
}
