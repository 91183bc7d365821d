using System;
using System.IO;
using System.Linq;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Services;
using Xunit;

namespace ExchangeMigration.Tests.Services
{
    [Collection("Services")]
    public class ConsoleSettingsTests
    {
        /// <summary>
        /// A fresh service per call, so reads come from what is stored and not from state held by
        /// an earlier instance.
        /// </summary>
        static ConsoleSettingsService NewService()
        {
            return new ConsoleSettingsService(new ServiceSettingsStorageCaller().Service);
        }

        [Fact]
        public void ColumnSettingsAndAlertFilterAreSavedToTheirFilesAndReadBack()
        {
            var settings = NewService();
            Guid jobID = Guid.NewGuid();
            var columns = settings.DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange);
            // Removing a column makes the saved layout differ from the default, so reading it back
            // proves it was stored.
            columns.Columns.Remove(MailboxGridColumns.Speed);
            settings.UploadJobColumnsSettings(jobID, columns);
            // The four values are all different, so a swapped field fails the check. The good-news
            // frequency (2) comes first, then bad news (3), then the bad-news count (10) before
            // the good-news count (20).
            var filter = new AlertsReportingConfiguration(new[] { new AlertReportingConfiguration(new[] { AlertType.MailboxFailed }, true, true) },
                null, AlertEmailSendingFrequency.Day, 2, AlertEmailSendingFrequency.Day, 3, 10, 20);
            settings.UploadAlertFilterSettings(filter);

            Assert.True(File.Exists(Path.Combine(Directories.ProgramData, "Alerts.Notifications.xml")));
            var reread = NewService();
            Assert.Equal(columns.Columns, reread.DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange).Columns);
            var alerts = reread.DownloadAlertFilterSettings();
            Assert.Equal(AlertType.MailboxFailed, alerts.Alerts.Single().Alerts.Single());
            Assert.Equal(new[] { 2, 3, 10, 20 }, new[] { alerts.GoodNewsSendingFrequencyValue, alerts.BadNewsSendingFrequencyValue, alerts.BadNewsShowLatestCount, alerts.GoodNewsShowLatestCount });
        }

        /// <summary>
        /// A job's first layout follows its type and is stored at once, so it stays when the job is
        /// next asked for under another type.
        /// </summary>
        [Theory]
        [InlineData(true, typeof(ExchangeColumnsCollection))]
        [InlineData(false, typeof(ImapColumnsCollection))]
        public void FirstColumnLayoutFollowsTheJobTypeAndIsStoredAtOnce(bool bExchange, Type expected)
        {
            Guid jobID = Guid.NewGuid();
            var type = bExchange ? EnumSourceConnectionType.Exchange : EnumSourceConnectionType.IMAP;
            // The first read stores the default layout for the job's type.
            Assert.IsType(expected, NewService().DownloadJobColumnsSettings(jobID, type));

            var other = bExchange ? EnumSourceConnectionType.IMAP : EnumSourceConnectionType.Exchange;
            // Asked for under the other type, the job gets back its stored layout, not that type's
            // default.
            Assert.IsType(expected, NewService().DownloadJobColumnsSettings(jobID, other));
        }

        [Fact]
        public void UnreadableSettingsFilesGiveDefaults()
        {
            var settings = NewService();
            Guid jobID = Guid.NewGuid();
            // An empty IMAP layout is stored first. An Exchange default on read-back can then only
            // come from the broken file being set aside.
            var columns = new ImapColumnsCollection();
            columns.Columns.Clear();
            settings.UploadJobColumnsSettings(jobID, columns);
            // Both files are overwritten with XML that cannot parse. Reading must fall back to
            // defaults rather than throw.
            File.WriteAllText(Path.Combine(Directories.ProgramData, "Alerts.Notifications.xml"), "<broken");
            File.WriteAllText(Path.Combine(Directories.ProgramData, "Migration.Jobs.Columns.Settings.2.xml"), "<broken");

            var reread = NewService();
            Assert.Equal(new AlertsReportingConfiguration().Alerts.Count, reread.DownloadAlertFilterSettings().Alerts.Count);
            Assert.Equal(new ExchangeColumnsCollection().Columns, reread.DownloadJobColumnsSettings(jobID, EnumSourceConnectionType.Exchange).Columns);
        }

        [Fact]
        public void ReportingSettingsGoThroughTheService()
        {
            var reporting = new MigrationReportingSettings { IsMailReportingOn = true, UseScheduledReporting = true };
            reporting.SendingSettings.ToRecipients.Add("admin@example.com");
            // A new service reads the settings back, so they must have reached the settings
            // storage service.
            NewService().UploadReportingSettings(reporting);

            var stored = NewService().DownloadReportingSettings();
            Assert.True(stored.IsMailReportingOn && stored.UseScheduledReporting);
            Assert.Equal(new[] { "admin@example.com" }, stored.SendingSettings.ToRecipients);
        }
    }
}
