using System;

namespace C2ExchangeMigration.Common.Settings.Scheduler
{
    /// <summary>
    /// The hours in which a job or a report may run.
    /// </summary>
    public interface ISchedule
    {
        /// <summary>
        /// True when no hour is chosen.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// A deep copy.
        /// </summary>
        ISchedule Clone();

        /// <summary>
        /// Finds the first chosen hour between <paramref name="from"/> and <paramref name="to"/>;
        /// <paramref name="begin"/> is its start (not before from) and <paramref name="end"/> the
        /// end of the run of chosen hours that follows (not after to). False when there is none.
        /// </summary>
        bool FindBeginAndEnd(DateTime from, DateTime to, out DateTime begin, out DateTime end);
    }
}
