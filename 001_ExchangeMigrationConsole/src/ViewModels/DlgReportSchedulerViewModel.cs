/*
 * A WPF dialog view model for editing a report schedule in one of two modes: a recurring weekly
 * grid between a start and an end date, or separate week grids keyed by week number. The
 * constructor passes the incoming ISchedule through the private Value setter, which picks the
 * mode, and then loads the grid to show. Each assignment to GridValue is written back through
 * UpdateSchedule into the active schedule; in numbered mode it is stored under the current
 * WeekNumber. Changing WeekNumber goes through CalculateWeekNumber, which wraps across year ends
 * and refreshes the description, the grid and whether it can be edited. OK runs Validate first.
 */
using System;
using System.Collections.Generic;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using System.Windows;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
	internal class DlgReportSchedulerViewModel : DialogViewModel
	{
		/// <summary>
		/// The grid on display; it cannot become null because the GridValue setter replaces null
		/// with an empty ScheduleForWeek.
		/// </summary>
		private ScheduleForWeek m_gridValue = new ScheduleForWeek();
		private bool m_bIsReccurence;

		private ScheduleForEveryWeek		  m_scheduleForEveryWeek = new ScheduleForEveryWeek();
		private Boolean						  m_isGridEnable = true;
		/// <summary>
		/// Per-week grids keyed by week number cast to byte; this field is replaced when Value is
		/// assigned.
		/// </summary>
		private ScheduleForNumberedWeeks	  m_scheduleForNumberedWeeks = new ScheduleForNumberedWeeks();
		private bool					      m_bIndividualWeek;
		private int						      m_weekNumber;

		
		/// <summary>
		/// Contains current Year number
		/// </summary>
		private int m_nCurrentYear;

		/// <summary>
		/// Contains current Year number from int32 weekNumber property
		/// </summary>
		private int m_nYearOnNumeric;

		/// <summary>
		/// Contains last week number
		/// </summary>
		private int m_nLastWeekNumber;



		public bool IsReccurence
		{
			get { return m_bIsReccurence; }
			set { SetProperty(ref m_bIsReccurence, value); }
		}

		public bool IndividualWeek
		{
			get { return m_bIndividualWeek; }
			set { SetProperty(ref m_bIndividualWeek, value); }
		}

		public string IndividualWeekDescription { get; set; }	 
		
		public DateTime StartDate { get; set; }

		public DateTime EndDate { get; set; }

		/// <summary>
		/// Assigning the grid also stores it, so a null or empty grid in numbered mode removes the
		/// current week's entry.
		/// </summary>
		public ScheduleForWeek GridValue
		{
			get { return m_gridValue; }
			set
			{
				if (value == null)
				{
					value = new ScheduleForWeek();
				}

				SetProperty(ref m_gridValue, value);

				UpdateSchedule(m_gridValue);
			}
		}

		public bool IsGridEnable
		{
			get { return m_isGridEnable; }
			set { SetProperty(ref m_isGridEnable, value); }
		}

		public RelayCommand<bool> CommandSelectSchedulerVariant { get; private set; }

		/// <summary>
		/// The setter stores nothing itself: CalculateWeekNumber normalizes the value, writes
		/// m_weekNumber and raises the change notifications.
		/// </summary>
		public int WeekNumber
		{
			get { return m_weekNumber; }
			set 
			{ 
				CalculateWeekNumber(value);
			}
		}



		public DlgReportSchedulerViewModel(
			IDialogService					 serviceDialog, 
			IMessageBoxService				 serviceMessageBox,
			ISchedule						 settings) :
			base(serviceDialog, serviceMessageBox)
		{
			// A true parameter selects the recurring mode and false selects the numbered-weeks
			// mode.
			CommandSelectSchedulerVariant = new RelayCommand<bool>(x => {OnCommandSelectSchedulerVariant(x); });
			
			DateTime now = DateTime.Now;

			m_nCurrentYear	   = now.Year; 
			m_nYearOnNumeric   = now.Year;
			// The week number of 31 December gives the count of weeks in the current year, which
			// is the upper bound for WeekNumber.
			m_nLastWeekNumber  = m_scheduleForNumberedWeeks.GetWeekNumber(new DateTime(m_nCurrentYear, 12, 31));
			m_nLastWeekNumber  = m_scheduleForNumberedWeeks.GetWeekNumber(new DateTime(m_nCurrentYear, 12, 31));
			m_weekNumber	   = m_scheduleForNumberedWeeks.GetWeekNumber (now);


			// Value must be set first, because its setter may replace the schedule fields that the
			// following lines read.
			Value = settings;

			StartDate			 = m_scheduleForEveryWeek.StartSchedule;
			EndDate				 = m_scheduleForEveryWeek.StopSchedule;

			// A non-empty recurring schedule takes priority; otherwise the grid stored for the
			// current week is loaded, if there is one.
			if (!m_scheduleForEveryWeek.IsEmpty)
			{
				GridValue = m_scheduleForEveryWeek;
			}
			else if (!m_scheduleForNumberedWeeks.IsEmpty)
			{
				ScheduleForWeek scheduleForWeek = new ScheduleForWeek();
				if (m_scheduleForNumberedWeeks.TryGetValue((byte)m_weekNumber,out scheduleForWeek))
				{
					GridValue = scheduleForWeek;
				}
			}

		}


		/// <summary>
		/// Switching to numbered mode recomputes the grid and edit lock for the week already
		/// selected.
		/// </summary>
		private void OnCommandSelectSchedulerVariant(bool bReccurency)
		{
			try
			{
				if (bReccurency)
				{
					IsReccurence  = true;
					IndividualWeek = false;
					IsGridEnable = true;
					GridValue = m_scheduleForEveryWeek;
				}
				else
				{
					IndividualWeek = true;
					IsReccurence = false;
					CalculateWeekNumber(WeekNumber);
				}

			}
			catch (Exception)
			{

			}
		}
		/// <summary>
		/// Past the year's last week this moves to week 1 of the next year, and below 1 it moves to
		/// the last week of the previous year. The year stays within one year of the current one,
		/// and beyond that the number is clamped. For example, with 52 weeks, entering 53 in the
		/// current year Y gives week 1 of Y+1, while entering 53 again in Y+1 keeps the last week
		/// of Y+1.
		/// </summary>
		private int CalculateWeekNumber(int nWeekNumber)
		{
			if (nWeekNumber > m_nLastWeekNumber)
			{
				if (m_nYearOnNumeric == m_nCurrentYear || m_nYearOnNumeric + 1 == m_nCurrentYear)
				{
					m_nYearOnNumeric++;
					m_nLastWeekNumber = m_scheduleForNumberedWeeks.GetWeekNumber(new DateTime(m_nYearOnNumeric, 12, 31));
					nWeekNumber = 1;
				}
				else
				{
					nWeekNumber = m_nLastWeekNumber;
				}
			}
			else if (nWeekNumber <= 0)
			{
				if (m_nYearOnNumeric == m_nCurrentYear || m_nYearOnNumeric - 1 == m_nCurrentYear)
				{
					m_nYearOnNumeric--;
					m_nLastWeekNumber = m_scheduleForNumberedWeeks.GetWeekNumber(new DateTime(m_nYearOnNumeric, 12, 31));
					nWeekNumber = m_nLastWeekNumber;
				}
				else
				{
					nWeekNumber = 1;
				}
			}

			DateTime firstDateOfWeek;
			DateTime lastDateOfWeek;
			m_scheduleForNumberedWeeks.GetFirstAndLastDateOfWeek(nWeekNumber, m_nYearOnNumeric, out firstDateOfWeek, out lastDateOfWeek);

			IndividualWeekDescription = 
				string.Format(
                    Resources.IDS_JOB_CONTINUITY_FROM_TO, firstDateOfWeek.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
				    lastDateOfWeek.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
				    );

			// This must be stored before GridValue is assigned, because UpdateSchedule uses
			// WeekNumber as the key.
			m_weekNumber = nWeekNumber;

			// A week without an entry gives null, which the GridValue setter turns into an empty
			// grid.
			var scheduleForWeek = m_scheduleForNumberedWeeks.ContainsKey((byte)nWeekNumber) ? m_scheduleForNumberedWeeks[(byte)nWeekNumber] : null;

			if (scheduleForWeek != null)
			{
				GridValue = scheduleForWeek;
			}
			else
			{
				GridValue = null;
			}

			int currentWeek = m_scheduleForNumberedWeeks.GetWeekNumber(DateTime.Now); //using current year

			//if existed numbered week handled, we can't change  it.
			if (m_nYearOnNumeric < m_nCurrentYear  || (m_nYearOnNumeric == m_nCurrentYear && nWeekNumber < currentWeek))
			{
				IsGridEnable = false;
			}
			else
			{
				IsGridEnable = true;
			}
			OnPropertyChanged("WeekNumber");
			OnPropertyChanged("IndividualWeekDescription");

			return nWeekNumber;
		}


		public ISchedule Value
		{
			get
			{
				if (IsReccurence)
				{
					m_scheduleForEveryWeek.StartSchedule = StartDate;

					// The end date is stretched to 23:59:59 so that the whole last day is inside
					// the schedule.
					m_scheduleForEveryWeek.StopSchedule = new DateTime(
						EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

						return m_scheduleForEveryWeek;
				}
				else
				{
					return m_scheduleForNumberedWeeks;
				}
			}

			private set 
			{
				// With no settings, a recurring schedule is created that starts at midnight today
				// and stops one year later.
				if (value == null)
				{
					m_scheduleForEveryWeek = new ScheduleForEveryWeek();

					DateTime date = DateTime.Now;
					m_scheduleForEveryWeek.StartSchedule = new DateTime(date.Year, date.Month, date.Day);
					m_scheduleForEveryWeek.StopSchedule = m_scheduleForEveryWeek.StartSchedule.AddYears(1);

					value = m_scheduleForEveryWeek;
				}

				// Any other ISchedule type leaves both schedules and the mode as they were.
				if (value is ScheduleForEveryWeek)
				{
					m_scheduleForEveryWeek = value as ScheduleForEveryWeek;
					IsReccurence = true;
				}
				else if (value is ScheduleForNumberedWeeks)
				{
					m_scheduleForNumberedWeeks = value as ScheduleForNumberedWeeks;
					IsReccurence = false;
				}
			}
		}
			

		protected override void OnCommandOk()
		{
			if (!Validate())
			{
				return;
			}

			base.OnCommandOk();
		}

		/// <summary>
		/// The first failing check sets the message, and a single warning is shown at the end; an
		/// empty grid only warns and still returns true.
		/// </summary>
		private bool Validate()
		{
			bool bSuccess = true;
			string message = "";

			if (IsReccurence)
			{
				DateTime endDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

				if (StartDate > endDate)
				{
					message = Resources.IDS_ERROR_ENDDATE_LESS_THAN_STARTDATE;
					bSuccess = false;
				}
				else if(endDate < DateTime.Now)
				{
					message = Resources.IDS_ERROR_ENDDATE_LESS_THAN_TODAY;
					bSuccess = false;
				}
				else if(GridValue.IsEmpty) //is empty
				{
					message = Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY;
					MessageBoxService.ShowWarning(message, MessageBoxButton.OK);
					bSuccess = true;
				}
				else
				{
					// The dialog dates are copied in so that FindBeginAndEnd searches from now
					// until the stop time; a false result is reported as the grid lying outside
					// the dates.
					m_scheduleForEveryWeek.StartSchedule = StartDate;
					m_scheduleForEveryWeek.StopSchedule= endDate;

					DateTime temp1;
					DateTime temp2;
					if (!m_scheduleForEveryWeek.FindBeginAndEnd(DateTime.Now, m_scheduleForEveryWeek.StopSchedule, out temp1, out temp2))
					{
						message = Resources.IDS_ERROR_WEEKSCHEDULE_IS_NOT_IN_START_END_DATE;
						bSuccess = false;
					}

				}

				
			}
			else
			{
				if (m_scheduleForNumberedWeeks.IsEmpty)
				{
					message = Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY;
					MessageBoxService.ShowWarning(message, MessageBoxButton.OK);
					return true;
				}

				DateTime tempStart;
				DateTime tempStop;


				// Numbered weeks are searched from now to one year ahead.
				if (!m_scheduleForNumberedWeeks.FindBeginAndEnd(DateTime.Now, DateTime.Now.AddYears(1), out tempStart, out tempStop))
				{
					message = Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY;
					bSuccess = false;
				}

			}

			if (!bSuccess)
			{
				MessageBoxService.ShowWarning(message, MessageBoxButton.OK);
			}
			return bSuccess;
		}





		/// <summary>
		/// In recurring mode the grid is passed to the recurring schedule. In numbered mode an
		/// empty grid removes the current week's entry, and a non-empty one replaces or adds it.
		/// </summary>
		private void UpdateSchedule(ScheduleForWeek scheduleForWeek)
		{

			if (IsReccurence)
			{
				m_scheduleForEveryWeek.UpdateSchedule(scheduleForWeek);
			}
			else
			{
				var weekNum = (byte)WeekNumber;

				if (scheduleForWeek.IsEmpty)
				{
					if (m_scheduleForNumberedWeeks.ContainsKey(weekNum))
					{
						m_scheduleForNumberedWeeks.Remove(weekNum);
					}
				}
				else
				{
					if (m_scheduleForNumberedWeeks.ContainsKey(weekNum))
					{
						m_scheduleForNumberedWeeks[weekNum] = scheduleForWeek;
					}
					else
					{
						m_scheduleForNumberedWeeks.Add(weekNum, scheduleForWeek);
					}
				}
			}

		}
	}
}
