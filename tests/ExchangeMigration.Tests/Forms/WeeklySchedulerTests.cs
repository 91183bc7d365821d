using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using C1.Win.C1FlexGrid;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Forms;
using Xunit;

namespace ExchangeMigration.Tests.Forms
{
    /// <summary>
    /// Shares the non-parallel WinForms collection.
    /// </summary>
    [Collection("WinForms")]
    public class WeeklySchedulerTests
    {
        /// <summary>
        /// Sunday comes first and hours ascend, which fixes the expected order, for example "Monday
        /// 8" before "Friday 23".
        /// </summary>
        static IEnumerable<string> Chosen(ScheduleForWeek week)
        {
            return from day in Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>()
                   from hour in Enumerable.Range(0, 24)
                   where week[day, hour]
                   select day + " " + hour;
        }

        /// <summary>
        /// Row 0 is the header, and row 1 is the culture's first day. With Monday first, row 7
        /// gives (1 + 7 - 1) % 7 = 0, Sunday.
        /// </summary>
        static DayOfWeek DayOfRow(int row)
        {
            return (DayOfWeek)(((int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + row - 1) % 7);
        }

        /// <summary>
        /// Clicks a cell of the 8 x 25 grid: rows of 23 pixels, the day column 76 wide, hours 15.
        /// </summary>
        static void ClickCell(CCtrlWeeklyScheduler ctrl, int row, int col)
        {
            // Column col holds hour col - 1. Col 13 clicks at x = 77 + 12 * 15 + 7 = 264, and row
            // 1 at y = 35, both mid-cell.
            Ui.Click(Ui.Field<C1FlexGrid>(ctrl, "m_grid"), col == 0 ? 30 : 77 + (col - 1) * 15 + 7, 1 + row * 23 + 11);
        }

        [Fact]
        public void ValueSetBeforeAndAfterLoadShowsInTheGridAndReadsBack()
        {
            var ctrl = new CCtrlWeeklyScheduler();
            var before = new ScheduleForWeek();
            before[DayOfWeek.Monday, 8] = true;
            before[DayOfWeek.Friday, 23] = true;
            ctrl.Value = before;
            Assert.Equal(new[] { "Monday 8", "Friday 23" }, Chosen(ctrl.Value));
            using (Ui.Host(ctrl))
            {
                Assert.Equal(new[] { "Monday 8", "Friday 23" }, Chosen(ctrl.Value));
                var after = new ScheduleForWeek();
                after[DayOfWeek.Sunday, 0] = true;
                ctrl.Value = after;
                Assert.Equal(new[] { "Sunday 0" }, Chosen(ctrl.Value));
                // Null reads back as an empty schedule, not null.
                ctrl.Value = null;
                Assert.True(ctrl.Value.IsEmpty);
            }
        }

        /// <summary>
        /// The corner toggles all 168 hours, row header 3 toggles one day's 24 hours, and column
        /// header 9 toggles hour 8 on all 7 days.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 168)]
        [InlineData(3, 0, 24)]
        [InlineData(0, 9, 7)]
        public void HeaderClickTogglesTheWholeGridRowOrColumn(int row, int col, int count)
        {
            var ctrl = new CCtrlWeeklyScheduler();
            ScheduleForWeek changed = null;
            ctrl.EventGridSelectionChanged += week => changed = week;
            using (Ui.Host(ctrl))
            {
                ClickCell(ctrl, row, col);
                var chosen = Chosen(ctrl.Value).ToList();
                Assert.Equal(count, chosen.Count);
                // The event hands over the same hours as Value.
                Assert.Equal(chosen, Chosen(changed));
                if (row > 0)
                    Assert.All(chosen, x => Assert.StartsWith(DayOfRow(row) + " ", x));
                if (col > 0)
                    Assert.All(chosen, x => Assert.EndsWith(" " + (col - 1), x));

                ClickCell(ctrl, row, col);
                Assert.True(ctrl.Value.IsEmpty);
            }
        }

        /// <summary>
        /// A chosen first hour makes the row click clear the whole row, hour 5 included. An
        /// unchosen first hour makes it choose all 24.
        /// </summary>
        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 24)]
        public void RowToggleFollowsTheRowsFirstHour(bool bFirstHourChosen, int count)
        {
            var ctrl = new CCtrlWeeklyScheduler();
            var week = new ScheduleForWeek();
            week[DayOfRow(2), 0] = bFirstHourChosen;
            week[DayOfRow(2), 5] = true;
            ctrl.Value = week;
            using (Ui.Host(ctrl))
            {
                ClickCell(ctrl, 2, 0);
                Assert.Equal(count, Chosen(ctrl.Value).Count());
            }
        }

        [Fact]
        public void SelectAllChoosesEveryHourAlsoWhenTheFirstIsChosen()
        {
            var ctrl = new CCtrlWeeklyScheduler();
            var week = new ScheduleForWeek();
            week[DayOfRow(1), 0] = true;
            ctrl.Value = week;
            using (Ui.Host(ctrl))
            {
                // Unlike the header toggles, SelectAll does not look at the first hour.
                ctrl.SelectAll();
                Assert.Equal(168, Chosen(ctrl.Value).Count());
            }
        }

        [Fact]
        public void CellClickTogglesOneHour()
        {
            var ctrl = new CCtrlWeeklyScheduler();
            using (Ui.Host(ctrl))
            {
                ClickCell(ctrl, 1, 13);
                Assert.Equal(new[] { DayOfRow(1) + " 12" }, Chosen(ctrl.Value));
                ClickCell(ctrl, 1, 13);
                Assert.True(ctrl.Value.IsEmpty);
            }
        }
    }
}
