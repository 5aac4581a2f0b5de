/*
 * Provides a container control that holds child controls and draws nothing of its own at run time.
 * Its default size of 300 by 75 hundredths of an inch is converted to the control's Dpi in the
 * constructor. The text-related properties it inherits stay functional but are hidden from the
 * designer and from designer serialization. For HTML export, the HTML of the child controls is
 * placed inside the panel's content cell. In design mode an empty panel shows a localized hint.
 */
namespace DevExpress.XtraReports.UI {
	using System.Web.UI;
	using System.Drawing;
	using System.ComponentModel;
	using DevExpress.XtraPrinting;
	using DevExpress.XtraReports.Localization;
	using DevExpress.XtraPrinting.Export.Web;
	using DevExpress.XtraReports.Native;

	[ToolboxBitmap(typeof(ResFinder), "Bitmaps256.XRPanel.bmp")]
	[Designer("DevExpress.XtraReports.Design._XRPanelDesigner,DevExpress.XtraReports.v7.1.Design")]
	[XRDesigner("DevExpress.XtraReports.Design.XRPanelDesigner,DevExpress.XtraReports.v7.1")]
	public class XRPanel : XRControl {
		/// <summary>
		/// These sizes are in hundredths of an inch (3 by 0.75 inches) and are converted to Dpi on
		/// construction.
		/// </summary>
		static int defaultHeight = 75;
		static int defaultWidth = 300;
		[Description("Overrides the XRControl.CanHaveChildren property.")]
		public override bool CanHaveChildren { get { return true; } }
		/// <summary>
		/// This override and the ones below it delegate to the base class and only change
		/// visibility and serialization.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Font Font { get { return base.Font; } set { base.Font = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false)]
		public override string Text { get { return base.Text; } set { base.Text = value; } }
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextAlignment TextAlignment { get { return base.TextAlignment; } set { base.TextAlignment = value; } }
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool WordWrap { get { return base.WordWrap; } set { base.WordWrap = value; } }
		/// <summary>
		/// CanGrow stays visible in the property grid, unlike the hidden text properties.
		/// </summary>
		[Browsable(true), Description("Overrides the XRControl.CanGrow property.")]
		public override bool CanGrow { get { return base.CanGrow; } set { base.CanGrow = value; } }

		public XRPanel() {
			Width = GraphicsUnitConverter.Convert(defaultWidth, GraphicsDpi.HundredthsOfAnInch, Dpi);
			Height = GraphicsUnitConverter.Convert(defaultHeight, GraphicsDpi.HundredthsOfAnInch, Dpi);
		}
		protected override Control GetHtmlControl(IScriptContainer scriptContainer, Rectangle bounds, Rectangle clipBounds, ControlViewData data) {
			// If the base result is not an HtmlPSControl, the cast gives null, children are
			// skipped and null is returned.
			HtmlPSControl res = base.GetHtmlControl(scriptContainer, bounds, clipBounds, data) as HtmlPSControl;
			if(res != null)
				AddChildrenHtmlControl(scriptContainer, data.ChildrenData, res.ContentCell);
			return res;
		}
		protected override ControlViewData CreateViewData(ControlViewData[] childrenData) {
			// Child view data is passed on, so nested controls travel with the panel's view data.
			return new PanelViewData(this, childrenData);
		}
		protected override void DrawContent(IGraphics gr, RectangleF clientBounds, ControlViewData data) {
			// Only an empty panel in the designer shows the black, centered hint in the default
			// font; otherwise this method draws nothing.
			if(DesignMode && Controls.Count == 0) {
				RectangleF r = ApplyOffset(clientBounds, gr.PageUnit);
				gr.DrawString(ReportLocalizer.GetString(ReportStringId.PanelDesignMsg), BrickStyle.DefaultFont, XRControl.GetBrush(Color.Black), r, RootReport.GetStringFormat(TextAlignment.MiddleCenter, true));
			}
		}
	}
}
