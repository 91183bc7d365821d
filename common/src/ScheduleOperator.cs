using System;
using C2ExchangeMigration.Common.Settings.Scheduler;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Works out the state of a job's schedule at the current time.
    /// </summary>
    public class ScheduleOperator
    {
        /// <summary>
        /// How far ahead the next run is looked for.
        /// </summary>
        private static readonly TimeSpan s_searchRange = TimeSpan.FromDays(366);

        private readonly ISchedule m_schedule;
        private readonly bool m_bIsRescan;

        /// <summary>
        /// A null schedule never starts.
        /// </summary>
        public ScheduleOperator(ISchedule schedule, bool isRescan)
        {
            m_schedule = schedule;
            m_bIsRescan = isRescan;
        }

        /// <summary>
        /// The next run starting after now: while a scheduled window is open, the one after it.
        /// </summary>
        public SchedulerState GetSchedulerState()
        {
            DateTime now = DateTime.Now;
            DateTime nextStart = DateTime.MaxValue;

            if (m_schedule != null && !m_schedule.IsEmpty &&
                m_schedule.FindBeginAndEnd(now, now + s_searchRange, out DateTime begin, out DateTime end))
            {
                if (begin > now)
                    nextStart = begin;
                else if (m_schedule.FindBeginAndEnd(end, now + s_searchRange, out begin, out end))
                    nextStart = begin;
            }

            return new SchedulerState(m_bIsRescan, nextStart);
        }
    }
}
