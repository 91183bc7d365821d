using System;
using C2ExchangeMigration.Common.Alerts;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Reporting of the failed-items alert, raised once a mailbox has at least MinimalItemsCount
    /// failed items.
    /// </summary>
    [Serializable]
    public class AlertFailedItemsReportingConfiguration : AlertReportingConfiguration
    {
        public AlertFailedItemsReportingConfiguration(int nMinimalItemsCount, bool bShowAlert, bool bEmailNotification)
            : base(new[] { AlertType.FailedItemsReached }, bShowAlert, bEmailNotification)
        {
            MinimalItemsCount = nMinimalItemsCount;
        }

        public int MinimalItemsCount { get; set; }
    }
}
