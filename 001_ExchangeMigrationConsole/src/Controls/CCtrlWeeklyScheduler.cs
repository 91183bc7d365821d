using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Common;
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C2ExchangeMigration.Common.Settings.Scheduler;

namespace ExchangeMigration.Console.Controls
{
    public partial class CCtrlWeeklyScheduler : UserControl
    {
        #region Private constants

        private const int m_nRowHeight = 23;

        #endregion

        #region Events

        public event GridSelectionChangedDelegate EventGridSelectionChanged;

        #endregion

        #region Private attributes

        private ScheduleForWeek m_scheduleForWeek = new ScheduleForWeek();

        private string m_strStyleNameSelected = "selected";

        private string m_strStyleNameUnselected = "unselected";

        private BorderStyleEnum m_enumHeaderCellNotPressed = BorderStyleEnum.Raised;

        private BorderStyleEnum m_enumHeaderCellPressed = BorderStyleEnum.Inset;

        private bool m_bHeaderRowColumnPressed = false;

        private HitTestInfo m_headerRowColumnPressedHitInfo;

        private bool m_bUserControlLeftWhilePressed = false;

        private readonly Color m_colorWhileSelecting = Color.FromArgb(125, 138, 148);

        private readonly Color m_colorSelected = Color.FromArgb(130, 179, 5);

        private readonly Color m_colorNotSelected = Color.White;

        private int m_nLabelMoveLeftHour = 359;

        private int m_nLabelMoveLeftDayOfWeekAndHour;

        /// <summary>
        /// Read from the thread culture once, when the control is created.
        /// </summary>
        private readonly DayOfWeek m_firstDayOfWeek = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

        private bool m_bSelectionChanged;

        private HitTestInfo m_hitSelectionStart;

        private bool m_bWindowLoaded;

        #endregion

        #region Constructors

        public CCtrlWeeklyScheduler()
        {
            InitializeComponent();

            m_nLabelMoveLeftDayOfWeekAndHour = m_wndLabelMove.Left;
            m_wndLabelMove.Text = string.Empty;
        }

        #endregion

        #region Private methods

        private void This_Load(
            object sender,
            EventArgs e)
        {
            try
            {
                // Order matters. The styles must exist and the day captions must be set before the
                // schedule is pushed into the grid, because that step looks up styles by name and
                // parses the captions.
                m_grid.Styles.Focus.BackColor = m_colorWhileSelecting;
                m_grid.Styles.Add(m_strStyleNameUnselected);
                m_grid.Styles.Add(m_strStyleNameSelected).BackColor = m_colorSelected;
                SetGridFistColumHeadersCaptions();
                SetGridAndRowsHeight();
                SetGridSelectionColor();

                GetOrSetScheduleFromControlsOrToControls(m_scheduleForWeek, false);

                // Before this point, the Value setter only stores the schedule. It is applied to
                // the grid just above.
                m_bWindowLoaded = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void This_MouseUp(
            object sender,
            MouseEventArgs e)
        {
            try
            {
                SetHeaderColumnOrRowUnselectedAndSelectRowColumns(m_headerRowColumnPressedHitInfo, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void This_MouseLeave(
           object sender,
           EventArgs e)
        {
            try
            {
                // Leaving the control with a header pressed restores the header look but selects
                // nothing. The flag makes the next grid MouseUp do nothing as well.
                if (SetHeaderColumnOrRowUnselectedAndSelectRowColumns(m_headerRowColumnPressedHitInfo))
                {
                    m_bUserControlLeftWhilePressed = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_AfterSelChange(
            object sender,
            RangeEventArgs e)
        {
            try
            {
                // Header clicks drive the selection through code. Only a real cell drag marks the
                // selection as changed.
                if (m_bHeaderRowColumnPressed)
                {
                    return;
                }

                m_bSelectionChanged = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_MouseDown(
            object sender,
            MouseEventArgs e)
        {
            try
            {
                HitTestInfo hitCoordinates = m_grid.HitTest(e.X, e.Y);

                SetHeaderColumnOrRowPressedStyle(hitCoordinates, true);

                if ((hitCoordinates.Row > 0) && (hitCoordinates.Column > 0))
                {
                    m_hitSelectionStart = hitCoordinates;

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
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_MouseUp(
            object sender,
            MouseEventArgs e)
        {
            try
            {
                // Order matters. A header release is handled first. After that, a release that
                // follows leaving the control while a header was pressed is swallowed. Only then
                // is a drag applied.
                if (SetHeaderColumnOrRowUnselectedAndSelectRowColumns(m_headerRowColumnPressedHitInfo, true))
                {
                    return;
                }

                if (m_bUserControlLeftWhilePressed)
                {
                    m_bUserControlLeftWhilePressed = false;
                    return;
                }

                if (m_bSelectionChanged)
                {
                    m_bSelectionChanged = false;
                    SetSelectionBackground(true); // Should use hit row/colon mousy down instead of selection start because in some case a non adjacent cell can be the selection start
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_MouseMove(
            object sender,
            MouseEventArgs e)
        {
            try
            {
                HitTestInfo hitCoordinates = m_grid.HitTest(e.X, e.Y);

                if ((hitCoordinates.Row == 0) && (hitCoordinates.Column == 0))
                {
                    m_wndLabelMove.Text = string.Empty;
                    return;
                }

                string strDayOfWeek = null;

                if (hitCoordinates.Row > 0)
                {
                    strDayOfWeek = m_grid.Rows[hitCoordinates.Row].Caption;
                }

                string strHour = null;

                if (hitCoordinates.Column > 0)
                {
                    DateTime now = DateTime.Now;
                    // Today's date only carries the hour for formatting. For example, column 14
                    // gives "13:00".
                    DateTime time = new DateTime(now.Year, now.Month, now.Day, hitCoordinates.Column - 1, 0, 0);
                    strHour = time.ToString("HH:mm");
                }

                bool bDayOfWeek = (false == string.IsNullOrEmpty(strDayOfWeek));
                bool bHour = (false == string.IsNullOrEmpty(strHour));
                string strSeparator = (bDayOfWeek && bHour) ? ": " : string.Empty;

                m_wndLabelMove.Text = strDayOfWeek + strSeparator + strHour;
                // When only an hour is shown (pointer on the hour heading row), the label is moved
                // to a fixed left position. Otherwise it goes back to its designer position.
                m_wndLabelMove.Left = (!bDayOfWeek && bHour) ? m_nLabelMoveLeftHour : m_nLabelMoveLeftDayOfWeekAndHour;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void OnGrid_MouseLeave(
            object sender,
            EventArgs e)
        {
            try
            {
                m_wndLabelMove.Text = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private bool SetHeaderColumnOrRowUnselectedAndSelectRowColumns(
            HitTestInfo hitCoordinates = null,
            bool bSelectUnselectRowsColumns = false)
        {
            if (m_bHeaderRowColumnPressed)
            {
                SetHeaderColumnOrRowPressedStyle(m_headerRowColumnPressedHitInfo, false);

                if (bSelectUnselectRowsColumns)
                {
                    SetRowColumnSelection(hitCoordinates);
                }

                return true;
            }

            return false;
        }

        private void SetHeaderColumnOrRowPressedStyle(
            HitTestInfo hitCoordinates,
            bool bMouseDown)
        {
            // A second mouse-down while a header is still pressed only releases the first one; it
            // does not press the new header.
            if (bMouseDown && m_bHeaderRowColumnPressed)
            {
                SetHeaderColumnOrRowPressedStyle(m_headerRowColumnPressedHitInfo, false);
                return;
            }

            if ((0 == hitCoordinates.Row) || (0 == hitCoordinates.Column))
            {
                m_bHeaderRowColumnPressed = bMouseDown;

                if (bMouseDown)
                {
                    m_headerRowColumnPressedHitInfo = hitCoordinates;
                }

                if (hitCoordinates.Row >= 1) // Resulting cell MUST BE in row 1 or +
                {
                    m_grid.GetCellStyleDisplay(hitCoordinates.Row, hitCoordinates.Column).Border.Style = bMouseDown ? m_enumHeaderCellPressed : m_enumHeaderCellNotPressed; // Border on m_grid.GetCellStyleDisplay(x, 0) seems to require all values Not Zero
                }
                else
                {
                    m_grid.Cols[hitCoordinates.Column].StyleFixed.Border.Style = bMouseDown ? m_enumHeaderCellPressed : m_enumHeaderCellNotPressed; // Border on m_grid.GetCellStyleDisplay(0, x) seems to require all values Not Zero
                }

                // The grid is disabled while a header is pressed, so moving the mouse cannot start
                // a cell drag. The selection is pointed at the header cell; the AfterSelChange
                // this raises is ignored while the pressed flag is set.
                if (bMouseDown && m_grid.Enabled)
                {
                    m_grid.Enabled = false;
                    m_grid.Select(hitCoordinates.Row, hitCoordinates.Column);
                }
                else if (!bMouseDown && !m_grid.Enabled)
                {
                    m_grid.Enabled = true;
                }
            }
        }

        private void SetRowColumnSelection(
            HitTestInfo hitCoordinates)
        {
            // Clicking the corner cell covers all day and hour cells. Clicking a day heading
            // covers that row, and clicking an hour heading covers that column. The fixed row and
            // column are never included.
            if ((hitCoordinates.Row == 0) && (hitCoordinates.Column == 0))
            {
                m_grid.Select(1, 1, m_grid.Rows.Count - 1, m_grid.Cols.Count - 1, false);
            }
            else if ((hitCoordinates.Row > 0) && (hitCoordinates.Column == 0))
            {
                m_grid.Select(hitCoordinates.Row, 1, hitCoordinates.Row, m_grid.Cols.Count - 1, false);
            }
            else if ((hitCoordinates.Row == 0) && (hitCoordinates.Column > 0))
            {
                m_grid.Select(1, hitCoordinates.Column, m_grid.Rows.Count - 1, hitCoordinates.Column, false);
            }

            SetSelectionBackground();
        }

        private void SetGridAndRowsHeight()
        {
            // This replaces the designer row size of 19. With 8 rows of 23 pixels, the grid is 186
            // pixels high.
            int nHeight = m_nRowHeight;

            foreach (Row row in m_grid.Rows)
            {
                row.Height = nHeight;
            }

            m_grid.Height = (nHeight * m_grid.Rows.Count) + 2;
        }

        private void SetGridSelectionColor()
        {
            CellRange cells = m_grid.Selection;
            // Paints the cell that is initially selected with the in-progress colour, then moves
            // the selection to the corner cell.
            m_grid.GetCellStyleDisplay(cells.TopRow, cells.LeftCol).BackColor = m_colorWhileSelecting;
            m_grid.Select(0, 0);
        }

        private void SetGridFistColumHeadersCaptions()
        {
            m_grid.Rows[0].Caption = "All";

            // Rows 1 to 7 start at the culture's first day and wrap from Saturday to Sunday. For
            // example, a Monday start gives Monday through Sunday.
            DayOfWeek dayOfWeek = m_firstDayOfWeek;

            for (int i = 1; i < m_grid.Rows.Count; i++)
            {
                // The captions must stay DayOfWeek names, because
                // GetOrSetScheduleFromControlsOrToControls parses them back with Enum.Parse.
                m_grid.Rows[i].Caption = dayOfWeek.ToString();
                dayOfWeek = (dayOfWeek == DayOfWeek.Saturday) ? DayOfWeek.Sunday : dayOfWeek + 1;
            }
        }

        public void SelectAll()
        {
            if (m_grid.Enabled)
            {
                m_grid.Select(1, 1, m_grid.Rows.Count - 1, m_grid.Cols.Count - 1, false);
                m_grid.SetCellStyle(1, 1, m_grid.Styles[m_strStyleNameUnselected]);
                SetSelectionBackground(); // Causes "Value" attribute to be overwritted with this new selection
            }
        }

        /// <summary>
        /// Toggles the whole selection as one block, based on the state of a single anchor cell: if
        /// the anchor was already selected, every cell in the range gets the unselected style,
        /// otherwise every cell gets the selected style. The anchor is the mouse-down cell for
        /// drags, or the top-left cell of the range for header and corner clicks.
        /// </summary>
        private void SetSelectionBackground(bool bUseHitSelectionStart = false)
        {
            CellRange cells = m_grid.Selection;
            int nRow = bUseHitSelectionStart ? m_hitSelectionStart.Row : cells.TopRow;
            int nCol = bUseHitSelectionStart ? m_hitSelectionStart.Column : cells.LeftCol;
            bool bPreviouslySelected = IsCellSelected(nRow, nCol);
            string strStyle = bPreviouslySelected ? m_strStyleNameUnselected : m_strStyleNameSelected;
            cells.Style = m_grid.Styles[strStyle];
            m_grid.Select(cells.TopRow, cells.LeftCol); // Prevent background to be repainted black

            for (int nRow2 = 0; nRow2 < m_grid.Rows.Count; nRow2++)
            {
                m_grid.GetCellStyleDisplay(nRow2, 0).Border.Style = m_enumHeaderCellNotPressed; // Border on m_grid.GetCellStyleDisplay(x, 0) seems to require all values Not Zero
            }

            // Header borders are reset here as well, so a pressed look cannot stay behind after
            // any selection change.
            for (int nCol2 = 0; nCol2 < m_grid.Cols.Count; nCol2++)
            {
                m_grid.Cols[nCol2].StyleFixed.Border.Style = m_enumHeaderCellNotPressed; // Border on m_grid.GetCellStyleDisplay(0, x) seems to require all values Not Zero
            }

            // The schedule passed to listeners is rebuilt from the grid styles, so it already
            // includes the change made above.
            if (EventGridSelectionChanged != null)
            {
                EventGridSelectionChanged(Value);
            }
        }

        /// <summary>
        /// A cell counts as selected only when its style name is "selected", compared without
        /// regard to case. Cells with a null style or any other style count as unselected.
        /// </summary>
        private bool IsCellSelected(int row, int col)
        {
            var style = m_grid.GetCellStyle(row, col);
            return (style != null) && (string.Compare(style.Name, m_strStyleNameSelected, StringComparison.OrdinalIgnoreCase) == 0);
        }

        private void GetOrSetScheduleFromControlsOrToControls(
            ScheduleForWeek schedule,
            bool bGet)
        {
            // Grid column n holds hour n - 1, so column 1 is hour 0 and column 10 is hour 9. Row 0
            // and column 0 are headings and are skipped.
            for (int nRow = 1; nRow < m_grid.Rows.Count; nRow++)
            {
                string strDayOfWeek = m_grid.Rows[nRow].Caption;
                var dayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), strDayOfWeek);

                for (int nCol = 1; nCol < m_grid.Cols.Count; nCol++)
                {
                    if (bGet)
                    {
                        bool bIsSelected = IsCellSelected(nRow, nCol);
                        schedule[dayOfWeek, nCol - 1] = bIsSelected;
                    }
                    else
                    {
                        bool bIsSelected = schedule[dayOfWeek, nCol - 1];
                        m_grid.SetCellStyle(nRow, nCol, m_grid.Styles[bIsSelected ? m_strStyleNameSelected : m_strStyleNameUnselected]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no time slot is chosen.
        /// </summary>
        public bool Validate()
        {
            if (Value.IsEmpty)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Public delegates

        public delegate void GridSelectionChangedDelegate(ScheduleForWeek scheduleForWeek);

        #endregion

        #region Public properties

        public ScheduleForWeek Value
        {
            // Once loaded, each read builds a new schedule from the grid, so user edits are never
            // written back into m_scheduleForWeek. Before load, the stored schedule is returned.
            get
            {
                if (!m_bWindowLoaded)
                {
                    return m_scheduleForWeek;
                }

                var scheduleForWeek = new ScheduleForWeek();
                GetOrSetScheduleFromControlsOrToControls(scheduleForWeek, true);
                return scheduleForWeek;
            }
            set
            {
                if (null == value)
                {
                    value = new ScheduleForWeek();
                }

                m_scheduleForWeek = value;

                if (m_bWindowLoaded)
                {
                    GetOrSetScheduleFromControlsOrToControls(m_scheduleForWeek, false);
                }
            }
        }

        public bool GridEnabled
        {
            get { return m_grid.Enabled; }
            set { m_grid.Enabled = value; }
        }

        #endregion
    }
}
