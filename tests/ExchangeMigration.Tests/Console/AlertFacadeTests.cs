using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Properties;
using Xunit;

namespace ExchangeMigration.Tests.Console
{
    public class AlertFacadeTests
    {
        /// <summary>
        /// Fixed clock so OccurrenceTime, titles and newest-first order are predictable; one shared
        /// job id lets cumulative facades be checked against it.
        /// </summary>
        static readonly DateTime Now = new DateTime(2024, 5, 6, 12, 0, 0);
        static readonly Guid Job = Guid.NewGuid();

        /// <summary>
        /// Title and job name carry the age, e.g. MigrationFailed at 5 minutes gives
        /// "MigrationFailed 5" and "Job 5". Only mailbox alerts get a source name and a fresh
        /// AssignmentID.
        /// </summary>
        static T Alert<T>(T alert, AlertType type, int minutesAgo, bool good = false, string source = "") where T : MigrationAlert
        {
            alert.AlertType = type;
            alert.OccurrenceTime = Now.AddMinutes(-minutesAgo);
            alert.IsGoodNews = good;
            alert.Title = type + " " + minutesAgo;
            alert.JobId = Job;
            alert.JobName = "Job " + minutesAgo;
            if (alert is MigrationAlertMailboxBase mailbox)
            {
                mailbox.SourceName = source;
                mailbox.AssignmentID = Guid.NewGuid();
            }
            return alert;
        }

        static AlertFacadeAbstract Failed(int minutesAgo, bool good = false)
        {
            return new AlertFacade(Alert(new MigrationAlertMailboxItemFailed(), AlertType.ALERT_TYPE_ITEM_MIGRATION_FAILURE, minutesAgo, good, "m" + minutesAgo + "@s.example"));
        }

        static AlertFacadeAbstract Exceeded(int minutesAgo, string sourceID)
        {
            return new AlertLicensesExceededFacade(Alert(new MigrationAlertLicensesExceeded { SourceID = sourceID }, AlertType.TooManyUsers, minutesAgo));
        }

        [Fact]
        public void FeedConverterKeepsShownTypesAsFacadesWithTheEngineAlertsData()
        {
            // JobStarted is configured with the flags the other way round and is expected to be
            // dropped from the feed.
            var settings = new AlertsReportingConfiguration(new[]
            {
                new AlertReportingConfiguration(new[] { AlertType.MigrationFailed, AlertType.TooManyUsers, AlertType.JobFinished }, true, false),
                new AlertReportingConfiguration(new[] { AlertType.JobStarted }, false, true),
            }, null, AlertEmailSendingFrequency.Day, 1, AlertEmailSendingFrequency.Day, 1, 200, 200);
            var failed = Alert(new MigrationAlertMailboxBase(), AlertType.MigrationFailed, 5, source: "ann@s.example");
            failed.DescriptionLines.AddRange(new[] { "Line 1", "Line 2" });
            var finished = Alert(new MigrationAlert(), AlertType.JobFinished, 3, good: true);
            // An empty job id is expected to make the finished alert global.
            finished.JobId = Guid.Empty;

            var facades = new AlertsFeedConverter(settings).ConvertAlertsCollection(new[]
            {
                failed, Alert(new MigrationAlert(), AlertType.JobStarted, 4), Alert(new MigrationAlertLicensesExceeded { SourceID = "S1" }, AlertType.TooManyUsers, 2), finished,
            }).ToList();

            // Feed order is kept, JobStarted is gone, and the licences alert becomes its own
            // facade type.
            Assert.Equal(new[] { typeof(AlertFacade), typeof(AlertLicensesExceededFacade), typeof(AlertFacade) }, facades.Select(f => f.GetType()));
            Assert.Equal("S1", ((AlertLicensesExceededFacade)facades[1]).SourceID);
            var bad = facades[0];
            // Each description line ends with "<BR>" and a newline.
            Assert.Equal(new object[] { failed.AlertID, AlertType.MigrationFailed, failed.OccurrenceTime, "MigrationFailed 5", "Line 1<BR>" + Environment.NewLine + "Line 2<BR>" + Environment.NewLine, Job, "Job 5", false, failed.AssignmentID, "ann@s.example", Visibility.Visible, true },
                new object[] { bad.AlertId, bad.AlertType, bad.OccurrenceTime, bad.AlertTitle, bad.AlertDescription, bad.JobId, bad.JobName, bad.IsGlobal, bad.AssignmentID, bad.MigrationSourceName, bad.IconVisibility, bad.CanRemove });
            var good = facades[2];
            // Good news hides the icon; a plain alert has no assignment, so it gives Guid.Empty
            // and an empty source name.
            Assert.Equal(new object[] { true, true, Guid.Empty, "", Visibility.Collapsed }, new object[] { good.IsGoodNews, good.IsGlobal, good.AssignmentID, good.MigrationSourceName, good.IconVisibility });
        }

        [Fact]
        public void CumulativeAlertAggregatesItsTypeNewestFirstAndTakesTheNewestsData()
        {
            // Three failures of one type plus one licences alert, which must not be aggregated.
            var alerts = new[] { Failed(30), Failed(10), Exceeded(5, "S1"), Failed(20) };

            var cumulative = new AlertCumulativeFacade(AlertType.ALERT_TYPE_ITEM_MIGRATION_FAILURE, alerts, "Items failed", "One failed", "{0} failed");

            // Newest first: 10, then 20, then 30 minutes ago.
            Assert.Equal(new[] { alerts[1], alerts[3], alerts[0] }, cumulative.AggregatedAlerts);
            // The count is appended to the title, the plural text is formatted with it, and job
            // and mailbox data come from the newest alert (10 minutes ago).
            Assert.Equal(new object[] { "Items failed (3)", "3 failed", alerts[1].OccurrenceTime, Job, "Job 10", alerts[1].AssignmentID, "m10@s.example", false, true },
                new object[] { cumulative.AlertTitle, cumulative.AlertDescription, cumulative.OccurrenceTime, cumulative.JobId, cumulative.JobName, cumulative.AssignmentID, cumulative.MigrationSourceName, cumulative.IsGlobal, cumulative.CanRemove });
            // The cumulative facade gets its own non-empty id rather than one of its members'.
            Assert.NotEqual(Guid.Empty, cumulative.AlertId);
        }

        /// <summary>
        /// Zero alerts gives a bare, global title; one uses the singular text; an empty plural text
        /// falls back to the singular; good news follows the newest alert.
        /// </summary>
        [Theory]
        [InlineData(0, false, "{0} failed", "Items failed", "One failed", true)]
        [InlineData(1, false, "{0} failed", "Items failed (1)", "One failed", false)]
        [InlineData(2, false, "", "Items failed (2)", "One failed", false)]
        [InlineData(2, true, "{0} failed", "Items failed (2)", "2 failed", false)]
        public void CumulativeTitleCountsAndDescriptionIsPluralOnlyForMany(int count, bool newestGood, string plural, string title, string description, bool global)
        {
            // i == 1 is the newest alert, so only it can be good news.
            var alerts = Enumerable.Range(1, count).Select(i => Failed(i, newestGood && i == 1));

            var cumulative = new AlertCumulativeFacade(AlertType.ALERT_TYPE_ITEM_MIGRATION_FAILURE, alerts, "Items failed", "One failed", plural);

            Assert.Equal(new object[] { title, description, global, newestGood, newestGood ? Visibility.Collapsed : Visibility.Visible }, new object[] { cumulative.AlertTitle, cumulative.AlertDescription, cumulative.IsGlobal, cumulative.IsGoodNews, cumulative.IconVisibility });
        }

        [Theory]
        [InlineData(false, 2)]
        [InlineData(true, 0)]
        public void LicencesExceededCountsDistinctSourcesOfLicenceAlerts(bool withPlainAlertOfTheType, int unique)
        {
            // Sources A, B, A give two distinct sources; Failed(0) is of another type.
            var alerts = new List<AlertFacadeAbstract> { Exceeded(3, "A"), Exceeded(2, "B"), Exceeded(1, "A"), Failed(0) };
            if (withPlainAlertOfTheType)
                alerts.Add(new AlertFacade(Alert(new MigrationAlert(), AlertType.TooManyUsers, 4)));

            var cumulative = new AlertLicensesExceededCumulativeFacade(alerts, 10);

            // Everything but the failure is aggregated, the plain TooManyUsers alert included.
            Assert.Equal(alerts.Count - 1, cumulative.AggregatedAlerts.Count);
            // One alert per source, newest first (A at 1 minute, then B at 2); adding a plain
            // alert of the type is expected to leave none.
            Assert.Equal(unique == 0 ? new AlertFacadeAbstract[0] : new[] { alerts[2], alerts[1] }, cumulative.UniqueAlerts);
            Assert.Equal(Resources.IDS_ALERT_MAXIMUM_NUMBER_EXCEEDED_TITLE + " (" + unique + ")", cumulative.AlertTitle);
            Assert.Equal(string.Format(Resources.IDS_ALERT_MAXIMUM_NUMBER_EXCEEDED_DESCRIPTION, 10, C2WinUI.CHelpConfigLoader<HelpConfig>.Load().UrlPurchase, unique), cumulative.AlertDescription);
            // With no alerts the title carries no count.
            Assert.Equal(Resources.IDS_ALERT_MAXIMUM_NUMBER_EXCEEDED_TITLE, new AlertLicensesExceededCumulativeFacade(new AlertFacadeAbstract[0], 10).AlertTitle);
        }
    }
}
