using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using C1.Win.C1FlexGrid;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2ExchangeMigration.Common;
using ExchangeMigration.Forms.Properties;

namespace ExchangeMigration.Forms
{
    public partial class CCtrlWeeklyScheduler : UserControl
    {
        #region Constructor
        public CCtrlWeeklyScheduler()
        {
            InitializeComponent();
            m_nLabelMoveLeftDayOfWeekAndHour = m_wndLabelMove.Left;
            m_wndLabelMove.Text = string.Empty;
        }
        #endregion

        #region private methods

        private void This_Load(object sender, EventArgs e)
        {
            try
            {
                m_grid.Styles.Focus.BackColor = m_colorWhileSelecting;
                // Both styles must exist before the schedule is applied, because cells are looked
                // up by style name.
                m_grid.Styles.Add(m_strStyleNameUnselected);
                m_grid.Styles.Add(m_strStyleNameSelected).BackColor = m_colorSelected;
                SetGridFistColumHeadersCaptions();
                SetGridAndRowsHeight();
                SetGridSelectionColor();
                GetOrSetScheduleFromControlsOrToControls(m_scheduleForWeek, false);
                m_bWindowLoaded = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }
        }

        private void This_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // A release over the control but outside the grid still completes a header press.
                SetHeaderColumnOrRowUnselectedAndSelectRowColumns(m_headerRowColumnPressedHitInfo, true);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }
        }

        private void This_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Leaving the control cancels a header press without changing the selection.
                if (SetHeaderColumnOrRowUnselectedAndSelectRowColumns(m_headerRowColumnPressedHitInfo, false))
                {
                    m_bUserControlLeftWhilePressed = true;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            try
            {
                // The Select call made for a header press raises this event too, and it must not
                // count as a cell drag.
                if (m_bHeaderRowColumnPressed)
                {
                    return;
                }
                m_bSelectionChanged = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                HitTestInfo hitCoordinates = m_grid.HitTest(e.X, e.Y);
                SetHeaderColumnOrRowPressedStyle(hitCoordinates, true);
                if (hitCoordinates.Row > 0 && hitCoordinates.Column > 0)
                {
                    m_hitSelectionStart = hitCoordinates;
                    // The focus colour previews the result: white when the drag will clear cells,
                    // green when it will set them.
                    if (IsCellSelected(hitCoordinates.Row, hitCoordinates.Column))
                    {
                        m_grid.Styles.Focus.BackColor = m_colorNotSelected;
                    }
                    else
                    {
                        m_grid.Styles.Focus.BackColor = m_colorSelected;
                    }
                }
                m_bSelectionChanged = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }

        }

        private void OnGrid_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Header releases apply a whole row, column or the grid, and skip the cell toggle
                // below.
                if (SetHeaderColumnOrRowUnselectedAndSelectRowColumns(m_headerRowColumnPressedHitInfo, true))
                {
                    return;
                }
                // Leaving the control already released the header without applying it, so this
                // release is swallowed.
                if (m_bUserControlLeftWhilePressed)
                {
                    m_bUserControlLeftWhilePressed = false;
                    return;
                }
                if (m_bSelectionChanged)
                {
                    m_bSelectionChanged = false;
                    SetSelectionBackground(true);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                HitTestInfo hitCoordinates = m_grid.HitTest(e.X, e.Y);
                if (hitCoordinates.Row == 0 && hitCoordinates.Column == 0)
                {
                    m_wndLabelMove.Text = string.Empty;
                    return;
                }
                string szDayOfWeek = null;
                if (hitCoordinates.Row > 0)
                {
                    szDayOfWeek = m_grid.Rows[hitCoordinates.Row].Caption;
                }
                string szHour = null;
                if (hitCoordinates.Column > 0)
                {
                    DateTime now = DateTime.Now;
                    // Today's date only serves to format the hour. The hour is column - 1, and
                    // DateTime throws above 23, so the grid must not have more than 24 hour
                    // columns.
                    DateTime hourOfDay = new DateTime(now.Year, now.Month, now.Day, hitCoordinates.Column - 1, 0, 0);
                    szHour = hourOfDay.ToString("HH:mm");
                }
                bool bHasDayOfWeek = (false == string.IsNullOrEmpty(szDayOfWeek));
                bool bHasHour = (false == string.IsNullOrEmpty(szHour));
                string szJoiningWord = (bHasDayOfWeek && bHasHour) ? ": " : string.Empty;
                m_wndLabelMove.Text = szDayOfWeek + szJoiningWord + szHour;
                // When only an hour is shown (the pointer is over the hour header row), the label
                // moves to its fixed hour-only position.
                m_wndLabelMove.Left = ((false == bHasDayOfWeek) && bHasHour) ? m_nLabelMoveLeftHour : m_nLabelMoveLeftDayOfWeekAndHour;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }

        }

        private void OnGrid_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                m_wndLabelMove.Text = string.Empty;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, ApplicationInfo.Name);
            }
        }

        private bool SetHeaderColumnOrRowUnselectedAndSelectRowColumns(HitTestInfo hitCoordinates, bool bSelectUnselectRowsColumns)
        {
            if (m_bHeaderRowColumnPressed)
            {
                // The stored hit is unpressed, not where the mouse is now.
                SetHeaderColumnOrRowPressedStyle(m_headerRowColumnPressedHitInfo, false);
                if (bSelectUnselectRowsColumns)
                {
                    SetRowColumnSelection(hitCoordinates);
                }
                return true;
            }
            return false;
        }

        private void SetHeaderColumnOrRowPressedStyle(HitTestInfo hitCoordinates, Boolean bMouseDown)
        {
            // A new press while a header is still pressed only releases the earlier header; no new
            // press starts.
            if (bMouseDown && m_bHeaderRowColumnPressed)//set unpressed as column/row selection allowed
            {
                SetHeaderColumnOrRowPressedStyle(m_headerRowColumnPressedHitInfo, false);
                return;
            }
            if (hitCoordinates.Row == 0 || hitCoordinates.Column == 0)
            {
                m_bHeaderRowColumnPressed = bMouseDown;
                if (bMouseDown)
                {
                    m_headerRowColumnPressedHitInfo = hitCoordinates;
                }
                // Row headers are styled per cell. Column headers and the corner use the column's
                // fixed style.
                if (hitCoordinates.Row >= 1)
                {
                    m_grid.GetCellStyleDisplay(hitCoordinates.Row, hitCoordinates.Column).Border.Style = bMouseDown ? m_enumHeaderCellPressed : m_enumHeaderCellNotPressed;
                }
                else
                {
                    m_grid.Cols[hitCoordinates.Column].StyleFixed.Border.Style = bMouseDown ? m_enumHeaderCellPressed : m_enumHeaderCellNotPressed;
                }
                if (bMouseDown && this.m_grid.Enabled)
                {
                    // While the grid is disabled the selection cannot follow the mouse. The header
                    // cell is selected so the press has a defined target.
                    this.m_grid.Enabled = false; //disable selection move
                    this.m_grid.Select(hitCoordinates.Row, hitCoordinates.Column); //change selection
                }
                else if ((false == bMouseDown) && (false == this.m_grid.Enabled))
                {
                    this.m_grid.Enabled = true;//restore selection move
                }
            }
        }

        private void SetRowColumnSelection(HitTestInfo hitCoordinates)
        {
            if (hitCoordinates.Row == 0 && hitCoordinates.Column == 0)
            {
                // The corner selects every hour cell.
                m_grid.Select(1, 1, m_grid.Rows.Count - 1, m_grid.Cols.Count - 1, false);
            }
            else if (hitCoordinates.Row > 0 && hitCoordinates.Column == 0)
            {
                m_grid.Select(hitCoordinates.Row, 1, hitCoordinates.Row, m_grid.Cols.Count - 1, false);
            }
            else if (hitCoordinates.Row == 0 && hitCoordinates.Column > 0)
            {
                m_grid.Select(1, hitCoordinates.Column, m_grid.Rows.Count - 1, hitCoordinates.Column, false);
            }
            // The toggle follows the top-left cell, so a row whose first hour is set becomes fully
            // cleared.
            SetSelectionBackground(false);
        }

        private void SetGridAndRowsHeight()
        {
            int nRowHeight = m_nRowHeight;
            foreach (Row row in m_grid.Rows)
            {
                row.Height = nRowHeight;
            }
            // With the designer's 8 rows: 8 * 23 + 2 = 186 pixels.
            m_grid.Height = (nRowHeight * m_grid.Rows.Count) + 2;
        }

        private void SetGridSelectionColor()
        {
            CellRange selection = m_grid.Selection;
            m_grid.GetCellStyleDisplay(selection.TopRow, selection.LeftCol).BackColor = m_colorWhileSelecting;
            // Moves the selection to the corner so no hour cell shows as focused after load.
            m_grid.Select(0, 0);
        }

        private void SetGridFistColumHeadersCaptions()
        {
            m_grid.Rows[0].Caption = Properties.Resources.IDS_ALL;
            DayOfWeek day = m_firstDayOfWeek;
            for (int nDay = 1; nDay < m_grid.Rows.Count; ++nDay)
            {
                m_grid.Rows[nDay].Caption = day.ToString();
                // DayOfWeek ends at Saturday, so it wraps. Starting on Monday gives rows Monday to
                // Sunday.
                day = (day == DayOfWeek.Saturday) ? DayOfWeek.Sunday : day + 1;
            }
        }

        public void SelectAll()
        {
            // Does nothing while the grid is disabled, including during a header press.
            if (m_grid.Enabled)
            {
                m_grid.Select(1, 1, m_grid.Rows.Count - 1, m_grid.Cols.Count - 1, false);
                m_grid.SetCellStyle(1, 1, m_grid.Styles[m_strStyleNameUnselected]);
                SetSelectionBackground(false);
            }
        }

        private void SetSelectionBackground(Boolean bUseHitSelectionStart)
        {
            CellRange selection = m_grid.Selection;
            int nRow = bUseHitSelectionStart ? m_hitSelectionStart.Row : selection.TopRow;
            int nCol = bUseHitSelectionStart ? m_hitSelectionStart.Column : selection.LeftCol;
            // The start cell decides the toggle for the whole range. If it is already selected,
            // every cell in the range becomes unselected; otherwise every cell becomes selected.
            string strStyleName = IsCellSelected(nRow, nCol) ? m_strStyleNameUnselected : m_strStyleNameSelected;
            selection.Style = m_grid.Styles[strStyleName];
            // Collapses the range to one cell so the selection highlight does not hide the new
            // styles.
            m_grid.Select(selection.TopRow, selection.LeftCol);
            for (int i = 0; i < m_grid.Rows.Count; ++i)
            {
                m_grid.GetCellStyleDisplay(i, 0).Border.Style = m_enumHeaderCellNotPressed;
            }
            for (int i = 0; i < m_grid.Cols.Count; ++i)
            {
                m_grid.Cols[i].StyleFixed.Border.Style = m_enumHeaderCellNotPressed;
            }
            // Handlers receive a new schedule read from the grid.
            if (EventGridSelectionChanged != null)
            {
                EventGridSelectionChanged(Value);
            }
        }

        private Boolean IsCellSelected(int row, int col)
        {
            CellStyle cellStyle = m_grid.GetCellStyle(row, col);
            // The selected state lives only in the cell style name. A cell with no style counts as
            // unselected.
            return (null != cellStyle) && (0 == string.Compare(cellStyle.Name, m_strStyleNameSelected, StringComparison.OrdinalIgnoreCase));
        }

        private void GetOrSetScheduleFromControlsOrToControls(ScheduleForWeek schedule, Boolean bGet)
        {
            for (int nDay = 1; nDay < m_grid.Rows.Count; ++nDay)
            {
                string sz = m_grid.Rows[nDay].Caption;
                // Captions must still be the DayOfWeek names written by
                // SetGridFistColumHeadersCaptions, or Enum.Parse throws. Row 0 holds the "all"
                // caption, so the loop starts at 1.
                DayOfWeek day = (DayOfWeek)(Enum.Parse(typeof(DayOfWeek), sz));
                for (int nHour = 1; nHour < m_grid.Cols.Count; ++nHour)
                {
                    if (bGet)
                    {
                        bool b = IsCellSelected(nDay, nHour);
                        // Column n holds hour n-1, so column 9 is the 08:00 slot.
                        schedule[day, nHour-1] = b;
                    }
                    else
                    {
                        var b = schedule[day, nHour-1];
                        m_grid.SetCellStyle(nDay, nHour, m_grid.Styles[b ? m_strStyleNameSelected : m_strStyleNameUnselected]);
                    }
                }
            }
        }
		
		public bool Validate()
        {
            if (Value.IsEmpty)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region public methods

        public ScheduleForWeek Value
        {
            get
            {
                // Once loaded, built fresh from the grid on every read; user edits never update
                // m_scheduleForWeek. Before load, the stored schedule is returned.
                if (!m_bWindowLoaded)
                    return m_scheduleForWeek;
                ScheduleForWeek schedule = new ScheduleForWeek();
                GetOrSetScheduleFromControlsOrToControls(schedule, true);
                return schedule;
            }
            set
            {
                // Null loads an empty schedule.
                if (null == value)
                {
                    value = new ScheduleForWeek();
                }
                m_scheduleForWeek = value;
                // Before Load the row captions are not set yet and the grid cannot be filled, so
                // This_Load applies the stored schedule later.
                if (m_bWindowLoaded)
                {
                    GetOrSetScheduleFromControlsOrToControls(m_scheduleForWeek, false);
                }
            }
        }

        public delegate void GridSelectionChangedDelegate(ScheduleForWeek scheduleForWeek);
        public event GridSelectionChangedDelegate EventGridSelectionChanged;

        public Boolean GridEnabled
        {
            get 
            {
                return m_grid.Enabled;
            }
            set
            {
                m_grid.Enabled = value;
            }
        }

        #endregion
        #region private member variables
        private ScheduleForWeek m_scheduleForWeek = new ScheduleForWeek();
        private const int m_nRowHeight = 23;
        private string m_strStyleNameSelected = "selected";
        private string m_strStyleNameUnselected = "unselected";
        BorderStyleEnum m_enumHeaderCellNotPressed = BorderStyleEnum.Raised;
        BorderStyleEnum m_enumHeaderCellPressed = BorderStyleEnum.Inset;
        private bool m_bHeaderRowColumnPressed;
        private HitTestInfo m_headerRowColumnPressedHitInfo;
        private bool m_bUserControlLeftWhilePressed;
        private readonly Color m_colorWhileSelecting = Color.FromArgb(125, 138, 148);
        private readonly Color m_colorSelected = Color.FromArgb(130, 179, 5);
        private readonly Color m_colorNotSelected = Color.White;
        /// <summary>
        /// The first day comes from the culture at construction time.
        /// </summary>
        private readonly DayOfWeek m_firstDayOfWeek = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        private int m_nLabelMoveLeftDayOfWeekAndHour;//When both day of week and hour are displayed
        /// <summary>
        /// Pixel offset of the label when only an hour is shown.
        /// </summary>
        private int m_nLabelMoveLeftHour = 359;//When no day of week is displayed
        private bool m_bSelectionChanged;
        HitTestInfo m_hitSelectionStart;
        private bool m_bWindowLoaded;

        #endregion
    }
}
