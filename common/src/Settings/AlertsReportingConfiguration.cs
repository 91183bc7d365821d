using System;
using System.Collections.Generic;
using System.Linq;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Settings.Reporting;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The console's alert settings: which alerts are shown or mailed, how the mail is sent, how
    /// often good and bad news are sent and how many of the latest are shown.
    /// </summary>
    [Serializable]
    public class AlertsReportingConfiguration
    {
        /// <summary>
        /// Defaults used while no settings are stored: one entry for each alert type the alert
        /// settings dialog offers, shown in the console but not mailed, and daily mail.
        /// </summary>
        public AlertsReportingConfiguration()
            : this(
                new[]
                {
                    AlertType.HandCopyFull, AlertType.HandCopyPartially, AlertType.FullCopyContinued,
                    AlertType.MigrationCommitted, AlertType.StartMigrationSent, AlertType.IncrementalSyncSent,
                    AlertType.SourceHostServerUnavailable, AlertType.TargetHostServerUnavailable,
                    AlertType.LicenseError, AlertType.MigrationFailed, AlertType.InitMigrationError,
                    AlertType.CopyRequestAlreadyExists, AlertType.StatusChange, AlertType.LogfileChange
                }.Select(type => new AlertReportingConfiguration(new[] { type }, true, false)),
                new MigrationReportSendingSettings(),
                AlertEmailSendingFrequency.Day, 1,
                AlertEmailSendingFrequency.Day, 1,
                200, 200)
        {
        }

        public AlertsReportingConfiguration(
            IEnumerable<AlertReportingConfiguration> alerts,
            MigrationReportSendingSettings sendingSettings,
            AlertEmailSendingFrequency goodNewsSendingFrequency,
            int nGoodNewsSendingFrequencyValue,
            AlertEmailSendingFrequency badNewsSendingFrequency,
            int nBadNewsSendingFrequencyValue,
            int nBadNewsShowLatestCount,
            int nGoodNewsShowLatestCount)
        {
            Alerts = new List<AlertReportingConfiguration>(alerts ?? new AlertReportingConfiguration[0]);
            SendingSettings = sendingSettings ?? new MigrationReportSendingSettings();
            GoodNewsSendingFrequency = goodNewsSendingFrequency;
            GoodNewsSendingFrequencyValue = nGoodNewsSendingFrequencyValue;
            BadNewsSendingFrequency = badNewsSendingFrequency;
            BadNewsSendingFrequencyValue = nBadNewsSendingFrequencyValue;
            BadNewsShowLatestCount = nBadNewsShowLatestCount;
            GoodNewsShowLatestCount = nGoodNewsShowLatestCount;
        }

        public List<AlertReportingConfiguration> Alerts { get; set; }

        public MigrationReportSendingSettings SendingSettings { get; set; }

        public AlertEmailSendingFrequency GoodNewsSendingFrequency { get; set; }

        public int GoodNewsSendingFrequencyValue { get; set; }

        public AlertEmailSendingFrequency BadNewsSendingFrequency { get; set; }

        public int BadNewsSendingFrequencyValue { get; set; }

        public int BadNewsShowLatestCount { get; set; }

        public int GoodNewsShowLatestCount { get; set; }
    }
}
