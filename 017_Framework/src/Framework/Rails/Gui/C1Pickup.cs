/*
 * Provides a resizable selection dialog that wraps a PickList control docked inside its panel. The
 * parameterless constructor sets the font and input mode, lays out the form and creates the
 * PickList with this form as its owner. Every view-taking constructor chains to it and then calls
 * the list's Show with one of two inputs: a JSON object built from condition and order, or a
 * caller-supplied JSON parameter with an optional DataSet. Callers read the choice through
 * SelectedRow.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Framework.Kernel;
using Framework.WinControls;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using Nii.JSON;
using Framework.ClientComponents;
using Framework.ActiveRecord;

namespace Framework.Rails.Gui
{
    public class C1Pickup : SkinForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel;
        private Applets.PickList control;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panelBottomCtl.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkLabelCancel
            // 
            this.linkLabelCancel.TabIndex = 6;
            // 
            // pictureBox
            // 
            this.pictureBox.Size = new System.Drawing.Size(550, 294);
            // 
            // panelBottomCtl
            // 
            this.panelBottomCtl.Location = new System.Drawing.Point(4, 324);
            this.panelBottomCtl.Size = new System.Drawing.Size(550, 20);
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(4, 30);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(550, 294);
            this.panel.TabIndex = 2;
            // 
            // C1Pickup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(558, 348);
            this.ControlBox = true;
            this.Controls.Add(this.panel);
            this.KeyPreview = true;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "C1Pickup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择";
            this.Controls.SetChildIndex(this.panelBottomCtl, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.panel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panelBottomCtl.ResumeLayout(false);
            this.panelBottomCtl.PerformLayout();
            this.ResumeLayout(false);
        }

        public C1Pickup() : base()
        {
            this.Font = Utility.SystemFont;
            this.ImeMode = ImeMode.KatakanaHalf;
            InitializeComponent();

            // The PickList gets this form as Owner before it is added to the panel and docked to
            // fill it.
            control = new Applets.PickList();
            control.Owner = this;
            panel.Controls.Add((Control)this.control);
            control.Dock = DockStyle.Fill;

        }

        public C1Pickup(String view) : this(view, String.Empty)
        {
        }

        public C1Pickup(String view, String condition) : this(view, condition, null, null)
        {
        }

        public C1Pickup(String view, String condition, String order) : this(view, condition, order, null)
        {
        }

        public C1Pickup(String view, String condition, String order, String find) : this()
        {
            // Condition and order are passed under the keys "condition" and "order", as in the
            // other framework dialogs.
            this.control.Show(view, new JSONObject().put("condition", condition).put("order", order));
        }
        //对于客户端类对话框，设计了新的构造函数，参数为页面名称view和自定义参数param
        public C1Pickup(string view, JSONObject param) : this(view, param, null) { }

        /// <summary>
        /// A null DataSet arrives here from the two-argument constructor.
        /// </summary>
        public C1Pickup(string view, JSONObject param, System.Data.DataSet ds) : this()
        {
            this.control.Show(view, param, ds);
        }

        /// <summary>
        /// Returns only the first of the selected rows, so a row must be selected before this is
        /// read.
        /// </summary>
        public DataRow SelectedRow
        {
            get
            {
                return control.SelectedRows[0];
            }
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {

        }

    }
}
