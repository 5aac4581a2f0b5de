// Replacement for the outside ComponentOne C1FlexGrid library (not the library itself), written from this project's callers.
// The C1.Win.C1FlexGrid.Util pieces the code uses: a numeric cell editor, the border enum and a host for a UITypeEditor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, XpThemes }
}

namespace C1.Win.C1FlexGrid.Util
{
    // A TextBox taking numbers only; on leaving, the number is kept within Minimum..Maximum.
    public class NumericTextBox : TextBox
    {
        public NumericTextBox(string format, bool unused) { Format = format; TextAlign = HorizontalAlignment.Right; }
        public string Format { get; set; }
        public decimal Minimum { get; set; } = decimal.MinValue;
        public decimal Maximum { get; set; } = decimal.MaxValue;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var nf = NumberFormatInfo.CurrentInfo;
            string k = e.KeyChar.ToString();
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && k != nf.NumberDecimalSeparator && k != nf.NegativeSign && k != nf.NumberGroupSeparator) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (decimal.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal d) && (d < Minimum || d > Maximum))
                Text = Math.Min(Maximum, Math.Max(Minimum, d)).ToString(CultureInfo.CurrentCulture);
            base.OnLeave(e);
        }
    }

    // A text box with a drop-down button that runs Editor.EditValue on Value, with this control as the context; the
    // editor's drop-down control or dialog is shown through IWindowsFormsEditorService, and the value it returns becomes Text.
    public class UITypeEditorControl : TextBox, IServiceProvider, IWindowsFormsEditorService, ITypeDescriptorContext
    {
        readonly Button button = new Button { Text = "...", Dock = DockStyle.Right, Width = 20, TabStop = false, Cursor = Cursors.Default };
        object value;
        Form drop;

        public UITypeEditorControl()
        {
            Controls.Add(button);
            button.Click += (s, e) => OnDropDown(EventArgs.Empty);
        }

        public UITypeEditorControl(UITypeEditor editor, bool allowTyping) : this() { Editor = editor; AllowTyping = allowTyping; }

        public UITypeEditor Editor { get; set; }
        public bool AllowTyping { get => !ReadOnly; set => ReadOnly = !value; }
        public bool Dropped => drop != null;
        // The value edited, of the type its editor edits (the grid hands it the cell's); typed text is its own value.
        public object Value { get => value ?? Text; set { Text = value as string ?? (value == null ? "" : TypeDescriptor.GetConverter(value).ConvertToString(null, CultureInfo.CurrentCulture, value)); this.value = value; } }

        protected override void OnTextChanged(EventArgs e) { value = null; base.OnTextChanged(e); }

        protected virtual void OnDropDown(EventArgs e)
        {
            if (Editor == null || Dropped) return;
            object v = Editor.EditValue(this, this, Value);
            if (v != null) Value = v;
        }

        object IServiceProvider.GetService(Type t) => t == typeof(IWindowsFormsEditorService) ? this : null;
        object ITypeDescriptorContext.Instance => this;
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor => null;
        bool ITypeDescriptorContext.OnComponentChanging() => true;
        void ITypeDescriptorContext.OnComponentChanged() { }

        // Shows the control below this one and waits until CloseDropDown or a click elsewhere closes it.
        public void DropDownControl(Control control)
        {
            drop = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, KeyPreview = true };
            drop.Location = PointToScreen(new Point(0, Height));
            drop.ClientSize = new Size(Math.Max(control.Width, Width), Math.Max(control.Height, 20));
            control.Dock = DockStyle.Fill;
            drop.Controls.Add(control);
            drop.Deactivate += (s, e) => CloseDropDown();
            drop.Show(FindForm());
            control.Focus();
            while (drop.Visible) { Application.DoEvents(); Thread.Sleep(10); }
            drop.Controls.Remove(control);
            drop.Dispose();
            drop = null;
            Focus();
        }

        public void CloseDropDown() => drop?.Hide();
        public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog(this);
    }
}
