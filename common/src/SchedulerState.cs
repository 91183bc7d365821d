using System;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// What a job's scheduler will do next.
    /// </summary>
    [Serializable]
    public class SchedulerState
    {
        /// <summary>
        /// True when each scheduled run rescans the source for new items, not only the first.
        /// </summary>
        public bool IsRescan { get; private set; }

        /// <summary>
        /// Start of the next scheduled run; DateTime.MaxValue when there is none.
        /// </summary>
        public DateTime NextStartTime { get; private set; }

        public SchedulerState(bool isRescan, DateTime nextStartTime)
        {
            IsRescan = isRescan;
            NextStartTime = nextStartTime;
        }
    }
}
