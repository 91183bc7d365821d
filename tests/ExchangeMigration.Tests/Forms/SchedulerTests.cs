using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Forms;
using ExchangeMigration.Forms.Properties;
using Xunit;

namespace ExchangeMigration.Tests.Forms
{
    /// <summary>
    /// The WinForms collection turns off parallel runs, so these tests never show forms at the same
    /// time as other WinForms tests.
    /// </summary>
    [Collection("WinForms")]
    public class SchedulerTests
    {
        /// <summary>
        /// Chooses all 168 hours: 7 days times 24 hours.
        /// </summary>
        static void ChooseAll(ScheduleForWeek week)
        {
            for (int day = 0; day < 7; ++day)
                for (int hour = 0; hour < 24; ++hour)
                    week[(DayOfWeek)day, hour] = true;
        }

        /// <summary>
        /// A start 10 days ahead and a stop 5 days ahead puts the start after the stop, which fails
        /// even with every hour chosen. Numbered weeks have no dates, so only an empty week warns
        /// there.
        /// </summary>
        [Theory]
        [InlineData(true, 10, 5, true, false, "IDS_ERROR_WEEKSCHEDULE_IS_NOT_IN_START_END_DATE")]
        [InlineData(true, 0, 30, false, true, "IDS_ERROR_WEEKSCHEDULE_IS_EMPTY")]
        [InlineData(true, 0, 30, true, true, null)]
        [InlineData(false, 0, 0, false, true, "IDS_ERROR_WEEKSCHEDULE_IS_EMPTY")]
        [InlineData(false, 0, 0, true, true, null)]
        public void ValidateWarnsAboutDatesAndEmptySchedules(bool bRecurrence, int nStartDays, int nStopDays, bool bHours, bool bValid, string strWarning)
        {
            ISchedule schedule;
            if (bRecurrence)
            {
                var everyWeek = new ScheduleForEveryWeek { StartSchedule = DateTime.Today.AddDays(nStartDays), StopSchedule = DateTime.Today.AddDays(nStopDays) };
                if (bHours)
                    ChooseAll(everyWeek);
                schedule = everyWeek;
            }
            else
            {
                var weeks = new ScheduleForNumberedWeeks();
                var week = new ScheduleForWeek();
                if (bHours)
                    ChooseAll(week);
                // All 53 week numbers share one week instance, so whether the schedule is empty
                // depends only on bHours.
                for (byte number = 1; number <= 53; ++number)
                    weeks.Add(number, week);
                schedule = weeks;
            }
            var ctrl = new CCtrlWeeklySchedulerWithRecursion { Value = schedule };
            using (Ui.Host(ctrl))
            {
                bool bResult = true;
                // Every message box is answered OK, and its text is collected for the check below.
                var messages = Ui.Drive(() => bResult = ctrl.Validate(), DialogResult.OK);
                Assert.Equal(bValid, bResult);
                // No warning means no message box at all. Otherwise the expected text is the
                // resource looked up by its name.
                Assert.Equal(strWarning == null ? new string[0] : new[] { Resources.ResourceManager.GetString(strWarning) }, messages);
            }
        }

        [Fact]
        public void DialogKeepsTheEditedScheduleOnOk()
        {
            using (var dlg = new CDlgScheduler("Schedule", "Choose the hours."))
            {
                var schedule = new ScheduleForEveryWeek();
                schedule[DayOfWeek.Monday, 9] = true;
                DateTime stop = DateTime.Today.AddYears(1);
                schedule.StopSchedule = stop;
                dlg.Value = schedule;
                // The only step clicks OK while ShowDialog runs its modal loop.
                var messages = Ui.Drive(() => dlg.ShowDialog(), DialogResult.OK, () => Ui.Field<Button>(dlg, "m_wndButtonOK").PerformClick());
                Assert.Empty(messages);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                var result = Assert.IsType<ScheduleForEveryWeek>(dlg.Value);
                Assert.True(result[DayOfWeek.Monday, 9]);
                // The dialog moves the stop to the last second of its day. Today plus one year at
                // 00:00:00 comes back as 23:59:59 of that day.
                Assert.Equal(stop.AddHours(23).AddMinutes(59).AddSeconds(59), result.StopSchedule);
            }
        }
    }

    public class ScheduleTypesTests
    {
        /// <summary>
        /// Sets the thread's culture for one call and restores it in finally, even when the call
        /// throws, so later tests on this thread keep their culture.
        /// </summary>
        static T InCulture<T>(string strCulture, Func<T> action)
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(strCulture);
            try
            {
                return action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        /// <summary>
        /// Under en-US, 2015-12-31 is week 53, and week 1 of 2016 runs from Sunday 2015-12-27 to
        /// 2016-01-02. Under de-DE, 2016-01-01 is still week 53, week 1 of 2016 is 2016-01-04 to
        /// 2016-01-10, and 2021-12-31 is week 52.
        /// </summary>
        [Theory]
        [InlineData("en-US", "2015-12-31", 53, 2016, "2015-12-27", "2016-01-02")]
        [InlineData("de-DE", "2016-01-01", 53, 2016, "2016-01-04", "2016-01-10")]
        [InlineData("de-DE", "2021-12-31", 52, 2021, "2021-01-04", "2021-01-10")]
        public void WeekNumbersFollowTheCulture(string strCulture, string strDate, int nWeek, int nYear, string strFirst, string strLast)
        {
            var weeks = new ScheduleForNumberedWeeks();
            DateTime first = DateTime.MinValue, last = DateTime.MinValue;
            int nNumber = InCulture(strCulture, () =>
            {
                weeks.GetFirstAndLastDateOfWeek(1, nYear, out first, out last);
                return weeks.GetWeekNumber(DateTime.Parse(strDate, CultureInfo.InvariantCulture));
            });
            Assert.Equal(nWeek, nNumber);
            Assert.Equal(DateTime.Parse(strFirst, CultureInfo.InvariantCulture), first);
            Assert.Equal(DateTime.Parse(strLast, CultureInfo.InvariantCulture), last);
        }

        /// <summary>
        /// 2024-03-04 is a Monday, and its chosen hours 9 and 10 join into one run from 09:00 to
        /// 11:00. Starting inside the run begins it at the start time. Starting after it moves on
        /// to Wednesday's single hour.
        /// </summary>
        [Theory]
        [InlineData("2024-03-04 07:30", "2024-03-04 09:00", "2024-03-04 11:00")]
        [InlineData("2024-03-04 09:30", "2024-03-04 09:30", "2024-03-04 11:00")]
        [InlineData("2024-03-04 12:00", "2024-03-06 09:00", "2024-03-06 10:00")]
        public void EveryWeekFindsTheNextRunOfChosenHours(string strFrom, string strBegin, string strEnd)
        {
            var schedule = new ScheduleForEveryWeek { StartSchedule = new DateTime(2024, 3, 1), StopSchedule = new DateTime(2024, 4, 1) };
            schedule[DayOfWeek.Monday, 9] = schedule[DayOfWeek.Monday, 10] = true;
            schedule[DayOfWeek.Wednesday, 9] = true;

            DateTime begin, end;
            Assert.True(schedule.FindBeginAndEnd(DateTime.Parse(strFrom, CultureInfo.InvariantCulture), new DateTime(2024, 12, 31), out begin, out end));
            Assert.Equal(DateTime.Parse(strBegin, CultureInfo.InvariantCulture), begin);
            Assert.Equal(DateTime.Parse(strEnd, CultureInfo.InvariantCulture), end);
        }

        [Fact]
        public void EveryWeekFindsNothingOutsideItsDatesAndNumberedWeeksOnlyInTheirWeek()
        {
            var schedule = new ScheduleForEveryWeek { StartSchedule = new DateTime(2024, 3, 1), StopSchedule = new DateTime(2024, 4, 1) };
            schedule[DayOfWeek.Monday, 9] = true;
            DateTime begin, end;
            // April 2 lies after StopSchedule, so no run is found, although a Monday 9:00 exists
            // later in the year.
            Assert.False(schedule.FindBeginAndEnd(new DateTime(2024, 4, 2), new DateTime(2024, 12, 31), out begin, out end));

            var weeks = new ScheduleForNumberedWeeks();
            var week = new ScheduleForWeek();
            week[DayOfWeek.Monday, 9] = true;
            DateTime monday = new DateTime(2024, 3, 18);
            InCulture("de-DE", () =>
            {
                // The week number is taken in the same culture that FindBeginAndEnd runs in, so
                // the key matches the week of 2024-03-18, a Monday.
                weeks.Add((byte)weeks.GetWeekNumber(monday), week);
                return weeks.FindBeginAndEnd(new DateTime(2024, 3, 1), new DateTime(2024, 12, 31), out begin, out end);
            });
            Assert.Equal(monday.AddHours(9), begin);
            Assert.Equal(monday.AddHours(10), end);
        }
    }
}
