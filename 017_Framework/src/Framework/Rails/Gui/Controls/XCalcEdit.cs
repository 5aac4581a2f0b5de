/*
 * CalcEdit subclass that can select all of its text whenever the mouse enters it, controlled by
 * AutoSelectAll (off by default), and exposes the editor's repository Properties as Options.
 */
namespace Framework.Rails.Gui.Controls
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using System;
    using System.ComponentModel;

    public class XCalcEdit : CalcEdit
    {
        private bool _autoSelectAll;
        private IContainer components;

        public XCalcEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A given container takes in the editor; with null, InitializeComponent is skipped and
        /// components stays null, which Dispose allows.
        /// </summary>
        public XCalcEdit(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
                this.InitializeComponent();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Selection happens after the base handler runs, on every mouse entry.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (this._autoSelectAll)
            {
                this.SelectAll();
            }
        }

        public bool AutoSelectAll
        {
            get
            {
                return this._autoSelectAll;
            }
            set
            {
                this._autoSelectAll = value;
            }
        }

        public RepositoryItemCalcEdit Options
        {
            get
            {
                return base.Properties;
            }
        }
    }
}
