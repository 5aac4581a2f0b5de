// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// The pivot grid: shows the rows of its DataSource, one column per field (all columns when it has
// no fields), each value grouped by the field's interval and formatted by its ValueFormat; with
// fields in the data area it shows their sums instead, a row per value of the row-area fields and
// a column per value of the column-area fields, with grand totals (总计) of each row and column; it
// exports that table to files and prints or previews it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraExport;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraPrinting.Localization;
using DevExpress.XtraPrintingLinks;
using Framework.Print;

namespace DevExpress.XtraPivotGrid {
	public enum PivotGroupInterval { Default, Date, DateDayOfWeek, DateMonth, DateQuarter, DateYear }
	public enum PivotArea { RowArea, ColumnArea, FilterArea, DataArea }
	public class CustomFieldDataEventArgs : EventArgs { }
	public class PivotCellEventArgs : EventArgs { }
	public class PivotFieldDisplayTextEventArgs : EventArgs { }
	public class PivotGridGroup {
		public List<PivotGridField> Fields { get; } = new();
		public void Add(PivotGridField field) => Fields.Add(field);
	}
	public class PivotGridField {
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public object Tag { get; set; }
		PivotGroupInterval groupInterval;
		PivotArea area = PivotArea.FilterArea;
		public PivotGroupInterval GroupInterval { get => groupInterval; set { groupInterval = value; PivotGrid?.Bind(); } }
		public PivotArea Area { get => area; set { area = value; PivotGrid?.Bind(); } }
		public FormatInfo ValueFormat { get; } = new();
		public PivotGridField() { ValueFormat.Changed += () => PivotGrid?.Bind(); }
		public PivotGridControl PivotGrid { get; internal set; }
		internal object Group(object v) => v is DateTime d
			? GroupInterval switch {
				PivotGroupInterval.Date => d.Date, PivotGroupInterval.DateDayOfWeek => d.DayOfWeek, PivotGroupInterval.DateMonth => d.Month,
				PivotGroupInterval.DateQuarter => (d.Month + 2) / 3, PivotGroupInterval.DateYear => d.Year, _ => (object)d }
			: v is DBNull ? null : v;
		internal string Text(object v) => ValueFormat.Format(Group(v));
	}
	public class PivotGridControl : UserControl {
		readonly DataGridView view = new() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
		object dataSource;
		public PivotGridControl() {
			Fields = new PivotGridFieldCollection(this);
			Controls.Add(view);
			view.CellFormatting += (s, e) => {
				if (e.ColumnIndex >= 0 && view.Columns[e.ColumnIndex].Tag is PivotGridField f) { e.Value = f.Text(e.Value); e.FormattingApplied = true; }
			};
		}
		public PivotGridFieldCollection Fields { get; }
		public PivotGridGroupCollection Groups { get; } = new();
		public object DataSource { get => dataSource; set { dataSource = value; Bind(); } }
		IList Rows => ListBindingHelper.GetList(dataSource is DataSet ds ? (ds.Tables.Count > 0 ? ds.Tables[0] : null) : dataSource) as IList ?? new object[0];
		bool Pivot => Fields.Any(f => f.Area == PivotArea.DataArea);
		internal void Bind() {
			view.DataSource = null;
			view.Columns.Clear();
			if (Pivot) {
				var (h, r) = Table();
				for (int i = 0; i < h.Count; i++) view.Columns.Add("c" + i, h[i]);
				foreach (var row in r) view.Rows.Add(row.ToArray());
				return;
			}
			view.AutoGenerateColumns = Fields.Count == 0;
			foreach (var f in Fields) view.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = f.FieldName, HeaderText = f.Caption ?? f.FieldName, Tag = f });
			view.DataSource = Rows;
		}
		// The table as shown: captions, then each row's texts.
		(IList<string>, IList<IList<string>>) Table() {
			var rows = Rows.Cast<object>().ToList();
			var props = rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : new PropertyDescriptorCollection(null);
			var fields = Fields.Count > 0 ? Fields.ToList() : props.Cast<PropertyDescriptor>().Select(p => new PivotGridField { FieldName = p.Name }).ToList();
			string Text(PivotGridField f, object r) => f.Text(props[f.FieldName ?? ""]?.GetValue(r));
			if (Pivot) {
				var data = fields.Where(f => f.Area == PivotArea.DataArea).ToList();
				var rowFields = fields.Where(f => f.Area == PivotArea.RowArea).ToList();
				var colFields = fields.Where(f => f.Area == PivotArea.ColumnArea).ToList();
				string Key(List<PivotGridField> fs, object r) => string.Join(" ", fs.Select(f => Text(f, r)));
				decimal Sum(IEnumerable<object> rs, PivotGridField d) => rs.Sum(r => props[d.FieldName ?? ""]?.GetValue(r) is object v && !(v is DBNull) ? Convert.ToDecimal(v) : 0);
				// Row and column values ascending, as the grid sorts them.
				IEnumerable<object> Sorted(IEnumerable<object> rs, List<PivotGridField> fs) {
					var o = rs.OrderBy(r => 0);
					foreach (var f in fs) o = o.ThenBy(r => f.Group(props[f.FieldName ?? ""]?.GetValue(r)), Comparer<object>.Default);
					return o;
				}
				var cols = Sorted(rows, colFields).Select(r => Key(colFields, r)).Distinct().ToList();
				// The sums under each column value, then the row's grand totals; a grand-total row closes the table.
				IEnumerable<string> Sums(IEnumerable<object> rs) => cols.SelectMany(c => data.Select(d => d.ValueFormat.Format(Sum(rs.Where(r => Key(colFields, r) == c), d))))
					.Concat(data.Select(d => d.ValueFormat.Format(Sum(rs, d))));
				return (rowFields.Select(f => f.Caption ?? f.FieldName).Concat(cols.SelectMany(c => data.Select(d => (c + " " + (d.Caption ?? d.FieldName)).Trim())))
						.Concat(data.Select(d => "总计 " + (d.Caption ?? d.FieldName))).ToList(),
					Sorted(rows, rowFields).GroupBy(r => Key(rowFields, r)).Select(g => (IList<string>)rowFields.Select(f => Text(f, g.First())).Concat(Sums(g)).ToList())
						.Append(rowFields.Select((f, i) => i == 0 ? "总计" : "").Concat(Sums(rows)).ToList()).ToList());
			}
			return (fields.Select(f => f.Caption ?? f.FieldName).ToList(),
				rows.Select(r => (IList<string>)fields.Select(f => Text(f, r)).ToList()).ToList());
		}
		void Export(ExportProviderBase provider) { var (h, r) = Table(); provider.Write(Name, h, r); }
		public void ExportToXls(string filePath) => Export(new ExportXlsProvider(filePath));
		public void ExportToText(string filePath) => Export(new ExportTxtProvider(filePath));
		public void ExportToHtml(string filePath, string htmlCharSet, string title, bool compressed) { var (h, r) = Table(); File.WriteAllText(filePath, ExportProviderBase.Html(title, h, r, htmlCharSet), Encoding.GetEncoding(htmlCharSet)); }
		public void ExportToPdf(string filePath) { var (h, r) = Table(); Pdf(filePath, r.Prepend(h).Select(l => string.Join("  ", l))); }
		TableLink Link() { var (h, r) = Table(); return new TableLink(Name, h, r); }
		public void ShowPrintPreview() {
			using var dialog = new PrintPreviewDialog { Document = Link(), Text = PreviewLocalizer.Active.GetLocalizedString(XtraPrinting.Localization.PreviewStringId.PreviewForm_Caption) };
			PreviewPrint.Wire(dialog, Print);
			Localize(dialog);
			dialog.ShowDialog();
		}
		// The preview window's own texts that the suite's preview names by an id come from the active localizer.
		static readonly Dictionary<string, PreviewStringId> previewTexts = new() {
			["Print"] = PreviewStringId.TB_TTip_Print, ["Zoom"] = PreviewStringId.TB_TTip_Zoom, ["One page"] = PreviewStringId.MenuItem_ZoomWholePage,
			["Two pages"] = PreviewStringId.MenuItem_ZoomTwoPages, ["Page"] = PreviewStringId.ScrollingInfo_Page, ["Close"] = PreviewStringId.TB_TTip_Close };
		static string Localized(string text) => previewTexts.TryGetValue((text ?? "").Replace("&", ""), out var id) ? PreviewLocalizer.Active.GetLocalizedString(id) : text;
		static void Localize(Control control) {
			if (control is ToolBar bar) foreach (ToolBarButton b in bar.Buttons) b.ToolTipText = Localized(b.ToolTipText);
			if (control is ToolStrip strip) foreach (ToolStripItem i in strip.Items) { i.Text = Localized(i.Text); i.ToolTipText = Localized(i.ToolTipText); }
			if (control is Label || control is Button) control.Text = Localized(control.Text);
			foreach (Control c in control.Controls) Localize(c);
		}
		public void Print() => Link().Print();

		// A plain PDF: lines of text, 70 to an A4 page, in the viewer's own Chinese font (STSong-Light, not embedded).
		static void Pdf(string path, IEnumerable<string> lines) {
			var pages = lines.Select((l, i) => (l, i)).GroupBy(x => x.i / 70, x => x.l).Select(g => g.ToList()).DefaultIfEmpty(new List<string>()).ToList();
			var objs = new List<string> { "<</Type/Catalog/Pages 2 0 R>>", $"<</Type/Pages/Kids[{string.Join(" ", pages.Select((p, i) => $"{5 + 2 * i} 0 R"))}]/Count {pages.Count}>>",
				"<</Type/Font/Subtype/Type0/BaseFont/STSong-Light/Encoding/UniGB-UCS2-H/DescendantFonts[<</Type/Font/Subtype/CIDFontType0/BaseFont/STSong-Light" +
				"/CIDSystemInfo<</Registry(Adobe)/Ordering(GB1)/Supplement 2>>/FontDescriptor 4 0 R/W[1 95 500]>>]>>",
				"<</Type/FontDescriptor/FontName/STSong-Light/Flags 6/FontBBox[-25 -254 1000 880]/ItalicAngle 0/Ascent 880/Descent -120/CapHeight 880/StemV 93>>" };
			for (int i = 0; i < pages.Count; i++) {
				var text = "BT /F1 9 Tf 11 TL 36 812 Td" + string.Concat(pages[i].Select(l => " <" + string.Concat(l.Select(c => ((int)c).ToString("X4"))) + "> '")) + " ET";
				objs.Add($"<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 3 0 R>>>>/Contents {6 + 2 * i} 0 R>>");
				objs.Add($"<</Length {text.Length}>>\nstream\n{text}\nendstream");
			}
			var sb = new StringBuilder("%PDF-1.4\n");
			var offsets = new List<int>();
			for (int i = 0; i < objs.Count; i++) { offsets.Add(sb.Length); sb.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
			int xref = sb.Length;
			sb.Append($"xref\n0 {objs.Count + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
			sb.Append($"trailer\n<</Size {objs.Count + 1}/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
			File.WriteAllText(path, sb.ToString(), Encoding.ASCII);
		}
	}
}
namespace DevExpress.XtraPivotGrid.Data {
	public class PivotGridFieldCollection : Collection<PivotGridField> {
		readonly PivotGridControl grid;
		internal PivotGridFieldCollection(PivotGridControl grid) { this.grid = grid; }
		protected override void InsertItem(int index, PivotGridField item) { item.PivotGrid = grid; base.InsertItem(index, item); grid.Bind(); }
	}
	public class PivotGridGroupCollection : List<PivotGridGroup> { }
}
namespace DevExpress.XtraPivotGrid.Selection {
	// The namespace JsonLoader imports; the stand-in keeps no cell selection of its own.
	public class PivotGridSelection { }
}
namespace DevExpress.XtraPrintingLinks {
	// Prints a table, its header on every page, as many rows to a page as fit, each column as wide as its values and its caption's words.
	public class TableLink : PrintDocument {
		readonly IList<string> header;
		readonly IList<IList<string>> rows;
		int next;
		float[] x;   // the columns, measured once for all the pages
		string[] heads;   // the captions, broken into lines
		int lines;
		int[] bands;   // the columns' bands that fit a page's width: each band's pages follow the one before's
		int band;
		internal TableLink(string title, IList<string> header, IList<IList<string>> rows) { DocumentName = title; this.header = header; this.rows = rows; }
		protected override void OnBeginPrint(PrintEventArgs e) { next = 0; band = 0; x = null; base.OnBeginPrint(e); }
		protected override void OnPrintPage(PrintPageEventArgs e) {
			var font = SystemFonts.DefaultFont;
			float h = font.GetHeight(e.Graphics) + 2, y = e.MarginBounds.Top;
			x ??= GdiText.Columns(header, rows, font, e.MarginBounds.Left, e.MarginBounds.Width, out heads, out lines, out bands);
			float shift = x[bands[band]] - e.MarginBounds.Left;
			void Line(IList<string> cells, float lh) { for (int i = bands[band]; i < bands[band + 1]; i++) GdiText.DrawString(e.Graphics, cells[i], font, Brushes.Black, new RectangleF(x[i] - shift, y, x[i + 1] - x[i], lh)); y += lh; }
			// As many lines for the captions as they wrap onto: a pivot's ("第 1 季度 金额") wraps in its column.
			Line(heads, lines * h);
			while (next < rows.Count && y + h <= e.MarginBounds.Bottom) Line(rows[next++], h);
			if (next == rows.Count && band < bands.Length - 2) { band++; next = 0; }
			e.HasMorePages = next < rows.Count;
		}
	}
}
