using System;
using System.Linq;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Tests.MailServers;
using Xunit;

namespace ExchangeMigration.Tests.ViewModels
{
    [Collection("Services")]
    public class ConnectionsReportTests
    {
        /// <summary>
        /// The e-mail reporting options: choosing the sending connection fills the recipient with its account, and
        /// OK keeps the options; an invalid recipient keeps the dialog open with a warning.
        /// </summary>
        [Theory]
        [InlineData(null, true)]
        [InlineData("not an address", false)]
        public void ReportOptionsAreKeptWhenValid(string strTo, bool bClosed)
        {
            var fabrikam = Organizations.Fabrikam();
            var connections = new ServiceConnections();
            connections.RegisterTargetConnection(fabrikam);
            var dialogs = new GridDialogs();
            var dialog = new DlgReportOptionsViewModel(dialogs, dialogs, connections, new MigrationReportingSettings()) { EnableReporting = true, EventErrorOccurr = true };

            dialog.ComboBoxViewModel.SelectedItem = dialog.ComboBoxViewModel.Items.OfType<ExchangeMigration.Console.Models.ComboBoxItemConnectionModel>().Single(x => x.ConnectionID == fabrikam.ID);
            if (strTo != null)
                dialog.ToRecipients = strTo;

            Assert.Equal(bClosed ? true : (bool?)null, GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            Assert.Equal(bClosed, dialogs.Messages.Count == 0);
            var settings = dialog.PrepareSettings();
            Assert.Equal(strTo ?? "admin@fabrikam.onmicrosoft.com", settings.SendingSettings.ToRecipients.Single());
            Assert.Equal(MigrationReportingTrigger.ErrorOccurr, settings.Triggers.Single());
        }

        /// <summary>
        /// The report's schedule opened again keeps its dates; with none it runs from today to the same day a year on.
        /// </summary>
        [Fact]
        public void ReportScheduleOpensWithItsOwnDates()
        {
            var stored = new ScheduleForEveryWeek { StartSchedule = DateTime.Today.AddDays(2), StopSchedule = DateTime.Today.AddDays(60) };
            stored[DayOfWeek.Saturday, 22] = true;
            var dialogs = new GridDialogs();
            var options = new DlgReportOptionsViewModel(dialogs, dialogs, new ServiceConnections(), new MigrationReportingSettings { ReportingSchedule = stored });

            options.CommandOpenScheduler.Execute(null);
            var value = Assert.IsType<ScheduleForEveryWeek>(options.PrepareSettings().ReportingSchedule);

            Assert.Equal((stored.StartSchedule, DateTime.Today.AddDays(61).AddSeconds(-1)), (value.StartSchedule, value.StopSchedule));
            Assert.Equal(DateTime.Today.AddYears(1), new DlgReportSchedulerViewModel(dialogs, dialogs, null).EndDate);
        }

        /// <summary>
        /// The e-mail report's schedule: the same hours every week up to the end date (to its last second), or hours
        /// of one numbered week.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReportScheduleIsEditedWeeklyOrForANumberedWeek(bool bEveryWeek)
        {
            var dialogs = new GridDialogs();
            var dialog = new DlgReportSchedulerViewModel(dialogs, dialogs, null);
            var week = new ScheduleForWeek();
            week[DayOfWeek.Saturday, 22] = true;

            dialog.CommandSelectSchedulerVariant.Execute(bEveryWeek);
            if (bEveryWeek)
                dialog.EndDate = DateTime.Today.AddDays(7);
            else
                dialog.WeekNumber++;
            dialog.GridValue = week;

            Assert.True(GridDialogs.Close(dialog, () => dialog.CommandOk.Execute(null)));
            if (bEveryWeek)
            {
                var value = Assert.IsType<ScheduleForEveryWeek>(dialog.Value);
                Assert.Equal((true, DateTime.Today.AddDays(8).AddSeconds(-1)), (value[DayOfWeek.Saturday, 22], value.StopSchedule));
            }
            else
                Assert.True(Assert.IsType<ScheduleForNumberedWeeks>(dialog.Value)[(byte)dialog.WeekNumber][DayOfWeek.Saturday, 22]);
        }
    }
}
