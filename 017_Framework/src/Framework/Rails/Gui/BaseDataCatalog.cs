/*
 * Shows a category tree on the left and a list of base-data records on the right. The constructor
 * loads the tree once from itemGroup rows for one class type. A left click on a node builds a JSON
 * parameter set, shows a new ItemCatalogList in the right pane and sets the toolbar from its row
 * count. A right click stores the node's tag, number, full name and depth in fields and opens the
 * category menu; the add, rename and delete handlers read those fields, so they depend on that
 * right click having run first. The toolbar buttons pass their work to whichever ItemCatalogList
 * is current.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Framework.Base;
using Framework.Kernel;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Nii.JSON;
using C1.Win.C1FlexGrid;
using Framework.ClientComponents;
namespace Framework.Rails.Gui
{
	public partial class BaseDataCatalog : System.Windows.Forms.UserControl
	{
        private IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();
        private string _baseDataSqlTableName;        
        private string _listViewName;
        private string _editViewName;
        private string _titleName;
        private int _classTypeID;
        private string _sCurrNodeParentID;
        /// <summary>
        /// Set on each left click to the clicked node's Tag, then passed to BaseDataForm when a new
        /// record is created.
        /// </summary>
        private string _sCurrNodeID;
        /// <summary>
        /// Right-clicked node depth plus one, so a child of the root (Level 0) gets 1. It is handed
        /// to CatalogEditForm as the level of a new child category.
        /// </summary>
        private int _iCurrNodeLevel;
        /// <summary>
        /// Number and tooltip full name of the right-clicked node. The add and rename handlers use
        /// them as the parent prefix or as the text to split.
        /// </summary>
        private string _sSelectClassNumber;
        private string _sSelectClassName;
        private JSONObject item;

        /// <summary>
        /// Maps an image's hash code to its index in imageList, so adding the same bitmap again
        /// reuses the existing slot.
        /// </summary>
        private System.Collections.Hashtable imageIndex = new System.Collections.Hashtable();
        public BaseDataCatalog(string baseDataSqlTableName, string listViewName,string editViewName,string catalogName,int classTypeID)
		{
            this.Font = Utility.SystemFont;
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

            toolStripButtonDelete.Image = ResourceService.GetBitmap("Icons.16x16.DeleteIcon");
            toolStripButtonNew.Image    = ResourceService.GetBitmap("Icons.16x16.New");
            toolStripButtonEdit.Image   = ResourceService.GetBitmap("Icons.16x16.TextFileIcon");
            
            toolStripButtonExport.Image = ResourceService.GetBitmap("Icons.16x16.Export");
            toolStripButtonFilter.Image = ResourceService.GetBitmap("Icon.16x16.Filter1");
            toolStripButtonSetting.Image = ResourceService.GetBitmap("Icons.16x16.Set");
            toolStripButtonBarcode.Image = ResourceService.GetBitmap("Icons.16x16.Barcode");
            BtnBatchModify.Image = ResourceService.GetBitmap("Icon.16x16.BatchModify");

            toolStripSplitButtonPreview.Image = ResourceService.GetBitmap("Icons.16x16.Preview");
            ToolStripPreviewDialog.Image = ResourceService.GetBitmap("Icons.16x16.OtherReport");
            toolStripSplitButtonPrint.Image = ResourceService.GetBitmap("Icons.16x16.Print");
            ToolStripPrintDialog.Image = ResourceService.GetBitmap("Icons.16x16.OtherReport");

            toolStripButtonExit.Image   = ResourceService.GetBitmap("Icons.16x16.Exit");
            toolStripButtonNew.Enabled = true;
            toolStripButtonDelete.Enabled = false;
            toolStripButtonEdit.Enabled = false;
            toolStripButtonExport.Enabled = false;
            toolStripButtonFilter.Enabled = false;
            toolStripButtonSetting.Enabled = false;
            toolStripButtonBarcode.Enabled = false;
            BtnBatchModify.Enabled = false;
            toolStripSplitButtonPreview.Enabled = false;
            ToolStripPreviewDialog.Enabled = false;
            toolStripSplitButtonPrint.Enabled = false;
            ToolStripPrintDialog.Enabled = false;
            toolStripButtonExit.Enabled = true;

            _baseDataSqlTableName = baseDataSqlTableName;
            _listViewName = listViewName;
            _editViewName = editViewName;
            _classTypeID = classTypeID;
            _titleName = catalogName;

            // Any failure while loading is logged and swallowed. The control is still built, but
            // the tree may be empty or only partly filled.
            try
            {
                using (new WaitCursor())
                {
                    ActiveRecordset activeTable = new ActiveRecordset("itemGroup");
                    // Only category rows are loaded, filtered by detail = 0 and by this control's
                    // class type id.
                    activeTable.Find(string.Format("detail = 0 AND itemClass_id = {0}", classTypeID));
                    DataTable dtTree = activeTable.DataSet.Tables[0];
                    DataView dvTree = new DataView(dtTree);
                    treeView.Nodes.Clear();
                    // The open and closed folder bitmaps are registered in imageList, and their
                    // indexes become the tree's default images.
                    treeView.SelectedImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Open"));
                    treeView.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Closed"));
                    treeView.ShowNodeToolTips = true;
                    string topCatalogName = "所有" + catalogName;
                    TreeNode pNode = new TreeNode();
                    pNode.Text = topCatalogName;
                    pNode.Name = "";
                    // The root's tag is 0 and AddTree starts at parent 0, so top-level categories
                    // are the rows whose parentID is 0. ToNodeId also turns this tag into 0.
                    pNode.Tag = 0; //树的根节点标记为0
                    treeView.Nodes.Add(pNode);
                    AddTree(dvTree, 0, pNode);
                    treeView.Nodes[0].Expand();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// 根据DATAVIEW添加树形目录
        /// </summary>
        /// <param name="dvTree"></param>
        /// <param name="ParentID"></param>
        /// <param name="pNode"></param>
        public void AddTree(DataView dvTree, int ParentID, TreeNode pNode)
        {
            // Rows are selected from the view's underlying table, not through the view. Recursion
            // stops at rows that have no children. Example: rows (id 5, parent 0) and (id 9,
            // parent 5) give root → 5 → 9. Each node's Text is "number(name)", its Name is the
            // number, its Tag is the id as a string, and its tooltip is fullName.
            DataRow[] rows = dvTree.Table.Select("parentID = " + ParentID);
            foreach (DataRow dr in rows)
            {
                TreeNode myNode = new TreeNode();
                myNode.Text = dr["number"].ToString() + "(" + dr["name"].ToString() + ")";
                myNode.Name = dr["number"].ToString();
                myNode.Tag = dr["id"].ToString();
                myNode.ToolTipText = dr["fullName"].ToString(); 
                pNode.Nodes.Add(myNode);
                // Recurses with this row's id as the next parent. int.Parse throws if an id is not
                // numeric, and the constructor then logs the exception.
                AddTree(dvTree, int.Parse(dr["id"].ToString()), myNode);

            }
        }
        /// <summary>
        /// 单击节点时运行的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeItemClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // Tags come from the constructor or from NewCatalog_Click. A node without one
                    // is ignored.
                    if (e.Node.Tag == null) return;
                    string text = e.Node.Text;
                    string groupid = e.Node.Tag.ToString();
                    _sCurrNodeID = e.Node.Tag.ToString();
                    
                    string groupNumber = e.Node.Name;
                    string groupFullNumber = groupNumber;
                    string groupFullName = e.Node.ToolTipText;
                    string groupClassID = _sCurrNodeID;
                    
                    // The list view receives the node's caption, both view names, the group id and
                    // number, and the full number, name and class id. The full number here is only
                    // the node's Name.
                    JSONObject param = new JSONObject()
                                     .put("caption", text)
                                     .put("view", _listViewName)
                                     .put("edit_view", _editViewName)
                                     .put("image", "Icons.16x16.Catalog")
                                     .put("itemGroup_id", groupid)
                                     .put("itemGroup_number", groupNumber)
                                     .put("FClassFullNumber", groupFullNumber)
                                     .put("FClassFullName", groupFullName)
                                     .put("FClassID",groupClassID);                    
                    using (new WaitCursor())
                    {
                        if (!string.IsNullOrEmpty(_listViewName))
                        {
                            // A new ItemCatalogList is created on every left click. The field now
                            // points to it, so the toolbar handlers act on the newest list. The
                            // toolbar is updated from its row count before it is placed in the
                            // panel.
                            itemCatalogList1 = new ItemCatalogList();
                            itemCatalogList1.Show(_listViewName, param);
                            SetToolbarBtnEnableStatus();
                        }
                        if (itemCatalogList1 != null)
                        {
                            SwitchPanel(itemCatalogList1);
                        }
                    }
                }
                else if(e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    
                    // Despite the field name, this holds the clicked node's own tag. The
                    // context-menu handlers use it as the id of the selected category, and
                    // NewCatalog_Click passes it as the parent of the new child.
                    _sCurrNodeParentID=e.Node.Tag.ToString();                    
                    _iCurrNodeLevel=e.Node.Level + 1;
                    _sSelectClassNumber = e.Node.Name.ToString();

                    _sSelectClassName = e.Node.ToolTipText;
                    // The clicked node is selected here because the menu handlers work on
                    // treeView.SelectedNode.
                    treeView.SelectedNode = e.Node;                    
                    CatalogContextMenu.Show(Control.MousePosition);
                    
                    
                }
            }
            catch (Exception ex)
            {

                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Replaces the right-hand pane's content. If the outgoing control is a BaseDataSelectList,
        /// its state is saved through OnSaveMemento and its RowChanged handler is removed before
        /// the pane is cleared. The incoming control then restores its state and gets the handler.
        /// The unhook must happen before removal so that the old list does not keep a reference to
        /// this control.
        /// </summary>
        private void SwitchPanel(Control o)
        {
            if (o != null)
            {
                BaseDataSelectList panel = splitContainerRight.Panel2.Controls[0] as BaseDataSelectList;
                if (panel != null)
                {
                    panel.OnSaveMemento();
                    panel.RowChanged -= OnCatalogListRowChanged;
                }

                o.Dock = DockStyle.Fill;
                splitContainerRight.Panel2.Controls.Clear();
                splitContainerRight.Panel2.Controls.Add(o);

                panel = splitContainerRight.Panel2.Controls[0] as BaseDataSelectList;
                if (panel != null)
                {
                    panel.OnLoadMemento();
                    panel.RowChanged += OnCatalogListRowChanged;
                }
            }
        }
        /// <summary>
        /// 判断数据列表中是否有数据
        /// 以决定删除按钮和编辑收否是否可以用
        /// </summary>
        private void SetToolbarBtnEnableStatus()
        {
            // With no rows, every data action is disabled, including barcode. New and Exit keep
            // the state they were given in the constructor.
            if (itemCatalogList1.ListDataRowCount == 0)
            {
                toolStripButtonEdit.Enabled = false;
                toolStripButtonDelete.Enabled = false;
                toolStripButtonExport.Enabled = false;
                BtnBatchModify.Enabled = false;
                toolStripButtonFilter.Enabled = false;
                toolStripButtonSetting.Enabled = false;
                toolStripButtonBarcode.Enabled = false;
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
                BtnBatchModify.Enabled = true;
                toolStripButtonFilter.Enabled = true;
                toolStripButtonSetting.Enabled = true;
                toolStripSplitButtonPrint.Enabled = true;
                ToolStripPrintDialog.Enabled = true;
                toolStripSplitButtonPreview.Enabled = true;
                ToolStripPreviewDialog.Enabled = true;
                
                // For these four class type ids the barcode button stays disabled even when the
                // list has rows.
                if (_classTypeID == 1000 || _classTypeID == 7|| _classTypeID ==2024||  _classTypeID ==2025)
                {
                    toolStripButtonBarcode.Enabled = false;
                }
                else
                {
                    toolStripButtonBarcode.Enabled = true;
                }
            }
        }
       
        private void OnCatalogListRowChanged(object sender, CommonEventArgs<int> e)
		{
		}

        private void OnChanged(object sender, EventArgs e)
        {
            BaseDataSelectList panel = splitContainer.Panel2.Controls[0] as BaseDataSelectList;
            if (panel != null)
            {
                panel.RefreshData();
            }
        }

		private void CheckSave()
		{
			IModifable panel = splitContainer.Panel2.Controls[0] as IModifable;
			if (panel != null && panel.IsDirty && MessageService.AskQuestion(this, "${res:MainWindow.SaveChangesMessage}")) {
				panel.SaveRecord();
			}
		}
        /// <summary>
        /// 打开对应的明细数据基础资料录入窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Item is non-null only after a node has been left-clicked and a list shown.
                // Before that, the handler only writes a warning to the status bar.
                if (itemCatalogList1.Item != null)
                {                    
                    string sEditViewName = itemCatalogList1.Item.optString("edit_view");
                    
                    string sCurrSelectedFullNumber= string.Empty; ;
                    string sCurrSelectedFullName=string.Empty; ;
                    string sCurrSelectedClassID=string.Empty; ;
                    // The class fields are read from the node currently selected in the tree. When
                    // the root is selected, the full number stays empty because the root text has
                    // no "(number)" part.
                    GetCurrSelNodeFullNumberName(ref sCurrSelectedFullNumber,ref sCurrSelectedFullName,ref sCurrSelectedClassID);

                    itemCatalogList1.Item.put("FClassFullNumber", sCurrSelectedFullNumber)
                                        .put("FClassFullName", sCurrSelectedFullName)
                                        .put("FClassID", sCurrSelectedClassID)
                                        .put("id", 0);   // a blank card, not the record last opened from the list
                    // The form is modeless and owned by the workbench. It receives the list,
                    // presumably so the list can be updated once the form saves.
                    BaseDataForm ManageForm = new BaseDataForm(sEditViewName, itemCatalogList1.Item, _sCurrNodeID);
                    ManageForm.Text = _titleName;
                    ManageForm.ItemCatalogList = itemCatalogList1;
                    ManageForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    ManageForm.Show(WorkbenchSingleton.MainForm);                    
                }
                else
                {
                    StatusBarService.SetMessage("请先选择类别，再新增！", MessageType.Warning);
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
        /// <summary>
        /// 获取当前树节点选中的全编码
        /// </summary>
        /// <param name="strFullNumber"></param>
        /// <param name="strFullName"></param>
        /// <param name="strClassID"></param>
        private void GetCurrSelNodeFullNumberName(ref string strFullNumber,ref string strFullName,ref string strClassID )
        {
            // Requires a selected node and throws otherwise. The full number is the text before
            // the first "(": "01.02(Steel)" gives "01.02". If the text has no "(" or starts with
            // one, the caller's value is left unchanged.
            strFullName = treeView.SelectedNode.ToolTipText;
            strClassID = treeView.SelectedNode.Tag.ToString();
            string sText = treeView.SelectedNode.Text;
            int i = sText.IndexOf("(");
            if (i>0)
            {
                strFullNumber = sText.Substring(0, i);
            }
            
        }
        /// <summary>
        /// 打开编辑数据的界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            string ClassFullNumber = string.Empty;
            string ClassFullName = string.Empty;
            string ClassID = string.Empty;
            GetCurrSelNodeFullNumberName(ref ClassFullNumber, ref ClassFullName, ref ClassID);

            // Only the class number and name are passed on. ItemCatalogList picks the record to
            // edit itself.
            itemCatalogList1.ShowEditDialog(ClassFullNumber, ClassFullName);
        }
        /// <summary>
        /// 删除当前的记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            
            C1.Win.C1FlexGrid.RowCollection rows = itemCatalogList1.SelectedDataRows;
            
            // After deleting, the toolbar is recalculated so the data buttons are turned off if
            // the list became empty.
            itemCatalogList1.DeleteRecord();
            SetToolbarBtnEnableStatus();
        }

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

        #region 客户端自定义物料的类别

        /// <summary>
        /// Returns 0 when parsing fails, for example for a null or non-numeric tag. That 0 matches
        /// the root's tag.
        /// </summary>
        private static int ToNodeId(string nodeId)
        {
            int id;
            int.TryParse(nodeId, out id);
            return id;
        }

        private void NewCatalog_Click(object sender, EventArgs e)
        {
            // The root's Name is empty. When the selected node is the root, the parent name is
            // dropped, so the new node's tooltip holds only its own name.
            if (treeView.SelectedNode.Name == treeView.Nodes[0].Name)
            {
                _sSelectClassName = "";
            }
            string nodeName;
            string nodeNumber;
            string nodeTag;
            // The parent's number and full name seed the dialog, and the parent id and level tell
            // it where the new category belongs. The dialog is modal, and its outputs are read
            // whatever the result.
            CatalogEditForm frm = new CatalogEditForm(_sSelectClassNumber, _sSelectClassName);
            frm.ClassTypeID = _classTypeID;
            frm.ParentID = _sCurrNodeParentID;
            frm.Level = _iCurrNodeLevel;      
            frm.EditType = EditType.Add;
            frm.ShowDialog();
            nodeNumber = frm.NodeNumber;
            nodeName = frm.NodeName;
            nodeTag = frm.NodeTag;
            // On OK a node is added under the selected node without reloading the tree. Its
            // tooltip extends the parent's full name with "_": parent "Metal" and new name "Steel"
            // give "Metal_Steel".
            if (frm.DialogResult == DialogResult.OK)
            {
                TreeNode node = new TreeNode();
                node.Name = nodeNumber;
                node.Text = nodeNumber + "(" + nodeName + ")";

                if (string.IsNullOrEmpty(_sSelectClassName))
                {
                    node.ToolTipText = nodeName; 
                }
                else
                {
                    node.ToolTipText = _sSelectClassName + "_" + nodeName;
                }
                node.Tag = nodeTag;

                treeView.SelectedNode.Nodes.Add(node);
            }
        }

        private void ModifyCatalog_Click(object sender, EventArgs e)
        {
            string nodeName;
            string nodeNumber;
            int iRelateItem;
            int iChildNode;
            bool bCanUpdate = true;
            
            // Counts detail records in the base-data table that point at the selected category. A
            // second count checks for child categories, and either count above zero blocks
            // renaming.
            string sSQLString = "SELECT COUNT(*) AS FDetailCount FROM "+ _baseDataSqlTableName +" WHERE itemGroup_id = " + ToNodeId(_sCurrNodeParentID);
            DataSet dataSet = ActiveRecordset.ExecuteDataSet(sSQLString);
            iRelateItem = Convert.ToInt32(dataSet.Tables[0].Rows[0]["FDetailCount"]);
            if (iRelateItem > 0)
            { 
                bCanUpdate= false;
            }
            sSQLString = "SELECT COUNT(*) AS FSubCount FROM itemGroup WHERE parentID = " + ToNodeId(_sCurrNodeParentID);
            DataSet dataSet1 = ActiveRecordset.ExecuteDataSet(sSQLString);
            iChildNode = Convert.ToInt32(dataSet1.Tables[0].Rows[0]["FSubCount"]);
            if (iChildNode > 0)
            {
                bCanUpdate = false;
            }
            if (!bCanUpdate)
            {
                MessageService.ShowWarning("当前类别下面存在子类别或者明细记录，不能修改！");
                return;
            }

            // Only the last segment of the number and name is offered for editing: "01.02.03"
            // gives "03", and "Metal_Steel" gives "Steel". Split always returns at least one
            // element, so the index is never negative.
            string[] arrTemp = _sSelectClassNumber.Split('.');

            string sNewClassNumber;
            int iLength = arrTemp.Length;
            sNewClassNumber = arrTemp[iLength - 1];

            string[] arrClassName = _sSelectClassName.Split('_');

            string sNewClassName;
            int iLengthName = arrClassName.Length;
            sNewClassName = arrClassName[iLengthName - 1];

            CatalogEditForm frm = new CatalogEditForm(_sSelectClassNumber, _sSelectClassName,sNewClassNumber,sNewClassName);
            frm.ClassTypeID =_classTypeID;
            frm.ParentID = _sCurrNodeParentID;
            frm.EditType = EditType.Modify;
            frm.ShowDialog();
            nodeNumber = frm.NodeNumber;
            nodeName = frm.NodeName;
            if (frm.DialogResult == DialogResult.OK)
            {
                // The node text shows only the last "_" segment of the returned full name, the
                // tooltip keeps the full name, and the field is updated so a later rename starts
                // from the new name.
                treeView.SelectedNode.Text = nodeNumber + "(" + nodeName.Substring(nodeName.LastIndexOf('_') + 1) + ")";
                treeView.SelectedNode.ToolTipText = nodeName;
                treeView.SelectedNode.Name = nodeNumber;

                _sSelectClassName = nodeName;
            }
        }
        /// <summary>
        /// 删除类别的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteCatalog_Click(object sender, EventArgs e)
        {
            // Deletion follows the same checks as renaming, detail records first and then child
            // categories, and each has its own message before returning.
            string sSQLString = "SELECT COUNT(*) AS FDetailCount FROM "+ _baseDataSqlTableName +" WHERE itemGroup_id = " + ToNodeId(_sCurrNodeParentID);
            DataSet dataSet = ActiveRecordset.ExecuteDataSet(sSQLString);
            int iRelateItem = Convert.ToInt32(dataSet.Tables[0].Rows[0]["FDetailCount"]);
            if (iRelateItem > 0)
            {
                MessageBox.Show("当前类别下还存在明细数据，不能删除！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            sSQLString = "SELECT COUNT(*) AS FSubCount FROM itemGroup WHERE parentID = " + ToNodeId(_sCurrNodeParentID);
            DataSet dataSet1 = ActiveRecordset.ExecuteDataSet(sSQLString);           
            int iChildNode = Convert.ToInt32(dataSet1.Tables[0].Rows[0]["FSubCount"]);
            if (iChildNode > 0)
            {
                MessageBox.Show("当前类别下还存在子类别，不能删除！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The row is deleted only after the user confirms. The node is removed from the tree
            // only when the DELETE reports at least one affected row, so the tree is unchanged if
            // nothing was deleted.
            if (MessageBox.Show("请确定是否删除当前类别？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                sSQLString = "DELETE FROM itemGroup WHERE id = " + ToNodeId(_sCurrNodeParentID);
                int iResult = ActiveRecordset.ExecuteNonQuery(sSQLString);
                if (iResult > 0)
                {
                    treeView.SelectedNode.Remove();
                    MessageBox.Show("删除成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion 客户端自定义物料的类别
        #region PreviewAndPrint
        /// <summary>
        /// Printing fails softly: an empty or missing dataset gives an information message, and
        /// exceptions are logged and shown in the status bar.
        /// </summary>
        private void ExecutePrint(Framework.Print.PrintMode mode)
        {
            try {
                if (DataSetForPrint != null && DataSetForPrint.Tables[0].Rows.Count > 0)
                    Framework.Print.PrintService.Show(mode, DataSetForPrint, "LIST");
                else
                    InformationService.Show("当前无打印的内容", MessageType.Information);
            } catch (Exception ex) {
                LoggingService.Error(ex);
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.PrintingExceptionMessage}", MessageType.Error);
            }
        }
        
        public void PreviewDialog()
        {
            ExecutePrint(Framework.Print.PrintMode.Preview);
        }
        
        public void PrintDialog()
        {
            ExecutePrint(Framework.Print.PrintMode.Print);
        }
        
        /// <summary>
        /// Uses the view's "print_dataset" name, or its "dataset" name when that is missing, and
        /// loads it with an unfiltered Find. Each read of the property runs a new query, so
        /// ExecutePrint queries twice.
        /// </summary>
        protected DataSet DataSetForPrint {
			get {
				DataSet dataSet = null;
                    string printDataSetName = itemCatalogList1.ModelView.optString("print_dataset", itemCatalogList1.ModelView.optString("dataset", string.Empty));
                    if (!string.IsNullOrEmpty(printDataSetName)) {
                        ActiveRecordset recordset = new ActiveRecordset(printDataSetName);
                        dataSet = recordset.Find();
                    }

				return dataSet;
			}
        }
        /// <summary>
        /// 引出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            itemCatalogList1.Export();
        }
        /// <summary>
        /// 预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonPreview_Click(object sender, EventArgs e)
        {
            // The list view's title is used as the print job name and as the page header. Preview
            // fits the grid to the page width, while the print path below only shows the print
            // dialog.
            String topCatalogName = itemCatalogList1.ModelView.optString("title");
            itemCatalogList1.Grid.PrintParameters.HeaderFont = new System.Drawing.Font("宋体", 12);
            itemCatalogList1.Grid.PrintParameters.Header = topCatalogName;
            itemCatalogList1.Grid.PrintGrid(topCatalogName, PrintGridFlags.FitToPageWidth | PrintGridFlags.ShowPreviewDialog);
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            String topCatalogName = itemCatalogList1.ModelView.optString("title");
            itemCatalogList1.Grid.PrintParameters.HeaderFont = new System.Drawing.Font("宋体", 12);
            itemCatalogList1.Grid.PrintParameters.Header = topCatalogName;
            itemCatalogList1.Grid.PrintGrid(topCatalogName, PrintGridFlags.ShowPrintDialog);
        }

        /// <summary>
        /// The "select format" menu item uses the report path through PrintService, not the grid
        /// printing used by the split button itself.
        /// </summary>
        private void ToolStripPreviewDialog_Click(object sender, EventArgs e)
        {
            PreviewDialog();
        }

        private void ToolStripPrintDialog_Click(object sender, EventArgs e)
        {
            PrintDialog();
        }
        #endregion
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonExit_Click(object sender, EventArgs e)
        {
            itemCatalogList1.Exit();          
        }
        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonFilter_Click(object sender, EventArgs e)
        {           
            try
            {
                // Filtering and column settings are allowed only once a list has been shown.
                // Exceptions go to the status bar.
                if (itemCatalogList1.Item != null)
                {                    
                    itemCatalogList1.Filter();       
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
        /// <summary>
        /// 选择列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonSetting_Click(object sender, EventArgs e)
        {            
            try
            {               
                if (itemCatalogList1.Item != null)
                {
                    // 设置Grid的状态
                    SetGrid();
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
        /// <summary>
        /// 设置Grid
        /// </summary>
        public void SetGrid()
        {
            // Opens the column setup window modelessly for this class type, under the workbench.
            EntryColSetFrom frmColSet = new EntryColSetFrom(_classTypeID,4, _titleName, "基础资料列表");
            frmColSet.Owner = (Form)WorkbenchSingleton.Workbench;
            frmColSet.Show(WorkbenchSingleton.MainForm);
        }
        /// <summary>
        /// 条码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonBarcode_Click(object sender, EventArgs e)
        {
            try
            {
                if (itemCatalogList1.Item != null)
                {                    
                    int id = 0;               
                    string name = string.Empty;
                    // A barcode dialog opens only for a selected row. Its "id" column is cast to
                    // int and throws if the value has another type; the exception reaches the
                    // status bar.
                    if (itemCatalogList1.SelectedRow != null)
                    {
                        id = (int)itemCatalogList1.SelectedRow["id"];
                        name = itemCatalogList1.SelectedRow["name"].ToString();
                        BarCodeForm frmBarcode = new BarCodeForm(_classTypeID,id, _titleName, name);
                        frmBarcode.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        private void BtnBatchModify_Click(object sender, EventArgs e)
        {
            // Does nothing when no rows are selected. The list is reloaded only when the batch
            // dialog returns OK.
            if (itemCatalogList1.SelectedIds.Count > 0)
            {
                BasicDataBatchModifyForm frmBatchModify =
                    new BasicDataBatchModifyForm(
                        _titleName,_baseDataSqlTableName,_classTypeID, itemCatalogList1.SelectedIds);
                frmBatchModify.Owner = (Form)WorkbenchSingleton.Workbench;
                frmBatchModify.ShowDialog(WorkbenchSingleton.MainForm);
                frmBatchModify.Dispose();
                if(frmBatchModify.DialogResult == DialogResult.OK)
                {
                    itemCatalogList1.RefreshData();
                }
            }
        }

		/// <summary>
		/// The cache key is the image's hash code, so the same Image instance is added only once.
		/// Example: the first image returns index 0, a different second one returns 1, and the
		/// first one again returns 0. Returns 0 when imageList is null.
		/// </summary>
		public int GetImageIndexFromImageList(System.Drawing.Image image)
		{
			if (this.imageList == null) {
				return 0;
			}

			int hashCode = image.GetHashCode();
			if (imageIndex[hashCode] == null) {
				this.imageList.Images.Add(image);
				imageIndex[hashCode] = this.imageList.Images.Count - 1;
			}
			return (int)imageIndex[hashCode];
		}
	}
}
