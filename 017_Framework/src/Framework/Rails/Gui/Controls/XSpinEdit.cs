namespace Framework.Rails.Gui.Controls
{
    using DevExpress.XtraEditors;
    using System;
    using System.ComponentModel;

    /// <summary>Number editor that can select its whole text when the pointer enters it (as XCalcEdit).</summary>
    public class XSpinEdit : SpinEdit
    {
        public XSpinEdit() { }

        public XSpinEdit(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public bool AutoSelectAll { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (AutoSelectAll) SelectAll();
        }
    }
}
