/*
 * Builds the view model that edits one alert reporting configuration, along with the caption shown
 * for it. CreateModel checks the configuration in order. A failed-items configuration gets its own
 * view model and is always editable. A plain configuration whose alert list contains
 * MigrationsLimit gets a read-only model. Any other configuration gets an editable model.
 * GetDescription picks the caption from only the first alert type in the list.
 */
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Settings;
using C2Common;
using ExchangeMigration.Console.Properties;
using System;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels
{
    class AlertNotificationOptionsFactory
    {
        public AlertNotificationOptionsViewModel CreateModel(AlertReportingConfiguration alert)
        {
            // Ensure & Exceptions:
            Ensure.ParamNotNull(alert, nameof(alert));

            //------------------------------------------------------------
            // Method body:

            if (alert is AlertFailedItemsReportingConfiguration failedItems)
                return new AlertNotificationFailedItemsViewModel(failedItems, GetDescription(alert), true);

            // Contains checks the whole list, not only the first entry, so MigrationsLimit
            // anywhere makes the model read-only. Passing false sets the view model's IsEnabled to
            // false.
            if(alert.Alerts.Contains(AlertType.MigrationsLimit))
            {
                return new AlertNotificationOptionsViewModel(alert, GetDescription(alert), false);
            }

            return new AlertNotificationOptionsViewModel(alert, GetDescription(alert));
        }

        private string GetDescription(AlertReportingConfiguration alert)
        {
            // Only the first alert type decides the caption. A configuration listing JobStarted
            // then JobFailed gets the job-started text.
            AlertType alertType = alert.Alerts.FirstOrDefault();

            switch (alertType)
            {
                case AlertType.JobStarted:
                    return Resources.IDS_ALERTS_SETTINGS_JOB_STARTED;
                case AlertType.JobStopped:
                // Stopped and aborted jobs share the same caption.
                case AlertType.JobAborted:
                    return Resources.IDS_ALERTS_SETTINGS_JOB_STOPPED;
                case AlertType.JobSuspended:
                    return Resources.IDS_ALERTS_SETTINGS_JOB_SUSPENDED;
                case AlertType.JobFinished:
                // Unspecified falls back to the job-finished caption.
                case AlertType.Unspecified:
                    return Resources.IDS_ALERTS_SETTINGS_JOB_FINISHED;
                case AlertType.JobFailed:
                    return Resources.IDS_ALERTS_SETTINGS_JOB_FAILED;
                case AlertType.JobBlocked:
                    return Resources.IDS_ALERTS_SETTINGS_JOB_BLOCKED;

                case AlertType.MigrationStarted:
                    return Resources.IDS_ALERTS_SETTINGS_MIGRATION_STARTED;
                case AlertType.MigrationSuspended:
                    // A suspended migration uses the mailbox-suspended resource.
                    return Resources.IDS_ALERTS_SETTINGS_MAILBOX_SUSPENDED;
                case AlertType.MigrationEnded:
                    return Resources.IDS_ALERTS_SETTINGS_MIGRATION_FINISHED;
                case AlertType.MigrationEnded_NoSourceArchive:
                    return Resources.IDS_ALERTS_SETTINGS_MIGRATION_FINISHED_NO_SOURCE_ARCHIVE;
                case AlertType.MigrationFailed:
                    return Resources.IDS_ALERTS_SETTINGS_MIGRATION_FAILED;

                // All three limit alerts share one licensing-limit caption.
                case AlertType.MigrationsLimit:
                case AlertType.FreeLicenseLimit:
                case AlertType.TrialLicenseLimit:
                    return Resources.IDS_ALERTS_SETTINGS_LICENSING_LIMIT;

                case AlertType.FailedItemsReached:
                    return Resources.IDS_ALERTS_SETTINGS_ITEMS_FAILED_COUNT;

                // This caption is a literal string rather than a Resources entry.
                case AlertType.FailedMailboxCreation:
                    return "Mailbox creation fails";
            }

            // Any alert type not handled by the switch gives an empty caption.
            return string.Empty;
        }
    }
}
