using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Alerts;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A group of alert types with the way they are reported: shown in the console, sent by e-mail,
    /// or both.
    /// </summary>
    [Serializable]
    public class AlertReportingConfiguration
    {
        public AlertReportingConfiguration(IEnumerable<AlertType> alerts, bool bShowAlert, bool bEmailNotification)
        {
            Alerts = new List<AlertType>(alerts ?? new AlertType[0]);
            ShowAlert = bShowAlert;
            EmailNotification = bEmailNotification;
        }

        public List<AlertType> Alerts { get; set; }

        public bool ShowAlert { get; set; }

        public bool EmailNotification { get; set; }
    }
}
