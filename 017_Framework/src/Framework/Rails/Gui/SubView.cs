/*
 * Handles the detail lines of a one-to-many bill, shown in a C1FlexGrid. The grid is the view's
 * own or, when it has none, the owner view's. OnInitialized hooks the grid's AfterEdit to
 * AfterEditValueChanged, which runs each time a line cell is edited. It first keeps the two
 * quantity columns equal and fills the item's columns when an item id is typed. Then, chosen by
 * the bill type in ModelView, it writes a quoted price, the header warehouses, a batch number or a
 * BOM into the line, and finally recomputes the amount. Header values are read from the shared
 * static DefaultView controls (oStock, oSupply, oCurrency and others), so they must be set before
 * a line is edited. NewRecord and DeleteRecord change the cached DataTable and keep the bound list
 * control's selection in step with it.
 */
using System;
using System.Collections;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using System.Windows.Forms;
using Nii.JSON;
using Framework.Kernel;
using Framework.ActiveRecord;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 一对多从表表视图类
    /// </summary>
    [Serializable]
    public class SubView : DefaultView
    {
        #region Properties

        /// <summary>
        /// View绑定的数据网格 (a sub-view without its own: its owner's, the bill card's entry grid)
        /// </summary>
        /// <value></value>
        /// <returns>数据网格</returns>
        public new C1FlexGrid Grid
        {
            // The base grid wins when set; otherwise the owner's grid is used if the owner is a
            // DefaultView. The 'as' cast gives null when that grid is not a C1FlexGrid. Every
            // member below reads Grid, so a sub-view without its own grid reads and writes its
            // owner's grid.
            get { return (base.Grid ?? (Owner is DefaultView ? ((DefaultView)Owner).Grid : null)) as C1FlexGrid; }
        }

        /// <summary>
        /// 当前选择记录的索引， 当没记录可选时， 为-1
        /// </summary>
        public override int CurrentRowIndex
        {
            get
            {
                // Any exception while reading the grid maps to -1 as well, so callers can rely on
                // -1 meaning no usable row.
                try
                {
                    return (Grid == null) ? -1 : Grid.Row;

                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// 获取当前选择数据行对象
        /// </summary>
        public Row SelectedDataRow
        {
            get
            {
                // The index from CurrentRowIndex is in the same row space as Grid.Rows, header
                // rows included. A header row's DataSource is not a data row, which is why
                // SelectedRow checks DataSource before using it.
                return (CurrentRowIndex > -1) ? Grid.Rows[CurrentRowIndex] as Row : null;
            }

        } 

        /// <summary>
        /// 获取当前选择数据行对象集合
        /// </summary>
        public RowCollection SelectedDataRows
        {
            get
            {
                // This is the grid's collection of selected rows, and it is null only when there
                // is no grid at all.
                return (null == Grid) ? null : Grid.Rows.Selected;
            }
        } 
        /// <summary>
        /// 当前选择记录的ID， 当没记录可选时， 为-1
        /// </summary>
        public override int SelectedId
        {
            get
            {
                // SelectedRow is null when the bound table has no "id" column, so such a table
                // always yields -1 here. Otherwise the stored id must be a boxed int for the cast
                // to succeed.
                if (this.SelectedRow != null)
                {
                    return (int)SelectedRow["id"];
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// 当前选择记录的ID集合
        /// </summary>
        public override List<int> SelectedIds
        {
            get
            {
                List<int> selectedIds = new List<int>();

                // The ids are read by the grid column name "id", one per selected grid row, in the
                // order the grid lists its selection. An empty selection gives an empty list.
                if (SelectedDataRows.Count > 0)
                {
                    foreach (Row dr in SelectedDataRows)
                    {
                        selectedIds.Add((int)dr["id"]);
                    }
                }

                return selectedIds;
            }
        }

        /// <summary>
        /// 当前选择记录， 当没记录可选时， 为null
        /// </summary>
        public override DataRow SelectedRow
        {
            get
            {
                DataRow _selectedRow = null;
                // The grid row's DataSource is the DataRowView it is bound to. A header row or an
                // unbound row has none, and then the result stays null.
                if (SelectedDataRow != null && SelectedDataRow.DataSource != null)
                {
                    object dataRowView = this.SelectedDataRow.DataSource;
                    if (dataRowView != null)
                    {
                        DataRowView row = dataRowView as DataRowView;
                        _selectedRow = row.Row;

                        // A table without an "id" column is treated as having no selection. This
                        // is what makes SelectedId return -1 for such tables.
                        if (!_selectedRow.Table.Columns.Contains("id"))
                        {
                            _selectedRow = null;
                        }
                    }
                }

                return _selectedRow;
            }
        }

        /// <summary>
        /// 当前选择记录的集合， 当没记录可选时， 为null
        /// </summary>
        public override DataRowCollection SelectedRows
        {
            get
            {
                // With nothing selected, the rows of this empty new table are returned, so the
                // result is an empty collection rather than null.
                DataTable dt = new DataTable();
                DataRow dr = null;
                if (SelectedDataRows.Count > 0)
                {
                    // The schema is cloned from the first selected row's table. Each bound row is
                    // then copied in with ImportRow, so the returned rows belong to a separate
                    // table, and changing them does not touch the grid's data.
                    dt = (SelectedDataRows[0].DataSource as DataRowView).Row.Table.Clone();
                    foreach (Row row in SelectedDataRows)
                    {
                        dr = (row.DataSource as DataRowView).Row;
                        dt.ImportRow(dr);
                    }
                }
                return dt.Rows;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// 一对多表关系的从表构造函数
        /// </summary>
        /// <param name="view">从表视图名称， 大写， 如"VIEW"</param>
        /// <param name="ownerView">一对多关系的主表视图</param>
        public SubView(string view, IAppletList ownerView)
            : base(view, ownerView)
        {

        }

        #endregion

        #region Methods

        /// <summary>The rules run as the user edits a line of the owner's entry grid.</summary>
        protected override void OnInitialized(object sender, EventArgs e)
        {
            // The base initialization runs first, then the edit rules are attached. If Grid is
            // still null at this point, no rule handler is attached. Each call adds one more
            // subscription to AfterEdit.
            base.OnInitialized(sender, e);
            if (Grid != null) Grid.AfterEdit += AfterEditValueChanged;
        }

        /// <summary>
        /// 从表删除的关联处理， 删除缓存表的数据
        /// </summary>
        /// <returns></returns>
        public override bool DeleteRecord()
        {
            // The list control bound to this table is found by GetListControlName, and its
            // SelectedItem is read through xmlLoader. With no selected item, the method returns
            // true at once and the base delete is not called.
            object selectObject = xmlLoader.GetValue(GetListControlName(), "SelectedItem");
            if (selectObject == null)
                return true;
            // The row is marked deleted only after the user confirms. ADO.NET keeps a saved row in
            // the table as Deleted, while a row that was only added is removed outright. The base
            // delete at the end runs whether or not the user confirmed.
            if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
            {
                DataRow dr = ((DataRowView)selectObject).Row;
                //在缓存中将该一条记录标记为删除状态
                dr.Delete();
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Information);
            }
            return base.DeleteRecord();
        }
        /// <summary>
        /// 新建记录关联处理
        /// </summary>
        public override void NewRecord()
        {
            // This detached row is used only to ask for its parent row. It is replaced further
            // down by the row that tableType.New builds.
            DataRow newRecord = DataTable.NewRow();
            // The row factory comes from the DataSet's "ActiveRecord" extended property. The table
            // needs at least one parent relation, and the parent table needs at least one row when
            // no parent is found; otherwise the indexers below throw.
            ActiveRecordor tableType = DataTable.DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordor;
            // 获取从表对主表的关系
            DataRelation parentRelation = DataTable.ParentRelations[0];
            // 获取此表所属的主行
            DataRow parentRow = newRecord.GetParentRow(parentRelation);
            // 主表处于非新状态(list表格), 取第一行
            if (parentRow == null)
                parentRow = parentRelation.ParentTable.Rows[0];


            // 使得新建数据与主表行关联
            newRecord = tableType.New(parentRow, DataTable.TableName);
            // The key columns are paired by position, so child column i takes the value of parent
            // column i. For example, a relation from the parent's id to the child's bill_id gives
            // the new line bill_id equal to the parent row's id.
            for (int i = 0; i < parentRelation.ChildColumns.Length; i++)
            {
                newRecord[parentRelation.ChildColumns[i].ColumnName] = parentRow[parentRelation.ParentColumns[i].ColumnName];
            }

            // Defaults are applied before Add, so the row enters the table, and the bound grid,
            // already filled.
            InitDefaultValue(newRecord);
            DataTable.Rows.Add(newRecord);

            // The new row is taken to be the last item of the list control, so selecting Count - 1
            // moves the cursor onto it. Items must be an IList, or list is null.
            string listControName = GetListControlName();
            IList list = xmlLoader.GetValue(listControName, "Items") as IList;
            xmlLoader.SetValue(listControName, "SelectedIndex", list.Count - 1);

            // The base step runs only after the row has been added and selected.
            base.NewRecord();
        }
        /// <summary>
        /// The search starts from "ListControl", which is what the method returns when ModelView
        /// has no controls at all.
        /// </summary>
        private string GetListControlName()
        {
            string listConName = "ListControl";

            // Each entry is taken by index and used as a control name. The first control whose
            // data_binding equals this view's table name is returned. If none matches, the name of
            // the last entry examined is returned. For example, with controls head and entryGrid,
            // where entryGrid is bound to bill_entry, a view on bill_entry gets "entryGrid".
            JSONObject json = ModelView.getJSONObject("controls");
            for (int i = 0; i < json.Count; i++)
            {
                listConName = json[i];
                if (json.getJSONObject(listConName).has("data_binding"))
                {
                    if (json.getJSONObject(listConName).optString("data_binding", string.Empty) == DataTable.TableName)
                    {
                        return listConName;
                    }
                }
            }
            return listConName;
        }

        /// <summary>
        /// 复合单据焦点Row改变事件,Flex离开编辑状态触发
        /// 对于二级单据物料出、入库数量预警
        /// </summary>
        /// <param name="sender">sender  Object 引发事件的对象</param>
        /// <param name="e">EventArgs 包含事件数据的 EventArgs。</param>
        protected void OnClick(object sender, EventArgs e)
        {
            // The sender must be a C1FlexGrid; any other sender makes this cast throw. The method
            // only writes to the status bar and changes no data.
            C1FlexGrid flexGrid = (C1FlexGrid)sender;

            //检查物料出、入库数量预警
            ShowItemQtyInfoToStatusBar(flexGrid); 
        }

        /// <summary>
        /// 复合单据离开焦点事件,Flex离开编辑状态触发
        /// </summary>
        /// <param name="sender">sender  Object 引发事件的对象</param>
        /// <param name="e">EventArgs 包含事件数据的 EventArgs。</param>
        protected void OnLeave(object sender, EventArgs e)
        {
            // The status bar is cleared only when the control being left is a grid, so other
            // senders leave the message as it is.
            if (sender is C1FlexGrid)
            {
                //清空状态栏备注信息
                StatusBarService.SetMessage("Information", "");
            }
        }

        /// <summary>
        /// 显示物料出入库数量预警信息
        /// </summary>
        /// <param name="flexGrid"></param>
        private void ShowItemQtyInfoToStatusBar(C1.Win.C1FlexGrid.C1FlexGrid flexGrid)
        {
            // All message parts start as empty text or "0". When a query finds nothing, the
            // message still shows a stock of 0 and a safety stock of 0.
            string strSQL = string.Empty;
            string itemNumber = string.Empty;
            string itemName = string.Empty;
            string itemUnitName = string.Empty;

            string itemStockInv = "0";
            string itemSecInv = "0";
            string statusMessage = string.Empty;
            int itemID = 0;
            int rowNo = 0;

            try
            {
                #region 获取当前选择行

                // RowSel is the row where the selection ends, which may differ from the cursor row
                // (Row) when several rows are selected.
                rowNo = flexGrid.RowSel;

                // A null item number means the line has no item yet, and the status bar is left as
                // it is.
                if (flexGrid[rowNo, "item_number"] != null)
                {
                    itemNumber = flexGrid[rowNo, "item_number"].ToString();
                }
                else
                {
                    return;
                }

                #endregion 获取当前选择行

                if (!string.IsNullOrEmpty(itemNumber))
                {
                    #region 获取指定物料编码的ID

                    //获取物料ID、物料名称、安全库存、计量单位
                    DataSet ds = null;
                    DataTable dt = null;
                    // This picks one item by its number, defaults a null safety stock to 0, and
                    // joins the unit's name through a left join, so an item without a unit still
                    // returns a row.
                    strSQL = "SELECT TOP 1 t.id AS [id]";
                    strSQL += ", t.[name] AS ItemName";
                    strSQL += ", ISNULL(t.secInv,0) AS secInv";
                    strSQL += ",t1.[name] AS UnitName ";
                    strSQL += "FROM [item] t LEFT JOIN measureUnit t1 ON(t1.[id] = t.[unit_id]) ";
                    // Each quote in the number is doubled, so the number stays inside a single SQL
                    // string literal.
                    strSQL += "WHERE t.[number] = '" + itemNumber.Replace("'", "''") + "'";
                    ds = ActiveRecordset.ExecuteDataSet(strSQL);
                    if (ds != null)
                    {
                        dt = ds.Tables[0];
                        // If no item has this number, Rows[0] throws. The catch at the end then
                        // puts that exception's message on the status bar instead of the stock
                        // message.
                        itemID = (int)(dt.Rows[0]["id"]);
                        itemName = dt.Rows[0]["ItemName"].ToString();
                        itemSecInv = dt.Rows[0]["secInv"].ToString();
                        itemUnitName = dt.Rows[0]["UnitName"].ToString();
                    }

                    //获取物料实仓的库存数量
                    strSQL = "SELECT t.[item_id] AS ItemID,SUM(t.[qty]) AS Qty ";
                    strSQL += "FROM inventory t ";
                    strSQL += "WHERE t.item_id = " + itemID;
                    strSQL += " GROUP BY [item_id] ";
                    ds = ActiveRecordset.ExecuteDataSet(strSQL);

                    if (ds != null)
                    {
                        dt = ds.Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            // The sum is rounded to two decimals. For example, 12.346 is shown as
                            // 12.35. With no inventory rows, the figure stays "0".
                            itemStockInv = Math.Round(Convert.ToDouble(dt.Rows[0]["Qty"]), 2).ToString();
                        }
                    }

                    // For example, item A001 with a stock of 12.35 in pcs gives "物料(A001)实仓的库存数量为:
                    // 12.35(pcs),安全库存为: ", followed by the safety stock and the unit again.
                    statusMessage = "物料(" + itemNumber + ")实仓的库存数量为: " + itemStockInv + "(" + itemUnitName + "),";
                    statusMessage += "安全库存为: " + itemSecInv + "(" + itemUnitName + ")";
                    StatusBarService.SetMessage("Information", statusMessage);


                    #endregion 获取指定物料编码的ID
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookups is shown as an error on the status bar instead of
                // being thrown into the grid's event.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }


        /// <summary>
        /// 焦点行物料变更处理
        /// </summary>
        /// <param name="sender"> 引发事件的对象  Object</param>
        /// <param name="e">RowColEventArgs Row范围 Col列范围</param>
        protected override void AfterEditValueChanged(object sender, RowColEventArgs e)
        {
            // The base rules run first. Everything below only adds values to the edited line.
            base.AfterEditValueChanged(sender, e);
            if (Owner is CardView) ((CardView)Owner).OwnHeadControls();   // the rules below read this line's own head
            // The rules apply only to grids with an item_id column. Any other detail grid gets
            // just the base behaviour.
            bool isHasCol = Grid.Cols.Contains("item_id");
            if (!isHasCol) return;
            // Both DBNull and null give 0, and 0 means the line has no item yet.
            int itemID = (Grid.GetData(e.Row, "item_id") == DBNull.Value) ? 0 : Convert.ToInt32(Grid.GetData(e.Row, "item_id"));

            try
            {
                // The bill type chooses the branch of the switch further down. A value that
                // matches no case skips the switch, leaving only the quantity sync and the amount.
                int billTranType = ModelView.optInt("billTranType");//单据类型
                string colName = Grid.Cols[e.Col].Name; //当前触发修改的列名
                // This is the DataRow bound to the edited grid row. Writes to it show up in the
                // grid through the binding.
                DataRow line = ((DataRowView)Grid.Rows[e.Row].DataSource).Row;
                // The quantity typed is the line's in both units (the item's unit is both), and the rules take it as 辅助数量,
                // so the price by quantity follows 数量 as it follows 辅助数量; a quantity typed before the item too.
                if ((colName == "qty" || colName == "auxQty") && line.Table.Columns.Contains("qty") && line.Table.Columns.Contains("auxQty"))
                {
                    // For example, typing 5 under qty also sets auxQty to 5. The edited column is
                    // then treated as auxQty, so the price branches recompute the price for the
                    // new quantity.
                    line[colName == "qty" ? "auxQty" : "qty"] = line[colName];
                    colName = "auxQty";
                }
                // The return comes after the quantity sync, so a line without an item keeps its
                // two quantities equal. It also skips the amount recomputation below.
                if (itemID == 0)
                {
                    return;
                }
                // An item typed by its id gets the item's columns, then the rules of its number.
                if (colName == "item_id")
                {
                    // The item must exist; Rows[0] throws if Find returns no row, and the catch
                    // below reports it.
                    DataRow item = new ActiveRecordset("item").Find(itemID).Tables[0].Rows[0];
                    // Each pair is a line column and the item column it copies from. A pair is
                    // used only when the line has that column. Both auxUnit_id and unit_id take
                    // the item's unit_id.
                    foreach (string[] c in new[] { new[] { "item_number", "number" }, new[] { "item_name", "name" }, new[] { "unit_id", "unit_id" }, new[] { "auxUnit_id", "unit_id" }, new[] { "secUnit_id", "secUnit_id" }, new[] { "secCoefficient", "secCoefficient" } })
                        if (line.Table.Columns.Contains(c[0])) line[c[0]] = c[0].StartsWith("item_") || item[c[1]] != DBNull.Value ? item[c[1]] : (object)0;
                    // The unit's name beside its id, as the bill's dataset reads it for a saved line.
                    if (line.Table.Columns.Contains("auxUnit_name"))
                    {
                        // auxUnit_id was just filled from the item. If the item has no unit, it
                        // holds 0, the lookup finds no row, and the name becomes DBNull.
                        DataTable unit = new ActiveRecordset("measureUnit").Find(Convert.ToInt32(line["auxUnit_id"])).Tables[0];
                        line["auxUnit_name"] = unit.Rows.Count > 0 ? unit.Rows[0]["name"] : DBNull.Value;
                    }
                    // The rest of the rules now run as if the item number had been typed, so the
                    // price, warehouse and batch branches all apply.
                    colName = "item_number";
                }

                //取当前主表的库存
                int DCStock_id = 0;
                string DCStockName = string.Empty;
                // An empty header value leaves the id at 0 and the name empty. Those values are
                // still written into the line by the branches below.
                if (DefaultView.oDCStock != null)//入仓
                {
                    if (!string.IsNullOrEmpty(DefaultView.oDCStock.EditValue.ToString()))
                    {
                        DCStock_id = Convert.ToInt32(DefaultView.oDCStock.EditValue);
                        DCStockName = DefaultView.oDCStock.Text.ToString();
                    }
                }
                int SCStock_id = 0;
                string SCStockName = string.Empty;
                if (DefaultView.oSCStock != null)//出仓
                {
                    if (!string.IsNullOrEmpty(DefaultView.oSCStock.EditValue.ToString()))
                    {
                        SCStock_id = Convert.ToInt32(DefaultView.oSCStock.EditValue);
                        SCStockName = DefaultView.oSCStock.Text.ToString();
                    }
                }
                int Stock_id = 0;
                string StockName = string.Empty;
                if (DefaultView.oStock != null)//仓库
                {
                    if (!string.IsNullOrEmpty(DefaultView.oStock.EditValue.ToString()))
                    {
                        Stock_id = Convert.ToInt32(DefaultView.oStock.EditValue);
                        StockName = DefaultView.oStock.Text.ToString();
                    }
                }

                // Each branch acts only when colName is item_number, or auxQty for the price
                // branches. Edits to any other column fall straight through to the amount step.
                switch (billTranType)
                {
                    case 71:

                        #region 采购订单
                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // The quote lookup depends on the quantity range, so the price
                                    // is fetched again both when the item changes and when the
                                    // quantity changes.
                                    Grid.SetData(e.Row, "auxTaxPrice", GetCurrentItemPOPrice(e.Row));
                                }
                                break;
                            case "auxQty":
                                {
                                    Grid.SetData(e.Row, "auxTaxPrice", GetCurrentItemPOPrice(e.Row));
                                }
                                break;
                        }
                        #endregion

                        break;

                    case 80:
                    case 81:
                    case 86:

                        #region 销售订单

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // This works like the purchase branch, but the price comes
                                    // from the customer's quotes.
                                    Grid.SetData(e.Row, "auxTaxPrice", GetCurrentItemSOPrice(e.Row));
                                }
                                break;
                            case "auxQty":
                                {
                                    Grid.SetData(e.Row, "auxTaxPrice", GetCurrentItemSOPrice(e.Row));
                                }
                                break;
                        }

                        #endregion

                        break;

                    case 1:
                    case 2:
                    case 5:
                    case 10:
                    case 40:

                        #region 入仓

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // Inbound bills take the header's inbound warehouse, even when
                                    // that is empty (0 and an empty name).
                                    Grid.SetData(e.Row, "DCStock_id", DCStock_id);
                                    Grid.SetData(e.Row, "DCStock_name", DCStockName);
                                    bool isHasBatchNo = Grid.Cols.Contains("batchNo");
                                    if (isHasBatchNo)
                                    {
                                        // A batch number is generated only when the line's batchNo
                                        // is blank, so a number the user typed is kept.
                                        if (string.IsNullOrEmpty(Grid.GetData(e.Row, "batchNo").ToString()))
                                            SetItemBatchNo(itemID, e.Row);
                                    }
                                }
                                break;                          

                        }
                        #endregion

                        break;

                    case 21:
                    case 24:
                    case 28:
                    case 29:
                    case 43:
                    case 1002:
                    case 1003:

                        #region 出仓

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // Outbound bills take the header's outbound warehouse.
                                    Grid.SetData(e.Row, "SCStock_id", SCStock_id);
                                    Grid.SetData(e.Row, "SCStock_name", SCStockName);
                                }
                                break;                            
                        }
                        #endregion


                        break;
                    case 73:

                        #region 出仓取仓库

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // This bill type has a single header warehouse, oStock, which
                                    // is written into the outbound warehouse columns.
                                    Grid.SetData(e.Row, "SCStock_id", Stock_id);
                                    Grid.SetData(e.Row, "SCStock_name", StockName);
                                }
                                break;
                        }

                        #endregion

                        break;
                    case 72:

                        #region 入仓取仓库

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // Here the single header warehouse, oStock, fills the inbound
                                    // warehouse columns instead.
                                    Grid.SetData(e.Row, "DCStock_id", Stock_id);
                                    Grid.SetData(e.Row, "DCStock_name", StockName);
                                }
                                break;
                        }
                        #endregion

                        break;

                    case 70:

                        #region 委外订单

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // The BOM is filled only when the header's business type text
                                    // is exactly 委外订单 and a usable BOM exists. Otherwise any
                                    // bom_id already on the line is left as it is.
                                    string bizType = DefaultView.ocmbBizType.Text;
                                    int bomID = 0;
                                    string BomNumber = "";
                                    if (!string.IsNullOrEmpty(bizType) && bizType == "委外订单")
                                    {
                                        GetCurrentItemBOM(e.Row, ref bomID, ref BomNumber);
                                        if (bomID > 0)
                                        {
                                            Grid.SetData(e.Row, "bom_id", bomID);
                                            Grid.SetData(e.Row, "bom_number", BomNumber);
                                        }
                                    }

                                }
                                break;
                        }

                        #endregion

                        break;
                    case 41:
                    case 1001:

                        #region 出入仓

                        switch (colName)
                        {
                            case "item_number":
                                {
                                    // Transfer-style bills take both header warehouses, inbound
                                    // and outbound.
                                    Grid.SetData(e.Row, "DCStock_id", DCStock_id);
                                    Grid.SetData(e.Row, "DCStock_name", DCStockName);
                                    Grid.SetData(e.Row, "SCStock_id", SCStock_id);
                                    Grid.SetData(e.Row, "SCStock_name", SCStockName);
                                }
                                break;
                        }
                        #endregion

                        break;
                }
                // 金额 = 数量 × 单价, the stock line's amount too (产品成本计算, the period's procedures and the charts read amount).
                if (line.Table.Columns.Contains("allAmount") && line.Table.Columns.Contains("auxTaxPrice") && line["auxQty"] != DBNull.Value && line["auxTaxPrice"] != DBNull.Value)
                    line["allAmount"] = Convert.ToDouble(line["auxQty"]) * Convert.ToDouble(line["auxTaxPrice"]);
                // amount copies allAmount whenever both columns exist, even when allAmount was not
                // recomputed above. For example, auxQty 3 and auxTaxPrice 2.5 give allAmount 7.5,
                // and amount becomes 7.5 as well.
                if (line.Table.Columns.Contains("allAmount") && line.Table.Columns.Contains("amount")) line["amount"] = line["allAmount"];
            }
            catch (Exception ex)
            {
                // Any failure in the rules, such as a missing item or an unparsable value, only
                // shows its message. The user's edit itself stays in the grid.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }


        /// <summary>
        /// 设置焦点行对应的物料的批号
        /// </summary>
        /// <param name="iItemID"></param>
        /// <param name="iRowNo"></param>
        public void SetItemBatchNo(int iItemID, int iRowNo)
        {
            bool isNeedBatchNo = false;
            int itemGrouptID = 0;
            int iItemNoPropID = 0;
            int serNo = 0;
            int lastNo = 0;
            string writeValue = "";


            //是否开启批次管理
            string strSQL = " SELECT batchManager,itemGroup_id FROM item WHERE id = " + iItemID;

            // The first query gives two values: whether the item is under batch management, and
            // its item group, which selects the batch rules.
            DataSet ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
            if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
            {
                // Only the text "FALSE", in any case, turns batch numbering off. Any other value,
                // including DBNull (which gives ""), counts as on.
                isNeedBatchNo = ds1.Tables[0].Rows[0]["batchManager"].ToString().ToUpper() == "FALSE" ? false : true;
                // An item without a group gives an empty string here, and int.Parse throws. That
                // exception reaches the catch in AfterEditValueChanged.
                itemGrouptID = int.Parse(ds1.Tables[0].Rows[0]["itemGroup_id"].ToString());
            }
            //没有开启直接返回
            if (!isNeedBatchNo) return;


            // The rule row with serialNoBasis = 1 names the property that the serial counter is
            // kept per. A group without such a row gets no batch number.
            strSQL = " SELECT batchNoProp_id FROM batchNoRule WHERE serialNoBasis = 1 AND itemGroup_id = " + itemGrouptID;

            ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
            if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
            {
                iItemNoPropID = int.Parse(ds1.Tables[0].Rows[0]["batchNoProp_id"].ToString());

                // For property 5 the item id itself is the counter key. Every other property gets
                // its key from the header through GetSerialNoBasisPropValue.
                if (iItemNoPropID == 5)
                {
                    //直接取物料ID
                    writeValue = iItemID.ToString();
                }
                else
                {
                    //取其他的值
                    writeValue = GetSerialNoBasisPropValue(iItemNoPropID);
                }

                // Quotes in the key are doubled so it fits inside the SQL literals of the batch
                // below.
                string sqlValue = writeValue.Replace("'", "''");

                //检查此物料组是否有此属性的数据，并给批号基础数据表赋ID值
                strSQL = " IF NOT EXISTS(SELECT 1 FROM batchNoBasis Where itemGroup_id = " + itemGrouptID + " AND batchNoProp_id = " + iItemNoPropID + " AND FValue = '" + sqlValue + " ') "
                          + "   INSERT INTO batchNoBasis (itemGroup_id,FValue,serNo,batchNoProp_id) VALUES (" + itemGrouptID + ",'" + sqlValue + "',0," + iItemNoPropID + ") " + Environment.NewLine
                          + " SELECT serNo FROM batchNoBasis Where itemGroup_id = " + itemGrouptID + " AND batchNoProp_id =  " + iItemNoPropID + " AND FValue = '" + sqlValue + "' " + Environment.NewLine
                          + " select length from batchNoRule where itemGroup_id = " + itemGrouptID + " and batchNoProp_id = 7  " + Environment.NewLine
                          + " UPDATE batchNoBasis SET serNo = serNo+1 Where itemGroup_id = " + itemGrouptID + " AND batchNoProp_id =  " + iItemNoPropID + " AND FValue = '" + sqlValue + "' ";
                // The batch creates the counter row at 0 when it is missing, then selects the
                // current serNo and the length of the group's property-7 rule, then increments the
                // counter. So the value read is the one before the increment: the first call for a
                // key gets 0, the next gets 1.
                ds1 = ActiveRecordset.ExecuteDataSet(strSQL);

                if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                {
                    // The first result set holds serNo.
                    serNo = int.Parse(ds1.Tables[0].Rows[0]["serNo"].ToString());//取得当前的序列号
                }
                if (ds1 != null && ds1.Tables[1] != null && ds1.Tables[1].Rows.Count > 0)
                {
                    // The second result set holds the serial length. Without a property-7 rule it
                    // stays 0, and the serial is then not padded.
                    lastNo = int.Parse(ds1.Tables[1].Rows[0]["length"].ToString());//取得当前的长度
                }

                //根据物料组的批号设置和获得序列号生成批号
                string iBatchNo = GenerateNewBatchNo(iItemID, itemGrouptID, serNo, lastNo);
                // The batch number is written through the grid, into the row that the rule ran
                // for.
                this.Grid.SetData(iRowNo, "batchNo", iBatchNo);

            }
            else
            {
                // A group without a basis rule gets no batch number, and nothing is written.
                return;
            }
        }

        /// <summary>
        /// 根据规则生成新的物料批号
        /// </summary>
        /// <param name="iItemID">物料ID</param>
        /// <param name="iItemGroupID">物料组ID</param>
        /// <param name="iNewSerialNo">序列号</param>
        /// <param name="iSerialNoLength">序列号的长度</param>
        /// <returns>新的物料批号</returns>
        private string GenerateNewBatchNo(int iItemID, int iItemGroupID, int iNewSerialNo, int iSerialNoLength)
        {
            // The batch number starts empty and grows by one part per rule row of the group.
            string sNewBatchNo = "";

            DataTable dtBatchNoRule = null;

            //先取得层次，以确认用几个属性组合
            string strSql = "select levelNo,batchNoProp_id from batchNoRule where itemGroup_id = " + iItemGroupID;
            // The query has no ORDER BY, so the parts are joined in the order the database returns
            // the rows. levelNo is selected but is not used to order them.
            DataSet ds1 = ActiveRecordset.ExecuteDataSet(strSql);
            if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
            {
                dtBatchNoRule = ds1.Tables[0];
            }

            // dtBatchNoRule is null when the group has no rule rows, and reading Rows then throws
            // to the caller.
            for (int i = 0; i < dtBatchNoRule.Rows.Count; i++)
            {
                int iItemNoPropID = int.Parse(dtBatchNoRule.Rows[i]["batchNoProp_id"].ToString());
                // For example, a supplier rule followed by a serial rule, with supplier number
                // S01, serNo 12 and length 4, gives "S01" + "0012" = "S010012".
                string NewProValue = GetBatchNoPropValue(iItemNoPropID, iNewSerialNo, iSerialNoLength, iItemGroupID);
                sNewBatchNo = sNewBatchNo + NewProValue;
            }
            return sNewBatchNo;
        }

        /// <summary>
        /// 批号属性
        /// </summary>
        /// <param name="iSerialNoPropID">批号属性</param>
        /// <param name="iNewSerialNo">序列号</param>
        /// <param name="iSerialNoLength">序列号长度</param>
        /// <returns>属性值</returns>
        private string GetBatchNoPropValue(int iSerialNoPropID, int iNewSerialNo, int iSerialNoLength, int iItemGroupID)
        {


            //供应商、物料id、客户、部门、日期等取主表的数据 其他三个属性直接返回
            int id = 0;
            string strSQL = "";
            DataSet ds1 = null;

            // Each property gives one piece of text. A missing header control, a blank value or a
            // lookup that finds nothing gives "".
            switch (iSerialNoPropID)
            {
                case 1://供应商
                    {
                        // Property 1 is the number of the header's supplier, looked up by its id.
                        if (DefaultView.oSupply != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oSupply.EditValue.ToString()))
                            {
                                id = int.Parse(DefaultView.oSupply.EditValue.ToString());
                                //根据供应商的ID获得number
                                strSQL = " SELECT number FROM supplier WHERE id = " + id;
                                ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
                                if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                                {
                                    return (ds1.Tables[0].Rows[0]["number"].ToString());
                                }
                                else
                                {
                                    return ("");
                                }
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }
                    }
                case 2://客户
                    {

                        // Property 2 is the number of the header's customer (organization).
                        if (DefaultView.oOrganization != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oOrganization.EditValue.ToString()))
                            {
                                id = int.Parse(DefaultView.oOrganization.EditValue.ToString());
                                //根据客户的ID获得number
                                strSQL = " SELECT number FROM organization WHERE id = " + id;
                                ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
                                if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                                {
                                    return (ds1.Tables[0].Rows[0]["number"].ToString());
                                }
                                else
                                {
                                    return ("");
                                }
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }
                case 3://部门
                    {
                        // Property 3 is the number of the header's department.
                        if (DefaultView.oDepartment != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oDepartment.EditValue.ToString()))
                            {
                                id = int.Parse(DefaultView.oDepartment.EditValue.ToString());
                                //根据部门的ID获得number
                                strSQL = " SELECT number FROM department WHERE id = " + id;
                                ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
                                if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                                {
                                    return (ds1.Tables[0].Rows[0]["number"].ToString());
                                }
                                else
                                {
                                    return ("");
                                }
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }
                case 4://仓库//根据仓库ID获得number
                    {
                        // Property 4 always reads the inbound warehouse, oDCStock, even on bills
                        // that set only the outbound one. Those bills get "".
                        if (DefaultView.oDCStock != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oDCStock.EditValue.ToString()))
                            {
                                id = int.Parse(DefaultView.oDCStock.EditValue.ToString());
                                //根据仓库的ID获得number
                                strSQL = " SELECT number FROM stock WHERE id = " + id;
                                ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
                                if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                                {
                                    return (ds1.Tables[0].Rows[0]["number"].ToString());
                                }
                                else
                                {
                                    return ("");
                                }
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }

                case 6://日期
                    {
                        if (DefaultView.oBillDate != null)
                        {
                            // This splits the date written as year-month-day on '-'. A one-digit
                            // month or day gets a leading zero, so month "3" becomes "03" and the
                            // result has the form yyyyMMdd.
                            if (!string.IsNullOrEmpty(DefaultView.oBillDate.Value.ToShortDateString()))
                            {
                                // In a custom format the '-' is a plain character, so the text
                                // always splits into three parts whatever the culture.
                                string billDate = DefaultView.oBillDate.Value.ToString("yyyy-M-d");
                                char[] splitChar = { '-' };

                                string[] dateList = billDate.Split(splitChar);
                                string Year = dateList[0];
                                string Month = dateList[1].Length == 1 ? "0" + dateList[1] : dateList[1];
                                string Date = dateList[2].Length == 1 ? "0" + dateList[2] : dateList[2];
                                return Year + Month + Date;
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }

                case 7://序列号
                    {
                        string strtt = "";// 保存只有几个“0”的字符串变量

                        // For example, serNo 12 with length 4 becomes "0012". serNo 12345 with
                        // length 4 stays "12345", because longer numbers are not cut. A length of
                        // 0 adds no zeros.
                        if (iNewSerialNo.ToString().Length < iSerialNoLength)
                        {

                            int i = iSerialNoLength - iNewSerialNo.ToString().Length;//需要加的0的数目

                            for (int j = 1; j <= i; j++)
                            {
                                strtt = strtt + "0";// 给strtt赋值------这样就能保证当序列号不够位数的时候能自动的添加0

                            }
                            return (strtt + iNewSerialNo.ToString());
                        }
                        else
                        {
                            return iNewSerialNo.ToString();
                        }
                    }

                case 8://自定义字符
                    {
                        // Custom text is the format value of the group's property-8 rule row,
                        // used as it is.
                        strSQL = " select format as FSelfFormate from batchNoRule where itemGroup_id = " + iItemGroupID + "  and batchNoProp_id = 8 ";

                        // The group's property-8 row supplies the custom text. Without that row
                        // this part is "".
                        ds1 = ActiveRecordset.ExecuteDataSet(strSQL);
                        if (ds1 != null && ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                        {
                            return (ds1.Tables[0].Rows[0]["FSelfFormate"].ToString());
                        }
                        else
                        {
                            return
                                ("");
                        }
                    }

                // Property 5 (the item id) is not a case here, so in the batch text it adds ""
                // like any unknown property.
                default:
                    return "";
            }
        }

        /// <summary>
        /// 获得批号基础表的特殊属性值
        /// </summary>
        /// <param name="iSerialNoPropID"></param>
        /// <returns></returns>
        private string GetSerialNoBasisPropValue(int iSerialNoPropID)
        {
            //供应商、物料id、客户、部门、日期等取主表的数据 其他三个属性直接返回
            switch (iSerialNoPropID)
            {
                // These values are the key of the serial counter, not text shown in the batch
                // number. That is why the raw header ids are returned rather than the looked-up
                // numbers.
                case 1://供应商
                    {
                        if (DefaultView.oSupply != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oSupply.EditValue.ToString()))
                            {
                                return (DefaultView.oSupply.EditValue.ToString());
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }
                    }
                // For example, with a customer basis, each customer id has its own counter in
                // batchNoBasis, starting at 0.
                case 2://客户
                    {
                        if (DefaultView.oOrganization != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oOrganization.EditValue.ToString()))
                            {
                                return (DefaultView.oOrganization.EditValue.ToString());
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }
                // This is the department id, used as the counter key.
                case 3://部门
                    {
                        if (DefaultView.oDepartment != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oDepartment.EditValue.ToString()))
                            {
                                return (DefaultView.oDepartment.EditValue.ToString());
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }
                // This is the inbound warehouse id, so lines for different inbound warehouses
                // count separately.
                case 4://仓库//根据仓库ID获得number
                    {
                        if (DefaultView.oDCStock != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oDCStock.EditValue.ToString()))
                            {
                                return (DefaultView.oDCStock.EditValue.ToString());
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }

                // The short date string depends on the current culture, so the same date can give
                // a different key on another culture, and then a separate counter.
                case 6://日期
                    {
                        if (DefaultView.oBillDate != null)
                        {
                            if (!string.IsNullOrEmpty(DefaultView.oBillDate.Value.ToShortDateString()))
                            {
                                return (DefaultView.oBillDate.Value.ToShortDateString());
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }

                    }

                // Any other property gives "", so all such lines share one counter row whose value
                // is empty.
                default:
                    return "";
            }
        }

        /// <summary>
        /// 获取物料的BOM信息
        /// </summary>
        /// <param name="iRowNo">待取BOM的物料所在行</param>
        /// <param name="BomID">BOM的ID</param>
        /// <param name="BomNumber">BOM编号</param>
        private void GetCurrentItemBOM(int iRowNo, ref int BomID, ref string BomNumber)
        {
            // The line's item_id decides the BOM. DBNull converts to 0, which matches no BOM.
            int itemID = Convert.ToInt32(Grid.GetData(iRowNo, "item_id"));
            string sqlText = string.Empty;
            DataSet ds = null;

            //查找符合使用条件的BOM
            sqlText = " select top 1 id as BomID,number as BomNumber from icbom where item_id = " + itemID;
            // Only BOMs with both status flags at 1 count. TOP 1 has no ORDER BY, so when several
            // qualify, the one returned is the database's choice.
            sqlText += " and useStatus = 1 and FStatus = 1 ";

            ds = ActiveRecordset.ExecuteDataSet(sqlText);

            // When there is no match, both ref values are reset to 0 and "". That is why the
            // caller writes the BOM only when BomID > 0.
            if (ds.Tables[0].Rows.Count > 0)
            {
                BomID = (ds.Tables[0].Rows[0]["BomID"] == DBNull.Value) ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["BomID"]);
                BomNumber = (ds.Tables[0].Rows[0]["BomNumber"] == DBNull.Value) ? "" : ds.Tables[0].Rows[0]["BomNumber"].ToString();
            }
            else
            {
                BomID = 0;
                BomNumber = "";
            }

        }

        /// <summary>
        /// 获取物料的报价信息,作为单据体当前写入的含税单价
        /// </summary>
        /// <param name="iRowNo"></param>
        /// <returns></returns>
        private double GetCurrentItemPOPrice(int iRowNo)
        {
            // The configured price source decides the path. Only the exact text 物料基本资料 uses the
            // item master; any other value uses the supplier quotes.
            string POPriceSource = GetConfigValue("Purchase.POPriceSource");
            int itemID = Convert.ToInt32(Grid.GetData(iRowNo, "item_id"));
            int currencyID = 0;
            string sqlText = string.Empty;
            DataSet ds = null;

            //取当前的币别ID
            if (DefaultView.oCurrency != null)
            {
                if (!string.IsNullOrEmpty(DefaultView.oCurrency.EditValue.ToString()))
                {
                    currencyID = Convert.ToInt32(DefaultView.oCurrency.EditValue);
                }
            }

            //币别为空时取默认币别
            if (currencyID <= 0)
            {
                // A missing or blank header currency falls back to currency id 1 for both paths
                // below.
                currencyID = 1;
            }

            //物料档案
            if (POPriceSource == "物料基本资料")
            {
                sqlText = " DECLARE @ExchangeRate Decimal(28,6) ";
                sqlText += "SELECT @ExchangeRate = isnull(exchangeRate,1) FROM currency WHERE [id] = " + currencyID;
                // The item's order price is divided by the currency's rate and cast to four
                // decimals. For example, a price of 13 at a rate of 6.5 gives 2.0000. If the
                // currency id is not found, the rate stays NULL, the price comes back NULL, and
                // that returns 0.
                sqlText += " SELECT CAST(isnull(orderPrice,0)/@ExchangeRate AS DECIMAL(28,4)) AS FPrice  FROM item WHERE [id] = " + itemID;

                ds = ActiveRecordset.ExecuteDataSet(sqlText);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return (ds.Tables[0].Rows[0]["FPrice"] == DBNull.Value) ? 0 : Convert.ToDouble(ds.Tables[0].Rows[0]["FPrice"]);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                int supplyID = 0;
                //取当前的供应商ID

                if (DefaultView.oSupply != null)
                {
                    if (!string.IsNullOrEmpty(DefaultView.oSupply.EditValue.ToString()))
                    {
                        supplyID = Convert.ToInt32(DefaultView.oSupply.EditValue);
                    }
                }
                // The quote must be for the line's auxiliary unit, so a line whose unit differs
                // from the quote's unit finds no price.
                int unitID = Convert.ToInt32(Grid.GetData(iRowNo, "auxUnit_id"));
                double.TryParse(Convert.ToString(Grid.GetData(iRowNo, "auxQty")), out double qty);   // a line without a quantity yet: 0


                //供应链条件冲
                sqlText = " SELECT TOP 1 FPrice FROM t_SupplyEntry ";
                sqlText += " WHERE FSupID = " + supplyID;
                sqlText += " AND FItemID = " + itemID;
                // The first lookup wants a quote whose quantity range contains the line's
                // quantity. The latest quote time wins. For example, a quantity of 0, before one
                // is typed, matches a 0 to 100 range.
                sqlText += " AND FStartQty<= " + qty;
                sqlText += " AND FEndQty>= " + qty;
                // Quotes count only inside their active window, only when marked used, only in the
                // current currency, and only with price type 1.
                sqlText += " AND FQuoteTime<=getdate() AND FDisableDate>getdate() AND FUsed=1  AND FCyID= " + currencyID;
                sqlText += " AND FPType= 1 AND FUnitID= " + unitID;
                sqlText += " ORDER BY FQuoteTime DESC ";

                ds = ActiveRecordset.ExecuteDataSet(sqlText);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return Convert.ToDouble(ds.Tables[0].Rows[0]["FPrice"]);
                }
                else
                {
                    //只有物料和供应商
                    sqlText = " SELECT TOP 1 FPrice FROM t_SupplyEntry ";
                    sqlText += " WHERE FSupID = " + supplyID;
                    sqlText += " AND FItemID = " + itemID;
                    // The fallback takes quotes with a 0 to 0 range, meaning quotes without a
                    // quantity range, under the same other conditions.
                    sqlText += " AND FStartQty= 0 AND FEndQty= 0 ";
                    sqlText += " AND FQuoteTime<=getdate() AND FDisableDate>getdate() AND FUsed=1  AND FCyID= " + currencyID;
                    sqlText += " AND FPType= 1 AND FUnitID= " + unitID;
                    sqlText += " ORDER BY FQuoteTime DESC ";

                    ds = ActiveRecordset.ExecuteDataSet(sqlText);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        return Convert.ToDouble(ds.Tables[0].Rows[0]["FPrice"]);
                    }
                    else
                    {
                        // Without any matching quote the price is 0. AfterEditValueChanged still
                        // writes that 0 into auxTaxPrice.
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        ///取当前物料的含税价
        /// </summary>
        /// <param name="iRowNo"></param>
        /// <returns></returns>
        private double GetCurrentItemSOPrice(int iRowNo)
        {
            // The sales price follows the same two paths as the purchase price: the item master or
            // the customer's quotes.
            string SOPriceSource = GetConfigValue("Sale.SOPriceSource");
            int itemID = Convert.ToInt32(Grid.GetData(iRowNo, "item_id"));
            int currencyID = 0;
            string sqlText = string.Empty;
            DataSet ds = null;

            //取当前的币别ID
            if (DefaultView.oCurrency != null)
            {
                if (!string.IsNullOrEmpty(DefaultView.oCurrency.EditValue.ToString()))
                {
                    currencyID = Convert.ToInt32(DefaultView.oCurrency.EditValue);
                }
            }
            if (currencyID <= 0) currencyID = 1;   // none on the card (the sales order has no 币别): the default currency, as the purchase price takes

            //物料档案
            if (SOPriceSource == "物料基本资料")
            {
                sqlText = " DECLARE @ExchangeRate Decimal(28,6) ";
                sqlText += "SELECT @ExchangeRate = isnull(exchangeRate,1) FROM currency WHERE [id] = " + currencyID;
                // Unlike the purchase path, salePrice is not defaulted to 0 in SQL. A null sale
                // price returns NULL, which the next lines turn into 0.
                sqlText += " SELECT CAST(salePrice/@ExchangeRate AS DECIMAL(28,4)) AS FPrice  FROM item WHERE [id] = " + itemID;

                ds = ActiveRecordset.ExecuteDataSet(sqlText);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return (ds.Tables[0].Rows[0]["FPrice"] == DBNull.Value) ? 0 : Convert.ToDouble(ds.Tables[0].Rows[0]["FPrice"]);   // no sale price (or no currency): 0, as the purchase price
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                int organizationID = 0;
                //取当前的客户ID

                if (DefaultView.oOrganization != null)
                {
                    if (!string.IsNullOrEmpty(DefaultView.oOrganization.EditValue.ToString()))
                    {
                        organizationID = Convert.ToInt32(DefaultView.oOrganization.EditValue);
                    }
                }
                // The customer quote must match the line's auxiliary unit, just as in the purchase
                // lookup.
                int unitID = Convert.ToInt32(Grid.GetData(iRowNo, "auxUnit_id"));
                double.TryParse(Convert.ToString(Grid.GetData(iRowNo, "auxQty")), out double qty);   // a line without a quantity yet: 0


                //供应链条件冲
                sqlText = " SELECT TOP 1 FPrice FROM t_OrganizationEntry ";
                sqlText += " WHERE FCustID = " + organizationID;
                sqlText += " AND FItemID = " + itemID;
                // As in the purchase lookup, the newest active quote whose range holds the
                // quantity wins. The 0 to 0 rows serve as the fallback below.
                sqlText += " AND FStartQty<= " + qty;
                sqlText += " AND FEndQty>= " + qty;
                sqlText += " AND FQuoteTime<=getdate() AND FDisableDate>getdate() AND FUsed=1  AND FCyID= " + currencyID;
                sqlText += " AND FPType= 1 AND FUnitID= " + unitID;
                sqlText += " ORDER BY FQuoteTime DESC ";

                ds = ActiveRecordset.ExecuteDataSet(sqlText);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return Convert.ToDouble(ds.Tables[0].Rows[0]["FPrice"]);
                }
                else
                {
                    //只有物料和客户
                    sqlText = " SELECT TOP 1 FPrice FROM t_OrganizationEntry ";
                    sqlText += " WHERE FCustID = " + organizationID;
                    sqlText += " AND FItemID = " + itemID;
                    sqlText += " AND FStartQty= 0 AND FEndQty= 0 ";
                    sqlText += " AND FQuoteTime<=getdate() AND FDisableDate>getdate() AND FUsed=1  AND FCyID= " + currencyID;
                    sqlText += " AND FPType= 1 AND FUnitID= " + unitID;
                    sqlText += " ORDER BY FQuoteTime DESC ";

                    ds = ActiveRecordset.ExecuteDataSet(sqlText);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        return Convert.ToDouble(ds.Tables[0].Rows[0]["FPrice"]);
                    }
                    else
                    {
                        // No customer quote at all gives 0, and that 0 is written as the line's
                        // price.
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// 更新合计信息
        /// </summary>
        /// <param name="_flex"></param>
        private void UpdateTotals(C1FlexGrid _flex)
        {
            //合计列
            _flex.Subtotal(AggregateEnum.Clear);
            // Old subtotal rows are cleared first, so calling this again does not stack total
            // rows. Columns are added only when ModelView lists subTotalCol.
            if (ModelView != null && ModelView.has("subTotalCol"))
            {
                JSONArray jsubTotal = ModelView.optJSONArray("subTotalCol");
                for (int i = 0; i < jsubTotal.Count; i++)
                {
                    string colName = jsubTotal.optString(i, string.Empty);
                    // Each listed column gets a level-0 sum captioned 合计. The column names must
                    // match grid column names.
                    _flex.Subtotal(AggregateEnum.Sum, 0, "", colName, "合计");
                }
            }
            // Columns are resized after the totals are added, so the widths fit the total values
            // too.
            _flex.AutoSizeCols();
        }

        /// <summary>
        /// 设置合计样式
        /// </summary>
        /// <param name="_flex">子类相关参数</param>
        private void SetSubTotalRowStyle(C1FlexGrid _flex)
        {
            // Dragging is turned off, which keeps the column order that the subtotal setup
            // expects.
            _flex.AllowDragging = AllowDraggingEnum.None;
            _flex.AllowEditing = true;
            // Column 0 is cut to a third of its width; for example, 60 becomes 20. The outline
            // tree is then drawn in column 1.
            _flex.Cols[0].WidthDisplay = _flex.Cols[0].WidthDisplay / 3;
            _flex.Tree.Column = 1;
        }

        #endregion

    }
}
