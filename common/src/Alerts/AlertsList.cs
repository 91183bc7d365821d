using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// List of alerts of one job, or of the global ones.
    /// </summary>
    [Serializable]
    public class AlertsList : List<MigrationAlert>
    {
    }
}
