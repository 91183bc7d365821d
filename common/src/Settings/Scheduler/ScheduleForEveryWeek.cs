using System;

namespace C2ExchangeMigration.Common.Settings.Scheduler
{
    /// <summary>
    /// The same chosen hours every week, from <see cref="StartSchedule"/> to
    /// <see cref="StopSchedule"/>.
    /// </summary>
    [Serializable]
    public class ScheduleForEveryWeek : ScheduleForWeek, ISchedule
    {
        /// <summary>
        /// Runs from today's midnight to the end of the same day one year later.
        /// </summary>
        public ScheduleForEveryWeek()
        {
            StartSchedule = DateTime.Today;
            StopSchedule = DateTime.Today.AddYears(1).AddDays(1).AddSeconds(-1);
        }

        public DateTime StartSchedule { get; set; }

        public DateTime StopSchedule { get; set; }

        /// <summary>
        /// Takes over the chosen hours of the given week; the dates stay.
        /// </summary>
        public void UpdateSchedule(ScheduleForWeek scheduleForWeek)
        {
            CopyHoursFrom(scheduleForWeek);
        }

        /// <summary>
        /// Searches only inside the schedule's own dates. The hours repeat weekly, so a begin is
        /// looked for in the first week of the range only.
        /// </summary>
        public bool FindBeginAndEnd(DateTime from, DateTime to, out DateTime begin, out DateTime end)
        {
            DateTime first = from > StartSchedule ? from : StartSchedule;
            DateTime last = to < StopSchedule ? to : StopSchedule;
            DateTime lastBegin = (first < DateTime.MaxValue.AddDays(-7)) ? first.AddDays(7) : DateTime.MaxValue;

            return ScheduleSearch.FindBeginAndEnd(first, last, lastBegin, hour => this[hour.DayOfWeek, hour.Hour], out begin, out end);
        }

        public ISchedule Clone()
        {
            ScheduleForEveryWeek copy = new ScheduleForEveryWeek
            {
                StartSchedule = StartSchedule,
                StopSchedule = StopSchedule,
            };

            copy.CopyHoursFrom(this);
            return copy;
        }
    }
}
