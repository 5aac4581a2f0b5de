// Replacement for the outside ComponentOne C1FlexGrid library (not the library itself), written from this project's callers.
// Rows, columns, styles, ranges, event arguments and enums of the grid in GridControl.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns }
    public enum AllowSortingEnum { None, SingleColumn }
    public enum AllowResizingEnum { None, Columns }
    public enum AutoSearchEnum { None, FromCursor }
    public enum SelectionModeEnum { Default, Row }
    public enum TextAlignEnum { GeneralCenter, GeneralTop, GeneralBottom, LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom }
    public enum ImageAlignEnum { CenterCenter }
    [Flags] public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }
    public enum CellStyleEnum { Normal, Fixed }
    [Flags] public enum FileFlags { None = 0, IncludeFixedCells = 1, LoadMergedRanges = 2, SaveMergedRanges = 4 }
    public enum FileFormatEnum { TextTab, Excel }
    public enum GridChangedTypeEnum { RowAdded }
    public enum AggregateEnum { Clear, Sum }
    public enum SubtotalPositionEnum { AboveData, BelowData }
    [Flags] public enum PrintGridFlags { None = 0, ShowPreviewDialog = 1, ShowPrintDialog = 2, ShowPageSetupDialog = 4, FitToPageWidth = 8 }
    [Flags] public enum TreeStyleFlags { None = 0, Symbols = 1, Lines = 2, Leaf = 4, Complete = 8, ButtonBar = 16 }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange) { OldRange = oldRange; NewRange = newRange; }
        public CellRange OldRange { get; }
        public CellRange NewRange { get; }
    }
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    public class GridChangedEventArgs : EventArgs
    {
        public GridChangedEventArgs(GridChangedTypeEnum type) { GridChangedType = type; }
        public GridChangedTypeEnum GridChangedType { get; }
    }
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col { get; }
        public SortFlags Order { get; }
    }
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);

    // A style's unset entries (null/Empty) are taken from the next style down: cell, row, column, Normal/Fixed.
    public class CellStyle
    {
        internal TextAlignEnum? align;
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public Margins Margins { get; set; }
        public bool WordWrap { get; set; }
        public string Format { get; set; }
        public string ComboList { get; set; }
        public Type DataType { get; set; }
        public Control Editor { get; set; }
        public ImageAlignEnum ImageAlign { get; set; }
        public TextAlignEnum TextAlign { get => align ?? TextAlignEnum.GeneralCenter; set => align = value; }
        internal CellStyle Copy() => (CellStyle)MemberwiseClone();
    }

    public class CellStyleCollection
    {
        readonly Dictionary<string, CellStyle> map = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);
        internal CellStyleCollection() { Normal = Add("Normal"); Fixed = Add("Fixed"); Fixed.BackColor = SystemColors.Control; }
        public CellStyle Normal { get; }
        public CellStyle Fixed { get; }
        public CellStyle this[string name] => map.TryGetValue(name, out var s) ? s : null;
        public CellStyle this[CellStyleEnum e] => e == CellStyleEnum.Fixed ? Fixed : Normal;
        public CellStyle Add(string name) => this[name] ?? (map[name] = new CellStyle());
        public CellStyle Add(string name, CellStyle basedOn) => this[name] ?? (map[name] = basedOn.Copy());
    }

    public struct CellRange
    {
        internal C1FlexGridBase grid;
        public int r1, c1, r2, c2;
        internal CellRange(C1FlexGridBase g, int r1, int c1, int r2, int c2) { grid = g; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; }
        public CellStyle Style
        {
            set
            {
                for (int r = Math.Max(0, Math.Min(r1, r2)); grid != null && r <= Math.Max(r1, r2); r++)
                    for (int c = Math.Max(0, Math.Min(c1, c2)); c <= Math.Max(c1, c2); c++) grid.rows[r].styles[grid.cols[c]] = value;
                grid?.Invalidate();
            }
        }
    }

    public abstract class RowCol
    {
        internal readonly C1FlexGridBase grid;
        CellStyle style;
        internal RowCol(C1FlexGridBase g) { grid = g; }
        internal CellStyle OwnStyle => style;
        /// <summary>
        /// Reading Style creates and keeps an empty style on first use in this stub, where
        /// C1FlexGrid gives null for a row or column without a custom style and leaves creating one
        /// to StyleNew.
        /// </summary>
        public CellStyle Style => style ?? (style = new CellStyle());
        public IDictionary DataMap { get; set; }
        public Control Editor { get => style?.Editor; set => Style.Editor = value; }
        public string Format { get => style?.Format; set { Style.Format = value; grid.Invalidate(); } }
        public string ComboList { get => style?.ComboList; set => Style.ComboList = value; }
        public TextAlignEnum TextAlign { get => Style.TextAlign; set => Style.TextAlign = value; }
    }

    public class Node
    {
        public int Level { get; set; }
    }

    public class Row : RowCol
    {
        internal object item;                  // the bound list item (DataRowView) or null
        internal bool total;                   // made by Subtotal
        internal Row groupFirst;
        internal readonly Dictionary<Column, object> vals = new Dictionary<Column, object>();
        internal readonly Dictionary<Column, CellStyle> styles = new Dictionary<Column, CellStyle>();
        internal Row(C1FlexGridBase g, object item = null) : base(g) { this.item = item; }
        public int Index => grid.rows.IndexOf(this);
        public object DataSource => item;
        public Type DataType { get => OwnStyle?.DataType; set => Style.DataType = value; }
        public bool IsNode { get => Node != null; set => Node = value ? Node ?? new Node() : null; }
        public Node Node { get; private set; }
        public object this[string col] { get => grid.GetData(Index, col); set => grid.SetData(Index, col, value); }
        public object this[int col] { get => grid.GetData(Index, col); set => grid.SetData(Index, col, value); }
    }

    public class Column : RowCol
    {
        string caption;
        int width = -1;
        bool visible = true;
        internal Column(C1FlexGridBase g) : base(g) { }
        public string Name { get; set; }
        public string Caption { get => caption ?? Name ?? ""; set { caption = value; grid.Invalidate(); } }
        public int Width { get => width; set { width = value; grid.Changed(); } }
        /// <summary>
        /// A column whose width was never set shows 75 pixels wide in this stub, where C1FlexGrid
        /// takes that width from Cols.DefaultSize.
        /// </summary>
        public int WidthDisplay { get => !visible ? 0 : width < 0 ? 75 : width; set => Width = value; }
        public bool Visible { get => visible; set { visible = value; grid.Changed(); } }
        public int Index => grid.cols.IndexOf(this);
        public int Right { get { int x = 0; for (int i = 0; i <= Index; i++) x += grid.cols[i].WidthDisplay; return x; } }
        public Type DataType { get => OwnStyle?.DataType ?? grid.Prop(this)?.PropertyType; set => Style.DataType = value; }
        public bool AllowEditing { get; set; } = true;
        public bool AllowDragging { get; set; } = true;
        public bool AllowMerging { get; set; }
        public bool AllowResizing { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public string EditMask { get; set; }
        public bool Selected { get; set; }
        public SortFlags Sort { get; set; }
        public TextAlignEnum TextAlignFixed { get; set; } = TextAlignEnum.CenterCenter;
        public object UserData { get; set; }
    }

    public class RowCollection : IEnumerable
    {
        readonly C1FlexGridBase grid;
        readonly List<Row> list;
        internal RowCollection(C1FlexGridBase g, List<Row> l) { grid = g; list = l; }
        public int Count
        {
            get => list.Count;
            set
            {
                while (list.Count < value) list.Add(new Row(grid));
                if (value < list.Count) list.RemoveRange(Math.Max(0, value), list.Count - Math.Max(0, value));
                grid.Changed();
            }
        }
        public int DefaultSize { get => grid.rowHeight; set { grid.rowHeight = Math.Max(1, value); grid.Changed(); } }
        public Row this[int index] => list[index];
        public RowCollection Selected
        {
            get
            {
                var sel = new List<Row>();
                var s = grid.Selection;
                for (int r = Math.Max(s.r1, grid.fixedRows); r >= 0 && r <= s.r2 && r < list.Count; r++) sel.Add(list[r]);
                return new RowCollection(grid, sel);
            }
        }
        public void Remove(int index) => grid.RemoveRow(index);
        public IEnumerator GetEnumerator() => list.ToArray().GetEnumerator();
    }

    public class ColumnCollection : IEnumerable
    {
        readonly C1FlexGridBase grid;
        int frozen;
        internal ColumnCollection(C1FlexGridBase g) { grid = g; }
        List<Column> list => grid.cols;
        public int Count
        {
            get => list.Count;
            set
            {
                while (list.Count < value) list.Add(new Column(grid));
                if (value < list.Count) list.RemoveRange(Math.Max(0, value), list.Count - Math.Max(0, value));
                grid.Changed();
            }
        }
        public int Fixed { get; set; }
        public int Frozen { get => frozen; set { frozen = value; grid.Invalidate(); } }
        public Column this[int index] => list[index];
        public Column this[string name] => list.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Contains(string name) => this[name] != null;
        public Column Add() { var c = new Column(grid); list.Add(c); grid.Changed(); return c; }
        public IEnumerator GetEnumerator() => list.ToArray().GetEnumerator();
    }

    public class GridTree
    {
        public int Column { get; set; } = -1;
        public TreeStyleFlags Style { get; set; }
        public Color LineColor { get; set; }
        public DashStyle LineStyle { get; set; }
    }

    public class GridPrinter
    {
        public string Header { get; set; }
        public Font HeaderFont { get; set; }
    }
}
