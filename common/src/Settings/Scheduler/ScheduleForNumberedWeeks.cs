using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Settings.Scheduler
{
    /// <summary>
    /// Chosen hours for individual weeks, keyed by week number. The key holds no year, so a week
    /// applies to the week of that number in any year.
    /// </summary>
    /// <remarks>
    /// Weeks follow the current culture's first day of week and week rule on the Gregorian
    /// calendar, like the weekly grid, whose rows start on the culture's first day.
    /// </remarks>
    [Serializable]
    public class ScheduleForNumberedWeeks : Dictionary<byte, ScheduleForWeek>, ISchedule
    {
        private static readonly Calendar s_calendar = CultureInfo.InvariantCulture.Calendar;

        public ScheduleForNumberedWeeks()
        {
        }

        protected ScheduleForNumberedWeeks(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public bool IsEmpty
        {
            get { return Values.All(week => week == null || week.IsEmpty); }
        }

        /// <summary>
        /// Week of the year of the date; the week number of 31 December is the number of weeks in
        /// that year.
        /// </summary>
        public int GetWeekNumber(DateTime date)
        {
            return GetWeekNumber(date, DateTimeFormatInfo.CurrentInfo);
        }

        /// <summary>
        /// First and last day (at midnight) of the given week of the year. A week that crosses
        /// the turn of the year is given whole.
        /// </summary>
        public void GetFirstAndLastDateOfWeek(int nWeekNumber, int nYear, out DateTime firstDate, out DateTime lastDate)
        {
            DateTimeFormatInfo format = DateTimeFormatInfo.CurrentInfo;
            DateTime firstOfJanuary = new DateTime(nYear, 1, 1);

            // Start of the week that holds 1 January; when 1 January still counts to the last
            // week of the previous year, week 1 starts a week later.
            int nDaysIntoWeek = (7 + (firstOfJanuary.DayOfWeek - format.FirstDayOfWeek)) % 7;
            DateTime firstWeek = firstOfJanuary.AddDays(-nDaysIntoWeek);
            if (GetWeekNumber(firstOfJanuary, format) != 1)
            {
                firstWeek = firstWeek.AddDays(7);
            }

            firstDate = firstWeek.AddDays(7 * (nWeekNumber - 1));
            lastDate = firstDate.AddDays(6);
        }

        public bool FindBeginAndEnd(DateTime from, DateTime to, out DateTime begin, out DateTime end)
        {
            if (IsEmpty)
            {
                begin = DateTime.MinValue;
                end = DateTime.MinValue;
                return false;
            }

            DateTimeFormatInfo format = DateTimeFormatInfo.CurrentInfo;
            return ScheduleSearch.FindBeginAndEnd(from, to, to, hour => IsChosen(hour, format), out begin, out end);
        }

        public ISchedule Clone()
        {
            ScheduleForNumberedWeeks copy = new ScheduleForNumberedWeeks();
            foreach (KeyValuePair<byte, ScheduleForWeek> week in this)
            {
                copy.Add(week.Key, week.Value?.CloneWeek());
            }

            return copy;
        }

        private bool IsChosen(DateTime hour, DateTimeFormatInfo format)
        {
            ScheduleForWeek week;
            return TryGetValue((byte)GetWeekNumber(hour, format), out week) && week != null && week[hour.DayOfWeek, hour.Hour];
        }

        private static int GetWeekNumber(DateTime date, DateTimeFormatInfo format)
        {
            return s_calendar.GetWeekOfYear(date, format.CalendarWeekRule, format.FirstDayOfWeek);
        }
    }
}
