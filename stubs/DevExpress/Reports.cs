// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// The report-control base and the printing pieces this project's report controls (007: XRPanel,
// XRPageInfo, the script classes) build on: view data, drawing, HTML/XLS/RTF export hooks and
// property serialization, each as plain as lets those controls run.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web.UI.HtmlControls;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Export;
using DevExpress.XtraPrinting.Export.Rtf;
using DevExpress.XtraPrinting.Export.Web;
using DevExpress.XtraPrinting.Export.XLS;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.Serialization;

namespace DevExpress.XtraPrinting {
	public enum PageInfo { Number = 1, NumberOfTotal = 2, RomLowNumber = 3, RomHiNumber = 4, DateTime = 0x10, UserName = 0x20 }
	public enum TextAlignment { MiddleCenter }
	public struct PaddingInfo {
		public PaddingInfo(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
		public int Left { get; set; } public int Right { get; set; } public int Top { get; set; } public int Bottom { get; set; }
	}
	public class BrickStyle {
		public static Font DefaultFont { get; } = new("Times New Roman", 9.75f);
		public PaddingInfo Padding { get; set; }
	}
	public interface IGraphics {
		GraphicsUnit PageUnit { get; }
		void DrawString(string s, Font font, Brush brush, RectangleF bounds, StringFormat format);
	}
	public static class GraphicsDpi { public const float HundredthsOfAnInch = 100f; }
	public static class GraphicsUnitConverter { public static int Convert(int value, float fromDpi, float toDpi) => (int)Math.Round(value * toDpi / fromDpi); }
}
namespace DevExpress.XtraPrinting.Native {
	public static class RectHelper { public static bool IsRectAreaEmpty(RectangleF r) => r.Width <= 0 || r.Height <= 0; }
	public static class PSConvert {
		public static string ToRomanString(int n) {
			var sb = new StringBuilder();
			foreach (var (v, s) in new[] { (1000, "M"), (900, "CM"), (500, "D"), (400, "CD"), (100, "C"), (90, "XC"), (50, "L"), (40, "XL"), (10, "X"), (9, "IX"), (5, "V"), (4, "IV"), (1, "I") })
				for (; n >= v; n -= v) sb.Append(s);
			return sb.ToString();
		}
	}
}
namespace DevExpress.XtraPrinting.Export {
	public enum BrickViewDataKind { Value }
	public class BrickViewData {
		readonly Dictionary<BrickViewDataKind, object> data = new();
		public object this[BrickViewDataKind kind] { get => data.TryGetValue(kind, out var v) ? v : null; set => data[kind] = value; }
	}
}
namespace DevExpress.XtraPrinting.Export.XLS { public class XlsExportOptions { } }
namespace DevExpress.XtraPrinting.Export.Rtf { public class RtfExportHelper { } }
namespace DevExpress.XtraPrinting.Export.Web {
	public interface IScriptContainer { }
	// A control's HTML: its content goes into ContentCell.
	public class HtmlPSControl : System.Web.UI.Control {
		public HtmlPSControl() { Controls.Add(ContentCell); }
		public HtmlTableCell ContentCell { get; } = new();
	}
	public static class HtmlHelper {
		public static void SetCellContent(HtmlTableCell cell, string text, StringFormat format) {
			cell.InnerText = text ?? "";
			cell.Align = format?.Alignment == StringAlignment.Center ? "center" : format?.Alignment == StringAlignment.Far ? "right" : "left";
		}
		public static void ApplyPadding(HtmlTableCell cell, PaddingInfo p) => cell.Style["padding"] = $"{p.Top}px {p.Right}px {p.Bottom}px {p.Left}px";
	}
}
namespace DevExpress.XtraReports { public class ResFinder { } }
namespace DevExpress.XtraReports.Design { public class ScriptEditor : UITypeEditor { } }
namespace DevExpress.XtraReports.Wizards.Utils {
	// The namespace 007 imports; the stand-in has no report wizard.
	public class ReportWizardUtils { }
}
namespace DevExpress.XtraReports.Serialization {
	// Keeps each serialized property as text and gives it back, or the default when it was never written.
	public class XRSerializer {
		readonly Dictionary<string, string> values = new();
		public void SerializeEnum(string name, object value) => values[name] = value.ToString();
		public void SerializeString(string name, string value) => values[name] = value;
		public void SerializeInteger(string name, int value) => values[name] = value.ToString();
		public object DeserializeEnum(string name, Type type, object defaultValue) => values.TryGetValue(name, out var v) ? Enum.Parse(type, v) : defaultValue;
		public string DeserializeString(string name, string defaultValue) => values.TryGetValue(name, out var v) ? v : defaultValue;
		public int DeserializeInteger(string name, int defaultValue) => values.TryGetValue(name, out var v) ? int.Parse(v) : defaultValue;
	}
}
namespace DevExpress.XtraReports.Native {
	public class EventScriptAttribute : Attribute { public EventScriptAttribute(Type type, string eventName) { } }
	public class XRDesignerAttribute : Attribute { public XRDesignerAttribute(string typeName) { } }
	// What a control shows, taken when it is drawn or exported.
	public class ControlViewData {
		public ControlViewData(UI.XRControl control, ControlViewData[] childrenData) {
			Control = control; ChildrenData = childrenData ?? new ControlViewData[0];
			Text = control.Text; Font = control.Font; ForeColor = control.ForeColor; Padding = control.fStyle.Padding;
			StringFormat = control.RootReport.GetStringFormat(control.TextAlignment, control.WordWrap);
		}
		internal UI.XRControl Control { get; }
		public ControlViewData[] ChildrenData { get; }
		public string Text { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public PaddingInfo Padding { get; set; }
		public StringFormat StringFormat { get; set; }
	}
	public class PanelViewData : ControlViewData { public PanelViewData(UI.XRControl control, ControlViewData[] childrenData) : base(control, childrenData) { } }
	public class PageInfoViewData : ControlViewData { public PageInfoViewData(UI.XRControl control) : base(control, null) { } }
}
namespace DevExpress.XtraReports.UI {
	public class SRCategoryAttribute : CategoryAttribute {
		readonly ReportStringId id;
		public SRCategoryAttribute(ReportStringId id) : base(id.ToString()) { this.id = id; }
		protected override string GetLocalizedString(string value) => ReportLocalizer.GetString(id);
	}
	public class XRControl : Component {
		protected static readonly PaddingInfo textPadding = new(2, 2, 0, 0);
		protected internal BrickStyle fStyle = new();
		public virtual bool CanHaveChildren => false;
		public virtual string Text { get; set; } = "";
		public virtual TextAlignment TextAlignment { get; set; }
		public virtual bool WordWrap { get; set; } = true;
		public virtual bool CanGrow { get; set; } = true;
		public Font Font { get; set; } = BrickStyle.DefaultFont;
		public Color ForeColor { get; set; } = Color.Black;
		public int Width { get; set; }
		public int Height { get; set; }
		public float Dpi { get; set; } = GraphicsDpi.HundredthsOfAnInch;
		public List<XRControl> Controls { get; } = new();
		/// <summary>
		/// Only a report is its own root here. Any other control gets a new, empty XtraReportBase
		/// on each call, so settings on it are lost. In DevExpress this is the report the control
		/// is placed in.
		/// </summary>
		protected internal XtraReportBase RootReport => this as XtraReportBase ?? new XtraReportBase();

		protected virtual ControlViewData CreateViewData(ControlViewData[] childrenData) => new(this, childrenData);
		protected virtual void DrawContent(IGraphics gr, RectangleF clientBounds, ControlViewData data) { }
		protected virtual RectangleF GetClipRect(RectangleF bounds, ControlViewData data) => bounds;
		protected virtual System.Web.UI.Control GetHtmlControl(IScriptContainer scriptContainer, Rectangle bounds, Rectangle clipBounds, ControlViewData data) => new HtmlPSControl();
		protected virtual BrickViewData[] GetXlsData(ControlViewData data, Rectangle bounds, XlsExportOptions options) => new[] { new BrickViewData() };
		protected virtual BrickViewData[] GetRtfData(ControlViewData data, Rectangle bounds, RtfExportHelper helper) => new[] { new BrickViewData() };
		protected virtual bool ShouldSerializePadding() => false;
		protected virtual void SerializeProperties(XRSerializer serializer) { serializer.SerializeString("Text", Text); serializer.SerializeInteger("Width", Width); serializer.SerializeInteger("Height", Height); }
		protected virtual void DeserializeProperties(XRSerializer serializer) { Text = serializer.DeserializeString("Text", ""); Width = serializer.DeserializeInteger("Width", Width); Height = serializer.DeserializeInteger("Height", Height); }

		protected void AddChildrenHtmlControl(IScriptContainer scriptContainer, ControlViewData[] childrenData, HtmlTableCell cell) {
			foreach (var child in childrenData ?? new ControlViewData[0]) cell.Controls.Add(child.Control.GetHtmlControl(scriptContainer, Rectangle.Empty, Rectangle.Empty, child));
		}
		protected RectangleF ApplyOffset(RectangleF bounds, GraphicsUnit unit) => bounds;
		protected RectangleF ClientRectangleOf(RectangleF bounds, ControlViewData data) => ApplyPadding(bounds, GraphicsUnit.Document, data.Padding);
		protected static Brush GetBrush(Color color) => new SolidBrush(color);
		protected static RectangleF ApplyPadding(RectangleF r, GraphicsUnit unit, PaddingInfo p) => RectangleF.FromLTRB(r.Left + p.Left, r.Top + p.Top, r.Right - p.Right, r.Bottom - p.Bottom);
	}
	public class XRLabel : XRControl { }
	public class XtraReportBase : XRControl {
		/// <summary>
		/// The alignment argument is ignored, so every format centres text both ways and only
		/// wordWrap has an effect. DevExpress builds the format from the given TextAlignment.
		/// </summary>
		public StringFormat GetStringFormat(TextAlignment alignment, bool wordWrap) =>
			new(wordWrap ? 0 : StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
	}
	// The script texts of a control's events, shown in the property grid.
	public class XRControlEvents {
		protected string draw = "", htmlItemCreated = "", previewClick = "", previewDoubleClick = "", previewMouseDown = "", previewMouseMove = "", previewMouseUp = "",
			sizeChanged = "", textChanged = "", locationChanged = "", parentChanged = "", bandHeightChanged = "", dataSourceRowChanged = "";
		string printOnPage = "";
		public XRControlEvents(XRControl control) { }
		public virtual string OnDraw { get => draw; set => draw = value; }
		public virtual string OnHtmlItemCreated { get => htmlItemCreated; set => htmlItemCreated = value; }
		public virtual string OnPreviewClick { get => previewClick; set => previewClick = value; }
		public virtual string OnPreviewDoubleClick { get => previewDoubleClick; set => previewDoubleClick = value; }
		public virtual string OnPreviewMouseDown { get => previewMouseDown; set => previewMouseDown = value; }
		public virtual string OnPreviewMouseMove { get => previewMouseMove; set => previewMouseMove = value; }
		public virtual string OnPreviewMouseUp { get => previewMouseUp; set => previewMouseUp = value; }
		public virtual string OnSizeChanged { get => sizeChanged; set => sizeChanged = value; }
		public virtual string OnTextChanged { get => textChanged; set => textChanged = value; }
		public virtual string OnLocationChanged { get => locationChanged; set => locationChanged = value; }
		public virtual string OnParentChanged { get => parentChanged; set => parentChanged = value; }
		public virtual string OnPrintOnPage { get => printOnPage; set => printOnPage = value; }
		public virtual string OnBandHeightChanged { get => bandHeightChanged; set => bandHeightChanged = value; }
		public virtual string OnDataSourceRowChanged { get => dataSourceRowChanged; set => dataSourceRowChanged = value; }
	}
}
