using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// Alerts as delivered by the migration service: global ones and those of each job.
    /// </summary>
    [Serializable]
    public class MigrationAlertsArchive
    {
        public AlertsList GlobalAlerts { get; private set; }

        public Dictionary<Guid, AlertsList> JobAlerts { get; private set; }

        public MigrationAlertsArchive()
        {
            GlobalAlerts = new AlertsList();
            JobAlerts = new Dictionary<Guid, AlertsList>();
        }
    }
}
