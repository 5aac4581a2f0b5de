/*
 * Shows a catalog detail editor as a fixed-size dialog and lets edits made in it refresh a
 * separate list. The string-based constructors chain down to the JSON overload, packing condition
 * and order into a JSON object. That overload first runs the parameterless constructor, which
 * builds the layout and sets the icon. It then creates the CatalogDetail, wires its Changed and
 * ExitBtnClicked events, shows the view and docks the detail into the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Nii.JSON;

using Framework.ActiveRecord;
using Framework.Kernel;
using Framework.WinControls;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Dialog that hosts a single CatalogDetail filling the form; edits in it refresh the
    /// linked BusinessDataList, when one is set.
    /// </summary>
    public class BusinessDataForm : Form
    {
        private Panel panel;

        private CatalogDetail businessDataDetail;
        /// <summary>
        /// Optional target for refreshes; while it is null, Changed events from the detail affect
        /// nothing outside this form.
        /// </summary>
        private BusinessDataList businessDataList = null;


        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(692, 350);
            this.panel.TabIndex = 0;
            // 
            // BusinessDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 350);
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.Name = "BusinessDataForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "业务资料";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Every view-based constructor chains here before creating the detail, so the panel exists
        /// by the time the detail is added to it.
        /// </summary>
        public BusinessDataForm()
        {
            InitializeComponent();

            this.Icon = ResourceService.GetIcon( "Icons.16x16.Main" );
        }

        /// <summary>
        /// Raised by the detail after an edit; it keeps the linked list in step with what was just
        /// saved.
        /// </summary>
        private void OnChanged( object sender, EventArgs e )
        {
            if( businessDataList != null )
            {
                businessDataList.RefreshData();
            }
        }

        private void OnExitBtnClicked( object sender, EventArgs e )
        {
            this.Close();
        }

        /// <summary>
        /// Chains with an empty condition, which in turn reaches the three-argument overload with a
        /// null order.
        /// </summary>
        public BusinessDataForm( string view ) : this( view, string.Empty )
        {}

        /// <summary>
        /// Stays null for a form built with the parameterless constructor, since only the view
        /// overloads create the detail.
        /// </summary>
        public CatalogDetail BusinessDataDetailControl
        {
            get { return businessDataDetail; }
        }

        public BusinessDataList BusinessDataList
        {
            get { return businessDataList; }
            set { businessDataList = value; }
        }
        public BusinessDataForm( string view, string condition ) : this( view, condition, null )
        {}

        /// <summary>
        /// For example, ("v", "a=1", "b") becomes a JSON object with "condition" "a=1" and "order"
        /// "b", passed to the JSON overload.
        /// </summary>
        public BusinessDataForm( string view, string condition, string order )
            : this(view, new JSONObject().put("condition", condition).put("order", order))
        {}

        public BusinessDataForm( string view, JSONObject json )
            : this()
        {
            businessDataDetail = new CatalogDetail( true );
            businessDataDetail.Changed += new EventHandler( OnChanged );
            businessDataDetail.ExitBtnClicked += new EventHandler( OnExitBtnClicked );
            businessDataDetail.Show( view, json );
            panel.Controls.Add( businessDataDetail );
            // The detail fills the panel, and the panel already fills the form, so the editor
            // resizes with the dialog.
            businessDataDetail.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Same steps as the JSON overload, except that typeID is passed on to the detail's Show.
        /// </summary>
        public BusinessDataForm( string view, JSONObject json, string typeID )
            : this()
        {
            businessDataDetail = new CatalogDetail( true );
            businessDataDetail.Changed += new EventHandler( OnChanged );
            businessDataDetail.ExitBtnClicked += new EventHandler( OnExitBtnClicked );
            businessDataDetail.Show( view, json, typeID );
            panel.Controls.Add( businessDataDetail );
            businessDataDetail.Dock = DockStyle.Fill;
        }
    }
}
