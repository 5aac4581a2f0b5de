/*
 * A DevExpress button-edit repository item that holds three configurable member-name strings (key,
 * display, value) and swaps the editor's text on focus changes. Entering an editor sets its text
 * to the key member string, and leaving sets it to the display member string. The parameterless
 * constructor creates the component container and hooks both focus handlers. Dispose releases that
 * container before the base cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Framework.Filter.Generic
{
    public class XRepositoryItemButtonEdit : DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private string _valueMember = "id";
		/// <summary>
		/// 显示成员
		/// </summary>
		private string _displayMember = "name";
        /// <summary>
        /// 键成员
        /// </summary>
        private string _keyMember = "number";

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        public string KeyMember {
            set { this._keyMember = value; }
            get { return this._keyMember; }
        }
		/// <summary>
		/// 显示成员
		/// </summary>
		public string DisplayMember {
			set { this._displayMember = value; }
			get { return this._displayMember; }
		}

		/// <summary>
		/// 值成员
		/// </summary>
		public string ValueMember {
			set { this._valueMember = value; }
			get { return this._valueMember; }
		}
        public XRepositoryItemButtonEdit()
            : base()
        {
            this.InitializeComponent();
            // Only this constructor wires the focus handlers, so instances built with a container
            // don't swap text.
            this.Enter += new System.EventHandler(this.XRepositoryItemButtonEdit_Enter);
            this.Leave += new System.EventHandler(this.XRepositoryItemButtonEdit_Leave);
        }
        private void XRepositoryItemButtonEdit_Leave(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit grdLookupEdit = sender as DevExpress.XtraEditors.ButtonEdit;
            // The text becomes the member name itself, "name" by default, not a value looked up
            // from data.
            grdLookupEdit.Text = _displayMember;
        }

        private void XRepositoryItemButtonEdit_Enter(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit grdLookupEdit = sender as DevExpress.XtraEditors.ButtonEdit;
            grdLookupEdit.Text = _keyMember;
        }

        public XRepositoryItemButtonEdit(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }
    }
}
