using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Scheduler;

namespace ExchangeMigration.Forms
{
    /// <summary>
    /// A control that handles general schedule properties,
    /// displays a weekly scheduler and treats recursion
    /// </summary>
    public class CCtrlWeeklySchedulerWithRecursion : UserControl
    {
        private int m_nCurrentYear;
        private int m_nCurrentWeekNumber;
        private int m_nYearOnNumeric;
        private int m_nLastWeekNumber;
        private string m_strShortDateFormat;
        private bool m_bWindowLoaded;
        private System.ComponentModel.IContainer components;
        private Panel m_wndPanelWeek;
        private NumericUpDown m_wndNumericUpDownWeek;
        private Label m_wndLabelWeek;
        private RadioButton m_wndRadioButtonRecurrence;
        private RadioButton m_wndRadioButtonNoRecurrence;
        private Panel m_wndPanelStartEnd;
        private DateTimePicker m_wndDateTimePickerStop;
        private Label m_wndLabelEndDate;
        private DateTimePicker m_wndDateTimePickerStart;
        private Label m_wndLabelStartDate;
        private Label m_wndLabelWeekFromTo;
        private CCtrlWeeklyScheduler m_wndGridWeeklyScheduler;
        private ScheduleForEveryWeek m_scheduleForEveryWeek = new ScheduleForEveryWeek();
        private ScheduleForNumberedWeeks m_scheduleForNumberedWeeks = new ScheduleForNumberedWeeks();
        private bool m_bRecurrence = true;

        public CCtrlWeeklySchedulerWithRecursion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load data from settings and fill all controls needed
        /// </summary>
        private void This_Load(object sender, EventArgs e)
        {
            try
            {
                // Captured once. It is used for the from/to label on the week panel.
                m_strShortDateFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                DateTime now = DateTime.Now;
                m_nCurrentYear = now.Year;
                m_nYearOnNumeric = now.Year;
                SetYearOnNumeric(m_nYearOnNumeric);
                m_nCurrentWeekNumber = m_scheduleForNumberedWeeks.GetWeekNumber(now);
                // Raises ValueChanged when the value changes, which fills the label and grid for
                // this week.
                m_wndNumericUpDownWeek.Value = m_nCurrentWeekNumber;
                SetUserControlsFromScheduleVariables();
                m_bWindowLoaded = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        /// <summary>
        /// Sets all needed user variables from class variables
        /// </summary>
        private void SetUserControlsFromScheduleVariables()
        {
            m_wndDateTimePickerStart.Value = m_scheduleForEveryWeek.StartSchedule;
            m_wndDateTimePickerStop.Value = m_scheduleForEveryWeek.StopSchedule;
            if (m_bRecurrence)
            {
                m_wndRadioButtonRecurrence.Checked = true;
                m_wndGridWeeklyScheduler.Value = m_scheduleForEveryWeek;
            }
            else
            {
                m_wndRadioButtonNoRecurrence.Checked = true;
                // The spinner starts on today's week, not on the first week that has a schedule.
                m_wndNumericUpDownWeek.Value = m_scheduleForNumberedWeeks.GetWeekNumber(DateTime.Now);
            }
        }

        /// <summary>
        /// Both radio buttons use this handler, so it runs twice per switch. Each run reads both
        /// states, and the outcome depends only on which one is checked.
        /// </summary>
        private void m_wndRecurrenceRecurrence_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_wndPanelStartEnd.Enabled = m_wndRadioButtonRecurrence.Checked;
                m_wndPanelWeek.Enabled = m_wndRadioButtonNoRecurrence.Checked;
                // Switching to individual weeks reloads the label and grid for the spinner's week.
                if (m_wndRadioButtonRecurrence.Checked)
                {
                    m_wndGridWeeklyScheduler.GridEnabled = true;
                    m_wndGridWeeklyScheduler.Value = m_scheduleForEveryWeek;
                }
                else
                    m_wndNumericUpDownWeek_ValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        /// <summary>
        /// Update date range and grid
        /// </summary>
        private void m_wndNumericUpDownWeek_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // check if value is in range set (min/max)
                int nWeekNumber = (int)m_wndNumericUpDownWeek.Value;
                if (nWeekNumber > m_nLastWeekNumber)
                {
                    // Only the year before, the current year and the year after can be reached.
                    // Forward moves are allowed only from the year before or the current year.
                    // Otherwise the value is clamped.
                    if (m_nYearOnNumeric == m_nCurrentYear || m_nYearOnNumeric + 1 == m_nCurrentYear)
                    {
                        m_nYearOnNumeric++;
                        SetYearOnNumeric(m_nYearOnNumeric);
                        // Setting Value raises ValueChanged again. The nested call then runs the
                        // in-range branch for week 1 of the new year. SetYearOnNumeric must come
                        // first so the range and m_nLastWeekNumber match the new year.
                        m_wndNumericUpDownWeek.Value = 1;
                    }
                    else
                        m_wndNumericUpDownWeek.Value = m_nLastWeekNumber;
                }
                else if (nWeekNumber <= 0)
                {
                    // Mirror of the forward case. Backward moves are allowed only from the current
                    // year or the year after.
                    if (m_nYearOnNumeric == m_nCurrentYear || m_nYearOnNumeric - 1 == m_nCurrentYear)
                    {
                        m_nYearOnNumeric--;
                        SetYearOnNumeric(m_nYearOnNumeric);
                        m_wndNumericUpDownWeek.Value = m_nLastWeekNumber;
                    }
                    else
                        m_wndNumericUpDownWeek.Value = 1;
                }
                else
                {
                    DateTime dtStart;
                    DateTime dtStop;
                    m_scheduleForNumberedWeeks.GetFirstAndLastDateOfWeek(nWeekNumber, m_nYearOnNumeric, out dtStart, out dtStop);
                    m_wndLabelWeekFromTo.Text = string.Format(Properties.Resources.IDS_FROM_TO, dtStart.ToString(m_strShortDateFormat), dtStop.ToString(m_strShortDateFormat));
                    if (m_scheduleForNumberedWeeks.ContainsKey((byte)nWeekNumber))
                        m_wndGridWeeklyScheduler.Value = m_scheduleForNumberedWeeks[(byte)nWeekNumber];
                    else
                        m_wndGridWeeklyScheduler.Value = null;
                    
                    // can only be edited, if in the future!!
                    if (m_nYearOnNumeric < m_nCurrentYear || (m_nYearOnNumeric == m_nCurrentYear && nWeekNumber < m_nCurrentWeekNumber))
                        m_wndGridWeeklyScheduler.GridEnabled = false;
                    else
                        m_wndGridWeeklyScheduler.GridEnabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void m_wndGridWeeklyScheduler_EventGridSelectionChanged(ScheduleForWeek scheduleForWeek)
        {
            try
            {
                UpdateSchedule(scheduleForWeek);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        /// <summary>
        /// Returns the end date at 23:59:59
        /// </summary>
        private DateTime GetPickerStopDate()
        {
            DateTime dtStop = m_wndDateTimePickerStop.Value;
            return new DateTime(dtStop.Year, dtStop.Month, dtStop.Day, 23, 59, 59);
        }

        /// <summary>
        /// Sets the user control for a special year
        /// </summary>
        /// <param name="year"></param>
        private void SetYearOnNumeric(int year)
        {
            // Minimum 0 and Maximum last week + 1 let the spinner step one past either end of the
            // year. ValueChanged catches 0 or last + 1 and rolls the year. Example: if week 53 is
            // the last week, Maximum is 54, and stepping to 54 shows week 1 of the next year.
            m_wndNumericUpDownWeek.Minimum = 0;
            m_nLastWeekNumber = m_scheduleForNumberedWeeks.GetWeekNumber(new DateTime(year, 12, 31));
            // add max possible value
            m_wndNumericUpDownWeek.Maximum = m_nLastWeekNumber + 1;
        }

        /// <summary>
        /// returns false if validation fails
        /// </summary>
        public bool Validate()
        {
            // true => no error
            bool bValid = true;
            string strErrorText = "";
            if (m_wndRadioButtonRecurrence.Checked)
            {
                DateTime dtStop = GetPickerStopDate();
                if (m_wndDateTimePickerStart.Value > dtStop)
                {
                    strErrorText = Properties.Resources.IDS_ERROR_ENDDATE_LESS_THAN_STARTDATE;
                    bValid = false;
                }
                else if (dtStop < DateTime.Now)
                {
                    strErrorText = Properties.Resources.IDS_ERROR_ENDDATE_LESS_THAN_TODAY;
                    bValid = false;
                }

                if (bValid)
                {
                    if (!m_wndGridWeeklyScheduler.Validate())
                    {
                        strErrorText = Properties.Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY;
                        MessageBox.Show(strErrorText, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return true;// not an error, but we want to run all schedules
                    }
                }
                // These are stored even after a date error above. A failed search below replaces
                // the error text.
                m_scheduleForEveryWeek.StartSchedule = m_wndDateTimePickerStart.Value;
                m_scheduleForEveryWeek.StopSchedule = dtStop;
                DateTime dtFirst;
                DateTime dtLast;
                // The search runs from now, not from the picked start date, to the stop date.
                if (!m_scheduleForEveryWeek.FindBeginAndEnd(DateTime.Now, m_scheduleForEveryWeek.StopSchedule, out dtFirst, out dtLast))
                {
                    strErrorText = Properties.Resources.IDS_ERROR_WEEKSCHEDULE_IS_NOT_IN_START_END_DATE;
                    bValid = false;
                }
            }
            else // no recurrence
            {
                // set actual schedule to week schedules
                UpdateCurrentWeekSchedule();
                if (m_scheduleForNumberedWeeks.IsEmpty)
                {
                    strErrorText = Properties.Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY;
                    MessageBox.Show(strErrorText, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;// not an error, but we want to run all schedules
                }

                //Check if week begin and end is in the next year
                DateTime dateBegin;
                DateTime dateEnd;
                // Only a one-year window from now is checked.
                if (!m_scheduleForNumberedWeeks.FindBeginAndEnd(DateTime.Now, DateTime.Now.AddYears(1), out dateBegin, out dateEnd))
                {
                    strErrorText = Properties.Resources.IDS_ERROR_WEEKSCHEDULE_IS_EMPTY;
                    bValid = false;
                }
            }
            if (!bValid)
                MessageBox.Show(strErrorText, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return bValid;
        }

        private void UpdateCurrentWeekSchedule()
        {
            UpdateSchedule(m_wndGridWeeklyScheduler.Value);
        }

        private void UpdateSchedule(ScheduleForWeek scheduleForWeek)
        {
            if (m_wndRadioButtonRecurrence.Checked)
                m_scheduleForEveryWeek.UpdateSchedule(scheduleForWeek);
            else
            {
                // Entries are keyed by week number alone. The year shown on the spinner is not
                // part of the key.
                byte nWeek = (byte)m_wndNumericUpDownWeek.Value;
                // no day has been selected
                if (scheduleForWeek.IsEmpty)
                {
                    if (m_scheduleForNumberedWeeks.ContainsKey(nWeek))
                        m_scheduleForNumberedWeeks.Remove(nWeek);
                }
                else
                {
                    if (m_scheduleForNumberedWeeks.ContainsKey(nWeek))
                        m_scheduleForNumberedWeeks[nWeek] = scheduleForWeek;
                    else
                        m_scheduleForNumberedWeeks.Add(nWeek, scheduleForWeek);
                }
            }

        }

        public void SelectAll()
        {
            m_wndGridWeeklyScheduler.SelectAll();
        }

        public ISchedule Value
        {
            get
            {
                // Picker values are copied in on every read, so the schedule returned matches the
                // screen. The stop time is forced to 23:59:59.
                if (m_wndRadioButtonRecurrence.Checked)
                {
                    m_scheduleForEveryWeek.StartSchedule = m_wndDateTimePickerStart.Value;
                    m_scheduleForEveryWeek.StopSchedule = GetPickerStopDate();
                    return m_scheduleForEveryWeek;
                }
                else
                {
                    UpdateCurrentWeekSchedule();
                    return m_scheduleForNumberedWeeks;
                }
            }
            set
            {
                // A null value gives a weekly schedule from today at midnight to the same date one
                // year later.
                if (value == null)
                {
                    m_scheduleForEveryWeek = new ScheduleForEveryWeek();
                    DateTime dtNow = DateTime.Now;
                    m_scheduleForEveryWeek.StartSchedule = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day);
                    m_scheduleForEveryWeek.StopSchedule = m_scheduleForEveryWeek.StartSchedule.AddYears(1);
                    value = m_scheduleForEveryWeek;
                }
                // A value of any other type leaves both schedules and the recurrence flag
                // unchanged.
                if (value is ScheduleForEveryWeek)
                {
                    m_scheduleForEveryWeek = value as ScheduleForEveryWeek;
                    m_bRecurrence = true;
                }
                else if (value is ScheduleForNumberedWeeks)
                {
                    m_scheduleForNumberedWeeks = value as ScheduleForNumberedWeeks;
                    m_bRecurrence = false;
                }
                // Before Load, This_Load fills the controls from these fields.
                if (m_bWindowLoaded)
                    SetUserControlsFromScheduleVariables();
            }
        }

        public bool ValidateGrid()
        {
            return m_wndGridWeeklyScheduler.Validate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ScheduleForWeek scheduleForWeek1 = new ScheduleForWeek();
            this.m_wndPanelWeek = new System.Windows.Forms.Panel();
            this.m_wndLabelWeekFromTo = new System.Windows.Forms.Label();
            this.m_wndNumericUpDownWeek = new System.Windows.Forms.NumericUpDown();
            this.m_wndLabelWeek = new System.Windows.Forms.Label();
            this.m_wndRadioButtonRecurrence = new System.Windows.Forms.RadioButton();
            this.m_wndRadioButtonNoRecurrence = new System.Windows.Forms.RadioButton();
            this.m_wndPanelStartEnd = new System.Windows.Forms.Panel();
            this.m_wndDateTimePickerStop = new System.Windows.Forms.DateTimePicker();
            this.m_wndLabelEndDate = new System.Windows.Forms.Label();
            this.m_wndDateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.m_wndLabelStartDate = new System.Windows.Forms.Label();
            this.m_wndGridWeeklyScheduler = new CCtrlWeeklyScheduler();
            this.m_wndPanelWeek.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndNumericUpDownWeek)).BeginInit();
            this.m_wndPanelStartEnd.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_wndPanelWeek
            // 
            this.m_wndPanelWeek.Controls.Add(this.m_wndLabelWeekFromTo);
            this.m_wndPanelWeek.Controls.Add(this.m_wndNumericUpDownWeek);
            this.m_wndPanelWeek.Controls.Add(this.m_wndLabelWeek);
            this.m_wndPanelWeek.Enabled = false;
            this.m_wndPanelWeek.Location = new System.Drawing.Point(263, 24);
            this.m_wndPanelWeek.Name = "m_wndPanelWeek";
            this.m_wndPanelWeek.Size = new System.Drawing.Size(174, 51);
            this.m_wndPanelWeek.TabIndex = 7;
            // 
            // m_wndLabelWeekFromTo
            // 
            this.m_wndLabelWeekFromTo.Location = new System.Drawing.Point(0, 29);
            this.m_wndLabelWeekFromTo.Name = "m_wndLabelWeekFromTo";
            this.m_wndLabelWeekFromTo.Size = new System.Drawing.Size(165, 12);
            this.m_wndLabelWeekFromTo.TabIndex = 11;
            this.m_wndLabelWeekFromTo.Text = "From 2013-11-04 to 2013-11-10";
            // 
            // m_wndNumericUpDownWeek
            // 
            this.m_wndNumericUpDownWeek.Location = new System.Drawing.Point(80, 0);
            this.m_wndNumericUpDownWeek.Maximum = new decimal(new int[] { 54, 0, 0, 0 });
            this.m_wndNumericUpDownWeek.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_wndNumericUpDownWeek.Name = "m_wndNumericUpDownWeek";
            this.m_wndNumericUpDownWeek.Size = new System.Drawing.Size(45, 20);
            this.m_wndNumericUpDownWeek.TabIndex = 10;
            this.m_wndNumericUpDownWeek.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_wndNumericUpDownWeek.ValueChanged += new System.EventHandler(this.m_wndNumericUpDownWeek_ValueChanged);
            // 
            // m_wndLabelWeek
            // 
            this.m_wndLabelWeek.AutoSize = true;
            this.m_wndLabelWeek.Location = new System.Drawing.Point(0, 3);
            this.m_wndLabelWeek.Name = "m_wndLabelWeek";
            this.m_wndLabelWeek.Size = new System.Drawing.Size(77, 13);
            this.m_wndLabelWeek.TabIndex = 9;
            this.m_wndLabelWeek.Text = "Week number:";
            // 
            // m_wndRadioButtonRecurrence
            // 
            this.m_wndRadioButtonRecurrence.AutoSize = true;
            this.m_wndRadioButtonRecurrence.Checked = true;
            this.m_wndRadioButtonRecurrence.Location = new System.Drawing.Point(1, 2);
            this.m_wndRadioButtonRecurrence.Name = "m_wndRadioButtonRecurrence";
            this.m_wndRadioButtonRecurrence.Size = new System.Drawing.Size(115, 17);
            this.m_wndRadioButtonRecurrence.TabIndex = 0;
            this.m_wndRadioButtonRecurrence.TabStop = true;
            this.m_wndRadioButtonRecurrence.Text = "&Weekly recurrence";
            this.m_wndRadioButtonRecurrence.UseVisualStyleBackColor = true;
            this.m_wndRadioButtonRecurrence.CheckedChanged += new System.EventHandler(this.m_wndRecurrenceRecurrence_CheckedChanged);
            // 
            // m_wndRadioButtonNoRecurrence
            // 
            this.m_wndRadioButtonNoRecurrence.AutoSize = true;
            this.m_wndRadioButtonNoRecurrence.Location = new System.Drawing.Point(247, 2);
            this.m_wndRadioButtonNoRecurrence.Name = "m_wndRadioButtonNoRecurrence";
            this.m_wndRadioButtonNoRecurrence.Size = new System.Drawing.Size(104, 17);
            this.m_wndRadioButtonNoRecurrence.TabIndex = 1;
            this.m_wndRadioButtonNoRecurrence.Text = "&Individual weeks";
            this.m_wndRadioButtonNoRecurrence.UseVisualStyleBackColor = true;
            this.m_wndRadioButtonNoRecurrence.CheckedChanged += new System.EventHandler(this.m_wndRecurrenceRecurrence_CheckedChanged);
            // 
            // m_wndPanelStartEnd
            // 
            this.m_wndPanelStartEnd.Controls.Add(this.m_wndDateTimePickerStop);
            this.m_wndPanelStartEnd.Controls.Add(this.m_wndLabelEndDate);
            this.m_wndPanelStartEnd.Controls.Add(this.m_wndDateTimePickerStart);
            this.m_wndPanelStartEnd.Controls.Add(this.m_wndLabelStartDate);
            this.m_wndPanelStartEnd.Location = new System.Drawing.Point(17, 24);
            this.m_wndPanelStartEnd.Name = "m_wndPanelStartEnd";
            this.m_wndPanelStartEnd.Size = new System.Drawing.Size(190, 51);
            this.m_wndPanelStartEnd.TabIndex = 19;
            // 
            // m_wndDateTimePickerStop
            // 
            this.m_wndDateTimePickerStop.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_wndDateTimePickerStop.Location = new System.Drawing.Point(61, 26);
            this.m_wndDateTimePickerStop.Name = "m_wndDateTimePickerStop";
            this.m_wndDateTimePickerStop.Size = new System.Drawing.Size(86, 20);
            this.m_wndDateTimePickerStop.TabIndex = 19;
            // 
            // m_wndLabelEndDate
            // 
            this.m_wndLabelEndDate.AutoSize = true;
            this.m_wndLabelEndDate.Location = new System.Drawing.Point(0, 29);
            this.m_wndLabelEndDate.Name = "m_wndLabelEndDate";
            this.m_wndLabelEndDate.Size = new System.Drawing.Size(53, 13);
            this.m_wndLabelEndDate.TabIndex = 18;
            this.m_wndLabelEndDate.Text = "End date:";
            // 
            // m_wndDateTimePickerStart
            // 
            this.m_wndDateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_wndDateTimePickerStart.Location = new System.Drawing.Point(61, 0);
            this.m_wndDateTimePickerStart.Name = "m_wndDateTimePickerStart";
            this.m_wndDateTimePickerStart.Size = new System.Drawing.Size(86, 20);
            this.m_wndDateTimePickerStart.TabIndex = 17;
            // 
            // m_wndLabelStartDate
            // 
            this.m_wndLabelStartDate.AutoSize = true;
            this.m_wndLabelStartDate.Location = new System.Drawing.Point(0, 3);
            this.m_wndLabelStartDate.Name = "m_wndLabelStartDate";
            this.m_wndLabelStartDate.Size = new System.Drawing.Size(56, 13);
            this.m_wndLabelStartDate.TabIndex = 16;
            this.m_wndLabelStartDate.Text = "Start date:";
            // 
            // m_wndGridWeeklyScheduler
            // 
            this.m_wndGridWeeklyScheduler.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_wndGridWeeklyScheduler.BackColor = System.Drawing.Color.Transparent;
            this.m_wndGridWeeklyScheduler.GridEnabled = true;
            this.m_wndGridWeeklyScheduler.Location = new System.Drawing.Point(1, 78);
            this.m_wndGridWeeklyScheduler.Margin = new System.Windows.Forms.Padding(0);
            this.m_wndGridWeeklyScheduler.Name = "m_wndGridWeeklyScheduler";
            this.m_wndGridWeeklyScheduler.Size = new System.Drawing.Size(440, 225);
            this.m_wndGridWeeklyScheduler.TabIndex = 18;
            this.m_wndGridWeeklyScheduler.Value = scheduleForWeek1;
            this.m_wndGridWeeklyScheduler.EventGridSelectionChanged += new CCtrlWeeklyScheduler.GridSelectionChangedDelegate(this.m_wndGridWeeklyScheduler_EventGridSelectionChanged);
            // 
            // CCtrlWeeklySchedulerWithRecursion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_wndPanelStartEnd);
            this.Controls.Add(this.m_wndGridWeeklyScheduler);
            this.Controls.Add(this.m_wndRadioButtonNoRecurrence);
            this.Controls.Add(this.m_wndRadioButtonRecurrence);
            this.Controls.Add(this.m_wndPanelWeek);
            this.Name = "CCtrlWeeklySchedulerWithRecursion";
            this.Size = new System.Drawing.Size(440, 295);
            this.Load += new System.EventHandler(this.This_Load);
            this.m_wndPanelWeek.ResumeLayout(false);
            this.m_wndPanelWeek.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndNumericUpDownWeek)).EndInit();
            this.m_wndPanelStartEnd.ResumeLayout(false);
            this.m_wndPanelStartEnd.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
