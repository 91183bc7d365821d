using System;
using System.Linq;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Services;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.Services
{
    [Collection("Services")]
    public class AlertsTests
    {
        /// <summary>
        /// Type, job and news kind are set before reporting, so the alert is queued with them. The
        /// same object is returned so its ID can be compared later.
        /// </summary>
        static T Report<T>(AlertsService alerts, T alert, AlertType type, Guid jobID, bool bGood = false) where T : MigrationAlert
        {
            alert.AlertType = type;
            alert.JobId = jobID;
            alert.IsGoodNews = bGood;
            alerts.ReportAlert(alert);
            return alert;
        }

        /// <summary>
        /// Keeps the order of the reported alerts, not the service's order, and drops those not
        /// shown. Checks built on it test presence, not display order.
        /// </summary>
        static Guid[] Shown(AlertsService alerts, params MigrationAlert[] reported)
        {
            return reported.Select(a => a.AlertID).Where(id => alerts.Alerts.Any(f => f.AlertId == id)).ToArray();
        }

        /// <summary>
        /// The service's alerts reach the console through the updater thread as ServiceDispatcher
        /// starts it, shown types only, each good or bad news, global or of its job; then the alert
        /// panels delete them one by one (a cumulative alert with those it stands for) or clear them.
        /// </summary>
        [Fact]
        public void AlertsAreDequeuedSortedDeletedAndCleared()
        {
            var alerts = NewAlerts();
            Guid jobID = Guid.NewGuid();
            // Two failed alerts of one job, so the cumulative delete below has more than one alert
            // to take.
            var failed = new[] { Report(alerts, new MigrationAlert(), AlertType.MigrationFailed, jobID), Report(alerts, new MigrationAlert(), AlertType.MigrationFailed, jobID) };
            var error = Report(alerts, new MigrationAlert(), AlertType.InitMigrationError, jobID);
            var committed = Report(alerts, new MigrationAlert(), AlertType.MigrationCommitted, jobID, true);
            // Guid.Empty as the job ID makes the alert global.
            var unavailable = Report(alerts, new MigrationAlert(), AlertType.SourceHostServerUnavailable, Guid.Empty);
            var logs = new[] { Report(alerts, new MigrationAlert(), AlertType.LogfileChange, Guid.Empty, true), Report(alerts, new MigrationAlert(), AlertType.LogfileChange, Guid.Empty, true) };
            // JobStarted is not among the default shown types, so it is queued but must never
            // reach Alerts.
            var hidden = Report(alerts, new MigrationAlert(), AlertType.JobStarted, jobID);
            var all = failed.Concat(new[] { error, committed, unavailable }).Concat(logs).ToArray();
            var thread = new ThreadMigrationAlertsUpdater(alerts, new ServiceMigrationJobsManagementCaller().Service);
            thread.Start();
            // Waits for the seven shown alerts (two failed, three single, two logs). The hidden
            // one never arrives, so waiting for eight would never be satisfied.
            UpdatersTests.WaitFor(() => alerts.Alerts.Count >= all.Length);
            // The thread is stopped before the asserts, so it cannot add alerts while the list is
            // being read.
            thread.Stop(2000);
            thread.Dispose();

            Assert.Equal(all.Select(a => a.AlertID), Shown(alerts, all.Concat(new[] { hidden }).ToArray()));
            Assert.Equal(all.Select(a => (a.IsGoodNews, a.JobId == Guid.Empty)), all.Select(a => alerts.Alerts.Single(f => f.AlertId == a.AlertID)).Select(f => (f.IsGoodNews, f.IsGlobal)));
            // The facade takes every MigrationFailed alert, which are the first two of all; the
            // rest keep their order.
            alerts.DeleteAlert(new AlertCumulativeFacade(AlertType.MigrationFailed, alerts.Alerts.ToList(), "Failed", "Failed"));
            Assert.Equal(all.Skip(2).Select(a => a.AlertID), Shown(alerts, all));
            alerts.DeleteAlert(alerts.Alerts.Single(f => f.AlertId == logs[0].AlertID));
            // Per-job deletes take the error (bad news) and the commit (good news). The
            // unavailable alert is global and survives, leaving it and the second log.
            alerts.DeleteBadNews(jobID);
            alerts.DeleteGoodNews(jobID);
            Assert.Equal(new[] { unavailable.AlertID, logs[1].AlertID }, Shown(alerts, all));
            // Global deletes: bad news removes the unavailable alert, then good news removes the
            // last log.
            alerts.DeleteAllBadNews();
            Assert.Equal(new[] { logs[1].AlertID }, Shown(alerts, all));
            alerts.DeleteAllGoodNews();
            Assert.Empty(Shown(alerts, all));
        }

        /// <summary>
        /// A job's failed-item alerts show only when one batch brings the configured minimum; a
        /// refresh replays all received alerts under the settings stored since.
        /// </summary>
        [Fact]
        public void FailedItemAlertsNeedTheMinimumPerJobUntilARefreshWithNewSettings()
        {
            // Minimum of 2 per batch: otherJobID brings two alerts and they show, while jobID
            // brings one and stays hidden.
            var alerts = NewAlerts(new AlertFailedItemsReportingConfiguration(2, true, false));
            Guid jobID = Guid.NewGuid(), otherJobID = Guid.NewGuid();
            var single = Report(alerts, new MigrationAlertMailboxItemFailed(), AlertType.FailedItemsReached, jobID);
            var pair = new[] { otherJobID, otherJobID }.Select(id => Report(alerts, new MigrationAlertMailboxItemFailed(), AlertType.FailedItemsReached, id)).ToArray();
            // One Proceed handles one batch before it returns, so no thread or wait is needed.
            new MigrationAlertsUpdater(alerts, new ServiceMigrationJobsManagementCaller().Service).Proceed();
            var before = Shown(alerts, pair.Concat(new[] { single }).ToArray());

            // The lowered minimum of 1 takes effect only when RefreshAlerts replays the received
            // alerts. Until then the single alert stays hidden.
            alerts.ConsoleSettingsService.UploadAlertFilterSettings(new AlertsReportingConfiguration(new[] { new AlertFailedItemsReportingConfiguration(1, true, false) },
                null, AlertEmailSendingFrequency.Day, 1, AlertEmailSendingFrequency.Day, 1, 200, 200));
            alerts.RefreshAlerts();

            Assert.Equal(pair.Select(a => a.AlertID), before);
            Assert.Equal(pair.Concat(new[] { single }).Select(a => a.AlertID), Shown(alerts, pair.Concat(new[] { single }).ToArray()));
        }
    }
}
