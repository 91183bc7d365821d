using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common;
using ExchangeMigration.Console.Data.Alerts;
using System;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Holds alerts in a list the UI can observe; the delete methods filter by job, by good or bad
    /// news, or by type.
    /// </summary>
    interface IAlertsService
    {
        /// <summary>
        /// Gets alerts.
        /// </summary>
        ObservableList<AlertFacadeAbstract> Alerts
        {
            get;
        }

        IConsoleSettingsService ConsoleSettingsService
        {
            get;
        }
        /// <summary>
        /// Deletes specified alert.
        /// </summary>
        void DeleteAlert(AlertFacadeAbstract alertSelected);
        /// <summary>
        /// Deletes all bad news alerts.
        /// </summary>
        void DeleteAllBadNews();
        /// <summary>
        /// Deletes all good news alerts.
        /// </summary>
        void DeleteAllGoodNews();
        /// <summary>
        /// Deletes all bad news for job.
        /// </summary>
        void DeleteBadNews(Guid jobId);
        /// <summary>
        /// Deletes all good news for given job.
        /// </summary>
        void DeleteGoodNews(Guid jobId);
        /// <summary>
        /// Deletes all alerts of given type.
        /// </summary>
        void DeleteAllOfType(AlertType type);
        /// <summary>
        /// Updates alerts from archive.
        /// </summary>
        void UpdateAlerts(MigrationAlertsArchive collection);
        /// <summary>
        /// Adds a single alert raised while a migration runs.
        /// </summary>
        void ReportAlert(MigrationAlert alert);
        /// <summary>
        /// Reloads alert information.
        /// </summary>
        void RefreshAlerts();
    }
}
