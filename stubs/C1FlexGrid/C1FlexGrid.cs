// Stand-in for ComponentOne's C1.Win.C1FlexGrid.C1FlexGrid (a WinForms grid control): a painted
// grid of fixed and scrollable cells with named cell styles, a selected cell range that follows
// the mouse, hit testing, and the ColumnInfo/StyleInfo strings a designer stores.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : Control, ISupportInitialize
    {
        private readonly Dictionary<long, CellStyle> m_cellStyles = new Dictionary<long, CellStyle>();
        private readonly Dictionary<long, CellStyle> m_fixedDisplayStyles = new Dictionary<long, CellStyle>();
        private int m_r1, m_c1, m_r2, m_c2;
        private bool m_bDragging;

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            Styles = new CellStyleCollection();
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            m_r1 = m_r2 = Rows.Fixed;
            m_c1 = m_c2 = Cols.Fixed;
        }

        public event RangeEventHandler AfterSelChange;

        public CellStyleCollection Styles { get; private set; }

        public RowCollection Rows { get; private set; }

        public ColumnCollection Cols { get; private set; }

        public AllowDraggingEnum AllowDragging { get; set; }

        public AllowResizingEnum AllowResizing { get; set; }

        public AllowSortingEnum AllowSorting { get; set; }

        public DrawModeEnum DrawMode { get; set; }

        public bool IgnoreDiacritics { get; set; }

        public ScrollBars ScrollBars { get; set; }

        public SelectionModeEnum SelectionMode { get; set; }

        public Util.BaseControls.BorderStyleEnum BorderStyle { get; set; }

        /// <summary>
        /// "count,fixed,...,Columns:n{Width:w;Caption:"c";}\t..." as a designer stores it.
        /// </summary>
        public string ColumnInfo
        {
            get
            {
                var parts = new List<string>();
                for (int i = 0; i < Cols.Count; ++i)
                    parts.Add(string.Format(CultureInfo.InvariantCulture, "{0}{{Width:{1};Caption:\"{2}\";}}", i, Cols[i].Width, Cols[i].Caption));
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},0,0,0,0,Columns:{2}\t", Cols.Count, Cols.Fixed, string.Join("\t", parts));
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                int nColumns = value.IndexOf("Columns:", StringComparison.Ordinal);
                string[] head = (nColumns < 0 ? value : value.Substring(0, nColumns)).Split(',');
                Cols.Count = int.Parse(head[0], CultureInfo.InvariantCulture);
                if (head.Length > 1 && head[1].Length > 0)
                    Cols.Fixed = int.Parse(head[1], CultureInfo.InvariantCulture);
                if (nColumns < 0)
                    return;
                foreach (var entry in ParseEntries(value.Substring(nColumns + "Columns:".Length)))
                {
                    Column col = Cols[int.Parse(entry.Key, CultureInfo.InvariantCulture)];
                    string str;
                    if (entry.Value.TryGetValue("Width", out str))
                        col.Width = int.Parse(str, CultureInfo.InvariantCulture);
                    if (entry.Value.TryGetValue("Caption", out str))
                        col.Caption = str;
                }
            }
        }

        /// <summary>
        /// "Name{BackColor:c;ForeColor:c;...}\t..." as a designer stores it; other properties are
        /// kept by name only.
        /// </summary>
        public string StyleInfo
        {
            get
            {
                var parts = new List<string>();
                foreach (CellStyle style in Styles)
                    parts.Add(style.Name + "{" + (style.BackColor.IsEmpty ? "" : "BackColor:" + style.BackColor.Name + ";") + (style.ForeColor.IsEmpty ? "" : "ForeColor:" + style.ForeColor.Name + ";") + "}");
                return string.Join("\t", parts) + "\t";
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                var converter = new ColorConverter();
                foreach (var entry in ParseEntries(value))
                {
                    CellStyle style = Styles[entry.Key] ?? Styles.Add(entry.Key);
                    string str;
                    if (entry.Value.TryGetValue("BackColor", out str))
                        style.BackColor = (Color)converter.ConvertFromInvariantString(str);
                    if (entry.Value.TryGetValue("ForeColor", out str))
                        style.ForeColor = (Color)converter.ConvertFromInvariantString(str);
                }
            }
        }

        public CellRange Selection
        {
            get { return new CellRange(this, m_r1, m_c1, m_r2, m_c2); }
        }

        public int Row
        {
            get { return m_r1; }
        }

        public int Col
        {
            get { return m_c1; }
        }

        public void Select(int row, int col)
        {
            Select(row, col, row, col, true);
        }

        public void Select(int row1, int col1, int row2, int col2, bool bShow)
        {
            CellRange old = Selection;
            m_r1 = row1;
            m_c1 = col1;
            m_r2 = row2;
            m_c2 = col2;
            Invalidate();
            if (AfterSelChange != null)
                AfterSelChange(this, new RangeEventArgs(old, Selection));
        }

        public HitTestInfo HitTest(int x, int y)
        {
            return new HitTestInfo(Find(y - 1, Rows.Count, i => Rows[i].HeightDisplay), Find(x - 1, Cols.Count, i => Cols[i].Width));
        }

        /// <summary>
        /// The cell's own style; null when none was set.
        /// </summary>
        public CellStyle GetCellStyle(int row, int col)
        {
            CellStyle style;
            return m_cellStyles.TryGetValue(Key(row, col), out style) ? style : null;
        }

        public void SetCellStyle(int row, int col, CellStyle style)
        {
            if (style == null)
                m_cellStyles.Remove(Key(row, col));
            else
                m_cellStyles[Key(row, col)] = style;
            Invalidate();
        }

        /// <summary>
        /// The style the cell is painted with: its own one, the fixed cell's display style (kept per
        /// cell, so a change to it shows), or a copy of the normal style.
        /// </summary>
        public CellStyle GetCellStyleDisplay(int row, int col)
        {
            CellStyle style = GetCellStyle(row, col);
            if (style != null)
                return style;
            if (row >= Rows.Fixed && col >= Cols.Fixed)
                return Styles.Normal.Copy();
            if (!m_fixedDisplayStyles.TryGetValue(Key(row, col), out style))
                m_fixedDisplayStyles[Key(row, col)] = style = Styles.Fixed.Copy();
            return style;
        }

        /// <summary>
        /// All cells and the border.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int nWidth = 2, nHeight = 2;
            for (int c = 0; c < Cols.Count; ++c)
                nWidth += Cols[c].Width;
            for (int r = 0; r < Rows.Count; ++r)
                nHeight += Rows[r].HeightDisplay;
            return new Size(nWidth, nHeight);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (Enabled && e.Button == MouseButtons.Left && hit.Row >= Rows.Fixed && hit.Column >= Cols.Fixed)
            {
                Focus();
                m_bDragging = true;
                Select(hit.Row, hit.Column);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (m_bDragging && Enabled && hit.Row >= 0 && hit.Column >= 0)
            {
                int row = Math.Max(hit.Row, Rows.Fixed);
                int col = Math.Max(hit.Column, Cols.Fixed);
                if (row != m_r2 || col != m_c2)
                    Select(m_r1, m_c1, row, col, true);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_bDragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            m_bDragging = false;
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            CellRange sel = Selection;
            int y = 1;
            for (int r = 0; r < Rows.Count; ++r)
            {
                int h = Rows[r].HeightDisplay;
                int x = 1;
                for (int c = 0; c < Cols.Count; ++c)
                {
                    var rect = new Rectangle(x, y, Cols[c].Width, h);
                    bool bFixed = r < Rows.Fixed || c < Cols.Fixed;
                    CellStyle style = bFixed ? (r < Rows.Fixed ? Cols[c].StyleFixed : GetCellStyleDisplay(r, c)) : (GetCellStyle(r, c) ?? Styles.Normal);
                    Color back = style.BackColor.IsEmpty ? (bFixed ? SystemColors.Control : Color.White) : style.BackColor;
                    if (!bFixed && r == m_r1 && c == m_c1 && Focused && !Styles.Focus.BackColor.IsEmpty)
                        back = Styles.Focus.BackColor;
                    else if (!bFixed && sel.Contains(r, c) && (m_r1 != m_r2 || m_c1 != m_c2))
                        back = Styles.Highlight.BackColor.IsEmpty ? SystemColors.Highlight : Styles.Highlight.BackColor;
                    using (var brush = new SolidBrush(back))
                        g.FillRectangle(brush, rect);
                    if (bFixed)
                        ControlPaint.DrawBorder3D(g, rect, style.Border.Style == BorderStyleEnum.Inset ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
                    else
                        ControlPaint.DrawBorder(g, rect, SystemColors.ControlLight, ButtonBorderStyle.Solid);
                    string text = c < Cols.Fixed ? Rows[r].Caption : (r < Rows.Fixed ? Cols[c].Caption : null);
                    if (!string.IsNullOrEmpty(text))
                        TextRenderer.DrawText(g, text, Font, rect, style.ForeColor.IsEmpty ? ForeColor : style.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    x += Cols[c].Width;
                }
                y += h;
            }
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        private static long Key(int row, int col)
        {
            return ((long)row << 32) | (uint)col;
        }

        private static int Find(int offset, int count, Func<int, int> size)
        {
            if (offset < 0)
                return -1;
            for (int i = 0; i < count; offset -= size(i), ++i)
            {
                if (offset < size(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Splits "key{Prop:value;Prop:"value";}\t..." into keys and their properties.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, Dictionary<string, string>>> ParseEntries(string text)
        {
            foreach (string entry in text.Split('\t'))
            {
                int nOpen = entry.IndexOf('{');
                if (nOpen < 0)
                    continue;
                var props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string prop in entry.Substring(nOpen + 1).TrimEnd('}').Split(';'))
                {
                    int nColon = prop.IndexOf(':');
                    if (nColon > 0)
                        props[prop.Substring(0, nColon).Trim()] = prop.Substring(nColon + 1).Trim().Trim('"');
                }
                yield return new KeyValuePair<string, Dictionary<string, string>>(entry.Substring(0, nOpen).Trim(), props);
            }
        }
    }
}
