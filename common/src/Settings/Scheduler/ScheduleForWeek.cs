using System;
using System.Linq;

namespace C2ExchangeMigration.Common.Settings.Scheduler
{
    /// <summary>
    /// The chosen hours of one week: 24 hours for each day.
    /// </summary>
    [Serializable]
    public class ScheduleForWeek
    {
        private const int m_nHoursPerDay = 24;

        private bool[] m_hours = new bool[7 * m_nHoursPerDay];

        /// <summary>
        /// Whether the hour starting at <paramref name="nHour"/> (0 to 23) of the day is chosen.
        /// </summary>
        public bool this[DayOfWeek day, int nHour]
        {
            get { return m_hours[GetIndex(day, nHour)]; }
            set { m_hours[GetIndex(day, nHour)] = value; }
        }

        public bool IsEmpty
        {
            get { return !m_hours.Any(bChosen => bChosen); }
        }

        /// <summary>
        /// Takes over the chosen hours of another week.
        /// </summary>
        protected void CopyHoursFrom(ScheduleForWeek source)
        {
            if (source != null && !ReferenceEquals(source, this))
            {
                m_hours = (bool[])source.m_hours.Clone();
            }
        }

        internal ScheduleForWeek CloneWeek()
        {
            ScheduleForWeek copy = new ScheduleForWeek();
            copy.CopyHoursFrom(this);
            return copy;
        }

        private static int GetIndex(DayOfWeek day, int nHour)
        {
            if (nHour < 0 || nHour >= m_nHoursPerDay)
            {
                throw new ArgumentOutOfRangeException(nameof(nHour));
            }

            return ((int)day * m_nHoursPerDay) + nHour;
        }
    }
}
