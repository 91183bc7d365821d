using System;
using C2ExchangeMigration.Common.Settings.Scheduler;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// When a job runs: the schedule, whether it is enabled, and whether scheduled runs only rescan
    /// for changes (delta migration) instead of migrating all data.
    /// </summary>
    [Serializable]
    public class MigrationJobScheduleSettings
    {
        /// <summary>
        /// No schedule: the job is started by hand.
        /// </summary>
        public MigrationJobScheduleSettings()
            : this(null, false, false)
        {
        }

        public MigrationJobScheduleSettings(ISchedule scheduler, bool bEnable, bool bIsRescan)
        {
            Scheduler = scheduler;
            Enable = bEnable;
            IsRescan = bIsRescan;
        }

        public ISchedule Scheduler { get; set; }

        public bool Enable { get; set; }

        public bool IsRescan { get; set; }
    }
}
