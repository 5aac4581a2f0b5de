using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Framework.WinControls.C1
{
    /// <summary>
    /// Grid cell editor that edits its text through a UITypeEditor: the grid library's editor host
    /// (text box, drop-down button, IWindowsFormsEditorService).
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    public class UITypeEditorControl : global::C1.Win.C1FlexGrid.Util.UITypeEditorControl
    {
        public UITypeEditorControl()
        {
        }

        public UITypeEditorControl(UITypeEditor editor, bool allowTyping)
            : base(editor, allowTyping)
        {
        }
    }

    /// <summary>
    /// Edits a value of the [Flags] enum FlagsType with a checked list dropped down below the control:
    /// a member is ticked when all its bits are set; Esc keeps the old value, Enter or closing keeps the ticks.
    /// </summary>
    public class FlagsEditor : UITypeEditor
    {
        readonly CheckedListBox list = new CheckedListBox();
        IWindowsFormsEditorService service;
        bool cancel;

        public FlagsEditor()
        {
            list.BorderStyle = BorderStyle.FixedSingle;
            list.CheckOnClick = true;
            list.KeyPress += new KeyPressEventHandler(list_KeyPress);
        }

        public Type FlagsType { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The value may be the enum, a number or the picker's text ("Read, Write"); the ticked members
        /// come back as one value of FlagsType.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null || FlagsType == null)
                return value;
            string text = value as string;
            long bits = text != null ? (text.Trim().Length == 0 ? 0 : Convert.ToInt64(Enum.Parse(FlagsType, text))) : Convert.ToInt64(value ?? 0);
            list.Items.Clear();
            foreach (object member in Enum.GetValues(FlagsType))
            {
                long m = Convert.ToInt64(member);
                if (m != 0)
                    list.Items.Add(member, (bits & m) == m);
            }
            list.Height = Math.Min(300, (list.Items.Count + 1) * list.Font.Height);
            cancel = false;
            service.DropDownControl(list);
            if (cancel)
                return value;
            long result = 0;
            foreach (object member in list.CheckedItems)
                result |= Convert.ToInt64(member);
            return Enum.ToObject(FlagsType, result);
        }

        void list_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
                cancel = true;
            if (e.KeyChar == (char)27 || e.KeyChar == (char)13)
                service.CloseDropDown();
        }
    }
}
