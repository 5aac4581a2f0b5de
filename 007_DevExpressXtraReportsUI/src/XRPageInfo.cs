/*
 * Renders one piece of page information as text inside a report control: a page number, a page
 * number with total, an upper or lower case Roman page number, the current date and time, or the
 * user name. GetText builds that string from a zero-based page index and a page count, shifting
 * both by StartPageNumber and using a default format string when Format is empty. DrawContent, the
 * HTML export and the XLS and RTF exports all output the text held in the view data that
 * CreateViewData supplies. PageInfo, Format and StartPageNumber are serialized with the same
 * defaults their fields start with.
 */
namespace DevExpress.XtraReports.UI {
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DevExpress.XtraReports.Serialization;
	using DevExpress.XtraPrinting;
	using DevExpress.XtraPrinting.Export;
	using DevExpress.XtraPrinting.Export.Web;
	using DevExpress.XtraPrinting.Export.Rtf;
	using DevExpress.XtraReports.Native;
	using DevExpress.XtraReports.Localization;
	using DevExpress.XtraPrinting.Export.XLS;
	using DevExpress.XtraPrinting.Native;
	using System.Web.UI;

	[ToolboxBitmap(typeof(ResFinder), "Bitmaps256.XRPageInfo.bmp")]
	[Designer("DevExpress.XtraReports.Design._XRPageInfoDesigner,DevExpress.XtraReports.v7.1.Design")]
	[XRDesigner("DevExpress.XtraReports.Design.XRPageInfoDesigner,DevExpress.XtraReports.v7.1")]
	[DefaultProperty("PageInfo")]
	public class XRPageInfo : XRControl {
		/// <summary>
		/// Added to the zero-based page index in GetText; the setter accepts zero but rejects
		/// negatives.
		/// </summary>
		int startPageNumber = 1;
		string format = "";
		PageInfo pageInfo = PageInfo.NumberOfTotal;

		[DefaultValue(1)]
		[Description("Gets or sets the value used as the number to start numbering the pages from within the XRPageInfo control."), SRCategory(ReportStringId.CatBehavior)]
		public int StartPageNumber {
			get { return startPageNumber; }
			set {
				if(value < 0)
					throw new ArgumentOutOfRangeException("StartPageNumber");
				startPageNumber = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), Bindable(false)]
		public override string Text {
			get { return base.Text; }
			set { base.Text = value; }
		}
		[DefaultValue(PageInfo.NumberOfTotal)]
		[Description("Gets or sets the value of the PageInfo type."), SRCategory(ReportStringId.CatBehavior)]
		public PageInfo PageInfo {
			get { return pageInfo; }
			set { pageInfo = value; }
		}
		[Localizable(true), DefaultValue("")]
		[Description("Gets or sets the format for the auxiliary information (date, page number etc.) placed on a report page."), SRCategory(ReportStringId.CatBehavior)]
		[EditorAttribute("DevExpress.XtraReports.Design.FormatStringEditor,DevExpress.XtraReports.v7.1",
		typeof(UITypeEditor))]
		public string Format {
			get { return format; }
			set { format = value; }
		}
		/// <summary>
		/// An empty Format falls back to the long date pattern; otherwise Format is used as a
		/// composite format string, so it needs placeholders such as {0}.
		/// </summary>
		private string DateFormat { 
			get {
				if(format.Length <= 0)
					return "{0:D}";
				return format;
			}
		}
		private string PageNumFormat { 
			get {
				if(format.Length <= 0)
					return "{0}";
				return format;
			}
		}
		/// <summary>
		/// Gets the page number as {0} and the adjusted page count as {1}, so page 3 of 10 reads
		/// "3/10" by default.
		/// </summary>
		private string LongPageNumFormat {
			get {
				if(format.Length <= 0)
					return "{0}/{1}";
				return format;
			}
		}
		private bool IsPageNumberInfo { get { return (((int)pageInfo & 0xF) > 0); } }

		public XRPageInfo() {
			fStyle.Padding = XRControl.textPadding;
		}
		protected override void SerializeProperties(XRSerializer serializer) {
			base.SerializeProperties(serializer);
			serializer.SerializeEnum("PageInfo", pageInfo);
			serializer.SerializeString("Format", format);
			serializer.SerializeInteger("StartPageNumber", startPageNumber);
		}
		protected override void DeserializeProperties(XRSerializer serializer) {
			base.DeserializeProperties(serializer);
			// These fallbacks equal the field initializers, so entries absent from the stream
			// restore the defaults.
			pageInfo = (PageInfo)serializer.DeserializeEnum("PageInfo", typeof(PageInfo), PageInfo.NumberOfTotal);
			format = serializer.DeserializeString("Format", "");
			startPageNumber = serializer.DeserializeInteger("StartPageNumber", 1);
		}
		/// <summary>
		/// Padding is always written out, so the padding set in the constructor is kept after
		/// serialization.
		/// </summary>
		protected override bool ShouldSerializePadding() {
			return true;
		}
		protected override ControlViewData CreateViewData(ControlViewData[] childrenData) {
			return new PageInfoViewData(this);
		}
		internal string GetText(int pageIndex, int pageCount) {
			int pageNumber;
			string text;
			try {
				// With StartPageNumber 5 and 10 pages, index 0 shows 5 and the count becomes 10 +
				// 4 = 14, so the last page reads "14/14"; Math.Max keeps a StartPageNumber of 0
				// from lowering the count.
				pageNumber = pageIndex + startPageNumber;
				pageCount += Math.Max(0, startPageNumber - 1);
				switch(pageInfo) {
					case PageInfo.Number: text = string.Format(PageNumFormat, pageNumber); break;
					case PageInfo.NumberOfTotal: text = string.Format(LongPageNumFormat, pageNumber, pageCount); break;
					case PageInfo.RomHiNumber: text = PSConvert.ToRomanString(pageNumber); break;
					case PageInfo.RomLowNumber: text = PSConvert.ToRomanString(pageNumber).ToLower(); break;
					// Uses the time at which the text is produced, formatted with the current
					// culture.
					case PageInfo.DateTime: text = string.Format(DateFormat, DateTime.Now); break;
					case PageInfo.UserName: text = System.Windows.Forms.SystemInformation.UserName; break;
					// Any PageInfo value not listed here, including a combination of flags,
					// produces an empty string.
					default: return "";
				}
			}
			catch { return ""; }
			return text;
		}
		protected override void DrawContent(IGraphics gr, RectangleF clientBounds, ControlViewData data) {
			// Padding is removed in the graphics page unit, and nothing is drawn if no area is
			// left.
			RectangleF r = XRControl.ApplyPadding(clientBounds, gr.PageUnit, data.Padding);
			if(RectHelper.IsRectAreaEmpty(r))
				return;
			Brush opBrush = XRControl.GetBrush(data.ForeColor);
			gr.DrawString(data.Text, data.Font, opBrush, r, data.StringFormat);
		}
		protected override RectangleF GetClipRect(RectangleF bounds, ControlViewData data) {
			return ClientRectangleOf(bounds, data);
		}
		protected override Control GetHtmlControl(IScriptContainer scriptContainer, Rectangle bounds, Rectangle clipBounds, ControlViewData data) {
			HtmlPSControl res = (HtmlPSControl)base.GetHtmlControl(scriptContainer, bounds, clipBounds, data);
			// The HTML cell gets the same text and alignment as the printed output, plus the
			// control padding.
			HtmlHelper.SetCellContent(res.ContentCell, data.Text, data.StringFormat);
			HtmlHelper.ApplyPadding(res.ContentCell, data.Padding);
			return res;
		}
		protected override BrickViewData[] GetXlsData(ControlViewData data, Rectangle bounds, XlsExportOptions xlsExportOptions) {
			var res = base.GetXlsData(data, bounds, xlsExportOptions);
			// Only the first brick gets the rendered text as its value; a null or empty result is
			// returned unchanged.
			if(res != null && res.Length > 0)
				res[0][BrickViewDataKind.Value] = data.Text;
			return res;
		}
		protected override BrickViewData[] GetRtfData(ControlViewData data, Rectangle bounds, RtfExportHelper rtfExportHelper) {
			var res = base.GetRtfData(data, bounds, rtfExportHelper);
			// This mirrors the XLS export, so the RTF output holds the same page text.
			if(res != null && res.Length > 0)
				res[0][BrickViewDataKind.Value] = data.Text;
			return res;
		}
	}
}
