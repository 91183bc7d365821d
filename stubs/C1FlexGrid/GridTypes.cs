// Stand-in for ComponentOne's C1FlexGrid companion types: rows, columns, cell styles, cell
// ranges, hit-test results, range events and the option enums the designer sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes }
}

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }

    public enum AllowResizingEnum { None, Columns, Rows, Both }

    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }

    public enum DrawModeEnum { Normal, OwnerDraw }

    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }

    public enum BorderStyleEnum { None, Flat, Double, Raised, Inset, Groove, Fillet, Dotted }

    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange)
        {
            OldRange = oldRange;
            NewRange = newRange;
        }

        public CellRange OldRange { get; private set; }

        public CellRange NewRange { get; private set; }
    }

    /// <summary>
    /// Row and column under a point; -1 outside the cells.
    /// </summary>
    public struct HitTestInfo
    {
        /// <summary>
        /// C1FlexGrid's HitTestInfo also has a Type that tells a header, border or cell hit apart;
        /// this stub carries only Row and Column.
        /// </summary>
        public HitTestInfo(int row, int column)
            : this()
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }

        public int Column { get; private set; }
    }

    public class CellBorder
    {
        public BorderStyleEnum Style { get; set; }
    }

    public class CellStyle
    {
        internal CellStyle(string name)
        {
            Name = name;
            Border = new CellBorder { Style = BorderStyleEnum.Flat };
        }

        public string Name { get; private set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public CellBorder Border { get; private set; }

        internal CellStyle Copy()
        {
            return new CellStyle(Name) { BackColor = BackColor, ForeColor = ForeColor, Border = { Style = Border.Style } };
        }
    }

    /// <summary>
    /// Named styles; Normal, Alternate, Fixed, Highlight and Focus always exist.
    /// </summary>
    public class CellStyleCollection : IEnumerable
    {
        private readonly List<CellStyle> m_styles = new List<CellStyle>();

        internal CellStyleCollection()
        {
            foreach (string name in new[] { "Normal", "Alternate", "Fixed", "Highlight", "Focus" })
                Add(name);
            Fixed.Border.Style = BorderStyleEnum.Raised;
        }

        public CellStyle Normal { get { return this["Normal"]; } }

        public CellStyle Fixed { get { return this["Fixed"]; } }

        public CellStyle Highlight { get { return this["Highlight"]; } }

        public CellStyle Focus { get { return this["Focus"]; } }

        /// <summary>
        /// The style of that name (case-insensitive); null when there is none.
        /// </summary>
        public CellStyle this[string name]
        {
            get { return m_styles.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>
        /// Adds a style, or returns the one of that name that exists.
        /// </summary>
        public CellStyle Add(string name)
        {
            CellStyle style = this[name];
            if (style == null)
                m_styles.Add(style = new CellStyle(name));
            return style;
        }

        public IEnumerator GetEnumerator()
        {
            return m_styles.GetEnumerator();
        }
    }

    /// <summary>
    /// A block of cells of a grid, given by two corners in any order.
    /// </summary>
    public struct CellRange
    {
        private readonly C1FlexGrid m_grid;

        internal CellRange(C1FlexGrid grid, int row1, int col1, int row2, int col2)
        {
            m_grid = grid;
            r1 = row1;
            c1 = col1;
            r2 = row2;
            c2 = col2;
        }

        public int r1;
        public int c1;
        public int r2;
        public int c2;

        public int TopRow { get { return Math.Min(r1, r2); } }

        public int BottomRow { get { return Math.Max(r1, r2); } }

        public int LeftCol { get { return Math.Min(c1, c2); } }

        public int RightCol { get { return Math.Max(c1, c2); } }

        /// <summary>
        /// Reads the top-left cell's own style; setting gives every cell of the range the style.
        /// </summary>
        public CellStyle Style
        {
            get { return m_grid.GetCellStyle(TopRow, LeftCol); }
            set
            {
                for (int r = TopRow; r <= BottomRow; ++r)
                    for (int c = LeftCol; c <= RightCol; ++c)
                        m_grid.SetCellStyle(r, c, value);
            }
        }

        public bool Contains(int row, int col)
        {
            return row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;
        }
    }

    public class Row
    {
        private readonly RowCollection m_rows;

        internal Row(RowCollection rows)
        {
            m_rows = rows;
            Height = -1;
        }

        /// <summary>
        /// Text of the row's fixed cell.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// -1 takes the collection's default size.
        /// </summary>
        public int Height { get; set; }

        public int HeightDisplay
        {
            get { return Height < 0 ? m_rows.DefaultSize : Height; }
        }
    }

    public class RowCollection : IEnumerable
    {
        private readonly C1FlexGrid m_grid;
        private readonly List<Row> m_rows = new List<Row>();

        internal RowCollection(C1FlexGrid grid)
        {
            m_grid = grid;
            DefaultSize = 17;
            Fixed = 1;
            Count = 50;
        }

        public int DefaultSize { get; set; }

        public int Fixed { get; set; }

        public int Count
        {
            get { return m_rows.Count; }
            set
            {
                while (m_rows.Count < value)
                    m_rows.Add(new Row(this));
                if (m_rows.Count > value)
                    m_rows.RemoveRange(value, m_rows.Count - value);
                m_grid.Invalidate();
            }
        }

        public Row this[int index]
        {
            get { return m_rows[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }
    }

    public class Column
    {
        private readonly C1FlexGrid m_grid;

        internal Column(C1FlexGrid grid)
        {
            m_grid = grid;
            Width = 75;
        }

        public int Width { get; set; }

        public string Caption { get; set; }

        private CellStyle m_styleFixed;

        /// <summary>
        /// The style of the column's fixed cells, made from the grid's Fixed style on first use.
        /// </summary>
        public CellStyle StyleFixed
        {
            // The stub copies the grid's Fixed style on first read. In C1FlexGrid, StyleFixed
            // gives null until a style is assigned, and only StyleFixedNew creates one.
            get { return m_styleFixed ?? (m_styleFixed = m_grid.Styles.Fixed.Copy()); }
        }
    }

    public class ColumnCollection : IEnumerable
    {
        private readonly C1FlexGrid m_grid;
        private readonly List<Column> m_cols = new List<Column>();

        internal ColumnCollection(C1FlexGrid grid)
        {
            m_grid = grid;
            Fixed = 1;
            Count = 10;
        }

        public int Fixed { get; set; }

        public int Count
        {
            get { return m_cols.Count; }
            set
            {
                while (m_cols.Count < value)
                    m_cols.Add(new Column(m_grid));
                if (m_cols.Count > value)
                    m_cols.RemoveRange(value, m_cols.Count - value);
                m_grid.Invalidate();
            }
        }

        public Column this[int index]
        {
            get { return m_cols[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_cols.GetEnumerator();
        }
    }
}
