/*
 * Hosts a CatalogDetail control that fills a fixed-size dialog with no maximize box. Each
 * constructor that takes a view first runs the parameterless constructor, which builds the panel
 * layout and sets the icon. It then creates the detail control, subscribes to its Changed and
 * ExitBtnClicked events, shows the view and docks the control in the panel. Condition and order
 * strings are packed into a JSON object under "condition" and "order" before they reach the detail
 * control. A change refreshes an attached ItemCatalogList if there is one, and the exit button
 * closes the form.
 */
using System;
using System.Windows.Forms;
using Framework.WinControls;
using Framework.Kernel;
using Nii.JSON;
using Framework.ClientComponents;
using Framework.Script;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;

namespace Framework.Rails.Gui
{
    public class BaseDataForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel;
        private CatalogDetail itemCatalogDetail;
        private ItemCatalogList itemCatalogList;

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
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(752, 552);
            this.panel.TabIndex = 0;
            // 
            // BaseDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 552);
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.Name = "BaseDataForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "基础资料";
            this.ResumeLayout(false);
        }

        public BaseDataForm()
        {
            InitializeComponent();
            Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        /// <summary>
        /// The list refresh happens only when a list was attached, either through the four-argument
        /// constructor or the ItemCatalogList setter. Without one, changes from the detail control
        /// have no effect here.
        /// </summary>
        void OnChanged(object sender, EventArgs e)
        {
            if (this.itemCatalogList != null)
            {
                this.itemCatalogList.RefreshData();
            }
        }
        

        void OnExitBtnClicked(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Chains with an empty condition, and the next constructor adds a null order before
        /// everything reaches the JSON constructor.
        /// </summary>
        public BaseDataForm(string view) : this(view, string.Empty)
        {
        }

        public CatalogDetail ItemDetailControl
        {
            get
            {
                return itemCatalogDetail;
            }
        }

        public ItemCatalogList ItemCatalogList
        {
            get
            {

                return itemCatalogList;
            }
            set
            {
                this.itemCatalogList = value;
            }
        }

        


        public BaseDataForm(String view, String condition) : this(view, condition, null)
        {
        }

        /// <summary>
        /// Both strings go into one JSON object under the keys "condition" and "order", which the
        /// detail control receives as its parameters.
        /// </summary>
        public BaseDataForm(String view, String condition, String order)
            : this(view, new JSONObject().put("condition", condition ).put("order", order))
        {

        }

        /// <summary>
        /// The chained parameterless constructor runs first, so the panel already exists when the
        /// detail control is added to it.
        /// </summary>
        public BaseDataForm(String view, JSONObject json):this()
        {
            itemCatalogDetail = new CatalogDetail(true);
            itemCatalogDetail.Changed += new EventHandler(OnChanged);
            itemCatalogDetail.ExitBtnClicked += new EventHandler(OnExitBtnClicked);
            itemCatalogDetail.Show(view, json);
            panel.Controls.Add((Control)this.itemCatalogDetail);
            itemCatalogDetail.Dock = DockStyle.Fill;           
        }

        public BaseDataForm(String view, JSONObject json, ItemCatalogList itemCatelogList)
            : this()
        {
            itemCatalogDetail = new CatalogDetail(true);
            itemCatalogDetail.Changed += new EventHandler(OnChanged);
            itemCatalogDetail.ExitBtnClicked += new EventHandler(OnExitBtnClicked);
            itemCatalogDetail.Show(view, json);
            // The list is attached only after Show returns, so a Changed event raised during Show
            // would find no list and skip the refresh.
            this.ItemCatalogList = itemCatelogList;
            panel.Controls.Add((Control)this.itemCatalogDetail);
            itemCatalogDetail.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Same steps as the JSON constructor, but typeID goes to the three-argument Show overload
        /// and no list is attached, so changes refresh nothing.
        /// </summary>
        public BaseDataForm(String view, JSONObject json, String typeID) : this()
        {
            itemCatalogDetail = new CatalogDetail(true);
            itemCatalogDetail.Changed += new EventHandler(OnChanged);
            itemCatalogDetail.ExitBtnClicked += new EventHandler(OnExitBtnClicked);
            itemCatalogDetail.Show(view, json, typeID);
            panel.Controls.Add((Control)this.itemCatalogDetail);
            itemCatalogDetail.Dock = DockStyle.Fill;           
        }


        
    }
}
