using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Settings.Scheduler;

namespace C2ExchangeMigration.Common.Settings.Reporting
{
    /// <summary>
    /// Whether, when and how migration reports are mailed.
    /// </summary>
    [Serializable]
    public class MigrationReportingSettings
    {
        public MigrationReportingSettings()
        {
            Triggers = new List<MigrationReportingTrigger>();
            ReportingSchedule = new ScheduleForEveryWeek();
            SendingSettings = new MigrationReportSendingSettings();
        }

        public bool IsMailReportingOn { get; set; }

        public MigrationReportVerbosity Verbosity { get; set; }

        /// <summary>
        /// Events that send a report.
        /// </summary>
        public List<MigrationReportingTrigger> Triggers { get; private set; }

        /// <summary>
        /// Whether reports are also sent on <see cref="ReportingSchedule"/>.
        /// </summary>
        public bool UseScheduledReporting { get; set; }

        /// <summary>
        /// Kept even while scheduled reporting is off; empty (no hour chosen) by default.
        /// </summary>
        public ISchedule ReportingSchedule { get; set; }

        public MigrationReportSendingSettings SendingSettings { get; set; }
    }
}
