/*
 * Shows a two-pane browser for category-based base data: the left tree holds the category
 * hierarchy loaded by a stored procedure, and the right pane holds a BusinessDataList for the
 * category last left-clicked. The constructor builds the whole tree once through AddTree, and
 * NodeItemClick then creates a fresh list for the clicked node, enables or disables the toolbar by
 * its row count, and swaps it in through SwitchPanel. Toolbar handlers pass record work (new,
 * edit, delete, export, filter, exit) to whatever list businessDataList1 currently refers to. The
 * context-menu handlers add, rename and delete categories in the itemGroup table and mirror each
 * change onto the selected tree node. Printing builds a data set from the list's model view, and
 * the query button searches the tree by node Name.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections;
using System.Data;

using Framework.Rails;
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Print;
using Framework.ActiveRecord;
using Framework.ClientComponents;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;

using System.Data.Common;
using System.Data.SqlClient;

using Nii.JSON;

using Framework.Rails.Gui;

using System.Collections.Generic;
using System.Timers;

namespace Framework.Rails.Gui
{
    // 基本档案明细界面
	internal partial class BusinessDataCatalog : System.Windows.Forms.UserControl
    {
        Nii.JSON.JSONObject item;
        string _businessDataSqlTableName;
        string _listViewName;
        string _editViewName;
        private string _titleName;
        /// <summary>
        /// Passed both to the category-tree procedure in the constructor and as "classTypeID" in
        /// the list arguments, so tree and list are filtered by the same type.
        /// </summary>
        int _classTypeID;

        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ImageList imageList;

        #region 自定义方法
	    /// <summary>
	    /// Returns the ImageList slot for an image, adding it on first use so the tree's icon
	    /// indexes stay stable across calls; if no ImageList exists the method returns 0.
	    /// </summary>
	    public int GetImageIndexFromImageList(Image image) 
	    {
	        if (imageList == null) {
	            return 0;
	        }
	        
	        // The cache is keyed by the image's hash code, so passing the same object again
	        // returns its earlier index instead of adding a duplicate; a Hashtable lookup of a
	        // missing key yields null, which marks the first sighting.
	        int imageHashCode = image.GetHashCode();
	        if (imageIndex[imageHashCode] == null) {
	            imageList.Images.Add(image);
	            // The newly added image is the last one, so its index is Count - 1; for example
	            // the first image added gets 0, the second 1.
	            imageIndex[imageHashCode] = imageList.Images.Count - 1;
	        }
	        
	        return (int)imageIndex[imageHashCode];
	    }
        #endregion

        IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();

        /// <summary>
        /// Maps an image hash code to its index in imageList; filled only by
        /// GetImageIndexFromImageList.
        /// </summary>
        System.Collections.Hashtable imageIndex = new System.Collections.Hashtable();

        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private Label label1;
        private LinkLabel linkLabel;
        private System.Windows.Forms.ContextMenuStrip CatalogContextMenu;
        private System.Windows.Forms.ToolStripMenuItem NewCatalog;
        private System.Windows.Forms.ToolStripMenuItem ModifyCatalog;
        private System.Windows.Forms.ToolStripMenuItem DeleteCatalog;
        private ToolStripButton toolStripButtonExport;
        private ToolStripButton toolStripButtonExit;
        private ToolStripSplitButton toolStripSplitButtonPreview;
        private ToolStripMenuItem ToolStripPreviewDialog;
        private ToolStripSplitButton toolStripSplitButtonPrint;
        private ToolStripMenuItem ToolStripPrintDialog;
        private ToolStripButton toolStripButtonFilter;
        private ToolStripSeparator toolStripSeparator2;
        private BusinessDataList businessDataList1;
        private ToolStripButton toolStripBtnQuery;

        // 树相关的属性
        private string _sCurrNodeParentID;
        /// <summary>
        /// Holds the Tag of the last left-clicked node as a string ("0" for the root); new records
        /// created from the toolbar are placed under this category.
        /// </summary>
        private string _sCurrNodeID;
        private int _iCurrNodeLevel;
        /// <summary>
        /// Set in the constructor from classTypeID and used in the root caption, the query form and
        /// the not-found message.
        /// </summary>
        private string _strBusObjName;
        private string _sSelectClassNumber;
        private string _sSelectClassName;

        /// <summary>
        /// Builds the control and fills the category tree immediately; any failure while loading
        /// the tree is logged and leaves the tree as far as it was built.
        /// </summary>
        public BusinessDataCatalog(string businessDataSqlTableName, string listViewName, string editViewName, string catalogName, int classTypeID)
        {
            // Set before InitializeComponent so the designer's AutoScaleMode.Font scaling measures
            // against this font.
            this.Font = Utility.SystemFont;

            InitializeComponent();
            // These assignments replace the designer's resource images with icons from
            // ResourceService, so they must run after InitializeComponent has created the buttons.
            toolStripButtonDelete.Image = ResourceService.GetBitmap("Icons.16x16.DeleteIcon");
            toolStripButtonNew.Image = ResourceService.GetBitmap("Icons.16x16.New");
            toolStripButtonEdit.Image = ResourceService.GetBitmap("Icons.16x16.TextFileIcon");
            
            toolStripButtonExport.Image = ResourceService.GetBitmap("Icons.16x16.Export");
            toolStripButtonFilter.Image = ResourceService.GetBitmap("Icon.16x16.Filter1");


            
            toolStripBtnQuery.Image = ResourceService.GetBitmap("HtmlHelp2.16x16.Search");
            toolStripSplitButtonPreview.Image = ResourceService.GetBitmap("Icons.16x16.Preview");
            ToolStripPreviewDialog.Image = ResourceService.GetBitmap("Icons.16x16.OtherReport");

            toolStripSplitButtonPrint.Image = ResourceService.GetBitmap("Icons.16x16.Print");
            ToolStripPrintDialog.Image = ResourceService.GetBitmap("Icons.16x16.OtherReport");
            toolStripButtonExit.Image = ResourceService.GetBitmap("Icons.16x16.Exit");

            _businessDataSqlTableName = businessDataSqlTableName;
            _listViewName = listViewName;
            _editViewName = editViewName;
            _classTypeID = classTypeID;
            _titleName = catalogName;
            // Class type 1 gives the customer label and 8 the supplier label; any other value
            // leaves _strBusObjName null, so the root caption becomes just "所有".
            switch (classTypeID)
            {
                case 1:
                    _strBusObjName = "客户";
                    break;
                case 8:
                    _strBusObjName = "供应商";
                    break;
            }

            try
            {
                    using (WaitCursor wait = new WaitCursor()) {
                        // Single quotes in the table name are doubled before being placed in the
                        // quoted argument; for example table "t_Item" with type 1 yields EXEC
                        // p_BaseDataCategoryTree 't_Item', 1.
                        string sql = "EXEC p_BaseDataCategoryTree '" + (_businessDataSqlTableName ?? string.Empty).Replace("'", "''") + "', " + _classTypeID; 
                        DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
                        // Only the first result table is read; the tree code expects the columns
                        // FID, FParentID, FNumber, FName and FDetail.
                        DataTable table = ds.Tables[0];
                        DataView dvCatalog = new DataView(table); 		

                        this.treeView.Nodes.Clear();
                        // The open and closed icons are registered first and become the tree
                        // defaults, so any node without its own ImageIndex shows the closed icon.
                        this.treeView.SelectedImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Open"));
                        this.treeView.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Closed"));

                        string sNodeCaption = "所有" + _strBusObjName;
                        TreeNode node = new TreeNode();
                        node.Text = sNodeCaption;
                        // The root has an empty Name and an int Tag of 0 while every child has a
                        // string Tag, so code reading Tag should go through ToString.
                        node.Name = "";
                        node.Tag = 0;  // id 为0，为最顶层
                        this.treeView.Nodes.Add(node);  

                        // Starting at parent 0 attaches every row whose FParentID is 0 directly
                        // under the synthetic root.
                        AddTree(dvCatalog, 0, node);
                        // Expands only the root, so the first level of categories is visible and
                        // deeper levels stay collapsed.
                        this.treeView.Nodes[0].Expand();
                    }                
            }
			catch (Exception exception) 
			{
				LoggingService.Error(exception);
			}
        }

		/// <summary>
		/// 填充节点成树
		/// </summary>
		public void AddTree(DataView dvTree,  int ParentID,  TreeNode  pNode)
		{
            // Selects on the view's underlying table, so any RowFilter or sort on the view has no
            // effect here; for ParentID 5 the filter text is "FParentID = 5".
            DataRow[] rows = dvTree.Table.Select(string.Format("FParentID = {0}", ParentID));
			
			// 遍历行节点
			foreach (System.Data.DataRow dr in rows)
			{
				TreeNode node = new TreeNode();

                // Display text is the number followed by the name in parentheses, for example
                // FNumber "01.02" and FName "Tools" give "01.02(Tools)"; Name keeps the bare
                // number for FindNode.
                node.Text = dr["FNumber"].ToString() + "(" + dr["FName"].ToString() + ")";
                node.Name = dr["FNumber"].ToString();                
                 node.Tag = dr["FID"].ToString();
                 node.ToolTipText = dr["FName"].ToString();

                // FDetail equal to 1 marks a detail (leaf) category and gets the leaf icon; any
                // other value gets the closed folder icon.
                if (Convert.ToInt32(dr["FDetail"]) == 1)
                {
                    node.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Leaf"));
                }
                else
                {
                    node.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Closed"));
                }                

				pNode.Nodes.Add(node);
				// Recurses with this row's FID as the next parent, so the rows must form a tree; a
				// row that is its own ancestor would recurse until the stack overflows.
				AddTree(dvTree, int.Parse(dr["FID"].ToString()), node);
			}
		}

        /// <summary>
        /// Adds every row of the view, honoring its filter, as a flat child of pNode without
        /// recursion and without an icon of its own, so the tree default icon applies.
        /// </summary>
        public void AddLeafNode(DataView dvTree, TreeNode pNode) {
            foreach (System.Data.DataRowView dr in dvTree) {
                TreeNode node = new TreeNode();
                node.Text = dr["FNumber"].ToString() + "(" + dr["FName"].ToString() + ")";
                node.Name = dr["FNumber"].ToString();
                node.Tag = dr["FID"].ToString();
                node.ToolTipText = dr["FName"].ToString();

                pNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// On a left click, opens the list for the clicked category and refreshes toolbar state;
        /// right clicks fall through without any action here.
        /// </summary>
        private void NodeItemClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try 
            {
                if (e.Button == MouseButtons.Left)
                {                    
                    // Guards against nodes with no Tag, since the Tag supplies the business object
                    // ID.
                    if (e.Node.Tag == null)
                        return;

                    string caption = e.Node.Text;
                    string businessObjectID = e.Node.Tag.ToString();
                    _sCurrNodeID = e.Node.Tag.ToString();
                    string businessObjectNumber = e.Node.Name;
                    // These keys are the arguments the list view receives; businessObjectID is the
                    // category ID from the node Tag, "0" for the root.
                    JSONObject args = new JSONObject()
                        .put("caption", caption)
                        .put("view", _listViewName)
                        .put("edit_view", _editViewName)
                        .put("image", "Icons.16x16.Catalog")
                        .put("businessObjectID", businessObjectID)
                        .put("classTypeID", _classTypeID);
                                        

                    using (new WaitCursor()) 
                    {
                        // Without a list view name no new list is made, so businessDataList1 keeps
                        // the previous instance and SwitchPanel re-adds that one.
                        if (!string.IsNullOrEmpty(_listViewName))
                        {
                            // A new BusinessDataList is created on each click rather than
                            // reloading the old one; the field then refers to the new instance for
                            // every toolbar handler.
                            businessDataList1 = new BusinessDataList();
                            businessDataList1.Show(_listViewName, args);

                            // With zero rows the edit, delete, export, filter, print and preview
                            // commands are disabled; New stays enabled so a first record can still
                            // be added.
                            if (businessDataList1.ListDataRowCount == 0)
                            {// 如果数据为0，则菜单为灰色
                                toolStripButtonEdit.Enabled = false;
                                toolStripButtonDelete.Enabled = false;
                                toolStripButtonExport.Enabled = false;
                                toolStripButtonFilter.Enabled = false;
                                toolStripSplitButtonPrint.Enabled = false;
                                ToolStripPrintDialog.Enabled = false;
                                toolStripSplitButtonPreview.Enabled = false;
                                ToolStripPreviewDialog.Enabled = false;
                            }
                            else
                            {
                                toolStripButtonEdit.Enabled = true;
                                toolStripButtonDelete.Enabled = true;
                                toolStripButtonExport.Enabled = true;
                                toolStripButtonFilter.Enabled = true;
                                toolStripSplitButtonPrint.Enabled = true;
                                ToolStripPrintDialog.Enabled = true;
                                toolStripSplitButtonPreview.Enabled = true;
                                ToolStripPreviewDialog.Enabled = true;
                            }
                        }                        

                        if (businessDataList1 != null)
                        {
                            SwitchPanel(businessDataList1);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggingService.Error(exception);
            }
        }

        /// <summary>
        /// Replaces the right pane's content with o, saving the outgoing list's memento and moving
        /// the RowChanged subscription from the old list to the new one.
        /// </summary>
        private void SwitchPanel(System.Windows.Forms.Control o)
        {
            if (o != null)
            {
                // Index 0 is the designer list at first, with the two hidden labels after it;
                // after the first swap the pane holds only the new control.
                BusinessDataList l = splitContainerRight.Panel2.Controls[0] as BusinessDataList;
                if (l != null)
                {
                    // The memento is saved and the handler removed before Clear, while the old
                    // list is still reachable through the pane.
                    l.OnSaveMemento();
                    l.RowChanged -= OnCatalogListRowChanged;
                }

                o.Dock = System.Windows.Forms.DockStyle.Fill;
                // Clear also removes the hidden label and link label added by the designer.
                splitContainerRight.Panel2.Controls.Clear();
                splitContainerRight.Panel2.Controls.Add(o);

                l = splitContainerRight.Panel2.Controls[0] as BusinessDataList;
                if (l != null)
                {
                    // Loading the memento after the add lets the new list restore its saved state
                    // once it is hosted.
                    l.OnLoadMemento();
                    l.RowChanged += OnCatalogListRowChanged;
                }
            }
        }

        void OnCatalogListRowChanged(object sender, CommonEventArgs<int> e)
        {
        }

        private void OnChanged(object sender, EventArgs e)
        {
            BusinessDataList l = splitContainer.Panel2.Controls[0] as BusinessDataList;
            if (l != null)
            {
                l.RefreshData();
            }
        }

        private void CheckSave()
        {
            IModifable l = splitContainer.Panel2.Controls[0] as IModifable;
            if (l != null && l.IsDirty)
            {
                if (MessageService.AskQuestion(this, "${res:MainWindow.SaveChangesMessage}"))
                {
                    l.SaveRecord();
                }
            }
        }

        /// <summary>
        /// Opens a modal BusinessDataForm for a new record in the current category; errors are
        /// shown on the status bar instead of being thrown.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            try{
                // Item is null until a category has been opened, so this prompts the user to pick
                // a category first.
                if (businessDataList1.Item!=null){
                    string editView = businessDataList1.Item.optString("edit_view");
                    // The current node ID is passed so the new record is created under the
                    // category last clicked in the tree.
                    BusinessDataForm frmBD = new BusinessDataForm(editView, businessDataList1.Item, this._sCurrNodeID);
                    frmBD.Text = this._titleName;
                    frmBD.BusinessDataList = businessDataList1;
                    frmBD.Owner = WorkbenchSingleton.Workbench as Form;
                    frmBD.ShowDialog(WorkbenchSingleton.MainForm);
                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed explicitly here.
                    frmBD.Dispose();
                }
                else{
                    StatusBarService.SetMessage("请先选择类别，再新增！", MessageType.Warning);
                }                
            }
            catch (Exception exception)
            {
                StatusBarService.SetMessage(exception.Message, MessageType.Error);
            }

        }

        /// <summary>
        /// Editing and deleting are delegated to the current list; NodeItemClick disables both
        /// buttons when the list has no rows.
        /// </summary>
        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            businessDataList1.ShowEditDialog();
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            businessDataList1.DeleteRecord();
        }
        #region 属性

        public string ListViewName
        {
            get { return _listViewName; }
        }
        public string EditViewName
        {
            get { return _editViewName; }
        }
        public int ClassTypeID
        {
            get { return _classTypeID; }
        }
        #endregion

        #region 目录树，右菜单部分

        /// <summary>
        /// 右键新增菜单点击
        /// </summary>
        private void NewCatalog_Click(object sender, EventArgs e)
        {
            // Opens CatalogEditForm in add mode for a subcategory and, on OK, appends the new node
            // under the tree's selected node.
            string sCaption;
            string sClassNumber;
            string sID;
            CatalogEditForm frmTemp = new CatalogEditForm(_sSelectClassNumber, _sSelectClassName);
            frmTemp.ClassTypeID = _classTypeID;
            frmTemp.ParentID = _sCurrNodeParentID;
            
            frmTemp.Level = _iCurrNodeLevel;
            frmTemp.EditType = EditType.Add;
            frmTemp.ShowDialog();
            // The number, name and ID are read from the form before the result check; they are
            // used only when the dialog returns OK.
            sClassNumber = frmTemp.NodeNumber;
            sCaption = frmTemp.NodeName;
            sID = frmTemp.NodeTag;
            if (frmTemp.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                TreeNode node = new TreeNode();
                node.Name = sClassNumber;
                node.Text = sClassNumber + "(" + sCaption + ")";
                node.ToolTipText = sCaption;
                node.Tag = sID; 
                // The new node has no ImageIndex of its own, so it shows the tree's default closed
                // icon.
                this.treeView.SelectedNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// 右键修改菜单点击
        /// </summary>
        private void ModifyCatalog_Click(object sender, EventArgs e)
        {
            string strCaption, strClassNumber;
            // Full modification is allowed only when the category has neither detail rows nor
            // subcategories; either count above zero turns it off.
            bool bModifyAll = true;
            int FDetailCount;
            int FSubCount;
            string sql;

            // Counts detail records in the data table that point at the category through
            // itemGroup_id.
            sql = "SELECT COUNT(*) AS FDetailCount FROM " + _businessDataSqlTableName + " WHERE itemGroup_id = " + _sCurrNodeParentID; 
            DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
            FDetailCount = Convert.ToInt32(ds.Tables[0].Rows[0]["FDetailCount"]);
            if (FDetailCount > 0) {
                bModifyAll = false;
            }
            // Counts child categories in itemGroup that name this category as parent.
            sql = "SELECT COUNT(*) AS FSubCount FROM itemGroup WHERE parentID = " + _sCurrNodeParentID;
            DataSet ds2 = ActiveRecordset.ExecuteDataSet(sql);
            FSubCount = Convert.ToInt32(ds2.Tables[0].Rows[0]["FSubCount"]);
            if (FSubCount > 0)
            {
                bModifyAll = false;
            }

            // The last dot-separated segment is the category's own code; for example "01.02.003"
            // splits into three parts and yields "003".
            string[] sNumberArray = _sSelectClassNumber.Split('.');
            int iLength = sNumberArray.Length;
            string sCurCatalogNum = sNumberArray[iLength - 1];
            CatalogEditForm frmTemp = new CatalogEditForm(_sSelectClassNumber, _sSelectClassName, sCurCatalogNum, bModifyAll);
            frmTemp.ClassTypeID = _classTypeID;
            frmTemp.ParentID = _sCurrNodeParentID;
            frmTemp.EditType = EditType.Modify;
            
            frmTemp.ShowDialog();
            strClassNumber = frmTemp.NodeNumber;
            strCaption = frmTemp.NodeName;
            // On OK only the node's text and Name change; its Tag, and so its ID, stays the same.
            if (frmTemp.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                this.treeView.SelectedNode.Text = strClassNumber + "(" + strCaption + ")";
                this.treeView.SelectedNode.Name = strClassNumber;
                // Keeps the cached name in step with the rename so later uses of it see the new
                // value.
                _sSelectClassName = strCaption;  //如果刷新列表时要传入类型名称时，该值已改变，用以更新
            }
        }

        /// <summary>
        /// 右键删除菜单点击
        /// </summary>
        private void DeleteCatalog_Click(object sender, EventArgs e)
        {
            // Deletes the category only when it has no detail records and no subcategories and the
            // user confirms; each refusal shows a message and returns.
            int FDetailCount;
            int FSubCount;
            string sql;

            sql = "SELECT COUNT(*) AS FDetailCount FROM " + _businessDataSqlTableName + " WHERE itemGroup_id = " + _sCurrNodeParentID; 
            DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
            FDetailCount = Convert.ToInt32(ds.Tables[0].Rows[0]["FDetailCount"]);
            if (FDetailCount > 0) {
                MessageBox.Show("当前类别下还存在明细数据，不能删除！", "威凯提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            sql = "SELECT COUNT(*) AS FSubCount FROM itemGroup WHERE parentID = " + _sCurrNodeParentID;
            DataSet ds2 = ActiveRecordset.ExecuteDataSet(sql);
            FSubCount = Convert.ToInt32(ds2.Tables[0].Rows[0]["FSubCount"]);
            if (FSubCount > 0)
            {
                MessageBox.Show("当前类别下还存在子类别，不能删除！", "威凯提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }


            if(MessageBox.Show("请确定是否删除当前类别？", "威凯提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk)== System.Windows.Forms.DialogResult.Yes) {
                sql = "DELETE FROM itemGroup WHERE id = " + _sCurrNodeParentID;
                // The node is removed from the tree only when the DELETE affected at least one
                // row, so tree and table stay in step.
                int iCount = ActiveRecordset.ExecuteNonQuery(sql);
                if (iCount > 0)
                {
                    this.treeView.SelectedNode.Remove();
                    MessageBox.Show("删除成功！", "威凯提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
                
        /// <summary>
        /// 执行打印或预览
        /// </summary>
        /// <param name="mode">打印/预览模块</param>
        private void ExecutePrint(PrintMode mode)
        {
            // Prints or previews the print data set in the given mode; errors are logged and
            // reported on the status bar.
            try
            {
                // DataSetForPrint builds a new data set on every read, so the null check, the row
                // count and the call each query again; an empty or missing first table shows the
                // "nothing to print" message.
                if (DataSetForPrint != null && DataSetForPrint.Tables[0].Rows.Count > 0)
                    PrintService.Show(mode, DataSetForPrint, "LIST");
                else
                    InformationService.Show("当前无打印的内容", MessageType.Information);
            }
            catch (System.Exception exception)
            {
                LoggingService.Error(exception);
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.PrintingExceptionMessage}", MessageType.Error);
            }
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        public void PreviewDialog()
        {
            ExecutePrint(PrintMode.PreviewDialog);
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void PrintDialog()
        {
            ExecutePrint(PrintMode.PrintDialog);
        }

        /// <summary>
        /// Builds the print data from the current list's model view; returns null when neither
        /// "print_dataset" nor "dataset" is set.
        /// </summary>
        protected DataSet DataSetForPrint
        {
            get
            {
                DataSet data = null;
                // "print_dataset" wins, then "dataset", then the empty string, which the next
                // check treats as no data set.
                string datasetName = businessDataList1.ModelView.optString("print_dataset", businessDataList1.ModelView.optString("dataset", string.Empty));
                if (!string.IsNullOrEmpty(datasetName))
                {
                    ActiveRecordset ar = new ActiveRecordset(datasetName);
                    data = ar.Find();
                }
                return data;
            }
        }
        #endregion

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            // Export and exit act on whichever list the last node click created.
            businessDataList1.Export();
        }

        private void toolStripButtonPreview_Click(object sender, EventArgs e)
        {
            ExecutePrint(PrintMode.Preview);
        }

        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            ExecutePrint(PrintMode.Print);
        }

        private void ToolStripPreviewDialog_Click(object sender, EventArgs e)
        {
            PreviewDialog();
        }

        private void ToolStripPrintDialog_Click(object sender, EventArgs e)
        {
            PrintDialog();
        }

        private void toolStripButtonExit_Click(object sender, EventArgs e)
        {
            businessDataList1.Exit();
        }

        private void toolStripButtonFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // Filtering needs an opened category, so nothing happens until Item is set; errors
                // go to the status bar.
                if (businessDataList1.Item!=null){
                    businessDataList1.Filter();
                }
                
            }
            catch (Exception exception)
            {
                StatusBarService.SetMessage(exception.Message, MessageType.Error);
            }
        }

        private void toolStripBtnQuery_Click(object sender, EventArgs e)
        {
            // Asks for a code and, on OK, selects and fully expands the first tree node whose Name
            // equals it.
            BusinessDataQueryForm frm = new BusinessDataQueryForm(_strBusObjName);
            frm.ShowDialog();
            if (frm.DialogResult == System.Windows.Forms.DialogResult.OK) {
                // The search starts at the root, whose Name is empty, so an empty code matches the
                // root itself.
                TreeNode node = FindNode(treeView.Nodes[0], frm.QueryNumber);
                if (node != null) {
                    treeView.SelectedNode = node;
                    node.ExpandAll();
                }
                else {
                    MessageService.ShowMessage("未找到指定代码的" + _strBusObjName);
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search for a node by exact, case-sensitive Name; returns the
        /// first match or null.
        /// </summary>
        private TreeNode FindNode(TreeNode tnParent, string strNodeName)
        {
            if (tnParent == null)
                return null;
            if (tnParent.Name == strNodeName)
                return tnParent;
            	
            TreeNode tnRet = null;

            // Stops at the first subtree that returns a match, so with duplicate numbers the
            // earliest one in tree order wins.
            foreach (TreeNode tn in tnParent.Nodes) {
                tnRet = FindNode(tn, strNodeName);
                if (tnRet != null)
                    break;
            }
            return tnRet;
        }
	}
}
