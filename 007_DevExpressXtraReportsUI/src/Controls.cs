/*
 * Defines the argument objects passed to report control events for HTML output, preview mouse
 * input and text formatting. It also defines a hierarchy of containers that hold script source
 * text per event. The argument classes are built internally and expose their captured values
 * read-only, except TextFormatEventArgs.Text, which a handler can replace. The script classes
 * derive from XRControlEvents, and XRLabelScripts adds summary-event scripts.
 * TruncatedControlScripts and BandScripts hide inherited events by discarding assigned values and
 * hiding them from the designer, and XtraReportScripts re-exposes two events as editable.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI.HtmlControls;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.Wizards.Utils;
using DevExpress.XtraPrinting.Export.Web;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI {	
	/// <summary>
	/// Carries the HTML table cell being generated for a control, the script container and the
	/// control's view data; all three are fixed at construction because only getters are exposed.
	/// </summary>
	public class HtmlEventArgs : EventArgs {
		IScriptContainer scriptContainer;
		HtmlTableCell contentCell;
		ControlViewData data;

		public HtmlTableCell ContentCell { get { return contentCell; } }
		public IScriptContainer ScriptContainer { get { return scriptContainer; } }
		public ControlViewData Data { get { return data; }	}

		/// <summary>
		/// Internal, so only code in this assembly can create these arguments; no null checks are
		/// made on any parameter.
		/// </summary>
		internal HtmlEventArgs(IScriptContainer scriptContainer, HtmlTableCell contentCell, ControlViewData data) {
			this.scriptContainer = scriptContainer;
			this.contentCell = contentCell;
			this.data = data;
		}
	}

	/// <summary>
	/// Pairs a control's view data with the preview control that received the mouse event.
	/// </summary>
	public class PreviewMouseEventArgs : EventArgs {
		ControlViewData data;
		Control previewControl;
		public Control PreviewControl { get { return previewControl; } }
		public ControlViewData Data { get { return data; }	}

		internal PreviewMouseEventArgs(ControlViewData data, Control previewControl) {
			this.data = data;
			this.previewControl = previewControl;
		}
	}

	/// <summary>
	/// Lets a handler inspect the raw value and format string and supply replacement text.
	/// </summary>
	public class TextFormatEventArgs : EventArgs {
		string text;
		object value;
		string format;

		/// <summary>
		/// The only writable member among these argument classes; whatever a handler assigns here
		/// is what the raising code can read back afterwards.
		/// </summary>
		public string Text { 
			get { return text; }
			set { text = value; }
		}
		public object Value { get { return value; }	}
		public string Format { get { return format; } }

		/// <summary>
		/// Parameter order is text, format, value, which differs from the property order; callers
		/// passing positional arguments must follow this order.
		/// </summary>
		internal TextFormatEventArgs(string text, string format, object value) {
			this.text = text;
			this.format = format;
			this.value = value;
		}
	}

	/// <summary>
	/// ExpandableObjectConverter lets the property grid show the scripts as a nested, expandable
	/// object under the control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class XRControlScripts : XRControlEvents {
		internal XRControlScripts(XRControl control) : base(control) { }
	}

	public class XRLabelScripts : XRControlScripts {
		/// <summary>
		/// Each summary script starts as an empty string rather than null, matching the
		/// DefaultValue("") attributes so that an untouched script is treated as default by the
		/// designer.
		/// </summary>
		string summaryCalculated = string.Empty;
		string summaryGetResult = string.Empty;
		string summaryReset = string.Empty;
		string summaryRowChanged = string.Empty;
		internal XRLabelScripts(XRControl control) : base(control) { }

		/// <summary>
		/// The EventScript attribute ties this text to XRLabel's SummaryCalculated event, and
		/// ScriptEditor is the property grid editor used to edit it.
		/// </summary>
		[Editor(typeof(DevExpress.XtraReports.Design.ScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[EventScript(typeof(XRLabel), "SummaryCalculated")]
		[Description("Gets or sets the code of the script used to handle the XRLabel.SummaryCalculated event.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public string OnSummaryCalculated {
			get { return summaryCalculated; }
			set { summaryCalculated = value; }
		}
		[EventScript(typeof(XRLabel), "SummaryGetResult")]
		[Editor(typeof(DevExpress.XtraReports.Design.ScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Gets or sets the code of the script used to handle the XRLabel.SummaryGetResult event.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public string OnSummaryGetResult {
			get { return summaryGetResult; }
			set { summaryGetResult = value; }
		}
		[EventScript(typeof(XRLabel), "SummaryReset")]
		[Description("Gets or sets the code of the script used to handle the XRLabel.SummaryReset event.")]
		[Editor(typeof(DevExpress.XtraReports.Design.ScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public string OnSummaryReset {
			get { return summaryReset; }
			set { summaryReset = value; }
		}
		[EventScript(typeof(XRLabel), "SummaryRowChanged")]
		[Description("Gets or sets the code of the script used to handle the XRLabel.SummaryRowChanged event.")]
		[Editor(typeof(DevExpress.XtraReports.Design.ScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public string OnSummaryRowChanged {
			get { return summaryRowChanged; }
			set { summaryRowChanged = value; }
		}
	}
	/// <summary>
	/// Each override keeps returning the inherited field but has an empty setter, so assignments
	/// from code or the designer are silently dropped and the value stays whatever the field
	/// already holds. Hidden serialization and Browsable(false) keep these events out of the grid
	/// and out of generated code.
	/// </summary>
	public class TruncatedControlScripts : XRControlScripts {
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string OnDraw {
			get { return draw; }
			// Empty setter: an assignment is ignored without raising an error.
			set {}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string OnHtmlItemCreated {
			get { return htmlItemCreated; }
			set {}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string OnPreviewClick {
			get { return previewClick; }
			set {}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string OnPreviewDoubleClick {
			get { return previewDoubleClick; }
			set {}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string OnPreviewMouseDown {
			get { return previewMouseDown; }
			set {}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string OnPreviewMouseMove {
			get { return previewMouseMove; }
			set {}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnPreviewMouseUp {
			get { return previewMouseUp; }
			set {}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string OnSizeChanged {
			get { return sizeChanged; }
			set {}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnTextChanged {
			get { return textChanged; }
			set {}
		}
		internal TruncatedControlScripts(XRControl control) : base(control) { }
		
	}
	/// <summary>
	/// Hides location, parent and print-on-page scripts in the same way, in addition to everything
	/// TruncatedControlScripts already hides.
	/// </summary>
	public class BandScripts : TruncatedControlScripts {
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnLocationChanged {
			get { return locationChanged; }
			set {}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnParentChanged {
			get { return parentChanged; }
			set {}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string OnPrintOnPage {
			get { return parentChanged; }
			set {}
		}
		internal BandScripts(XRControl control) : base(control) { }
	}
	/// <summary>
	/// Unlike its bases, the overrides here have working setters and are Browsable(true), so band
	/// height and data-source row scripts can be edited on a report.
	/// </summary>
	public class XtraReportScripts : BandScripts {
		[EventScript(typeof(XtraReportBase), "BandHeightChanged")]
		[Editor(typeof(DevExpress.XtraReports.Design.ScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Overrides the XRControlEvents.OnBandHeightChanged property.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public override string OnBandHeightChanged {
			get { return bandHeightChanged; }
			// Stores the script in the inherited field, which the getter reads back.
			set { bandHeightChanged = value; }
		}
		[EventScript(typeof(XtraReportBase), "DataSourceRowChanged")]
		[Description("Overrides the XRControlEvents.OnDataSourceRowChanged property.")]
		[Editor(typeof(DevExpress.XtraReports.Design.ScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public override string OnDataSourceRowChanged {
			get { return dataSourceRowChanged; }
			set { dataSourceRowChanged = value; }
		}
		/// <summary>
		/// Internal constructor; the owning control is passed unchanged to the XRControlEvents
		/// base.
		/// </summary>
		internal XtraReportScripts(XRControl control) : base(control) { }
	}
}
