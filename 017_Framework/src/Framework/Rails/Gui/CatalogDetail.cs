/*
 * A card view that hosts a per-view catalog editor and drives it from a toolbar with New, Save,
 * Edit, Duplicate, Delete, record navigation and Exit. Show loads the view's JSON from the rails
 * service, builds a CatalogEdit from the add-in tree using the view's "type", docks it into
 * panelEdit, and then sets the toolbar from the view's "action" list. After each editor operation,
 * ChangeUiState and SetNavBtnEnableStatus recompute button states from the editor's Id, IsDirty
 * flag and the ordered listItemIds. The button handlers and ChangeUiState dereference catalogEdit,
 * so Show must run first. Changed tells the owner to refresh after a save, delete or accepted save
 * prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;
using Framework.ClientComponents;
using TSWizards;

using Nii.JSON;


namespace Framework.Rails.Gui
{
    public class CatalogDetail : CardView
    {
        private IContainer components = null;
        /// <summary>
        /// When true, ResetToolBar shows and adds the four navigation buttons, and Exit raises
        /// ExitBtnClicked instead of calling the inherited Exit.
        /// </summary>
        private bool _bIsBaseItem = false;
        /// <summary>
        /// Ordered record ids used for navigation: the first and last entries decide which
        /// navigation buttons are enabled, and the list is handed to catalogEdit.NavItemIds before
        /// every move.
        /// </summary>
        private JSONArray listItemIds = null;
        /// <summary>
        /// Rebuilt on every Show with a non-empty view; null until then.
        /// </summary>
        private CatalogEdit catalogEdit;

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.Panel panelEdit;
        private Framework.Rails.Gui.Controls.FlexGrid flexGrid1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonExit;
        private System.Windows.Forms.ToolStripButton toolStripButtonStartRecord;
        private System.Windows.Forms.ToolStripButton toolStripButtonPreRecord;
        private System.Windows.Forms.ToolStripButton toolStripButtonNextRecord;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndRecord;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

        /// <summary>
        /// Default mode: _bIsBaseItem stays false and the navigation buttons keep their designer
        /// images and stay hidden. Images are assigned after InitializeComponent because the
        /// buttons are created there.
        /// </summary>
        public CatalogDetail()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.Font = Framework.Kernel.Utility.SystemFont;
            InitializeComponent();
            toolStripButtonDelete.Image = ResourceService.GetBitmap("Icons.16x16.DeleteIcon");
            toolStripButtonSave.Image = ResourceService.GetBitmap("Icons.16x16.Save");
            toolStripButtonNew.Image = ResourceService.GetBitmap("Icons.16x16.New");
            toolStripButtonEdit.Image = ResourceService.GetBitmap("Icons.16x16.TextFileIcon");
            toolStripButtonDuplicate.Image = ResourceService.GetBitmap("Icons.16x16.SaveAndNew");
            toolStripButtonExit.Image = ResourceService.GetBitmap("Icons.16x16.Exit");
        }

        /// <summary>
        /// Base-item mode also swaps in images for the four navigation buttons, which ResetToolBar
        /// later makes visible.
        /// </summary>
        public CatalogDetail(bool bIsBaseItem)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.Font = Framework.Kernel.Utility.SystemFont;
            InitializeComponent();
            this._bIsBaseItem = bIsBaseItem;
            toolStripButtonDelete.Image = ResourceService.GetBitmap("Icons.16x16.DeleteIcon");
            toolStripButtonSave.Image = ResourceService.GetBitmap("Icons.16x16.Save");
            toolStripButtonNew.Image = ResourceService.GetBitmap("Icons.16x16.New");
            toolStripButtonEdit.Image = ResourceService.GetBitmap("Icons.16x16.TextFileIcon");
            toolStripButtonDuplicate.Image = ResourceService.GetBitmap("Icons.16x16.SaveAndNew");
            toolStripButtonExit.Image = ResourceService.GetBitmap("Icons.16x16.Exit");
            toolStripButtonStartRecord.Image = ResourceService.GetBitmap("Icons.16x16.First");
            toolStripButtonPreRecord.Image = ResourceService.GetBitmap("Icons.16x16.Previous");
            toolStripButtonNextRecord.Image = ResourceService.GetBitmap("Icons.16x16.Next");
            toolStripButtonEndRecord.Image = ResourceService.GetBitmap("Icons.16x16.Last");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Save, Edit, Duplicate and Delete start disabled and the navigation buttons start hidden;
        /// ChangeUiState, SetNavBtnEnableStatus and ResetToolBar change these at run time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogDetail));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStartRecord = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPreRecord = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNextRecord = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEndRecord = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonExit = new System.Windows.Forms.ToolStripButton();
            this.panelEdit = new System.Windows.Forms.Panel();
            this.flexGrid1 = new Framework.Rails.Gui.Controls.FlexGrid();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripButtonNew,
                this.toolStripButtonSave,
                this.toolStripButtonEdit,
                this.toolStripSeparator1,
                this.toolStripButtonDuplicate,
                this.toolStripButtonDelete,
                this.toolStripSeparator2,
                this.toolStripButtonStartRecord,
                this.toolStripButtonPreRecord,
                this.toolStripButtonNextRecord,
                this.toolStripButtonEndRecord,
                this.toolStripSeparator3,
                this.toolStripButtonExit});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(366, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonNew.Text = "新增";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.Enabled = false;
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonSave.Text = "保存";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.Enabled = false;
            this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
            this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonEdit.Text = "编辑";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.Enabled = false;
            this.toolStripButtonDuplicate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDuplicate.Image")));
            this.toolStripButtonDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Size = new System.Drawing.Size(73, 22);
            this.toolStripButtonDuplicate.Text = "创建副本";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonDelete.Text = "删除";
            this.toolStripButtonDelete.ToolTipText = "删除";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonStartRecord
            // 
            this.toolStripButtonStartRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStartRecord.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStartRecord.Image")));
            this.toolStripButtonStartRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStartRecord.Name = "toolStripButtonStartRecord";
            this.toolStripButtonStartRecord.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonStartRecord.ToolTipText = "首条记录";
            this.toolStripButtonStartRecord.Visible = false;
            this.toolStripButtonStartRecord.Click += new System.EventHandler(this.toolStripButtonStartRecord_Click);
            // 
            // toolStripButtonPreRecord
            // 
            this.toolStripButtonPreRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPreRecord.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPreRecord.Image")));
            this.toolStripButtonPreRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPreRecord.Name = "toolStripButtonPreRecord";
            this.toolStripButtonPreRecord.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPreRecord.ToolTipText = "前一条记录";
            this.toolStripButtonPreRecord.Visible = false;
            this.toolStripButtonPreRecord.Click += new System.EventHandler(this.toolStripButtonPreRecord_Click);
            // 
            // toolStripButtonNextRecord
            // 
            this.toolStripButtonNextRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNextRecord.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNextRecord.Image")));
            this.toolStripButtonNextRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNextRecord.Name = "toolStripButtonNextRecord";
            this.toolStripButtonNextRecord.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonNextRecord.ToolTipText = "后一条记录";
            this.toolStripButtonNextRecord.Visible = false;
            this.toolStripButtonNextRecord.Click += new System.EventHandler(this.toolStripButtonNextRecord_Click);
            // 
            // toolStripButtonEndRecord
            // 
            this.toolStripButtonEndRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEndRecord.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEndRecord.Image")));
            this.toolStripButtonEndRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEndRecord.Name = "toolStripButtonEndRecord";
            this.toolStripButtonEndRecord.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonEndRecord.ToolTipText = "最后一条记录";
            this.toolStripButtonEndRecord.Visible = false;
            this.toolStripButtonEndRecord.Click += new System.EventHandler(this.toolStripButtonEndRecord_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonExit
            // 
            this.toolStripButtonExit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExit.Image")));
            this.toolStripButtonExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExit.Name = "toolStripButtonExit";
            this.toolStripButtonExit.Size = new System.Drawing.Size(49, 20);
            this.toolStripButtonExit.Text = "退出";
            this.toolStripButtonExit.ToolTipText = "退出";
            this.toolStripButtonExit.Click += new System.EventHandler(this.toolStripButtonExit_Click);
            // 
            // panelEdit
            // 
            this.panelEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEdit.Location = new System.Drawing.Point(0, 25);
            this.panelEdit.Name = "panelEdit";
            this.panelEdit.Size = new System.Drawing.Size(366, 139);
            this.panelEdit.TabIndex = 2;
            // 
            // flexGrid1
            // 
            this.flexGrid1.AllowAddNew = true;
            this.flexGrid1.AllowDelete = true;
            this.flexGrid1.AutoGenerateColumns = false;
            this.flexGrid1.BackColor = System.Drawing.Color.White;
            this.flexGrid1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.flexGrid1.ColumnInfo = "10,1,0,0,0,0,Columns:0{Width:14;}\t";
            this.flexGrid1.EnableDelete = true;
            this.flexGrid1.ForeColor = System.Drawing.Color.Black;
            this.flexGrid1.Location = new System.Drawing.Point(0, 0);
            this.flexGrid1.Name = "flexGrid1";
            this.flexGrid1.ReadOnly = false;
            this.flexGrid1.Rows.DefaultSize = 18;
            this.flexGrid1.ShowRowHead = true;
            this.flexGrid1.Size = new System.Drawing.Size(240, 150);
            this.flexGrid1.StyleInfo = resources.GetString("flexGrid1.StyleInfo");
            this.flexGrid1.TabIndex = 0;
            // 
            // CatalogDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelEdit);
            this.Controls.Add(this.toolStrip);
            this.Name = "CatalogDetail";
            this.Size = new System.Drawing.Size(366, 164);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flexGrid1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// A null or empty view leaves the panel empty while catalogEdit still refers to the
        /// previous editor.
        /// </summary>
        public override void Show(string view, JSONObject parameter)
        {
            // Runs before Controls.Clear so the prompt concerns the editor that is still on
            // screen.
            CheckSave();
            panelEdit.Controls.Clear();
            if (!string.IsNullOrEmpty(view))
            {
                // Overwritten on every Show, so a parameter without "ListItemIds" leaves no
                // navigation list.
                listItemIds = parameter.optJSONArray("ListItemIds");
                IRailsService service = ServiceRepository.Instance.GetService<IRailsService>();
                JSONObject viewJSON = service.Get("view", view);
                // The editor path comes from the view's "type", defaulting to "catalogedit"; for
                // example, type "x" builds "/Framework/Views/x". The as cast yields null if the
                // built item is not a CatalogEdit.
                this.catalogEdit = Framework.Kernel.AddInTree.BuildItem(String.Format("/Framework/Views/{0}", viewJSON.optString("type", "catalogedit")), null) as CatalogEdit;
                this.catalogEdit.Show(view, parameter);
                catalogEdit.Dock = DockStyle.Fill;
                panelEdit.Controls.Add(catalogEdit);
                catalogEdit.ReadOnly = false;
                // Keeps the Save button tied to the editor's dirty flag while the user types.
                catalogEdit.DirtyChanged += new EventHandler(catalogEdit_DirtyChanged);
                ChangeUiState();
                SetNavBtnEnableStatus();
                // With an "action" list, buttons not named in it are removed; without one, the
                // default toolbar is rebuilt.
                if (viewJSON.has("action"))
                    SetToolBar(viewJSON.optJSONArray("action"));
                else
                    ResetToolBar();
            }
        }

        /// <summary>
        /// Same sequence as the override, except that listItemIds keeps whatever value it already
        /// had.
        /// </summary>
        public void Show(string view, JSONObject parameter, string typeID)
        {
            CheckSave();
            panelEdit.Controls.Clear();
            if (!string.IsNullOrEmpty(view))
            {
                IRailsService service = ServiceRepository.Instance.GetService<IRailsService>();
                JSONObject viewJSON = service.Get("view", view);
                this.catalogEdit = Framework.Kernel.AddInTree.BuildItem(String.Format("/Framework/Views/{0}", viewJSON.optString("type", "catalogedit")), null) as CatalogEdit;
                this.catalogEdit.Show(view, parameter);
                catalogEdit.Dock = DockStyle.Fill;
                panelEdit.Controls.Add(catalogEdit);
                catalogEdit.ReadOnly = false;
                catalogEdit.DirtyChanged += new EventHandler(catalogEdit_DirtyChanged);
                ChangeUiState();
                SetNavBtnEnableStatus();
                if (viewJSON.has("action"))
                    SetToolBar(viewJSON.optJSONArray("action"));
                else
                    ResetToolBar();
            }
        }

        /// <summary>
        /// Removes each of the five standard edit buttons whose name is absent from action. For
        /// example, ["new","save"] leaves tempList as ["edit","copy","delete"], so Edit, Duplicate
        /// and Delete are removed. It only removes buttons, so removals from an earlier Show
        /// persist until ResetToolBar clears and rebuilds the strip.
        /// </summary>
        private void SetToolBar(JSONArray action)
        {
            if (this.toolStrip != null && this.toolStrip.Items.Count > 0)
            {
                // Exactly five entries are taken to mean every button is wanted; their names are
                // not checked.
                if (action.Count == 5)
                {
                    return;
                }
                else
                {
                    JSONArray tempList = new JSONArray().put("new").put("save").put("edit").put("copy").put("delete");
                    for (int j = 0; j < action.Count; j++)
                    {
                        string temp = action.optString(j, string.Empty);
                        // The Contains check means unknown or repeated names in action are
                        // ignored.
                        if (tempList.List.Contains(temp))
                        {
                            tempList.List.Remove(temp);
                        }
                    }
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(tempList.optString(i)))
                        {
                            string ss = tempList.optString(i, string.Empty);
                            switch (ss)
                            {
                                case "new":
                                    toolStrip.Items.Remove(toolStripButtonNew);
                                    break;
                                case "save":
                                    toolStrip.Items.Remove(toolStripButtonSave);
                                    break;
                                case "edit":
                                    toolStrip.Items.Remove(toolStripButtonEdit);
                                    break;
                                case "copy":
                                    toolStrip.Items.Remove(toolStripButtonDuplicate);
                                    break;
                                case "delete":
                                    toolStrip.Items.Remove(toolStripButtonDelete);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing first undoes any removals made by SetToolBar. Base-item mode adds the
        /// navigation group after separator2 and leaves out separator3; otherwise separator3 sits
        /// before Exit.
        /// </summary>
        private void ResetToolBar()
        {
            if (this.toolStrip != null)
            {
                this.toolStrip.Items.Clear();
                if (_bIsBaseItem == true)
                {
                    toolStripButtonStartRecord.Visible = true;
                    toolStripButtonPreRecord.Visible = true;
                    toolStripButtonNextRecord.Visible = true;
                    toolStripButtonEndRecord.Visible = true;
                    toolStrip.Items.AddRange(new ToolStripItem[] { toolStripButtonNew, toolStripButtonSave, toolStripButtonEdit, toolStripSeparator1, toolStripButtonDuplicate, toolStripButtonDelete, toolStripSeparator2, toolStripButtonStartRecord, toolStripButtonPreRecord, toolStripButtonNextRecord, toolStripButtonEndRecord, toolStripButtonExit });
                }
                else
                {
                    toolStrip.Items.AddRange(new ToolStripItem[] { toolStripButtonNew, toolStripButtonSave, toolStripButtonEdit, toolStripSeparator1, toolStripButtonDuplicate, toolStripButtonDelete, toolStripSeparator3, toolStripButtonExit });
                }
            }
        }

        /// <summary>
        /// Offers to save pending edits before reloading record id, so the edits are not
        /// overwritten by the reload. The editor is then locked read-only. Changed is raised only
        /// when the user agreed to save.
        /// </summary>
        public override void RefreshData(int id)
        {
            bool result = false;
            if (catalogEdit != null)
            {
                result = CheckSave(); // 先保存数据到数据库
                catalogEdit.RefreshData(id); // 刷新界面
                catalogEdit.ReadOnly = true;
                ChangeUiState();
            }
            if (result)
            {
                OnChanged(); // 通知上层,树节点也需要刷新
            }
        }

        /// <summary>
        /// Requires a prior Show, since catalogEdit is used directly.
        /// </summary>
        public void SetCatalogEditStatus(bool isReadonly)
        {
            catalogEdit.ReadOnly = isReadonly;
        }

        /// <summary>
        /// Returns true only when the editor is dirty and the user confirms, after SaveRecord has
        /// been called. A clean editor or a declined prompt returns false, and the editor's changes
        /// are left untouched.
        /// </summary>
        private bool CheckSave()
        {
            if (catalogEdit != null)
            {
                // CatalogEdit converts to IModifable implicitly, so IsDirty and SaveRecord here
                // are the editor's own.
                IModifable mod = catalogEdit;
                if (mod != null && mod.IsDirty)
                {
                    if (MessageService.AskQuestion("${res:MainWindow.SaveChangesMessage}"))
                    { // 提示是否保存更改
                        mod.SaveRecord(); // 保存编辑的记录
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A positive Id counts as an existing record. Id 0, as on an unsaved record, disables
        /// Edit, Duplicate and Delete, leaving Save to follow IsDirty.
        /// </summary>
        public void ChangeUiState()
        {
            toolStripButtonEdit.Enabled = (catalogEdit.Id > 0);
            toolStripButtonSave.Enabled = catalogEdit.IsDirty;
            toolStripButtonDuplicate.Enabled = (catalogEdit.Id > 0);
            toolStripButtonDelete.Enabled = (catalogEdit.Id > 0);
        }

        /// <summary>
        /// Example with list [4,7,9]: Id 7 enables all four buttons; Id 4 disables First and
        /// Previous; Id 9 disables Next and Last. With list [5] and Id 5, all four are disabled.
        /// </summary>
        private void SetNavBtnEnableStatus()
        {
            if (listItemIds != null && listItemIds.Count > 0)
            {
                bool isTopRecord = (listItemIds.getInt(0) == catalogEdit.Id);
                bool isFootRecord = false;
                // A non-positive Id, such as a new record, enables First and Previous only and
                // returns before the first and last record checks.
                if (catalogEdit.Id > 0)
                {
                    isFootRecord = (listItemIds.getInt(listItemIds.Count - 1) == catalogEdit.Id);
                }
                else
                {
                    toolStripButtonStartRecord.Enabled = true;
                    toolStripButtonPreRecord.Enabled = true;
                    toolStripButtonNextRecord.Enabled = false;
                    toolStripButtonEndRecord.Enabled = false;
                    return;
                }
                if (isTopRecord == false && isFootRecord == false)
                { // 当前不是第一条也不是最后一条
                    toolStripButtonStartRecord.Enabled = true;
                    toolStripButtonPreRecord.Enabled = true;
                    toolStripButtonNextRecord.Enabled = true;
                    toolStripButtonEndRecord.Enabled = true;
                }
                else if (isTopRecord == true && isFootRecord == false)
                { // 当前是第一条
                    toolStripButtonStartRecord.Enabled = false;
                    toolStripButtonPreRecord.Enabled = false;
                    toolStripButtonNextRecord.Enabled = true;
                    toolStripButtonEndRecord.Enabled = true;
                }
                else if (isFootRecord == true && isTopRecord == false)
                { // 当前是最后一条
                    toolStripButtonStartRecord.Enabled = true;
                    toolStripButtonPreRecord.Enabled = true;
                    toolStripButtonNextRecord.Enabled = false;
                    toolStripButtonEndRecord.Enabled = false;
                }
                else if (isFootRecord == true && isTopRecord == true)
                { // 该符合条件的记录只有一条
                    toolStripButtonStartRecord.Enabled = false;
                    toolStripButtonPreRecord.Enabled = false;
                    toolStripButtonNextRecord.Enabled = false;
                    toolStripButtonEndRecord.Enabled = false;
                }
                else
                {
                }
            }
            else
            {
                // With no list, Id 0 disables all four buttons; any other Id leaves them as they
                // were.
                if (catalogEdit.Id == 0)
                {
                    toolStripButtonStartRecord.Enabled = false;
                    toolStripButtonPreRecord.Enabled = false;
                    toolStripButtonNextRecord.Enabled = false;
                    toolStripButtonEndRecord.Enabled = false;
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Toggles visibility of all four navigation buttons together; their enabled state is
        /// handled separately by SetNavBtnEnableStatus.
        /// </summary>
        private void SetNavBtnVisible(bool bIsVisible)
        {
            toolStripButtonStartRecord.Visible = bIsVisible;
            toolStripButtonPreRecord.Visible = bIsVisible;
            toolStripButtonNextRecord.Visible = bIsVisible;
            toolStripButtonEndRecord.Visible = bIsVisible;
        }

        /// <summary>
        /// Edit之前保存数据发生变化的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void catalogEdit_DirtyChanged(object sender, EventArgs e)
        {
            toolStripButtonSave.Enabled = catalogEdit.IsDirty;
        }

        /// <summary>
        /// Button states are refreshed before subscribers run, so they see the post-change toolbar;
        /// the null check covers having no subscribers.
        /// </summary>
        private void OnChanged()
        {
            ChangeUiState();
            if (this.Changed != null) this.Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reached only from the Exit button in base-item mode.
        /// </summary>
        private void OnExitBtnClicked()
        {
            if (this.ExitBtnClicked != null)
            {
                this.ExitBtnClicked(this, EventArgs.Empty);
            }
        }

        #region UI事件处理

        /// <summary>
        /// Raised after Delete, after a successful Save, and from RefreshData when the save prompt
        /// was accepted.
        /// </summary>
        public event EventHandler Changed;

        public event EventHandler ExitBtnClicked;

        /// <summary>
        /// OnChanged recomputes Edit, Duplicate and Delete from the editor's Id right after the
        /// delete and notifies the owner.
        /// </summary>
        void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            catalogEdit.DeleteRecord();
            OnChanged();
        }

        /// <summary>
        /// isNewRecord is captured before SaveRecord, which can give the record an Id.
        /// </summary>
        void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            bool isNewRecord = (catalogEdit.Id == 0);
            bool blResult = catalogEdit.SaveRecord();
            // With no list yet, one is started from the saved Id. For example, Id 12 gives [12],
            // which counts as both first and last, so all navigation is disabled. A failed save of
            // a new record leaves the list empty.
            if (listItemIds == null)
            {
                listItemIds = new JSONArray();
                if (catalogEdit.Id > 0)
                {
                    listItemIds.put(catalogEdit.Id);
                }
            }
            // A refused save changed nothing: the list's refresh would cover the refusal's message.
            if (blResult) OnChanged();
            if (isNewRecord && blResult)
            {
                ChangeUiState();
            }
            // The editor stays editable after saving, unlike RefreshData, which locks it.
            catalogEdit.ReadOnly = false;
            SetNavBtnEnableStatus();
        }

        /// <summary>
        /// Exceptions from NewRecord are reported on the status bar instead of propagating out of
        /// the click handler.
        /// </summary>
        void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                if (catalogEdit != null)
                {
                    catalogEdit.NewRecord();
                    catalogEdit.ReadOnly = false;
                    ChangeUiState();
                    SetNavBtnEnableStatus();  
                }
                else
                {
                    // No editor exists until Show has run with a view, so there is nothing to add
                    // a record to.
                    StatusBarService.SetMessage("请先选择类别，再新增！", Framework.Kernel.MessageType.Warning);
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, Framework.Kernel.MessageType.Error);
            }
        }

        /// <summary>
        /// Relies on Show having created catalogEdit; the editor is left editable and the button
        /// states follow the copy's Id.
        /// </summary>
        void toolStripButtonDuplicate_Click(object sender, EventArgs e)
        {
            catalogEdit.DuplicateRecord();
            catalogEdit.ReadOnly = false;
            ChangeUiState();
            SetNavBtnEnableStatus();
        }

        /// <summary>
        /// Only unlocks the editor; Save stays disabled until DirtyChanged reports a change.
        /// </summary>
        void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            catalogEdit.ReadOnly = false;
            ChangeUiState();
        }

        /// <summary>
        /// A base item lets its owner handle exit; otherwise the inherited Exit is called.
        /// </summary>
        void toolStripButtonExit_Click(object sender, EventArgs e)
        {
            if (_bIsBaseItem == true)
            {
                OnExitBtnClicked();
            }
            else
            {
                Exit();
            }
        }

        #endregion

        /// <summary>
        /// The current list is handed over before each move, so a list replaced by Show or started
        /// by Save is the one the editor walks. The buttons are then recomputed from the editor's
        /// new Id.
        /// </summary>
        private void toolStripButtonStartRecord_Click(object sender, EventArgs e)
        {
            catalogEdit.NavItemIds = listItemIds;
            catalogEdit.OpenStartRecord();
            SetNavBtnEnableStatus();
        }

        /// <summary>
        /// Same pattern as First: pass the list, move back one record, then recompute the buttons.
        /// </summary>
        private void toolStripButtonPreRecord_Click(object sender, EventArgs e)
        {
            catalogEdit.NavItemIds = listItemIds;
            catalogEdit.OpenPreviousRecord();
            SetNavBtnEnableStatus();
        }

        /// <summary>
        /// Same pattern: pass the list, move forward one record, then recompute the buttons.
        /// </summary>
        private void toolStripButtonNextRecord_Click(object sender, EventArgs e)
        {
            catalogEdit.NavItemIds = listItemIds;
            catalogEdit.OpenNextRecord();
            SetNavBtnEnableStatus();
        }

        /// <summary>
        /// Same pattern: pass the list, jump to the last record, then recompute the buttons.
        /// </summary>
        private void toolStripButtonEndRecord_Click(object sender, EventArgs e)
        {
            catalogEdit.NavItemIds = listItemIds;
            catalogEdit.OpenEndRecord();
            SetNavBtnEnableStatus();
        }
    }
}
