using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Reporting;
using ExchangeMigration.Console.Data;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Stores console view settings, alert filters and reporting settings on the server through
    /// download and upload pairs.
    /// </summary>
    interface IConsoleSettingsService
    {
        /// <summary>
        /// Downloads alert filter settings.
        /// </summary>
        AlertsReportingConfiguration DownloadAlertFilterSettings();
        /// <summary>
        /// Uploads alert filter setting at a server.
        /// </summary>
        void UploadAlertFilterSettings(AlertsReportingConfiguration settings);
        /// <summary>
        /// Downloads mailbox grid columns for job with given id.
        /// </summary>
        ColumnsCollectionBase DownloadJobColumnsSettings(Guid jobID, EnumSourceConnectionType jobType);
        /// <summary>
        /// Uploads mailbox grid columns for job with given id.
        /// </summary>
        void UploadJobColumnsSettings(Guid job, ColumnsCollectionBase settings);
        /// <summary>
        /// Removes stored setting for given job.
        /// </summary>
        void RemoveJobViewSettings(Guid jobId);
        /// <summary>
        /// Saves columns sort information.
        /// </summary>
        void SaveSortSettings(string header, ListSortDirection direction);
        /// <summary>
        /// Gets reporting settings.
        /// </summary>
        MigrationReportingSettings DownloadReportingSettings();
        /// <summary>
        /// Uploads reporting settings at a server.
        /// </summary>
        void UploadReportingSettings(MigrationReportingSettings settings);
    }
}
