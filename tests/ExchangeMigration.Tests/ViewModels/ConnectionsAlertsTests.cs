using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using C2ExchangeMigration.Common.Alerts;
using ExchangeMigration.Licensing;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Tests.MailServers;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The bad news box: the alerts the service sent, under the permanent alert of the missing licence; one deleted,
    /// then the list cleared after the user's Yes.
    /// </summary>
    [Collection("Services")]
    public class ConnectionsAlertsTests
    {
        /// <summary>
        /// The licence is always null, which adds the permanent licence alert at the top of the
        /// box. Refresh and activation throw, so a test that reaches them fails.
        /// </summary>
        internal class NoLicence : ILicensingServiceConsole
        {
            public LicenseKeyDescEx License => null;
            public Task<LicenseKeyDescEx> ReloadLicense(CancellationToken cancellation) => Task.FromResult<LicenseKeyDescEx>(null);
            public Task<EVVEREL.Licensing.Models.LicenseKeyDesc> RefreshLicense(CancellationToken cancellation) => throw new NotSupportedException();
            public Task<EVVEREL.Licensing.Models.LicenseKeyDesc> ActivateLicenseKey(string licenseKey, CancellationToken cancellation) => throw new NotSupportedException();
        }

        [Fact]
        public void BadNewsAreShownDeletedAndCleared()
        {
            var alerts = NewAlerts();
            var archive = new MigrationAlertsArchive();
            // The occurrence times differ so the order is fixed: the alert from one hour ago comes
            // before the one from two hours ago.
            archive.GlobalAlerts.Add(new MigrationAlert { AlertType = AlertType.SourceHostServerUnavailable, Title = "Server down", OccurrenceTime = DateTime.Now.AddHours(-2) });
            archive.GlobalAlerts.Add(new MigrationAlert { AlertType = AlertType.TargetHostServerUnavailable, Title = "Target down", OccurrenceTime = DateTime.Now.AddHours(-1) });
            alerts.UpdateAlerts(archive);
            // Yes answers the confirmation that clearing the list asks for.
            var dialogs = new GridDialogs { WarningAnswer = MessageBoxResult.Yes };
            var box = new AlertsBadNewsGlobalViewModel(Organizations.NewService(), new ServiceConnections(), dialogs, alerts, new NoLicence(), new ConnectionsSourceTests.NoCertificates());

            Assert.Equal(new[] { ExchangeMigration.Console.Properties.Resources.IDS_ALERTS_PERMANENT_LICENSE_EMPTY_TITLE, "Target down", "Server down" }, box.Alerts.Select(a => a.AlertTitle));
            box.CommandDelete.Execute(box.Alerts.Single(a => a.AlertTitle == "Target down"));
            // Two rows are left: the permanent licence alert and "Server down".
            Assert.Equal(2, box.Alerts.Count);
            box.CommandClearList.Execute(null);
            // Clearing may finish after Execute returns, hence the wait of up to 5 s. The
            // permanent licence alert cannot be cleared, so one row stays.
            Assert.True(SpinWait.SpinUntil(() => box.Alerts.Count == 1, 5000));
        }

        /// <summary>
        /// Two failed mailboxes make one alert in the box, its title counting them and its text formatted.
        /// </summary>
        [Fact]
        public void TwoFailedMailboxesMakeOneAlertWithTheirCount()
        {
            var alerts = NewAlerts(new C2ExchangeMigration.Common.Settings.AlertReportingConfiguration(new[] { AlertType.MailboxFailed }, true, false));
            var archive = new MigrationAlertsArchive();
            // Two mailbox alerts of the same type must merge into one row.
            archive.GlobalAlerts.AddRange(new[] { "ann", "bob" }.Select(n => new MigrationAlertMailboxBase { AlertType = AlertType.MailboxFailed, SourceName = n + "@s.example" }));
            alerts.UpdateAlerts(archive);
            var box = new AlertsBadNewsGlobalViewModel(Organizations.NewService(), new ServiceConnections(), new GridDialogs(), alerts, new NoLicence(), new ConnectionsSourceTests.NoCertificates());

            var failed = box.Alerts.Single(a => a.AlertType == AlertType.MailboxFailed);
            Assert.Equal(ExchangeMigration.Console.Properties.Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE + " (2)", failed.AlertTitle);
            Assert.Contains("2 mailbox(es)", failed.AlertDescription);
            // No format placeholder may be left unfilled in the title or the text.
            Assert.DoesNotContain("{", failed.AlertTitle + failed.AlertDescription);
        }

        /// <summary>
        /// The notification settings opened from the box: the count of latest bad news and an alert type turned off
        /// are stored on OK, and the box then shows what they let through.
        /// </summary>
        [Fact]
        public void NotificationSettingsAreStoredAndApplied()
        {
            var alerts = NewAlerts();
            var archive = new MigrationAlertsArchive();
            archive.GlobalAlerts.Add(new MigrationAlert { AlertType = AlertType.SourceHostServerUnavailable, Title = "Server down" });
            archive.GlobalAlerts.Add(new MigrationAlert { AlertType = AlertType.TargetHostServerUnavailable, Title = "Target down" });
            alerts.UpdateAlerts(archive);
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm =>
            {
                var settings = (DlgAlertsSettingsViewModel)vm;
                settings.BadNewsShowLatestCount = 1;
                // Turns off the second alert type in the dialog's list. The expected rows below
                // rely on that being the type of "Target down".
                settings.BadNewsCheckBoxes[1].IsAlertNotificationSelected = false;
                // Close runs OK and hands back the dialog result to the code that showed it.
                return GridDialogs.Close(settings, () => settings.CommandOk.Execute(null));
            };
            var box = new AlertsBadNewsGlobalViewModel(Organizations.NewService(), new ServiceConnections(), dialogs, alerts, new NoLicence(), new ConnectionsSourceTests.NoCertificates());

            box.CommandAlertSettings.Execute(null);

            // Read back through the settings service, so this checks what was stored, not the
            // dialog's copy.
            Assert.Equal(1, alerts.ConsoleSettingsService.DownloadAlertFilterSettings().BadNewsShowLatestCount);
            Assert.Equal(new[] { ExchangeMigration.Console.Properties.Resources.IDS_ALERTS_PERMANENT_LICENSE_EMPTY_TITLE, "Server down" }, box.Alerts.Select(a => a.AlertTitle));
            // The latest-count setting of 1 limits this list to one alert.
            Assert.Single(box.LatestAlerts);
        }
    }
}
