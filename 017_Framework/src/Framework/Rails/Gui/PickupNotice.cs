/*
 * Shows a dialog that fills its panel with a NoticeList, loaded from a view name plus query
 * options, and passes the list's SelectedRows and SelectedRow through to callers. The string
 * constructors pack condition and order into a JSONObject and chain to the JSON constructor. The
 * JSON and DataSet constructors first run InitializeComponent through this().
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Kernel;
using Nii.JSON;
using Framework.WinControls;


namespace Framework.Rails.Gui {
    public class PickupNotice : SkinForm
    {

        /// <summary>
        /// Builds only the layout; control stays null here, so the selection properties need a
        /// view-taking constructor.
        /// </summary>
        public PickupNotice()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Passes an empty condition and, one step further, a null order.
        /// </summary>
        public PickupNotice(String view) : this(view,String.Empty)
        {
        }

        public PickupNotice(String view, String condition) : this(view, condition, null)
        {
        }

        public PickupNotice(String view, String condition,String order) : this(view, new JSONObject().put("condition", condition).put("order", order))
        {
        }
        public PickupNotice(String view, JSONObject json) : this()
        {
            control = new NoticeList();
            control.Show(view, json);
            control.Owner = this;
            this.panel.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        public PickupNotice(String view, JSONObject json,DataSet ds) : this()
        {
            control = new NoticeList();
            // Like the JSON constructor, but also hands ds to the list's Show.
            control.Show(view, json, ds);
            control.Owner = this;
            this.panel.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        private void InitializeComponent() {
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
            this.pictureBox.Size = new System.Drawing.Size(933, 451);
            // 
            // panelBottomCtl
            // 
            this.panelBottomCtl.Location = new System.Drawing.Point(4, 483);
            this.panelBottomCtl.Size = new System.Drawing.Size(933, 22);
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(4, 32);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(933, 451);
            this.panel.TabIndex = 2;
            // 
            // PickupNotice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(941, 509);
            this.ControlBox = true;
            this.Controls.Add(this.panel);
            this.KeyPreview = true;
            this.MinimizeBox = true;
            this.Name = "PickupNotice";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "来源单据";
            this.Controls.SetChildIndex(this.panelBottomCtl, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.panel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panelBottomCtl.ResumeLayout(false);
            this.panelBottomCtl.PerformLayout();
            this.ResumeLayout(false);

        }

        private Panel panel;
        private NoticeList control;

        public DataRowCollection SelectedRows
        {
            get
            {
                return control.SelectedRows;
            }
        }

        public DataRow SelectedRow
        {
            get
            {
                return control.SelectedRow;
            }
        }


    }
}
