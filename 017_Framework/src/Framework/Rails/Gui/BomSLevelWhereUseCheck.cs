/*
 * Shows a tree of item groups and items narrowed by a catalog id list and an item-number range;
 * clicking an item node fills the upper grid with that item's header row and the lower grid with a
 * stored procedure's result for it. The constructor and the filter button both store the three
 * filter values and call RefreshTreeViewData. That method runs one SQL batch returning flat rows,
 * and AddTree turns them into nodes recursively by FParentID. Node icons come from imageList1
 * through GetImageIndexFromImageList, which fills the list lazily and caches each slot in
 * imageIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 构成件单层Where-Use信息查询表单
    /// </summary>
    public class BomSLevelWhereUseCheck : UserControl
    {
        #region - Private Properties -
        /// <summary>
        /// 选择的物料
        /// </summary>
        private StringBuilder _lstSelCatalogIds = new StringBuilder();

        /// <summary>
        /// 物料代码起始
        /// </summary>
        private string _strFirstItemNumber;

        /// <summary>
        /// 物料代码结束
        /// </summary>
        private string _strLastItemNumber;

        /// <summary>
        /// 服务代理
        /// </summary>
        private IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();

        /// <summary>
        /// 记录图片在图片列表中索引的哈希表
        /// </summary>
        private Hashtable imageIndex = new Hashtable();

        private System.ComponentModel.IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton tsBtnExport;
        private ToolStripButton tsBtnFilter;
        private ToolStripButton tsBtnExit;
        private Panel pnlParent;
        private SplitContainer splitContainerV;
        private SplitContainer splitContainerH;
        private TreeView treeViewLeft;
        private C1FlexGrid c1FlexGridMain;
        private C1FlexGrid c1FlexGridDetail;
        /// <summary>
        /// Starts empty; GetImageIndexFromImageList adds images at runtime.
        /// </summary>
        private ImageList imageList1;

        #endregion

        #region - Protected Properties -
        #endregion
        /// <summary>
        /// 构成件单层Where-Use信息查询表单构造函数
        /// </summary>
        public BomSLevelWhereUseCheck(StringBuilder selectCatalogIDs, string strFirstItemNumber, string strLastItemNumber)
        {
            // Must run first, because the button image assignments below need the designer-created
            // buttons and replace their resource images.
            InitializeComponent();
            tsBtnExport.Image = ResourceService.GetBitmap("Icons.16x16.Export");
            tsBtnFilter.Image = ResourceService.GetBitmap("HtmlHelp2.16x16.Search");
            tsBtnExit.Image = ResourceService.GetBitmap("Icons.16x16.Exit");
            this._lstSelCatalogIds = selectCatalogIDs;
            this._strFirstItemNumber = strFirstItemNumber;
            this._strLastItemNumber = strLastItemNumber;
            // Any failure while loading the tree is logged and swallowed, so the control still
            // appears, possibly with an empty tree.
            try
            {
                // The WaitCursor scope ends when the using block exits, including when an
                // exception leaves it.
                using (new WaitCursor())
                {
                    this.RefreshTreeViewData();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BomSLevelWhereUseCheck));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsBtnExport = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFilter = new System.Windows.Forms.ToolStripButton();
            this.tsBtnExit = new System.Windows.Forms.ToolStripButton();
            this.pnlParent = new System.Windows.Forms.Panel();
            this.splitContainerV = new System.Windows.Forms.SplitContainer();
            this.treeViewLeft = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainerH = new System.Windows.Forms.SplitContainer();
            this.c1FlexGridMain = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.c1FlexGridDetail = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip1.SuspendLayout();
            this.pnlParent.SuspendLayout();
            this.splitContainerV.Panel1.SuspendLayout();
            this.splitContainerV.Panel2.SuspendLayout();
            this.splitContainerV.SuspendLayout();
            this.splitContainerH.Panel1.SuspendLayout();
            this.splitContainerH.Panel2.SuspendLayout();
            this.splitContainerH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnExport,
            this.tsBtnFilter,
            this.tsBtnExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(622, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsBtnExport
            // 
            this.tsBtnExport.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnExport.Image")));
            this.tsBtnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExport.Name = "tsBtnExport";
            this.tsBtnExport.Size = new System.Drawing.Size(49, 22);
            this.tsBtnExport.Text = "引出";
            this.tsBtnExport.Click += new System.EventHandler(this.tsBtnExport_Click);
            // 
            // tsBtnFilter
            // 
            this.tsBtnFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFilter.Image")));
            this.tsBtnFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFilter.Name = "tsBtnFilter";
            this.tsBtnFilter.Size = new System.Drawing.Size(49, 22);
            this.tsBtnFilter.Text = "过滤";
            this.tsBtnFilter.Click += new System.EventHandler(this.tsBtnFilter_Click);
            // 
            // tsBtnExit
            // 
            this.tsBtnExit.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnExit.Image")));
            this.tsBtnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExit.Name = "tsBtnExit";
            this.tsBtnExit.Size = new System.Drawing.Size(49, 22);
            this.tsBtnExit.Text = "退出";
            this.tsBtnExit.Visible = false;
            this.tsBtnExit.Click += new System.EventHandler(this.tsBtnExit_Click);
            // 
            // pnlParent
            // 
            this.pnlParent.Controls.Add(this.splitContainerV);
            this.pnlParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParent.Location = new System.Drawing.Point(0, 25);
            this.pnlParent.Name = "pnlParent";
            this.pnlParent.Size = new System.Drawing.Size(622, 425);
            this.pnlParent.TabIndex = 1;
            // 
            // splitContainerV
            // 
            this.splitContainerV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerV.Location = new System.Drawing.Point(0, 0);
            this.splitContainerV.Name = "splitContainerV";
            // 
            // splitContainerV.Panel1
            // 
            this.splitContainerV.Panel1.Controls.Add(this.treeViewLeft);
            // 
            // splitContainerV.Panel2
            // 
            this.splitContainerV.Panel2.Controls.Add(this.splitContainerH);
            this.splitContainerV.Size = new System.Drawing.Size(622, 425);
            this.splitContainerV.SplitterDistance = 207;
            this.splitContainerV.TabIndex = 0;
            // 
            // treeViewLeft
            // 
            this.treeViewLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewLeft.ImageIndex = 0;
            this.treeViewLeft.ImageList = this.imageList1;
            this.treeViewLeft.Location = new System.Drawing.Point(0, 0);
            this.treeViewLeft.Name = "treeViewLeft";
            this.treeViewLeft.SelectedImageIndex = 0;
            this.treeViewLeft.Size = new System.Drawing.Size(207, 425);
            this.treeViewLeft.TabIndex = 0;
            this.treeViewLeft.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.NodeItemClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitContainerH
            // 
            this.splitContainerH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerH.Location = new System.Drawing.Point(0, 0);
            this.splitContainerH.Name = "splitContainerH";
            this.splitContainerH.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerH.Panel1
            // 
            this.splitContainerH.Panel1.Controls.Add(this.c1FlexGridMain);
            // 
            // splitContainerH.Panel2
            // 
            this.splitContainerH.Panel2.Controls.Add(this.c1FlexGridDetail);
            this.splitContainerH.Size = new System.Drawing.Size(411, 425);
            this.splitContainerH.SplitterDistance = 137;
            this.splitContainerH.TabIndex = 0;
            // 
            // c1FlexGridMain
            // 
            this.c1FlexGridMain.AllowEditing = false;
            this.c1FlexGridMain.ColumnInfo = "5,1,0,0,0,90,Columns:0{Width:42;}\t1{Caption:\"物料代码\";}\t2{Caption:\"物料名称\";}\t3{Caption:\"规格型号\";}\t4{Caption:\"物料属性\";}\t";
            this.c1FlexGridMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridMain.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridMain.Name = "c1FlexGridMain";
            this.c1FlexGridMain.Rows.Count = 1;
            this.c1FlexGridMain.Rows.DefaultSize = 18;
            this.c1FlexGridMain.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGridMain.Size = new System.Drawing.Size(411, 137);
            this.c1FlexGridMain.StyleInfo = resources.GetString("c1FlexGridMain.StyleInfo");
            this.c1FlexGridMain.TabIndex = 2;
            // 
            // c1FlexGridDetail
            // 
            this.c1FlexGridDetail.AllowEditing = false;
            this.c1FlexGridDetail.ColumnInfo = resources.GetString("c1FlexGridDetail.ColumnInfo");
            this.c1FlexGridDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridDetail.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridDetail.Name = "c1FlexGridDetail";
            this.c1FlexGridDetail.Rows.Count = 1;
            this.c1FlexGridDetail.Rows.DefaultSize = 18;
            this.c1FlexGridDetail.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGridDetail.Size = new System.Drawing.Size(411, 284);
            this.c1FlexGridDetail.StyleInfo = resources.GetString("c1FlexGridDetail.StyleInfo");
            this.c1FlexGridDetail.TabIndex = 2;
            // 
            // BomSLevelWhereUseCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlParent);
            this.Controls.Add(this.toolStrip1);
            this.Name = "BomSLevelWhereUseCheck";
            this.Size = new System.Drawing.Size(622, 450);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlParent.ResumeLayout(false);
            this.splitContainerV.Panel1.ResumeLayout(false);
            this.splitContainerV.Panel2.ResumeLayout(false);
            this.splitContainerV.ResumeLayout(false);
            this.splitContainerH.Panel1.ResumeLayout(false);
            this.splitContainerH.Panel2.ResumeLayout(false);
            this.splitContainerH.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridDetail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region - The Property -
        #endregion

        #region - IView -
        #endregion

        #region - Protected -
        #endregion

        #region - Public -
        #endregion

        #region Help Function
        /// <summary>
        /// 构造树数据
        /// </summary>
        /// <param name="dvTree"></param>
        /// <param name="ParentID"></param>
        /// <param name="pNode"></param>
        public void AddTree(DataView dvTree, int ParentID, TreeNode pNode)
        {
            // Select runs on the view's underlying table, so any view filter is ignored. Rows
            // whose FParentID is 0 become children of the node passed in for id 0.
            DataRow[] rs = dvTree.Table.Select("FParentID = " + ParentID);
            foreach (DataRow r in rs)
            {
                TreeNode tn = new TreeNode();
                // For FNumber "A01" and FName "Bolt" the text is "A01(Bolt)". Name holds the bare
                // number, and Tag holds the id as a string.
                tn.Text = r["FNumber"].ToString() + "(" + r["FName"].ToString() + ")";
                tn.Name = r["FNumber"].ToString();
                tn.Tag = r["FID"].ToString();
                tn.ToolTipText = r["FName"].ToString();
                // FDetail 1 marks an item and gets the leaf icon; any other value is treated as a
                // group and gets the closed-folder icon.
                if (Convert.ToInt32(r["FDetail"]) == 1)
                {
                    tn.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Leaf"));
                }
                else
                {
                    tn.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Closed"));
                }

                pNode.Nodes.Add(tn);
                // Groups and items number their ids apart (item 3 may sit in group 3): only a group has
                // children, and only an item's node carries an item id for a click.
                if (Convert.ToInt32(r["FDetail"]) == 0) { tn.Tag = null; AddTree(dvTree, int.Parse(r["FID"].ToString()), tn); }

            }
        }
        #endregion

        #region - Event -

        /// <summary>
        /// treeView工具单击项响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeItemClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Only groups have a null Tag. The root's Tag is the integer 0, so clicking
                    // the root runs both queries with id 0.
                    if (e.Node.Tag == null) return;
                    string Fid = e.Node.Tag.ToString();

                    // The column aliases become the grid captions. The left join keeps the item
                    // row even when no matching subMessage row exists.
                    string strSqlHead = " SELECT t.number AS 物料代码,t.[name] AS 物料名称,t.model AS 规格型号,t1.[name] AS 物料属性 ";
                    strSqlHead += " FROM item t left join subMessage t1 ON(t.erpCls_id = t1.id AND t1.subMesType_id = 210) WHERE t.id = " + Fid;
                    DataSet dsHead = ActiveRecordset.ExecuteDataSet(strSqlHead);

                    if (dsHead != null)
                    {
                        // If dsHead is null, the grid keeps showing the previously clicked item's
                        // rows.
                        c1FlexGridMain.DataSource = dsHead.Tables[0];
                    }
                    
                    // The procedure receives the item id, and only its first result set is bound
                    // to the detail grid.
                    string sqlString = " EXEC p_BomSLevelWhereUseCheckProc " + Fid;

                    DataSet ds = ActiveRecordset.ExecuteDataSet(sqlString);
                    if (ds != null)
                    {
                        c1FlexGridDetail.DataSource = ds.Tables[0];
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// 工具条按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsBtnExport_Click(object sender, EventArgs e)
        {
            // Only the detail grid is exported; the header grid is not.
            ExportService.Export(c1FlexGridDetail);
        }

        /// <summary>
        /// The button is hidden in the designer, and this handler does nothing.
        /// </summary>
        private void tsBtnExit_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 工具条按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsBtnFilter_Click(object sender, EventArgs e)
        {
            // The dialog is modal. Only OK replaces all three filter values together and rebuilds
            // the tree; any other result leaves the current tree untouched.
            BomSLevelUnQueryFilterForm frm = new BomSLevelUnQueryFilterForm();

            frm.ShowDialog();

            if (frm.DialogResult == DialogResult.OK)
            {
                this._lstSelCatalogIds = frm.ItemCatalogIdList;
                this._strFirstItemNumber = frm.FirstItemNumber;
                this._strLastItemNumber = frm.LastItemNumber;

                this.RefreshTreeViewData();
            }
        }
        #endregion
        /// <summary>
        /// 刷新树形图中的数据
        /// </summary>
        private void RefreshTreeViewData()
        {
            string _strSelItemCataId = string.Empty;
            string _strItemNumberCondition = string.Empty;
            string strParent = "ISNULL(FParentID,0)";   // a picked group hangs from the root: its own parent group is filtered out

            // With no catalog ids there is no catalog restriction. " AND 1=1 " lets the WHERE
            // clause be concatenated the same way in both cases.
            if (string.IsNullOrEmpty(_lstSelCatalogIds.ToString()))
            {
                _strSelItemCataId = " AND 1=1 ";
            }
            else
            {
                // The list is placed verbatim inside IN(...), so it must be a comma-separated list
                // of integer ids. For "5,7" this keeps rows whose parent is 5 or 7, plus groups 5
                // and 7 themselves. Rows nested under a kept subgroup are dropped, since their
                // parent is not in the list.
                _strSelItemCataId = " AND (FParentID IN(" + _lstSelCatalogIds.ToString() + ") OR (FID IN( " + _lstSelCatalogIds.ToString() + ") AND FDetail = 0)) ";
                // Groups 5 and 7 are given parent 0 so they attach to the root. Their own children
                // keep parent 5 or 7 and nest beneath them.
                strParent = "CASE WHEN FDetail = 0 AND FID IN(" + _lstSelCatalogIds.ToString() + ") THEN 0 ELSE ISNULL(FParentID,0) END";
            }

            // The range applies only when both ends are set. The comparison is an inclusive string
            // comparison: "A100" to "A200" keeps "A150" and also "A1999". Groups always pass, so
            // the folder skeleton stays. Doubling quotes keeps a number containing ' inside its
            // literal.
            if (!string.IsNullOrEmpty(_strFirstItemNumber) && !string.IsNullOrEmpty(_strLastItemNumber))
            {
                _strItemNumberCondition = " AND ((FNumber >= '" + _strFirstItemNumber.Replace("'", "''") + "' AND FNumber <= '" + _strLastItemNumber.Replace("'", "''") + "') OR FDetail = 0) ";
            }
            else
            {
                _strItemNumberCondition = " AND 1=1 ";
            }

            // 获得物料类别信息
            string sqlCat = " SET NOCOUNT ON " + Environment.NewLine;
            // The temp table is dropped first so a repeated refresh on the same session does not
            // fail on CREATE TABLE.
            sqlCat += " IF OBJECT_ID('tempdb..#BaseDataCategoryTree') IS NOT NULL " + Environment.NewLine;
            sqlCat += " DROP TABLE #BaseDataCategoryTree " + Environment.NewLine;
            sqlCat += " CREATE TABLE #BaseDataCategoryTree " + Environment.NewLine;
            sqlCat += " ( " + Environment.NewLine;
            sqlCat += " FID int, " + Environment.NewLine;
            sqlCat += " FNumber nvarchar(255), " + Environment.NewLine;
            sqlCat += " FName nvarchar(255), " + Environment.NewLine;
            sqlCat += " FParentID int, " + Environment.NewLine;
            sqlCat += " FDetail int	 " + Environment.NewLine;
            sqlCat += " ) " + Environment.NewLine;
            sqlCat += " INSERT INTO #BaseDataCategoryTree(FID,FNumber,FName,FParentID,FDetail) " + Environment.NewLine;
            sqlCat += " SELECT [id] AS FID,[number] AS FNumber,[name] AS FName,[parentID] AS FParentID,[detail] AS FDetail " + Environment.NewLine;
            sqlCat += " FROM itemGroup WHERE itemClass_id = 4 " + Environment.NewLine;
            // Item rows are forced to FDetail 1 and use their item group as parent. Group rows
            // keep their own detail flag.
            sqlCat += " INSERT INTO #BaseDataCategoryTree(FID,FNumber,FName,FParentID,FDetail) " + Environment.NewLine;
            sqlCat += " SELECT [id] AS FID,[number] AS FNumber,[name] AS FName,[itemGroup_id] AS FParentID,1 AS FDetail " + Environment.NewLine;
            sqlCat += " FROM item " + Environment.NewLine;
            // Each ISNULL keeps DBNull away from the Convert.ToInt32 and int.Parse calls in
            // AddTree. A null parent becomes 0, which attaches the row to the root.
            sqlCat += " SELECT ISNULL(FID,0) AS FID,ISNULL(FNumber,'') AS FNumber,ISNULL(FName,'') AS FName, " + strParent + " AS FParentID, " + Environment.NewLine;
            sqlCat += " ISNULL(FDetail,0) AS FDetail FROM #BaseDataCategoryTree " + Environment.NewLine;
            sqlCat += " WHERE 1=1 " + Environment.NewLine;
            sqlCat += _strSelItemCataId + Environment.NewLine;
            sqlCat += _strItemNumberCondition + Environment.NewLine;

            DataSet dsItemCategory = ActiveRecordset.ExecuteDataSet(sqlCat);

            // Tables[0] is the result of the final SELECT; the earlier statements return no rows.
            DataTable dtItemCategory = dsItemCategory.Tables[0];
            DataView dv = new DataView(dtItemCategory);

            // Clearing first prevents a rebuild after filtering from appending a second copy of
            // the tree.
            treeViewLeft.Nodes.Clear();

            // AddTree sets each node's ImageIndex but never its SelectedImageIndex, so any
            // selected node shows this open-folder icon.
            treeViewLeft.SelectedImageIndex = this.GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Open"));
            treeViewLeft.ImageIndex = this.GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Closed"));

            string strFName = "所有物料";

            TreeNode tn = new TreeNode();
            tn.Text = strFName;
            tn.Name = "";
            tn.Tag = 0;
            treeViewLeft.Nodes.Add(tn);

            // Starting from parent id 0 attaches every row whose FParentID resolved to 0.
            this.AddTree(dv, 0, tn);
            // Only the root is expanded; deeper groups stay collapsed.
            treeViewLeft.Nodes[0].Expand();
        }
        #region - Super Class Refactor -
        #endregion

        #region method
        /// <summary>
        /// Gets an index into the <see cref="ImageList"/>.
        /// </summary>
        public int GetImageIndexFromImageList(Image image)
        {
            // Without an image list, index 0 is returned and nothing is cached.
            if (imageList1 == null)
                return 0;
            // The cache is keyed by the image's hash code, so an image is added once and later
            // calls return its stored slot. The first image lands at Count 1 − 1 = 0, and the next
            // distinct image at 1.
            int hashCode = image.GetHashCode();
            if (imageIndex[hashCode] == null) {
                imageList1.Images.Add(image);
                imageIndex[hashCode] = imageList1.Images.Count - 1;
            }
            return (int)imageIndex[hashCode];
        }
        #endregion
    }
}
