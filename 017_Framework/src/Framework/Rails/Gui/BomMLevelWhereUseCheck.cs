/*
 * Shows a material category tree and, for a clicked item, lists the item's own row and the
 * multi-level BOM results that use it. The fields hold a category-id list and an item-number
 * range, set by the constructor or the filter dialog. On each call, RefreshTreeViewData turns them
 * into one SQL batch, and AddTree nests the flat rows by parent id under a fixed root. Clicking an
 * item node fills the upper grid with that item's row and fills the lower grid from a stored
 * procedure's second table. The export button writes out that lower grid.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Filter;
using Framework.Kernel;
using Framework.Rails.Gui;
using Framework.ActiveRecord;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// BOM多级使用返查
    /// </summary>
    public partial class BomMLevelWhereUseCheck : UserControl
    {
        /// <summary>
        /// 声明
        /// </summary> 
        private Hashtable imageIndex = new Hashtable();
        /// <summary>
        /// Comma-separated category ids. Empty means no category restriction. The filter dialog
        /// replaces this value rather than merging into it.
        /// </summary>
        private StringBuilder _lstSelCatalogIds = new StringBuilder();
        private IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();
        /// <summary>
        /// Item-number bounds. The range applies only when both bounds are non-empty.
        /// </summary>
        string _strFirstItemNumber = string.Empty;
        string _strLastItemNumber = string.Empty;



        /// <summary>
        /// 构造函数
        /// </summary>
        public BomMLevelWhereUseCheck(StringBuilder selectCatalogIDs,string strFirstItemNumber,
            string strLastItemNumber)
        {
            InitializeComponent();
            tsBtnExport.Image = (Image)ResourceService.GetBitmap("Icons.16x16.Export");
            tsBtnFilter.Image = (Image)ResourceService.GetBitmap("HtmlHelp2.16x16.Search");
            tsBtnExit.Image = (Image)ResourceService.GetBitmap("Icons.16x16.Exit");
            _lstSelCatalogIds = selectCatalogIDs;
            _strFirstItemNumber = strFirstItemNumber;
            _strLastItemNumber = strLastItemNumber;

            // A failure while building the tree is only logged. The control still opens, showing
            // whatever nodes were added before the failure.
            try
            {
                using (new Framework.Base.Gui.WaitCursor())
                {
                    RefreshTreeViewData();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Looks up the image by its hash code, adding it to imageList1 only the first time that
        /// key is seen. Later calls with the same hash code reuse that slot. Returns 0 when there
        /// is no image list.
        /// </summary>
        public int GetImageIndexFromImageList(Image image)
        {
            if (imageList1 == null)
            {
                return 0;
            }
            int key = image.GetHashCode();
            if (imageIndex[key] == null)
            {
                imageList1.Images.Add(image);
                imageIndex[key] = imageList1.Images.Count - 1;
            }
            return (int)imageIndex[key];
        }

        /// <summary>
        /// 增加树型节点
        /// </summary>
        public void AddTree(DataView dvTree, int ParentID, TreeNode pNode)
        {
            // Recurses once per child group, so depth follows the category hierarchy.
            DataRow[] drArray = dvTree.Table.Select("FParentID = " + ParentID);
            // Select runs on the view's underlying table and matches by FParentID only. For the
            // root call with 0, that means every row whose parent was null, 0, or remapped to 0 by
            // RefreshTreeViewData.
            foreach (DataRow row in drArray)
            {
                TreeNode trnTree = new TreeNode();
                // Text shows "number(name)", Name holds the number alone, and Tag holds the id as
                // a string, which NodeItemClick puts into its SQL.
                trnTree.Text = row["FNumber"].ToString() + "(" + row["FName"].ToString() + ")";
                trnTree.Name = row["FNumber"].ToString();
                trnTree.Tag = row["FID"].ToString();
                trnTree.ToolTipText = row["FName"].ToString();
                //FDetail == 1：物料
                if (Convert.ToInt32(row["FDetail"]) == 1)
                {
                    trnTree.ImageIndex = GetImageIndexFromImageList((Image)ResourceService.GetBitmap("Icons.16x16.Leaf"));                   
                }
                else
                {
                    trnTree.ImageIndex = GetImageIndexFromImageList((Image)ResourceService.GetBitmap("Icons.16x16.Closed"));
                }
                pNode.Nodes.Add(trnTree);
                // FID is read back as text and parsed, so a non-integer FID throws here and aborts
                // the whole tree build. Groups and items number their ids apart (item 3 may sit in
                // group 3): only a group has children, and only an item's node carries an item id.
                if (Convert.ToInt32(row["FDetail"]) == 0) { trnTree.Tag = null; AddTree(dvTree, int.Parse(row["FID"].ToString()), trnTree); }
            }
        }

        /// <summary>
        /// 鼠标点击树型节点
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void NodeItemClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Only left clicks act. Group nodes have a null Tag and are ignored here.
                if (e.Button == MouseButtons.Left)
                {
                    if (e.Node.Tag == null)
                        return;
                    string catalogName = e.Node.Text;
                    string catalogID = e.Node.Tag.ToString();
                    string catalogNumber = e.Node.Name;

                    //绑定物料明细                    
                    string sqlGoods = " SELECT t.number AS 物料代码,t.[name] AS 物料名称,t.model AS 规格型号,t1.[name] AS 物料属性 ";
                    // The left join keeps the item row even when no attribute row matches, leaving
                    // 物料属性 empty.
                    sqlGoods += " FROM item t left join subMessage t1 ON(t.erpCls_id = t1.id AND t1.subMesType_id = 210) WHERE t.id = " + catalogID;
                    DataSet dsGoodsResult = ActiveRecordset.ExecuteDataSet(sqlGoods);
                    if (dsGoodsResult != null)
                    {
                        c1FlexGridMain.DataSource = dsGoodsResult.Tables[0];
                    }

                    //绑定物料返查明细
                    string sqlCheck = " EXEC PlanMutiBomReverseProc " + catalogID;
                    DataSet dsResult = ActiveRecordset.ExecuteDataSet(sqlCheck);
                    if (dsResult != null)
                    {
                        // The procedure's first table carries a status row. If that table is
                        // empty, Rows[0] throws and the catch only logs. On a reported error, the
                        // message is shown and the detail grid keeps the previous item's rows.
                        if (dsResult.Tables[0].Rows[0]["FHasError"].ToString() == "1")
                        {
                            MessageBox.Show(dsResult.Tables[0].Rows[0]["FErrorInfo"].ToString().Trim());
                            return;
                        }
                        c1FlexGridDetail.DataSource = dsResult.Tables[1];
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the click is logged without telling the user.
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// 前台引出
        /// </summary>
        private void tsBtnExport_Click(object sender, EventArgs e)
        {
            // Only the lower where-used grid is exported, not the item grid or the tree.
            ExportService.Export(this.c1FlexGridDetail);
        }

        /// <summary>
        /// 退出 
        /// </summary>
        private void tsBtnExit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// BOM多级使用返查过滤条件
        /// </summary>
        private void tsBtnFilter_Click(object sender, EventArgs e)
        {
            // The dialog is modal. On OK, all three filter fields are overwritten, even with empty
            // values, and the tree is rebuilt. On cancel, nothing changes.
            BomSLevelUnQueryFilterForm dialog = new BomSLevelUnQueryFilterForm();
            dialog.ShowDialog();
            if (dialog.DialogResult == DialogResult.OK)
            {
                this._lstSelCatalogIds = dialog.ItemCatalogIdList;
                this._strFirstItemNumber = dialog.FirstItemNumber;
                this._strLastItemNumber = dialog.LastItemNumber;
                RefreshTreeViewData();
            }
        }

        /// <summary>
        /// 根据过滤条件刷新treeview
        /// </summary>
        private void RefreshTreeViewData()
        {
            string strCatalogWhereClause = string.Empty;
            string strParent = "ISNULL(FParentID,0)";   // a picked group hangs from the root: its own parent group is filtered out
            if (string.IsNullOrEmpty(this._lstSelCatalogIds.ToString()))
            {
                strCatalogWhereClause = " AND 1=1 ";
            }
            else
            {
                // Ids are re-parsed to integers before they enter the SQL. If none parse, the
                // clause becomes 1=0 and only the root node is shown.
                string strCatalogIds = BuildIdList(this._lstSelCatalogIds.ToString());
                if (strCatalogIds.Length == 0)
                {
                    strCatalogWhereClause = " AND 1=0 ";
                }
                else
                {
                    // A row qualifies if its raw parent is picked or if it is itself a picked
                    // group. The FDetail = 0 test stops an item whose id merely equals a picked
                    // group id from matching. Example with ids "5": group 5, its items and its
                    // direct subgroups return. A subgroup's own items do not return, so that
                    // subgroup shows as an empty branch.
                    strCatalogWhereClause = " AND (FParentID IN(" + strCatalogIds + ") OR (FID IN( " + strCatalogIds + ") AND FDetail = 0)) ";
                    // WHERE tests the raw FParentID, while this expression changes only the
                    // returned parent. So a picked group whose parent group was also picked still
                    // appears at root level, not nested.
                    strParent = "CASE WHEN FDetail = 0 AND FID IN(" + strCatalogIds + ") THEN 0 ELSE ISNULL(FParentID,0) END";
                }
            }

            string strWhereClause = string.Empty;
            if (!string.IsNullOrEmpty(this._strFirstItemNumber) && !string.IsNullOrEmpty(this._strLastItemNumber))
            {
                // The comparison is a string comparison, inclusive at both ends, so "1.10" sorts
                // before "1.9". Groups always pass, so groups with no item in range still show as
                // empty branches. Quotes are doubled for the SQL literal.
                strWhereClause = " AND ((FNumber >= '" + _strFirstItemNumber.Replace("'", "''") + "' AND FNumber <= '" + _strLastItemNumber.Replace("'", "''") + "') OR FDetail = 0) ";
            }
            else
            {
                strWhereClause = " AND 1=1 ";
            }

            // The batch recreates a session temp table and fills it with item groups of one class
            // plus all items. Each item gets its group id as parent and detail forced to 1. The
            // final SELECT is the only result set, read below as Tables[0].
            string sql = " SET NOCOUNT ON " + Environment.NewLine;
            sql += " IF OBJECT_ID('tempdb..#BaseDataCategoryTree') IS NOT NULL " + Environment.NewLine;
            sql += " DROP TABLE #BaseDataCategoryTree " + Environment.NewLine;
            sql += " CREATE TABLE #BaseDataCategoryTree " + Environment.NewLine;
            sql += " ( " + Environment.NewLine;
            sql += " FID int, " + Environment.NewLine;
            sql += " FNumber nvarchar(255), " + Environment.NewLine;
            sql += " FName nvarchar(255), " + Environment.NewLine;
            sql += " FParentID int, " + Environment.NewLine;
            sql += " FDetail int\t " + Environment.NewLine;
            sql += " ) " + Environment.NewLine;
            sql += " INSERT INTO #BaseDataCategoryTree(FID,FNumber,FName,FParentID,FDetail) " + Environment.NewLine;
            sql += " SELECT [id] AS FID,[number] AS FNumber,[name] AS FName,[parentID] AS FParentID,[detail] AS FDetail " + Environment.NewLine;
            sql += " FROM itemGroup WHERE itemClass_id = 4 " + Environment.NewLine;
            sql += " INSERT INTO #BaseDataCategoryTree(FID,FNumber,FName,FParentID,FDetail) " + Environment.NewLine;
            sql += " SELECT [id] AS FID,[number] AS FNumber,[name] AS FName,[itemGroup_id] AS FParentID,1 AS FDetail " + Environment.NewLine;
            sql += " FROM item " + Environment.NewLine;
            // The ISNULL defaults keep DBNull out of AddTree's Convert.ToInt32 calls. A null
            // parent becomes 0, which is the root.
            sql += " SELECT ISNULL(FID,0) AS FID,ISNULL(FNumber,'') AS FNumber,ISNULL(FName,'') AS FName, " + strParent + " AS FParentID, " + Environment.NewLine;
            sql += " ISNULL(FDetail,0) AS FDetail FROM #BaseDataCategoryTree " + Environment.NewLine;
            sql += " WHERE 1=1 " + Environment.NewLine;
            sql += strCatalogWhereClause + Environment.NewLine;
            sql += strWhereClause + Environment.NewLine;
            
            DataSet dsTree = ActiveRecordset.ExecuteDataSet(sql);
            DataTable dtTable = dsTree.Tables[0];
            DataView dvTree = new DataView(dtTable);
            //Clear the TreeView
            treeViewLeft.Nodes.Clear();
            // These are the tree-wide default icons. Nodes set only ImageIndex, so every selected
            // node, leaves included, shows the open icon.
            treeViewLeft.SelectedImageIndex = GetImageIndexFromImageList((Image)ResourceService.GetBitmap("Icons.16x16.Open"));
            treeViewLeft.ImageIndex = GetImageIndexFromImageList((Image)ResourceService.GetBitmap("Icons.16x16.Closed"));
            //TopLevel Node
            string catalogName = "所有物料";
            TreeNode tnTree = new TreeNode();
            tnTree.Text = catalogName;
            tnTree.Name = "";
            // The root's Tag is 0, not null, so NodeItemClick does not skip it and runs both
            // queries with id 0.
            tnTree.Tag = 0;
            treeViewLeft.Nodes.Add(tnTree);
            // Building starts from parent id 0, matching the ISNULL and CASE remapping in the
            // query.
            AddTree(dvTree, 0, tnTree);
            treeViewLeft.Nodes[0].Expand();
        }

        /// <summary>
        /// 将逗号分隔的ID列表规范为整数列表
        /// </summary>
        private static string BuildIdList(string ids)
        {
            // Splits on commas and trims spaces and single quotes from each part. Parts that parse
            // as invariant-culture integers (a leading sign is allowed) are kept and rejoined, and
            // duplicates stay. Example: " '12', 7 ,abc" gives "12,7", and input with no numbers
            // gives an empty string.
            StringBuilder result = new StringBuilder();
            foreach (string part in ids.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim().Trim('\''), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    if (result.Length > 0)
                    {
                        result.Append(',');
                    }
                    result.Append(id.ToString(CultureInfo.InvariantCulture));
                }
            }
            return result.ToString();
        }
    }
}
