// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// The grid: a GridControl shows its MainView, a GridView that binds the control's DataSource into a
// DataGridView (GridViewInfo). Row handles are positions in the bound list; cells with a repository
// item show its display text and are edited by the item's editor laid over the cell.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraExport;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Export;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid {
	public class StyleFormatCondition { }
	public class GridControl : UserControl, ISupportInitialize {
		object dataSource;
		BaseView mainView;
		public object DataSource { get => dataSource; set { dataSource = value; mainView?.Bind(); } }
		public BaseView MainView {
			get => mainView;
			set { if (mainView == value) return; mainView = value; Controls.Clear(); if (value != null) value.GridControl = this; }
		}
		public Control EmbeddedNavigator { get; } = new();
		public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new();
		public List<RepositoryItem> RepositoryItems { get; } = new();
		public List<BaseView> ViewCollection { get; } = new();
		public void BeginInit() { }
		public void EndInit() { }
		internal void RaiseDoubleClick() => OnDoubleClick(EventArgs.Empty);
	}
}
namespace DevExpress.XtraGrid.Columns {
	public class OptionsColumn { public bool AllowEdit { get; set; } = true; }
	public class GridColumn : Component {
		int visibleIndex = -1;
		internal GridView View;
		public string Name { get; set; }
		public string Caption { get; set; }
		public string FieldName { get; set; } = "";
		public RepositoryItem ColumnEdit { get; set; }
		public bool Visible { get => visibleIndex >= 0; set => visibleIndex = value ? Math.Max(visibleIndex, 0) : -1; }
		public int VisibleIndex { get => visibleIndex; set => visibleIndex = value; }
		public int Width { get; set; } = 75;
		public object Tag { get; set; }
		public AppearanceObject AppearanceCell { get; } = new();
		public OptionsColumn OptionsColumn { get; } = new();
	}
	public class GridColumnCollection : Collection<GridColumn> {
		readonly GridView view;
		internal GridColumnCollection(GridView view) { this.view = view; }
		protected override void InsertItem(int index, GridColumn item) { item.View = view; base.InsertItem(index, item); view.Bind(); }
		public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
		public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
		public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
	}
}
namespace DevExpress.XtraGrid.Views.Base {
	public enum ShowFilterPanelMode { Default, Never }
	public class BaseView : Component, ISupportInitialize {
		GridControl grid;
		public string Name { get; set; }
		public virtual GridControl GridControl { get => grid; set { grid = value; if (value != null) value.MainView = this; } }
		internal virtual void Bind() { }
		public void BeginInit() { }
		public void EndInit() => Bind();
	}
	public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);
	public class InvalidRowExceptionEventArgs : EventArgs {
		public ExceptionMode ExceptionMode { get; set; }
	}
	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
	public class FocusedRowChangedEventArgs : EventArgs {
		internal FocusedRowChangedEventArgs(int focused) { FocusedRowHandle = focused; }
		public int FocusedRowHandle { get; }
	}
}
namespace DevExpress.XtraGrid.Views.Grid {
	public enum NewItemRowPosition { None, Bottom }
	public enum GridMenuType { Row, Column, Summary }
	public class GridOptionsView {
		public NewItemRowPosition NewItemRowPosition { get; set; }
		public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		public bool ShowGroupPanel { get; set; } = true;
		public bool ShowAutoFilterRow { get; set; }
		public bool ColumnAutoWidth { get; set; } = true;
	}
	public class GridOptionsCustomization { public bool AllowFilter { get; set; } = true; public bool AllowGroup { get; set; } = true; public bool AllowSort { get; set; } = true; }
	public class GridOptionsSelection { public bool MultiSelect { get; set; } }
	public class GridViewAppearances {
		public AppearanceObject ColumnFilterButton { get; } = new(); public AppearanceObject ColumnFilterButtonActive { get; } = new(); public AppearanceObject Empty { get; } = new();
		public AppearanceObject EvenRow { get; } = new(); public AppearanceObject FilterCloseButton { get; } = new(); public AppearanceObject FilterPanel { get; } = new();
		public AppearanceObject FixedLine { get; } = new(); public AppearanceObject FocusedCell { get; } = new(); public AppearanceObject FocusedRow { get; } = new();
		public AppearanceObject FooterPanel { get; } = new(); public AppearanceObject GroupButton { get; } = new(); public AppearanceObject GroupFooter { get; } = new();
		public AppearanceObject GroupPanel { get; } = new(); public AppearanceObject GroupRow { get; } = new(); public AppearanceObject HeaderPanel { get; } = new();
		public AppearanceObject HideSelectionRow { get; } = new(); public AppearanceObject HorzLine { get; } = new(); public AppearanceObject OddRow { get; } = new();
		public AppearanceObject Preview { get; } = new(); public AppearanceObject Row { get; } = new(); public AppearanceObject RowSeparator { get; } = new();
		public AppearanceObject SelectedRow { get; } = new(); public AppearanceObject TopNewRow { get; } = new(); public AppearanceObject VertLine { get; } = new();
	}
	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
	public class CustomRowCellEditEventArgs : EventArgs {
		internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
		public int RowHandle { get; }
		public GridColumn Column { get; }
		public RepositoryItem RepositoryItem { get; set; }
	}
	public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
	public class GridMenuEventArgs : EventArgs {
		internal GridMenuEventArgs(GridMenuType menuType) { MenuType = menuType; }
		public GridMenuType MenuType { get; }
		public GridViewMenu Menu { get; set; }
	}

	public class GridView : BaseView {
		readonly GridViewInfo info;
		CurrencyManager cm;
		int focused = -1;
		public GridView() { info = new GridViewInfo(this); Columns = new GridColumnCollection(this); info.DoubleClick += (s, e) => GridControl?.RaiseDoubleClick(); }
		public GridColumnCollection Columns { get; }
		public List<StyleFormatCondition> FormatConditions { get; } = new();
		public GridViewAppearances Appearance { get; } = new();
		public GridOptionsView OptionsView { get; } = new();
		public GridOptionsCustomization OptionsCustomization { get; } = new();
		public GridOptionsSelection OptionsSelection { get; } = new();
		public string PaintStyleName { get; set; }
		public BorderStyles BorderStyle { get => info.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; set => info.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		public event CustomRowCellEditEventHandler CustomRowCellEdit;
		public event GridMenuEventHandler ShowGridMenu;
		public event InvalidRowExceptionEventHandler InvalidRowException;
		public event FocusedRowChangedEventHandler FocusedRowChanged;

		public override GridControl GridControl {
			get => base.GridControl;
			set { base.GridControl = value; if (value != null && info.Parent != value) { info.Dock = DockStyle.Fill; value.Controls.Add(info); Bind(); } }
		}
		internal override void Bind() {
			var grid = GridControl;
			if (grid == null) return;
			object source = grid.DataSource is DataSet ds ? (ds.Tables.Count > 0 ? ds.Tables[0] : null) : grid.DataSource;
			info.DataSource = null;
			info.AutoGenerateColumns = Columns.Count == 0;
			info.Columns.Clear();
			foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
				info.Columns.Add(new DataGridViewTextBoxColumn { Name = c.Name, DataPropertyName = c.FieldName, HeaderText = c.Caption ?? c.FieldName, Width = Math.Max(c.Width, 20), Tag = c,
					SortMode = OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable });
			info.AllowUserToAddRows = OptionsView.NewItemRowPosition != NewItemRowPosition.None;
			info.MultiSelect = OptionsSelection.MultiSelect;
			info.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
			if (cm != null) cm.PositionChanged -= PositionChanged;
			cm = source == null ? null : (CurrencyManager)grid.BindingContext[source];
			if (cm != null) cm.PositionChanged += PositionChanged;
			int prev = focused;
			focused = cm?.Position ?? -1;
			info.DataSource = source;
			// Rows bound move the focus to the first, as a user's move does.
			if (prev != focused) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(focused));
		}
		void PositionChanged(object sender, EventArgs e) {
			int prev = focused; focused = cm.Position;
			if (prev != focused) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(focused));
		}

		public int RowCount => cm?.Count ?? 0;
		/// <summary>
		/// Handles here are plain positions in the bound list, and -1 means nothing is bound.
		/// DevExpress instead marks "no row" with GridControl.InvalidRowHandle and gives group and
		/// new-item rows handles of their own.
		/// </summary>
		public int FocusedRowHandle { get => cm?.Position ?? -1; set { if (cm != null) cm.Position = value; } }
		public DataRow GetDataRow(int rowHandle) => cm != null && rowHandle >= 0 && rowHandle < cm.Count ? (cm.List[rowHandle] as DataRowView)?.Row : null;
		public int[] GetSelectedRows() {
			var rows = info.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index).OrderBy(i => i).ToArray();
			return rows.Length > 0 || FocusedRowHandle < 0 ? rows : new[] { FocusedRowHandle };
		}
		public void SelectRow(int rowHandle) { if (rowHandle >= 0 && rowHandle < info.Rows.Count) info.Rows[rowHandle].Selected = true; }
		public void SelectAll() => info.SelectAll();
		public void Focus() => info.Focus();
		public void DeleteRow(int rowHandle) { if (cm != null && rowHandle >= 0 && rowHandle < cm.Count) cm.RemoveAt(rowHandle); }
		public void DeleteSelectedRows() { foreach (var r in GetSelectedRows().Reverse()) DeleteRow(r); }
		public void AddNewRow() => cm?.AddNew();
		public void SetFocusedRowCellValue(GridColumn column, object value) => SetCell(FocusedRowHandle, column, value);
		public void UpdateCurrentRow() { info.EndEdit(); try { cm?.EndCurrentEdit(); } catch (Exception ex) { RowError(ex); } }
		/// <summary>
		/// UpdateSummary only repaints, because this stub keeps no summaries. DevExpress
		/// recalculates the view's summaries here.
		/// </summary>
		public void UpdateSummary() => info.Invalidate();
		public void UpdateTotalSummary() => info.Invalidate();
		public BaseExportLink CreateExportLink(IExportProvider provider) => new GridViewExportLink(this, provider);

		// The columns an export writes: the visible ones, or every column of the bound table.
		internal List<GridColumn> ExportColumns() => Columns.Count > 0 ? Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList()
			: (GetDataRow(0)?.Table.Columns.Cast<DataColumn>() ?? new DataColumn[0]).Select(c => new GridColumn { FieldName = c.ColumnName, Caption = c.Caption }).ToList();
		internal object GetCell(int rowHandle, GridColumn column) { var row = GetDataRow(rowHandle); return row != null && row.Table.Columns.Contains(column.FieldName) ? row[column.FieldName] : null; }
		internal void SetCell(int rowHandle, GridColumn column, object value) {
			var row = GetDataRow(rowHandle);
			try { if (row != null) row[column.FieldName] = value ?? DBNull.Value; } catch (Exception ex) { RowError(ex); }
		}
		internal RepositoryItem CellItem(int rowHandle, GridColumn column) {
			var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
			CustomRowCellEdit?.Invoke(this, e);
			return e.RepositoryItem;
		}
		internal string CellText(int rowHandle, GridColumn column) {
			var v = GetCell(rowHandle, column);
			return CellItem(rowHandle, column)?.GetDisplayText(v) ?? Convert.ToString(v);
		}
		internal void RowError(Exception ex) {
			var e = new InvalidRowExceptionEventArgs();
			InvalidRowException?.Invoke(this, e);
			if (e.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(ex.Message);
		}
		internal void OnMenu(GridMenuType type, Point at) {
			var e = new GridMenuEventArgs(type);
			ShowGridMenu?.Invoke(this, e);
			// The event always arrives with Menu null, so a menu shows only when a handler sets
			// one. DevExpress passes its built-in column header menu for a column click.
			e.Menu?.Show(info, at);
		}
	}
}
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
	// What the view shows: the bound rows, with editors laid over the cells being edited.
	public class GridViewInfo : DataGridView {
		readonly GridView view;
		internal GridViewInfo(GridView view) { this.view = view; SelectionMode = DataGridViewSelectionMode.FullRowSelect; RowHeadersWidth = 24; }
		GridColumn Column(int index) => index >= 0 ? Columns[index].Tag as GridColumn : null;
		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
			base.OnCellFormatting(e);
			var c = Column(e.ColumnIndex);
			if (c == null || e.RowIndex < 0 || e.RowIndex >= view.RowCount) return;
			var item = view.CellItem(e.RowIndex, c);
			if (item != null) { e.Value = item.GetDisplayText(e.Value); e.FormattingApplied = true; }
			if (item != null && !item.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = item.Appearance.BackColor;
			if (!c.AppearanceCell.ForeColor.IsEmpty) e.CellStyle.ForeColor = c.AppearanceCell.ForeColor;
		}
		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e) {
			base.OnCellBeginEdit(e);
			var c = Column(e.ColumnIndex);
			if (c == null) return;
			var item = view.CellItem(e.RowIndex, c);
			bool overlay = item != null && item.GetType() != typeof(RepositoryItemTextEdit);
			e.Cancel = overlay || !c.OptionsColumn.AllowEdit || item?.ReadOnly == true;
			if (overlay && c.OptionsColumn.AllowEdit && !item.ReadOnly) ShowEditor(item, e.RowIndex, e.ColumnIndex, c);
		}
		void ShowEditor(RepositoryItem item, int row, int col, GridColumn c) {
			var editor = item.CreateEditor();
			var value = (IEditValue)editor;
			var r = GetCellDisplayRectangle(col, row, false);
			editor.Bounds = new Rectangle(Left + r.Left, Top + r.Top, r.Width, r.Height);
			value.Load(view.GetCell(row, c));
			// A value given to the row being added ends its adding: the table gets the row and the grid a new one below.
			value.EditValueChanged += (s, a) => { view.SetCell(row, c, value.EditValue); if (view.GetDataRow(row)?.RowState == DataRowState.Detached) view.UpdateCurrentRow(); };
			editor.Leave += (s, a) => { Parent?.Controls.Remove(editor); InvalidateRow(row); };
			Parent.Controls.Add(editor);
			editor.BringToFront();
			editor.Focus();
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Right) return;
			var hit = HitTest(e.X, e.Y).Type;
			if (hit == DataGridViewHitTestType.ColumnHeader) view.OnMenu(GridMenuType.Column, e.Location);
			else if (hit == DataGridViewHitTestType.Cell || hit == DataGridViewHitTestType.RowHeader) view.OnMenu(GridMenuType.Row, e.Location);
		}
		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; view.RowError(e.Exception); }
		// Mono's grid adds the row to the list, whose position change brings it back here: a second row was added, and a
		// key column's constraint broke on the first one, committed empty.
		bool adding;
		protected override void OnUserAddedRow(DataGridViewRowEventArgs e) { if (adding) return; adding = true; try { base.OnUserAddedRow(e); } finally { adding = false; } }
	}
}
namespace DevExpress.XtraGrid.Views.BandedGrid {
	public class GridBand { public string Caption { get; set; } }
	public class BandedGridView : GridView { public List<GridBand> Bands { get; } = new(); }
}
namespace DevExpress.XtraGrid.Menu {
	public class GridViewMenu {
		/// <summary>
		/// The view argument is dropped. The DevExpress GridViewMenu keeps it as the menu's View.
		/// </summary>
		public GridViewMenu(GridView view) { }
		public List<DXMenuItem> Items { get; } = new();
		public object Tag { get; set; }
		internal void Show(Control control, Point at) {
			var menu = new ContextMenuStrip();
			foreach (var item in Items) menu.Items.Add(item.Caption, null, (s, e) => item.PerformClick());
			menu.Show(control, at);
		}
	}
}
namespace DevExpress.XtraGrid.Export {
	public class BaseExportLink {
		readonly ExportProviderBase provider;
		/// <summary>
		/// Any provider that is not an ExportProviderBase fails this cast. The DevExpress export
		/// links accept any IExportProvider.
		/// </summary>
		internal BaseExportLink(GridView view, IExportProvider provider) { View = view; this.provider = (ExportProviderBase)provider; }
		public GridView View { get; }
		public event ProgressEventHandler Progress;
		// Writes the header and every row as the grid shows them.
		public void ExportTo(bool closeProvider) {
			var columns = View.ExportColumns();
			var rows = new List<IList<string>>();
			for (int i = 0; i < View.RowCount; i++) {
				rows.Add(columns.Select(c => View.CellText(i, c)).ToList());
				Progress?.Invoke(this, new ProgressEventArgs(ExportPhase.Link));
			}
			provider.Write(View.Name, columns.Select(c => c.Caption ?? c.FieldName).ToList(), rows);
		}
	}
	public class GridViewExportLink : BaseExportLink {
		internal GridViewExportLink(GridView view, IExportProvider provider) : base(view, provider) { }
		/// <summary>
		/// ExportTo never reads ExpandAll, since this stub has no grouping. In DevExpress,
		/// ExpandAll makes the export expand every group row.
		/// </summary>
		public bool ExpandAll { get; set; } = true;
	}
}
namespace DevExpress.XtraExport {
	public enum ExportPhase { Link }
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
	public class ProgressEventArgs : EventArgs {
		internal ProgressEventArgs(ExportPhase phase) { Phase = phase; }
		public ExportPhase Phase { get; }
	}
	public interface IExportProvider : IDisposable { }
	// A provider writes one table (a header row and text cells) to its file.
	public abstract class ExportProviderBase : IExportProvider {
		protected ExportProviderBase(string fileName) { FileName = fileName; }
		protected string FileName { get; }
		internal abstract void Write(string title, IList<string> header, IList<IList<string>> rows);
		public void Dispose() { }
		internal static string Html(string title, IList<string> header, IList<IList<string>> rows, string charset = "utf-8") {
			static string Enc(string t) => (t ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
			var sb = new StringBuilder("<html><head><meta charset=\"" + charset + "\"><title>" + Enc(title) + "</title></head><body><table border=\"1\">\n");
			foreach (var (r, tag) in rows.Select(r => (r, "td")).Prepend((header, "th")))
				sb.Append("<tr>").Append(string.Concat(r.Select(c => $"<{tag}>{Enc(c)}</{tag}>"))).Append("</tr>\n");
			return sb.Append("</table></body></html>\n").ToString();
		}
	}
	public class ExportHtmlProvider : ExportProviderBase {
		public ExportHtmlProvider(string fileName) : base(fileName) { }
		internal override void Write(string title, IList<string> header, IList<IList<string>> rows) => File.WriteAllText(FileName, Html(title, header, rows), Encoding.UTF8);
	}
	// Excel opens an HTML table saved as .xls.
	public class ExportXlsProvider : ExportHtmlProvider { public ExportXlsProvider(string fileName) : base(fileName) { } }
	public class ExportTxtProvider : ExportProviderBase {
		public ExportTxtProvider(string fileName) : base(fileName) { }
		internal override void Write(string title, IList<string> header, IList<IList<string>> rows) =>
			File.WriteAllLines(FileName, rows.Prepend(header).Select(r => string.Join("\t", r)), Encoding.UTF8);
	}
	public class ExportXmlProvider : ExportProviderBase {
		public ExportXmlProvider(string fileName) : base(fileName) { }
		internal override void Write(string title, IList<string> header, IList<IList<string>> rows) =>
			new XElement("Table", rows.Select(r => new XElement("Row", header.Select((h, i) => new XElement(XmlConvert.EncodeLocalName(h), r[i]))))).Save(FileName);
	}
}
