// Replacement for the outside ComponentOne C1FlexGrid library (not the library itself), written from this project's callers.
// A data-holding grid on WinForms: bound rows read and write their list item (DataRowView) by column name,
// unbound cells keep their values in the row; row 0 is the header (column captions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Framework.Print;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : C1FlexGridBase { }

    public class C1FlexGridBase : ScrollableControl, ISupportInitialize
    {
        internal readonly List<Row> rows = new List<Row>();
        internal readonly List<Column> cols = new List<Column>();
        internal int fixedRows = 1, rowHeight = 18;
        object source;
        IList list;
        PropertyDescriptorCollection props;
        int row = -1, col = -1, rowSel = -1, colSel = -1, topSeen;
        bool redraw = true;
        Control editor;
        bool ownEditor;
        int er, ec;

        public C1FlexGridBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Rows = new RowCollection(this, rows);
            Cols = new ColumnCollection(this);
            BackColor = SystemColors.Window;
            AutoScroll = true;
            Cols.Count = 10;
            Cols.Fixed = 1;
            Rows.Count = fixedRows;
        }

        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get; } = new CellStyleCollection();
        public GridTree Tree { get; } = new GridTree();
        public GridPrinter PrintParameters { get; } = new GridPrinter();
        public bool AllowEditing { get; set; } = true;
        // As C1's: a bound grid that allows adding ends in an empty new-row template (counted in Rows); editing it adds an item.
        public bool AllowAddNew { get => allowAddNew; set { allowAddNew = value; if (list != null) Resync(); } }
        bool allowAddNew;
        bool HasTemplate => allowAddNew && list is IBindingList b && b.AllowNew;
        bool IsTemplate(int r) => HasTemplate && r == rows.Count - 1 && rows[r].item == null;
        public bool AllowDelete { get; set; }
        /// <summary>
        /// Here no column or row can be dragged: the setting is kept but nothing reads it, while
        /// C1's grid lets the user drag columns (or rows) to move them as it allows.
        /// </summary>
        public AllowDraggingEnum AllowDragging { get; set; } = AllowDraggingEnum.Columns;
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        /// <summary>
        /// Columns can't be resized with the mouse here, whatever this says; C1's grid lets the
        /// user drag column (or row) edges as this allows.
        /// </summary>
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        public bool AutoGenerateColumns { get; set; } = true;
        /// <summary>
        /// Kept but never read here: binding leaves column widths as they are, while C1's grid fits
        /// its column widths to the data when this is set.
        /// </summary>
        public bool AutoResize { get; set; }
        public bool ExtendLastCol { get; set; }
        /// <summary>
        /// No record indicator is drawn here, while C1's grid shows one in the fixed column when
        /// this is set.
        /// </summary>
        public bool ShowCursor { get; set; }
        /// <summary>
        /// Typing into a cell here starts an edit and never searches, whatever this is; C1's grid
        /// looks for a row that matches the typed text when this is set.
        /// </summary>
        public AutoSearchEnum AutoSearch { get; set; }
        public SelectionModeEnum SelectionMode { get; set; }
        public SubtotalPositionEnum SubtotalPosition { get; set; }
        public Util.BaseControls.BorderStyleEnum BorderStyle { get; set; } = Util.BaseControls.BorderStyleEnum.FixedSingle;
        /// <summary>
        /// Only stored here: the string never reaches Styles, while C1's grid reads its style
        /// definitions from it and writes them back.
        /// </summary>
        public string StyleInfo { get; set; }
        public bool Redraw { get => redraw; set { redraw = value; if (value) Changed(); } }

        public event EventHandler SelChange, RowColChange;
        public event RangeEventHandler AfterRowColChange, AfterScroll;
        public event RowColEventHandler BeforeEdit, StartEdit, AfterEdit, CellButtonClick;
        public event GridChangedEventHandler GridChanged;
        public event SortColEventHandler AfterSort;

        public void BeginInit() { }
        public void EndInit() { Changed(); }

        // "count,fixed,...,Columns:0{Width:44;Caption:"x";Visible:False;}\t1{...}\t" as the designer writes it.
        public string ColumnInfo
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                int at = value.IndexOf("Columns:", StringComparison.Ordinal);
                string[] head = (at < 0 ? value : value.Substring(0, at)).Split(',');
                Cols.Count = int.Parse(head[0]);
                if (head.Length > 1) Cols.Fixed = int.Parse(head[1]);
                if (at < 0) return;
                foreach (string part in value.Substring(at + 8).Split('\t'))
                {
                    int b = part.IndexOf('{');
                    if (b < 0 || !int.TryParse(part.Substring(0, b), out int i) || i >= cols.Count) continue;
                    foreach (string kv in part.Substring(b + 1).TrimEnd('}').Split(';'))
                    {
                        string[] p = kv.Split(new[] { ':' }, 2);
                        if (p.Length < 2) continue;
                        string v = p[1].Trim('"');
                        // Only these five keys are read here, and any other setting in the string
                        // is dropped; C1's grid also takes the column's data type, format,
                        // alignment and other settings from it.
                        switch (p[0])
                        {
                            case "Width": cols[i].Width = int.Parse(v); break;
                            case "Caption": cols[i].Caption = v; break;
                            case "Name": cols[i].Name = v; break;
                            case "Visible": cols[i].Visible = bool.Parse(v); break;
                            case "AllowEditing": cols[i].AllowEditing = bool.Parse(v); break;
                        }
                    }
                }
            }
        }

        #region Binding
        // DataTable/DataView/BindingSource (any IList or IListSource); columns bind by Name to the items' properties.
        public object DataSource
        {
            get => source;
            set
            {
                if (list is IBindingList old) old.ListChanged -= OnListChanged;
                source = value;
                list = value is IListSource ls ? ls.GetList() : value as IList;
                if (list is IBindingList bl) bl.ListChanged += OnListChanged;
                props = list == null ? null : ListBindingHelper.GetListItemProperties(list);
                if (AutoGenerateColumns && props != null) MakeColumns();
                DropData();
                if (list != null)
                    foreach (object item in list) rows.Add(new Row(this, item));   // binding raises no RowAdded
                if (HasTemplate) rows.Add(new Row(this));
                row = rowSel = rows.Count > fixedRows ? fixedRows : -1;
                col = colSel = cols.Count > Cols.Fixed ? Cols.Fixed : cols.Count - 1;
                Changed();
            }
        }

        // Regenerated columns reuse the column objects of the same name, so their settings (hidden, width ...) stay.
        void MakeColumns()
        {
            int f = Math.Min(Cols.Fixed, cols.Count);
            var old = cols.Skip(f).Where(c => c.Name != null).GroupBy(c => c.Name, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            cols.RemoveRange(f, cols.Count - f);
            DataTable table = ((list as BindingSource)?.List ?? list) is DataView dv ? dv.Table : null;
            foreach (PropertyDescriptor pd in props)
            {
                if (!old.TryGetValue(pd.Name, out Column c))
                {
                    c = new Column(this) { Name = pd.Name };
                    c.Caption = table?.Columns[pd.Name]?.Caption ?? pd.DisplayName;
                }
                cols.Add(c);
            }
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { Invalidate(); return; }
            if (e.ListChangedType == ListChangedType.ItemAdded && e.NewIndex == list.Count - 1 && rows.Count - fixedRows == e.NewIndex && !rows.Exists(r => r.total))
            {
                rows.Add(new Row(this, list[e.NewIndex]));   // appended to the end: no rebuild
                Changed();
                RaiseRowAdded();
                return;
            }
            if (e.ListChangedType >= ListChangedType.PropertyDescriptorAdded)
            {
                props = ListBindingHelper.GetListItemProperties(list);
                if (AutoGenerateColumns) MakeColumns();
            }
            Resync();
            if (e.ListChangedType == ListChangedType.ItemAdded) RaiseRowAdded();
        }

        // Rebuilds the data rows from the list, keeping the Row objects (and their settings) of items still there.
        void Resync()
        {
            var old = new Dictionary<object, Row>();
            foreach (Row r in rows) if (r.item != null) old[Key(r.item)] = r;
            DropData();
            foreach (object item in list)
            {
                if (!old.TryGetValue(Key(item), out Row r)) r = new Row(this);
                r.item = item;
                rows.Add(r);
            }
            if (HasTemplate) rows.Add(new Row(this));
            if (row >= rows.Count || rowSel >= rows.Count) row = rowSel = rows.Count > fixedRows ? rows.Count - 1 : -1;
            Changed();
        }

        void DropData()
        {
            while (rows.Count < fixedRows) rows.Add(new Row(this));
            rows.RemoveRange(fixedRows, rows.Count - fixedRows);
        }

        static object Key(object item) => item is DataRowView v ? v.Row : item;
        void RaiseRowAdded() => GridChanged?.Invoke(this, new GridChangedEventArgs(GridChangedTypeEnum.RowAdded));

        internal PropertyDescriptor Prop(Column c) => props != null && c.Name != null ? props.Find(c.Name, true) : null;

        internal void RemoveRow(int index)
        {
            object item = rows[index].item;
            if (item is DataRowView v) v.Delete();
            else if (item != null) list.Remove(item);
            else if (!IsTemplate(index)) rows.RemoveAt(index);
            if (item != null && !(list is IBindingList)) Resync();
            Changed();
        }
        #endregion

        #region Data
        int ColIndex(string name)
        {
            Column c = Cols[name];
            if (c == null) throw new ArgumentException("Column '" + name + "' not found.");
            return c.Index;
        }

        object Raw(Row r, Column c)
        {
            if (r == rows[0] && fixedRows > 0) return c.Caption;
            PropertyDescriptor pd = r.item != null ? Prop(c) : null;
            if (pd != null) return pd.GetValue(r.item);
            r.vals.TryGetValue(c, out object v);
            return v;
        }

        public virtual object GetData(int row, int col) => Raw(rows[row], cols[col]);

        // A name that is no grid column but a field of the bound item reads that field.
        public object GetData(int row, string col)
        {
            Row r = rows[row];
            if (!Cols.Contains(col) && r.item != null && props?.Find(col, true) is PropertyDescriptor pd) return pd.GetValue(r.item);
            return GetData(row, ColIndex(col));
        }

        public bool SetData(int row, int col, object value)
        {
            if (IsTemplate(row) && !(row == 0 && fixedRows > 0)) AddNewRow();   // data set on the new-row template adds the item
            Row r = rows[row];
            Column c = cols[col];
            if (row == 0 && fixedRows > 0) { c.Caption = value?.ToString(); return true; }
            PropertyDescriptor pd = r.item != null ? Prop(c) : null;
            if (pd != null) return Store(r.item, pd, value);
            r.vals[c] = value;
            Invalidate();
            return true;
        }

        public bool SetData(int row, string col, object value)
        {
            if (IsTemplate(row)) AddNewRow();
            Row r = rows[row];
            if (!Cols.Contains(col) && r.item != null && props?.Find(col, true) is PropertyDescriptor pd) return Store(r.item, pd, value);
            return SetData(row, ColIndex(col), value);
        }

        // Edits reach the DataTable at once: the DataRow's field is set, empty text in a non-text field is DBNull.
        // A value the field cannot take leaves it as it was (false).
        bool Store(object item, PropertyDescriptor pd, object value)
        {
            Type t = pd.PropertyType;
            if (value == null || value is DBNull || value as string == "" && t != typeof(string) && t != typeof(object)) value = DBNull.Value;
            try
            {
                if (item is DataRowView v) v.Row[pd.Name] = value;
                else pd.SetValue(item, value is DBNull ? null : value);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException || ex is DataException)
            {
                return false;
            }
            Invalidate();
            return true;
        }

        public object this[int row, int col] { get => GetData(row, col); set => SetData(row, col, value); }
        public object this[int row, string col] { get => GetData(row, col); set => SetData(row, col, value); }

        T Pick<T>(int r, int c, Func<CellStyle, T> f) where T : class
        {
            Row rw = rows[r];
            rw.styles.TryGetValue(cols[c], out CellStyle cs);
            return (cs == null ? null : f(cs)) ?? (rw.OwnStyle == null ? null : f(rw.OwnStyle)) ?? (cols[c].OwnStyle == null ? null : f(cols[c].OwnStyle));
        }

        Type DataTypeOf(int r, int c) => Pick(r, c, s => s.DataType) ?? cols[c].DataType;
        IDictionary MapOf(int r, int c) => rows[r].DataMap ?? cols[c].DataMap;

        public string GetDataDisplay(int row, int col)
        {
            object v = Raw(rows[row], cols[col]);
            if (v == null || v is DBNull) return "";
            if (row < fixedRows) return v.ToString();
            IDictionary map = MapOf(row, col);
            if (map != null && map.Contains(v)) return Convert.ToString(map[v]);
            string f = Pick(row, col, s => s.Format);
            if (!string.IsNullOrEmpty(f) && v is IFormattable fv) return fv.ToString(f, CultureInfo.CurrentCulture);
            return v is string s1 ? s1 : TypeDescriptor.GetConverter(v).ConvertToString(v);
        }

        public CellRange GetCellRange(int row, int col) => new CellRange(this, row, col, row, col);
        /// <summary>
        /// Cells never merge here, so the range is always the single cell and clip is ignored; C1's
        /// grid gives the whole block of merged cells the cell belongs to when merging is on.
        /// </summary>
        public virtual CellRange GetMergedRange(int row, int col, bool clip) => GetCellRange(row, col);

        public Row AddItem(object[] items)
        {
            var r = new Row(this);
            rows.Add(r);
            for (int i = 0; i < items.Length && i < cols.Count; i++) r.vals[cols[i]] = items[i];
            Changed();
            return r;
        }

        public void RemoveItem(int index) => RemoveRow(index);

        public int FindRow(string text, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
        {
            var cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int n = rows.Count, start = Math.Max(rowStart, 0);
            for (int k = 0; k < n; k++)
            {
                int r = start + k;
                if (r >= n) { if (!wrap) break; r -= n; if (r < fixedRows) continue; }
                string s = GetDataDisplay(r, col);
                if (fullMatch ? string.Equals(s, text, cmp) : s.StartsWith(text ?? "", cmp)) return r;
            }
            return -1;
        }

        // Sum rows per group of equal values in groupOn ("" = one group of all data rows), placed above or below the group.
        public void Subtotal(AggregateEnum function) => Subtotal(function, 0, null, null, null);

        public void Subtotal(AggregateEnum function, int level, string groupOn, string totalOn, string caption)
        {
            if (function == AggregateEnum.Clear) { rows.RemoveAll(r => r.total); Changed(); return; }
            Column tc = cols[ColIndex(totalOn)];
            Column gc = string.IsNullOrEmpty(groupOn) ? null : cols[ColIndex(groupOn)];
            Column cc = gc ?? (Tree.Column >= 0 && Tree.Column < cols.Count ? cols[Tree.Column] : cols[Math.Min(Cols.Fixed, cols.Count - 1)]);
            List<Row> data = rows.Skip(fixedRows).Where(r => !r.total).ToList();
            for (int i = 0, j; i < data.Count; i = j + 1)
            {
                object key = gc == null ? null : Raw(data[i], gc);
                for (j = i; j + 1 < data.Count && (gc == null || Equals(Raw(data[j + 1], gc), key)); j++) { }
                Row t = rows.Find(r => r.total && r.Node.Level == level && r.groupFirst == data[i]);
                if (t == null)
                {
                    t = new Row(this) { total = true, groupFirst = data[i], IsNode = true };
                    t.Node.Level = level;
                    rows.Insert(SubtotalPosition == SubtotalPositionEnum.BelowData ? rows.IndexOf(data[j]) + 1 : rows.IndexOf(data[i]), t);
                    t.vals[cc] = string.Format(caption ?? "", key);
                }
                // Every function except Clear sums here, and the other functions only lead to this
                // same sum; C1's grid computes the aggregate it is asked for (count, average, max
                // and so on).
                decimal sum = 0;
                for (int k = i; k <= j; k++)
                {
                    object v = Raw(data[k], tc);
                    if (v is IConvertible && !(v is string) && !(v is DBNull) && !(v is bool)) sum += Convert.ToDecimal(v);
                }
                t.vals[tc] = sum;
            }
            Changed();
        }
        #endregion

        #region Selection
        public int Row { get => row; set => Select(value, col); }
        public int Col { get => col; set => Select(row, value); }
        public int RowSel => rowSel;
        public CellRange Selection => new CellRange(this, Math.Min(row, rowSel), Math.Min(col, colSel), Math.Max(row, rowSel), Math.Max(col, colSel));
        public int TopRow => Math.Min(fixedRows + (-AutoScrollPosition.Y) / rowHeight, Math.Max(rows.Count - 1, 0));

        public void Select(int row, int col) => Select(row, col, row, col, true);

        public void Select(int row1, int col1, int row2, int col2, bool show)
        {
            FinishEditing(false);
            CellRange old = Selection;
            bool moved = row1 != row || col1 != col;
            row = row1; col = col1; rowSel = row2; colSel = col2;
            if (show) ShowCell(row1);
            Invalidate();
            if (moved)
            {
                RowColChange?.Invoke(this, EventArgs.Empty);
                AfterRowColChange?.Invoke(this, new RangeEventArgs(old, Selection));
            }
            if (!old.Equals(Selection)) SelChange?.Invoke(this, EventArgs.Empty);
        }

        void ShowCell(int r)
        {
            if (r < fixedRows || r >= rows.Count) return;
            int y = (r - fixedRows) * rowHeight, top = -AutoScrollPosition.Y, view = ClientSize.Height - fixedRows * rowHeight;
            if (y < top) top = y;
            else if (y + rowHeight > top + view) top = y + rowHeight - view;
            AutoScrollPosition = new Point(-AutoScrollPosition.X, Math.Max(0, top));
            Scrolled();
        }

        void Scrolled()
        {
            Invalidate();
            if (TopRow == topSeen) return;
            topSeen = TopRow;
            AfterScroll?.Invoke(this, new RangeEventArgs(Selection, Selection));
        }

        protected override void OnScroll(ScrollEventArgs se) { FinishEditing(false); base.OnScroll(se); Scrolled(); }
        protected override void OnMouseWheel(MouseEventArgs e) { FinishEditing(false); base.OnMouseWheel(e); Scrolled(); }
        #endregion

        #region Layout and painting
        internal void Changed()
        {
            if (!redraw) return;
            int w = cols.Sum(c => c.WidthDisplay);
            AutoScrollMinSize = new Size(w, rows.Count * rowHeight);
            Invalidate();
        }

        public void AutoSizeCols()
        {
            foreach (Column c in cols)
            {
                if (!c.Visible) continue;
                int w = 20;
                for (int r = 0; r < rows.Count && r < 1000; r++) w = Math.Max(w, TextRenderer.MeasureText(GetDataDisplay(r, c.Index), Font).Width + 8);
                c.Width = w;
            }
        }

        /// <summary>
        /// Row heights stay at rowHeight here and this does nothing; C1's grid sets the row's
        /// height to fit its contents.
        /// </summary>
        public void AutoSizeRow(int row) { }

        int FirstScroll => Math.Min(Cols.Fixed + Cols.Frozen, cols.Count);

        // Left edges of the columns in client coordinates (scrolled columns shifted), and their widths.
        (int[] x, int[] w) ColumnEdges()
        {
            int n = cols.Count, x = 0;
            var xs = new int[n]; var ws = new int[n];
            for (int c = 0; c < n; c++) { ws[c] = cols[c].WidthDisplay; xs[c] = x + (c >= FirstScroll ? AutoScrollPosition.X : 0); x += ws[c]; }
            int last = cols.FindLastIndex(c => c.Visible);
            if (ExtendLastCol && last >= 0 && xs[last] + ws[last] < ClientSize.Width) ws[last] = ClientSize.Width - xs[last];
            return (xs, ws);
        }

        int RowTop(int r) => r * rowHeight + (r >= fixedRows ? AutoScrollPosition.Y : 0);

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!redraw) return;
            Graphics g = e.Graphics;
            g.Clear(Styles.Normal.BackColor.IsEmpty ? BackColor : Styles.Normal.BackColor);
            var (xs, ws) = ColumnEdges();
            int first = Math.Max(fixedRows, TopRow), lastRow = Math.Min(rows.Count - 1, first + ClientSize.Height / rowHeight + 1);
            var order = Enumerable.Range(first, Math.Max(0, lastRow - first + 1)).Concat(Enumerable.Range(0, Math.Min(fixedRows, rows.Count)));
            foreach (int r in order)
            {
                for (int c = FirstScroll; c < cols.Count; c++) DrawCell(g, r, c, new Rectangle(xs[c], RowTop(r), ws[c], rowHeight));
                for (int c = 0; c < FirstScroll; c++) DrawCell(g, r, c, new Rectangle(xs[c], RowTop(r), ws[c], rowHeight));
            }
            if (BorderStyle != Util.BaseControls.BorderStyleEnum.None) ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        void DrawCell(Graphics g, int r, int c, Rectangle rc)
        {
            if (rc.Width <= 0 || rc.Right < 0 || rc.Left > ClientSize.Width) return;
            bool isFixed = r < fixedRows || c < Cols.Fixed;
            CellStyle bs = isFixed ? Styles.Fixed : Styles.Normal;
            Row rw = rows[r];
            rw.styles.TryGetValue(cols[c], out CellStyle cs);
            var chain = new[] { isFixed ? null : cs, isFixed ? null : rw.OwnStyle, isFixed ? null : cols[c].OwnStyle, bs };
            Color back = chain.Select(s => s?.BackColor ?? Color.Empty).FirstOrDefault(x => !x.IsEmpty);
            Color fore = chain.Select(s => s?.ForeColor ?? Color.Empty).FirstOrDefault(x => !x.IsEmpty);
            Font font = chain.Select(s => s?.Font).FirstOrDefault(x => x != null) ?? Font;
            bool sel = !isFixed && IsSelected(r, c);
            if (back.IsEmpty) back = BackColor;
            if (fore.IsEmpty) fore = ForeColor;
            if (sel) { back = SystemColors.Highlight; fore = SystemColors.HighlightText; }
            using (var b = new SolidBrush(back)) g.FillRectangle(b, rc);
            g.DrawLine(SystemPens.ControlLight, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
            g.DrawLine(SystemPens.ControlLight, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
            if (!isFixed && DataTypeOf(r, c) == typeof(bool))
            {
                object v = Raw(rw, cols[c]);
                bool on = v is bool bv ? bv : bool.TryParse(Convert.ToString(v), out bv) && bv;
                ControlPaint.DrawCheckBox(g, rc.Left + (rc.Width - 13) / 2, rc.Top + (rc.Height - 13) / 2, 13, 13, on ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            string combo = Pick(r, c, s => s.ComboList);
            if (!isFixed && combo != null && combo.EndsWith("...") && r == row && c == col)
            {
                ControlPaint.DrawButton(g, rc.Right - 18, rc.Top, 18, rc.Height, ButtonState.Normal);
                rc.Width -= 18;
            }
            TextAlignEnum a = r < fixedRows ? cols[c].TextAlignFixed : (chain.Select(s => s?.align).FirstOrDefault(x => x != null) ?? TextAlignEnum.GeneralCenter);
            var f = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            string name = a.ToString();
            f |= name.EndsWith("Top") ? TextFormatFlags.Top : name.EndsWith("Bottom") ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
            object raw = Raw(rw, cols[c]);
            bool right = name.StartsWith("Right") || name.StartsWith("General") && raw is IConvertible && !(raw is string) && !(raw is bool) && !(raw is DateTime) && !(raw is DBNull);
            f |= name.StartsWith("Center") ? TextFormatFlags.HorizontalCenter : right ? TextFormatFlags.Right : TextFormatFlags.Left;
            if (rw.Node != null && c == Tree.Column) rc = new Rectangle(rc.Left + 10 * rw.Node.Level, rc.Top, rc.Width - 10 * rw.Node.Level, rc.Height);
            rc.Inflate(-2, 0);
            TextRenderer.DrawText(g, GetDataDisplay(r, c), font, rc, fore, f);
        }

        bool IsSelected(int r, int c)
        {
            CellRange s = Selection;
            return r >= s.r1 && r <= s.r2 && r >= 0 && (SelectionMode == SelectionModeEnum.Row || c >= s.c1 && c <= s.c2);
        }

        bool HitTest(Point p, out int r, out int c)
        {
            var (xs, ws) = ColumnEdges();
            r = p.Y < fixedRows * rowHeight ? p.Y / rowHeight : (p.Y - AutoScrollPosition.Y) / rowHeight;
            c = -1;
            for (int i = 0; i < cols.Count; i++)
                if (ws[i] > 0 && p.X >= xs[i] && p.X < xs[i] + ws[i] && (i < FirstScroll || p.X >= (FirstScroll > 0 ? xs[FirstScroll - 1] + ws[FirstScroll - 1] : 0))) c = i;
            return r < rows.Count && c >= 0;
        }
        #endregion

        #region Mouse, keys and editing
        protected override void OnMouseDown(MouseEventArgs e)
        {
            FinishEditing(false);
            Focus();
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !HitTest(e.Location, out int r, out int c)) return;
            if (r < fixedRows) { if (AllowSorting != AllowSortingEnum.None && cols[c].AllowSorting) Sort(c); return; }
            if ((ModifierKeys & Keys.Shift) != 0) Select(row, col, r, c, true); else Select(r, c);
            var (xs, ws) = ColumnEdges();
            string combo = Pick(r, c, s => s.ComboList);
            if (combo != null && combo.EndsWith("...") && e.X >= xs[c] + ws[c] - 18) CellButtonClick?.Invoke(this, new RowColEventArgs(r, c));
            else if (DataTypeOf(r, c) == typeof(bool) && CanEdit(r, c))
            {
                object v = Raw(rows[r], cols[c]);
                if (SetData(r, c, !(v is bool b ? b : bool.TryParse(Convert.ToString(v), out b) && b))) AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (row >= fixedRows && col >= 0) BeginEditing(row, col, null);
        }

        // A header click sorts the bound list by that column (unbound rows keep their order: the code reads them by position).
        void Sort(int c)
        {
            SortFlags order = cols[c].Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
            PropertyDescriptor pd = Prop(cols[c]);
            // C1's grid also sorts unbound rows on a header click; here they stay as they are.
            if (!(list is IBindingList bl && bl.SupportsSorting && pd != null)) return;
            bl.ApplySort(pd, order == SortFlags.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            cols[c].Sort = order;
            AfterSort?.Invoke(this, new SortColEventArgs(c, order));
        }

        protected override bool IsInputKey(Keys k) => (k & Keys.KeyCode) is Keys.Up or Keys.Down or Keys.Left or Keys.Right or Keys.Enter or Keys.Escape or Keys.PageUp or Keys.PageDown || base.IsInputKey(k);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            int r = row, c = col, page = Math.Max(1, ClientSize.Height / rowHeight - fixedRows);
            switch (e.KeyCode)
            {
                case Keys.Up: r--; break;
                case Keys.Down:
                    if (r == rows.Count - 1 && AllowAddNew && AllowEditing && !IsTemplate(r)) { AddNewRow(); r = rows.Count - 1; } else r++;
                    break;
                case Keys.PageUp: r -= page; break;
                case Keys.PageDown: r += page; break;
                case Keys.Left: c--; break;
                case Keys.Right: c++; break;
                case Keys.F2: case Keys.Enter: BeginEditing(row, col, null); return;
                case Keys.Delete:
                    if (AllowDelete && row >= fixedRows) foreach (Row x in Rows.Selected) RemoveRow(x.Index);
                    return;
                default: return;
            }
            e.Handled = true;
            r = Math.Max(Math.Min(r, rows.Count - 1), Math.Min(fixedRows, rows.Count - 1));
            c = Math.Max(Math.Min(c, cols.Count - 1), Math.Min(Cols.Fixed, cols.Count - 1));
            Select(r, c);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && row >= fixedRows && col >= 0) BeginEditing(row, col, e.KeyChar.ToString());
        }

        // A new row at the end: a new DataRow in the bound table, or an empty grid row.
        void AddNewRow()
        {
            if (list is IBindingList bl && bl.AllowNew)
            {
                object item = bl.AddNew();
                (item as IEditableObject)?.EndEdit();
                if (item is DataRowView v && v.IsNew) v.EndEdit();
            }
            else if (list == null) { rows.Add(new Row(this)); RaiseRowAdded(); }
            Changed();
        }

        bool CanEdit(int r, int c) => AllowEditing && r >= fixedRows && c >= Cols.Fixed && r < rows.Count && c < cols.Count && cols[c].AllowEditing && !rows[r].total;

        // The cell's editor is the cell style's, the row's or the column's Editor control, else a combo for a
        // DataMap/ComboList, else a TextBox. Its Text is turned back into the cell's data type when the edit ends.
        void BeginEditing(int r, int c, string typed)
        {
            if (!CanEdit(r, c) || editor != null) return;
            if (IsTemplate(r)) AddNewRow();
            string combo = Pick(r, c, s => s.ComboList);
            if (combo == "...") { CellButtonClick?.Invoke(this, new RowColEventArgs(r, c)); return; }
            if (DataTypeOf(r, c) == typeof(bool)) return;
            var a = new RowColEventArgs(r, c);
            BeforeEdit?.Invoke(this, a);
            if (a.Cancel) return;
            object v = Raw(rows[r], cols[c]);
            IDictionary map = MapOf(r, c);
            Control ed = Pick(r, c, s => s.Editor);
            if (ed == null && (map != null || !string.IsNullOrEmpty(combo?.Trim('|', '.'))))
            {
                var cb = new ComboBox { DropDownStyle = map == null && combo.StartsWith("|") ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
                if (map != null) foreach (DictionaryEntry d in map) cb.Items.Add(new MapItem(d.Key, Convert.ToString(d.Value)));
                else cb.Items.AddRange(combo.Split('|').Where(s => s != "" && s != "...").ToArray());
                ed = cb;
                cb.SelectedIndex = map != null ? cb.Items.Cast<MapItem>().ToList().FindIndex(m => Equals(m.Key, v)) : cb.Items.IndexOf(Convert.ToString(v));
            }
            ownEditor = ed == null || ed is ComboBox;
            ed = ed ?? new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None };
            var (xs, ws) = ColumnEdges();
            ed.Bounds = new Rectangle(xs[c], RowTop(r), ws[c], Math.Max(rowHeight, ed is ComboBox ? ed.Height : rowHeight));
            if (!(ed is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDownList)) ed.Text = typed ?? (v == null || v is DBNull ? "" : v is string s ? s : TypeDescriptor.GetConverter(v).ConvertToString(null, CultureInfo.CurrentCulture, v));
            // A UITypeEditor's host edits the cell's value in the cell's type (an empty value cell: the type's default).
            if (typed == null && ed is Util.UITypeEditorControl host && DataTypeOf(r, c) is Type dt)
                host.Value = v == null || v is DBNull || "".Equals(v) ? (dt.IsValueType ? Activator.CreateInstance(dt) : null) : v is string sv ? Parse(sv, dt) : v;
            editor = ed; er = r; ec = c;
            ed.KeyDown += EditorKeyDown;
            ed.Leave += EditorLeave;
            Controls.Add(ed);
            ed.Visible = true;
            ed.Focus();
            if (typed != null && ed is TextBox tb) tb.SelectionStart = tb.Text.Length;
            StartEdit?.Invoke(this, new RowColEventArgs(r, c));
        }

        void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) { e.Handled = true; FinishEditing(false); }
            else if (e.KeyCode == Keys.Escape) { e.Handled = true; FinishEditing(true); }
        }

        void EditorLeave(object sender, EventArgs e) => FinishEditing(false);

        // Ends the edit: the editor's text (or the picked map key, or a picker's value) goes to the cell; text that does not
        // convert to the cell's type leaves the cell as it was.
        void FinishEditing(bool cancel)
        {
            Control ed = editor;
            if (ed == null) return;
            editor = null;
            bool focused = ed.ContainsFocus;
            ed.KeyDown -= EditorKeyDown;
            ed.Leave -= EditorLeave;
            Controls.Remove(ed);
            if (!cancel && er < rows.Count && ec < cols.Count)
            {
                object v = ed is ComboBox cb && cb.SelectedItem is MapItem m ? m.Key : ed is Util.UITypeEditorControl host ? host.Value : ed.Text;
                try { if (v is string s) v = Parse(s, DataTypeOf(er, ec)); } catch (Exception) { v = null; cancel = true; }
                if (!cancel && SetData(er, ec, v)) AfterEdit?.Invoke(this, new RowColEventArgs(er, ec));
            }
            if (ownEditor) ed.Dispose();
            if (focused) Focus();
        }

        static object Parse(string s, Type t)
        {
            t = t == null ? null : Nullable.GetUnderlyingType(t) ?? t;
            if (t == null || t == typeof(string) || t == typeof(object)) return s;
            if (s.Trim() == "") return DBNull.Value;
            if (t.IsPrimitive && t != typeof(bool) && t != typeof(char) || t == typeof(decimal))
                return Convert.ChangeType(decimal.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture), t, CultureInfo.CurrentCulture);
            return TypeDescriptor.GetConverter(t).ConvertFromString(null, CultureInfo.CurrentCulture, s);
        }

        sealed class MapItem
        {
            public readonly object Key; readonly string text;
            public MapItem(object key, string text) { Key = key; this.text = text; }
            public override string ToString() => text;
        }
        #endregion

        #region Saving and printing
        IEnumerable<int> OutRows(FileFlags f) => Enumerable.Range(0, rows.Count).Where(r => r >= fixedRows || (f & FileFlags.IncludeFixedCells) != 0);
        IEnumerable<int> OutCols(FileFlags f) => Enumerable.Range(0, cols.Count).Where(c => cols[c].Visible && (c >= Cols.Fixed || (f & FileFlags.IncludeFixedCells) != 0));

        /// <summary>
        /// C1's grid writes an Excel workbook file; here the file is an Excel 2003 XML spreadsheet
        /// with one sheet, and the flags only choose whether the fixed cells go in.
        /// </summary>
        public void SaveExcel(string fileName, FileFlags flags) => SaveGrid(fileName, FileFormatEnum.Excel, flags, Encoding.UTF8);

        // TextTab: one line per row, cells as shown, tab-separated. Excel: an Excel 2003 XML workbook (numbers kept as numbers).
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            if (format == FileFormatEnum.TextTab)
            {
                File.WriteAllLines(fileName, OutRows(flags).Select(r => string.Join("\t", OutCols(flags).Select(c => GetDataDisplay(r, c).Replace('\t', ' ').Replace("\r", "").Replace('\n', ' ')))), encoding);
                return;
            }
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            using (XmlWriter w = XmlWriter.Create(fileName, new XmlWriterSettings { Encoding = encoding, Indent = true }))
            {
                void E(string name) => w.WriteStartElement("ss", name, ss);
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                E("Workbook");
                E("Worksheet");
                w.WriteAttributeString("ss", "Name", ss, "Sheet1");
                E("Table");
                foreach (int r in OutRows(flags))
                {
                    E("Row");
                    foreach (int c in OutCols(flags))
                    {
                        object v = Raw(rows[r], cols[c]);
                        bool num = r >= fixedRows && MapOf(r, c) == null && v is IConvertible && !(v is string) && !(v is bool) && !(v is DateTime) && !(v is DBNull);
                        E("Cell");
                        E("Data");
                        w.WriteAttributeString("ss", "Type", ss, num ? "Number" : "String");
                        w.WriteString(num ? Convert.ToString(v, CultureInfo.InvariantCulture) : GetDataDisplay(r, c));
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
        }

        // Prints the visible columns page by page (header and fixed row on each page; columns beyond the page's width on further pages) through WinForms printing,
        // or shows them in WinForms' print preview.
        public bool PrintGrid(string docName, PrintGridFlags flags)
        {
            int next = fixedRows, first = 0; // first: the first scrolling column of the pages across being printed
            bool Page(PrintPageEventArgs e)
            {
                Rectangle m = e.MarginBounds;
                int y = m.Top, h = rowHeight;
                var cs = OutCols(FileFlags.IncludeFixedCells).ToList();
                float scale = (flags & PrintGridFlags.FitToPageWidth) != 0 ? Math.Min(1f, m.Width / (float)Math.Max(1, cs.Sum(c => cols[c].WidthDisplay))) : 1f;
                // Columns that don't fit go whole onto further pages across, each beside the fixed columns.
                var rest = cs.Where(c => c >= Cols.Fixed).ToList();
                float w = cs.Where(c => c < Cols.Fixed).Sum(c => cols[c].WidthDisplay * scale);
                int end = first;
                while (end < rest.Count && (end == first || w + cols[rest[end]].WidthDisplay * scale <= m.Width + 1)) w += cols[rest[end++]].WidthDisplay * scale;
                cs = cs.Where(c => c < Cols.Fixed).Concat(rest.Skip(first).Take(end - first)).ToList();
                if (!string.IsNullOrEmpty(PrintParameters.Header))
                {
                    Font hf = PrintParameters.HeaderFont ?? Font;
                    GdiText.DrawString(e.Graphics, PrintParameters.Header, hf, Brushes.Black, new RectangleF(m.Left, y, 0, 0));
                    y += (int)hf.GetHeight(e.Graphics) + 4;
                }
                void Line(int r)
                {
                    float x = m.Left;
                    foreach (int c in cs)
                    {
                        var rc = new RectangleF(x, y, Math.Min(cols[c].WidthDisplay * scale, m.Right - x), h);
                        e.Graphics.DrawRectangle(Pens.Gray, rc.X, rc.Y, rc.Width, rc.Height);
                        GdiText.DrawString(e.Graphics, GetDataDisplay(r, c), Font, Brushes.Black, rc, new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter });
                        x += rc.Width;
                    }
                    y += h;
                }
                for (int r = 0; r < fixedRows && r < rows.Count; r++) Line(r);
                while (next < rows.Count && y + h <= m.Bottom) Line(next++);
                if (next >= rows.Count && end < rest.Count) { first = end; next = fixedRows; return true; }
                return next < rows.Count;
            }
            PrintDocument Document()
            {
                var doc = new PrintDocument { DocumentName = docName };
                doc.BeginPrint += (s, e) => { next = fixedRows; first = 0; };
                doc.PrintPage += (s, e) => e.HasMorePages = Page(e);
                return doc;
            }
            bool Print()
            {
                using (var doc = Document())
                {
                    if ((flags & PrintGridFlags.ShowPageSetupDialog) != 0)
                        using (var d = new PageSetupDialog { Document = doc }) if (d.ShowDialog(this) != DialogResult.OK) return false;
                    if ((flags & PrintGridFlags.ShowPrintDialog) != 0)
                        using (var d = new PrintDialog { Document = doc }) if (d.ShowDialog(this) != DialogResult.OK) return false;
                    doc.Print();
                    return true;
                }
            }
            if ((flags & PrintGridFlags.ShowPreviewDialog) == 0) return Print();
            // The preview's own print button prints through the dialogs the flags ask for.
            using (var dialog = new PrintPreviewDialog { Document = Document(), Text = docName, Size = new Size(880, 700), StartPosition = FormStartPosition.CenterParent })
            {
                PreviewPrint.Wire(dialog, () => Print());
                dialog.ShowDialog(this);
                return true;
            }
        }
        #endregion
    }
}
