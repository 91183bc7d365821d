/*
 * Per-alert-type notification choices: whether the option is enabled and whether alert and e-mail
 * notification are selected.
 */
using C2ExchangeMigration.Common.Alerts;

namespace ExchangeMigration.Console.Data.Alerts
{
    internal interface INotificationOptions
    {
        AlertType AlertType { get; }

        bool IsEnabled { get; }

        bool IsAlertNotificationSelected { get; set; }

        bool IsEmailNotificationSelected { get; set; }
    }
}
