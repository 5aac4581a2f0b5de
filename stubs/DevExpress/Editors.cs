// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// Editors are WinForms text boxes: EditValue holds the value, Text shows it; a repository item
// ("Properties") carries the settings, the button list and the events, and makes the editor a
// grid cell uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
	public enum FormatType { None, Numeric }
	public enum HorzAlignment { Default }
	public class FormatInfo {
		FormatType formatType;
		string formatString = "";
		// A pivot grid shows its field's values again when their format changes.
		internal event Action Changed;
		public FormatType FormatType { get => formatType; set { formatType = value; Changed?.Invoke(); } }
		public string FormatString { get => formatString; set { formatString = value; Changed?.Invoke(); } }
		public string Format(object v) {
			if (v == null || v is DBNull) return "";
			if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString)) return v.ToString();
			try { return string.Format(FormatString.Contains("{") ? FormatString : "{0:" + FormatString + "}", v); } catch (FormatException) { return v.ToString(); }
		}
	}
	public class AppearanceOptions { public bool UseBackColor { get; set; } public bool UseBorderColor { get; set; } public bool UseForeColor { get; set; } public bool UseFont { get; set; } }
	public class AppearanceObject {
		public Color BackColor { get; set; } public Color BackColor2 { get; set; } public Color BorderColor { get; set; } public Color ForeColor { get; set; }
		public Font Font { get; set; }
		public AppearanceOptions Options { get; } = new();
	}
}
namespace DevExpress.Utils.Menu {
	public class DXMenuItem {
		public DXMenuItem(string caption, EventHandler click) { Caption = caption; Click += click; }
		public string Caption { get; }
		public event EventHandler Click;
		internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
	}
}
namespace DevExpress.Data { public enum ColumnSortOrder { None } }
namespace DevExpress.LookAndFeel {
	public enum LookAndFeelStyle { Flat }
	public class UserLookAndFeel { public LookAndFeelStyle Style { get; set; } }
}
namespace DevExpress.XtraEditors.Drawing {
	public class EditorButtonObjectInfoArgs { public EditorButtonObjectInfoArgs(EditorButton button) { Button = button; } public EditorButton Button { get; } }
}
namespace DevExpress.XtraEditors.Controls {
	public enum ButtonPredefines { Ellipsis, Combo }
	public enum BorderStyles { Default, NoBorder }
	public enum ExceptionMode { DisplayError, NoAction }
	public class EditorButton {
		public EditorButton() { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		public ButtonPredefines Kind { get; set; }
	}
	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
	public class ButtonPressedEventArgs : EventArgs { public ButtonPressedEventArgs(EditorButton button) { Button = button; } public EditorButton Button { get; } }
	public class LookUpColumnInfo {
		public LookUpColumnInfo() { }
		public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, Data.ColumnSortOrder sortOrder) {
			FieldName = fieldName; Caption = caption; Width = width; FormatType = formatType; FormatString = formatString; Visible = visible; Alignment = alignment;
		}
		public string FieldName { get; set; } public string Caption { get; set; } public int Width { get; set; } = 20; public bool Visible { get; set; } = true;
		public HorzAlignment Alignment { get; set; } public FormatType FormatType { get; set; } public string FormatString { get; set; }
	}
	public class RadioGroupItem { public RadioGroupItem(object value, string description) { Value = value; Description = description; } public object Value { get; set; } public string Description { get; set; } }
	public class ImageComboBoxItem { public ImageComboBoxItem(string description, object value) { Value = value; Description = description; } public object Value { get; set; } public string Description { get; set; } }
}
namespace DevExpress.XtraEditors.Repository {
	public class MaskProperties { public string EditMask { get; set; } }
	public class RepositoryItem : Component, ISupportInitialize {
		internal Control owner;
		bool readOnly;
		public string Name { get; set; }
		public object Tag { get; set; }
		public FormatInfo DisplayFormat { get; } = new();
		public AppearanceObject Appearance { get; } = new();
		public bool ReadOnly { get => readOnly; set { readOnly = value; if (owner is TextBoxBase t) t.ReadOnly = value; } }
		public event EventHandler EditValueChanged, Enter, Leave;
		internal void OnEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
		internal void OnEnter(object editor) => Enter?.Invoke(editor, EventArgs.Empty);
		internal void OnLeave(object editor) => Leave?.Invoke(editor, EventArgs.Empty);
		public void BeginInit() { }
		public void EndInit() { }
		// The editor a grid cell edits with, the text a value shows as, and the value a typed text stands for.
		internal virtual Control CreateEditor() => new TextEdit(this);
		internal virtual IList<(object value, string text)> GetChoices() => null;
		internal virtual string GetDisplayText(object v) {
			foreach (var (value, text) in GetChoices() ?? new (object, string)[0]) if (Same(value, v)) return text;
			return DisplayFormat.Format(v);
		}
		internal virtual object ParseText(string t) {
			foreach (var (value, text) in GetChoices() ?? new (object, string)[0]) if (text == t) return value;
			return t;
		}
		internal static bool Same(object a, object b) => Equals(a, b) || (a != null && b != null && !(a is DBNull) && a.ToString() == b.ToString());
		internal static object Number(string t) => decimal.TryParse(t, NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? d : (object)null;
	}
	public class RepositoryItemTextEdit : RepositoryItem { }
	public class RepositoryItemButtonEdit : RepositoryItemTextEdit {
		public List<EditorButton> Buttons { get; } = new() { new EditorButton() };
		public event ButtonPressedEventHandler ButtonClick;
		internal void OnButtonClick(object editor, EditorButton button) => ButtonClick?.Invoke(editor, new ButtonPressedEventArgs(button));
		internal override Control CreateEditor() => new ButtonEdit(this);
	}
	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit {
		public FormatInfo EditFormat { get; } = new();
		/// <summary>
		/// The mask and the edit format are only kept here and never limit or shape what is typed,
		/// unlike DevExpress, which applies EditMask to input and EditFormat while editing.
		/// </summary>
		public MaskProperties Mask { get; } = new();
		internal override object ParseText(string t) => Number(t);
		/// <summary>
		/// The editor gets the one button of ButtonEdit, which raises ButtonClick and changes
		/// nothing, whereas a DevExpress SpinEdit has spin buttons that step the value up and down.
		/// </summary>
		internal override Control CreateEditor() => new SpinEdit(this);
	}
	public class RepositoryItemCalcEdit : RepositoryItemButtonEdit {
		internal override object ParseText(string t) => Number(t);
		internal override Control CreateEditor() => new CalcEdit(this);
	}
	/// <summary>
	/// With no CreateEditor of its own, a date item edits as a plain ButtonEdit whose button only
	/// raises ButtonClick, where DevExpress drops down a calendar.
	/// </summary>
	public class RepositoryItemDateEdit : RepositoryItemButtonEdit {
		internal override object ParseText(string t) => DateTime.TryParse(t, out var d) ? d : (object)null;
	}
	public class RepositoryItemCheckEdit : RepositoryItem {
		string caption;
		public string Caption { get => caption; set { caption = value; if (owner != null) owner.Text = value; } }
		internal override Control CreateEditor() => new CheckEdit(this);
	}
	public class RepositoryItemImageComboBox : RepositoryItemButtonEdit {
		public List<ImageComboBoxItem> Items { get; } = new();
		internal override IList<(object value, string text)> GetChoices() => Items.Select(i => (i.Value, i.Description)).ToList();
		internal override Control CreateEditor() => new ImageComboBoxEdit(this);
	}
	public class RepositoryItemRadioGroup : RepositoryItem {
		public List<RadioGroupItem> Items { get; } = new();
		internal override IList<(object value, string text)> GetChoices() => Items.Select(i => (i.Value, i.Description)).ToList();
		/// <summary>
		/// A radio group edits here as a text box whose button lists the item descriptions, not as
		/// the set of radio buttons DevExpress draws.
		/// </summary>
		internal override Control CreateEditor() => new ButtonEdit(this);
	}
	public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit {
		public object DataSource { get; set; }
		public string DisplayMember { get; set; } = "";
		public string ValueMember { get; set; } = "";
		public string NullText { get; set; } = "";
		public bool AutoHeight { get; set; } = true;
		public bool ShowFooter { get; set; } = true;
		public bool ShowHeader { get; set; } = true;
		public int PopupWidth { get; set; }
		/// <summary>
		/// Columns, ShowHeader, ShowFooter and PopupWidth are only stored in this stub, whose popup
		/// is a plain menu of display texts, while DevExpress shows these columns in a grid-like
		/// dropdown.
		/// </summary>
		public List<LookUpColumnInfo> Columns { get; } = new();
		// A DataSet offers its first table; a table offers its rows (DataRowView).
		IEnumerable<object> Rows() => (ListBindingHelper.GetList(DataSource is DataSet s ? (s.Tables.Count > 0 ? s.Tables[0] : null) : DataSource) as IList)?.Cast<object>() ?? new object[0];
		internal static object Field(object row, string name) => row == null || string.IsNullOrEmpty(name) ? row : TypeDescriptor.GetProperties(row)[name]?.GetValue(row);
		public object GetDataSourceRowByKeyValue(object keyValue) => Rows().FirstOrDefault(r => Same(Field(r, ValueMember), keyValue));
		internal override IList<(object value, string text)> GetChoices() => Rows().Select(r => (Field(r, ValueMember), Convert.ToString(Field(r, DisplayMember)))).ToList();
		internal override string GetDisplayText(object v) => v == null || v is DBNull ? NullText : base.GetDisplayText(v);
		internal override Control CreateEditor() => new LookUpEdit(this);
	}
}
namespace DevExpress.XtraEditors {
	// What a grid needs of any in-place editor.
	internal interface IEditValue { object EditValue { get; } event EventHandler EditValueChanged; void Load(object value); }

	public class TextEdit : TextBox, IEditValue {
		internal readonly RepositoryItem props;
		object value;
		bool showing;
		public TextEdit() : this(new RepositoryItemTextEdit()) { }
		internal TextEdit(RepositoryItem properties) { props = properties; props.owner = this; ReadOnly = props.ReadOnly; }
		public RepositoryItemTextEdit Properties => props as RepositoryItemTextEdit;
		public event EventHandler EditValueChanged;
		public virtual object EditValue {
			get => value;
			set {
				if (Equals(this.value, value)) return;
				Load(value);
				Changed();
			}
		}
		void IEditValue.Load(object value) => Load(value);
		void Load(object value) { this.value = value; showing = true; Text = props.GetDisplayText(value); showing = false; }
		// The typed value is stored before TextChanged is raised, so its handlers read it.
		protected override void OnTextChanged(EventArgs e) {
			if (!showing) value = props.ParseText(Text);
			base.OnTextChanged(e);
			if (!showing) Changed();
		}
		void Changed() { EditValueChanged?.Invoke(this, EventArgs.Empty); props.OnEditValueChanged(this); }
		protected override void OnEnter(EventArgs e) { base.OnEnter(e); props.OnEnter(this); }
		protected override void OnLeave(EventArgs e) { base.OnLeave(e); props.OnLeave(this); }
		internal static decimal ToDecimal(object v) { try { return v == null || v is DBNull ? 0m : Convert.ToDecimal(v); } catch (FormatException) { return 0m; } }
	}
	// One button at the right edge: it offers the item's choices when there are any, else raises ButtonClick.
	public class ButtonEdit : TextEdit {
		/// <summary>
		/// Only this one button is drawn, standing for the first entry of Buttons, whereas
		/// DevExpress shows a separate button for each EditorButton in the collection.
		/// </summary>
		readonly Button button = new() { Dock = DockStyle.Right, Width = 18, TabStop = false, Cursor = Cursors.Default };
		public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }
		internal ButtonEdit(RepositoryItem properties) : base(properties) {
			Controls.Add(button);
			button.Click += (s, e) => OnClickButton(new EditorButtonObjectInfoArgs(Properties?.Buttons.FirstOrDefault() ?? new EditorButton(ButtonPredefines.Combo)));
		}
		public new RepositoryItemButtonEdit Properties => props as RepositoryItemButtonEdit;
		protected override void OnLayout(LayoutEventArgs e) {
			var choices = props.GetChoices() != null;
			button.Visible = choices || Properties?.Buttons.Count > 0;
			button.Text = choices || Properties?.Buttons.FirstOrDefault()?.Kind == ButtonPredefines.Combo ? "▾" : "…";
			base.OnLayout(e);
		}
		protected virtual void OnClickButton(EditorButtonObjectInfoArgs buttonInfo) {
			var choices = props.GetChoices();
			if (choices != null && !ReadOnly) {
				var menu = new ContextMenuStrip();
				foreach (var (value, text) in choices) menu.Items.Add(text, null, (s, e) => EditValue = value);
				menu.Show(this, 0, Height);
			}
			Properties?.OnButtonClick(this, buttonInfo.Button);
		}
	}
	public class ImageComboBoxEdit : ButtonEdit {
		public ImageComboBoxEdit() : this(new RepositoryItemImageComboBox()) { }
		internal ImageComboBoxEdit(RepositoryItem properties) : base(properties) { }
		public new RepositoryItemImageComboBox Properties => props as RepositoryItemImageComboBox;
	}
	public class LookUpEdit : ButtonEdit {
		public LookUpEdit() : this(new RepositoryItemLookUpEdit()) { }
		internal LookUpEdit(RepositoryItem properties) : base(properties) { }
		public new RepositoryItemLookUpEdit Properties => props as RepositoryItemLookUpEdit;
		public object GetColumnValue(string fieldName) => RepositoryItemLookUpEdit.Field(Properties.GetDataSourceRowByKeyValue(EditValue), fieldName);
	}
	public class CalcEdit : ButtonEdit {
		public CalcEdit() : this(new RepositoryItemCalcEdit()) { }
		internal CalcEdit(RepositoryItem properties) : base(properties) { }
		public new RepositoryItemCalcEdit Properties => props as RepositoryItemCalcEdit;
		public decimal Value { get => ToDecimal(EditValue); set => EditValue = value; }
		// The button drops down a calculator under the editor, starting from its value.
		protected override void OnClickButton(EditorButtonObjectInfoArgs buttonInfo) {
			if (!ReadOnly) new Calculator(this).Show(FindForm());
			Properties?.OnButtonClick(this, buttonInfo.Button);
		}
	}
	// Keys 0-9 . + - * / C and =, worked left to right; = gives the result to the editor and closes. Esc or leaving it closes it.
	internal class Calculator : Form {
		readonly CalcEdit edit;
		readonly TextBox display = new() { ReadOnly = true, TextAlign = HorizontalAlignment.Right, Width = 118, Name = "display" };
		decimal acc;
		char op = '=';
		bool fresh = true;
		internal Calculator(CalcEdit edit) {
			this.edit = edit;
			Name = "Calculator"; FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual; KeyPreview = true;
			var keys = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(2) };
			display.Text = edit.Value.ToString(CultureInfo.InvariantCulture);
			keys.Controls.Add(display);
			foreach (char k in "789/456*123-0.C+=") {
				var b = new Button { Text = k.ToString(), Name = k.ToString(), Size = new Size(28, 24), Margin = new Padding(1) };
				b.Click += (s, e) => Press(k);
				keys.Controls.Add(b);
			}
			Controls.Add(keys);
			ClientSize = new Size(126, 162);
			Location = edit.PointToScreen(new Point(0, edit.Height));
		}
		void Press(char k) {
			if (char.IsDigit(k) || k == '.') { display.Text = (fresh ? "" : display.Text) + k; fresh = false; return; }
			if (k == 'C') { acc = 0; op = '='; display.Text = "0"; fresh = true; return; }
			decimal.TryParse(display.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out var x);
			if (!fresh || op == '=') acc = op switch { '+' => acc + x, '-' => acc - x, '*' => acc * x, '/' => x == 0 ? acc : acc / x, _ => x };
			display.Text = acc.ToString(CultureInfo.InvariantCulture);
			fresh = true; op = k;
			if (k == '=') { edit.EditValue = acc; Close(); }
		}
		protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); if ("0123456789.+-*/=".IndexOf(e.KeyChar) >= 0) Press(e.KeyChar); else if (e.KeyChar == (char)Keys.Escape) Close(); }
		protected override void OnDeactivate(EventArgs e) { base.OnDeactivate(e); Close(); }
	}
	public class SpinEdit : ButtonEdit {
		public SpinEdit() : this(new RepositoryItemSpinEdit()) { }
		internal SpinEdit(RepositoryItem properties) : base(properties) { }
		public new RepositoryItemSpinEdit Properties => props as RepositoryItemSpinEdit;
		public decimal Value { get => ToDecimal(EditValue); set => EditValue = value; }
	}
	public class CheckEdit : CheckBox, IEditValue {
		readonly RepositoryItemCheckEdit props;
		public CheckEdit() : this(new RepositoryItemCheckEdit()) { }
		internal CheckEdit(RepositoryItemCheckEdit properties) { props = properties; props.owner = this; Text = props.Caption; }
		public RepositoryItemCheckEdit Properties => props;
		bool loading;
		public object EditValue { get => Checked; set => Checked = value is bool b ? b : bool.TryParse(Convert.ToString(value), out var c) && c; }
		void IEditValue.Load(object value) { loading = true; EditValue = value; loading = false; }
		public event EventHandler EditValueChanged;
		protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); if (!loading) { EditValueChanged?.Invoke(this, e); props.OnEditValueChanged(this); } }
	}
	public class ListBoxControl : ListBox, ISupportInitialize {
		public new virtual object DataSource { get => base.DataSource; set => base.DataSource = value; }
		// Counts the bound list even before the list box has a binding context to fill its items from.
		public int ItemCount => (ListBindingHelper.GetList(DataSource) as IList ?? Items).Count;
		public void BeginInit() { }
		public void EndInit() { }
	}
}
