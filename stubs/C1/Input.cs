// Replacement for the outside ComponentOne C1Input library (not the library itself), written from this project's callers.
// A text box whose drop-down button opens a form of a class named by DropDownFormClassName.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    [Flags] public enum DropDownFormOptionsFlags { None = 0, ShowOnFocus = 1, AutoCloseDown = 2, CloseChildren = 4, OwnerPenIsDashed = 8 }
    [Flags] public enum DropDownControlButtonFlags { None = 0, DropDown = 1 }

    public class C1DropDownControl : TextBox
    {
        readonly Button button = new Button { Text = "▼", Dock = DockStyle.Right, Width = 18, TabStop = false, Cursor = Cursors.Default };
        object value;
        bool setting;
        string formClass;

        public C1DropDownControl()
        {
            Controls.Add(button);
            button.Click += (s, e) => OpenDropDown();
        }

        // Value is what the box shows; typing sets it to the typed text. An empty box gives DBNull, never null.
        public object Value
        {
            get => value ?? DBNull.Value;
            set
            {
                this.value = value;
                setting = true;
                Text = value == null || value is DBNull ? "" : value.ToString();
                setting = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!setting) value = Text;
            base.OnTextChanged(e);
        }

        public object DataSource { get; set; }
        public bool NumericInput { get; set; }
        public DropDownControlButtonFlags VisibleButtons { get => button.Visible ? DropDownControlButtonFlags.DropDown : 0; set => button.Visible = (value & DropDownControlButtonFlags.DropDown) != 0; }
        public DropDownForm DropDownForm { get; private set; }
        public bool DroppedDown => DropDownForm != null && DropDownForm.Visible;

        // The form is made at once from the class of that full name, looked up in the loaded assemblies.
        public string DropDownFormClassName
        {
            get => formClass;
            set
            {
                formClass = value;
                Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(value, false)).FirstOrDefault(x => x != null);
                DropDownForm = t == null ? null : (DropDownForm)Activator.CreateInstance(t, true);
                if (DropDownForm != null) DropDownForm.owner = this;
            }
        }

        public void OpenDropDown()
        {
            if (DropDownForm == null || DroppedDown) return;
            DropDownForm.Location = PointToScreen(new Point(0, Height));
            DropDownForm.Open();
        }

        // The list is a form of its own: it goes with its box (a card closed with its list open).
        protected override void Dispose(bool disposing)
        {
            if (disposing) DropDownForm?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class DropDownForm : Form
    {
        internal C1DropDownControl owner;

        public DropDownForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        public Control OwnerControl => owner;
        Control focus;
        // Mono raises no Deactivate without a window manager: the focus leaving the list (a click elsewhere, on a tab) hides it too, the focus left where it went.
        public Control FocusControl { get => focus; set { focus = value; if (value != null) value.LostFocus += (s, e) => { if (Visible && (Options & DropDownFormOptionsFlags.AutoCloseDown) != 0) Hide(); }; } }
        public DropDownFormOptionsFlags Options { get; set; }

        internal void Open()
        {
            OnOpen(EventArgs.Empty);
            Show(owner?.FindForm());
            FocusControl?.Focus();
        }

        protected virtual void OnOpen(EventArgs e) { }

        public void CloseDropDown()
        {
            Hide();
            owner?.Focus();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (Visible && (Options & DropDownFormOptionsFlags.AutoCloseDown) != 0) CloseDropDown();
        }
    }
}
