/*
 * Shows the list screen for a catalogue of basic-data items in a C1 FlexGrid. It loads records
 * either in one query when a filter condition is supplied, or page by page through the Pager. It
 * also saves, validates, opens a modal edit form and deletes items. The record handler (AR), the
 * view model (ModelView), the call parameter (Parameter) and the grid found under the "List" key
 * are shared by all methods. A refresh rebuilds AR, rebinds the grid and the pager, restores the
 * previous selection and posts the row count to the status bar. Deletion refuses the whole batch
 * if any selected item is system-preset or already referenced elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Nii.JSON;
using C1.Win.C1FlexGrid;
using Framework.Base;
using Framework.Base.Gui;
using Framework.ActiveRecord;
using Framework.Kernel;
using Framework.ActiveRecord.Common;
using Framework.Rails.Gui.Controls;
using Framework.CommonLibrary;
using Framework.WinControls;
namespace Framework.Rails.Gui
{
    /// <summary>
    /// 基础资料管理界面负责显示列表的UI实现；
    /// </summary>
    public class ItemCatalogList : ListView
    {

        #region 变量及属性 
        /// <summary>
        /// Created on first use of Activerecordor from ModelView's "dataset" name, then reused for
        /// every later call.
        /// </summary>
        private ActiveRecord.ActiveRecordor _activerecordor = null;
        /// <summary>
        /// RowChanged事件
        /// </summary>
        public event System.EventHandler<CommonEventArgs<int>> RowChanged;

        /// <summary>
        /// 数据库操作者
        /// </summary>
        public ActiveRecord.ActiveRecordor Activerecordor
        {
            get
            { return _activerecordor ?? (_activerecordor = new ActiveRecordset(ModelView.optString("dataset"))); }
        }
       /// <summary>
        /// Item JSON对象
        /// </summary>
        public JSONObject Item
        {
            get { return Parameter; }
            // Item is the same object as Parameter, so setting it replaces the filter, group and
            // order parameters and reloads the list right away.
            set
           {
               Parameter = value;
               RefreshData();
           }
        }
      
        /// <summary>
        /// 当前列表控制
        /// </summary>
        public C1.Win.C1FlexGrid.C1FlexGrid Grid
        {
            get { return base.Grid as C1.Win.C1FlexGrid.C1FlexGrid; }
        }

        /// <summary>
        /// 当前列表行号
        /// </summary>
        public override int CurrentRowIndex
        {
            // Returns -1 when there is no C1 grid, or when reading the row throws, so callers can
            // treat -1 as "nothing selected".
            get
            {
                try
                {
                    return this.Grid == null ? -1 : this.Grid.Row;
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// 当前列表上选择的记录编号集合
        /// </summary>
        public override System.Collections.Generic.List<int> SelectedIds
        {
            get
            {
                // Each selected grid row must have an int "id" cell, which is cast directly.
                List<int> ids = new List<int>();
                if (SelectedDataRows.Count >0)
                {
                    foreach (Row row in SelectedDataRows)
                        ids.Add((int)row["id"]);
                }
                return ids;
            }
        }

        /// <summary>
        /// 列表中全部记录的ID列表
        /// </summary>
        public List<int> ListAllItemIds
        {
            // Reads AR's first table, which holds only the rows currently loaded (one page when
            // paging). Ids are returned in table order and handed to the edit form.
            get
           {
               List<int> ItemIds = new List<int>();
                DataTable dt = this.AR.DataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["id"] != null)
                        {
                            ItemIds.Add((int)dr["id"]);
                        }
                    }
                }
                return ItemIds;
           }
        }

        /// <summary>
        /// 当前选中的单据，界面上使用的是C1对象
        /// </summary>
        public C1.Win.C1FlexGrid.Row SelectedDataRow
        {
            get
            {
                // Fetches the grid row at the current cursor index, which can include the fixed
                // header row.
                return CurrentRowIndex > -1 ? this.Grid.Rows[CurrentRowIndex] : null;
            }
        }

        /// <summary>
        /// 选中的行集合
        /// </summary>
        public RowCollection SelectedDataRows
        {
            get
            {
                return Grid != null ? Grid.Rows.Selected : null;
            }
        }

        /// <summary>
        /// 基础资料选中的列
        /// </summary>
        protected DataRowCollection BaseDataSelectedRowCollection
        {
            get
            {
                // Finds the selected ids again through Activerecordor and returns rows from the
                // ModelView "tableName" table. Destroy therefore acts on freshly loaded rows, not
                // on the grid's bound rows.
                return Grid != null && SelectedIds != null ? Activerecordor.Find(SelectedIds.ToArray()).Tables[ModelView.optString("tableName")].Rows : null;
            }
        }

        /// <summary>
        /// 当前选中的单据，DataRow对象
        /// </summary>
        public override System.Data.DataRow SelectedRow
        {
            get
            {
                DataRow dr = null;
                // The grid row's DataSource is the DataRowView it is bound to. The underlying
                // DataRow is returned only if its table has an "id" column; otherwise the result
                // is null, which stops the edit dialog.
                if (SelectedDataRow != null && SelectedDataRow.DataSource!=null)
                {
                    object s = SelectedDataRow.DataSource;
                    if (s != null)
                    {
                        DataRowView drv = s as DataRowView;
                        dr = drv.Row;
                        if (!dr.Table.Columns.Contains("id"))
                        {
                            dr = null;
                        }
                    }
                }
                return dr;
            }
        }
        /// <summary>
        /// 获取当前数据集Tables[0]的行数；
        /// </summary>
         public int ListDataRowCount
         {
             get { return this._listRowCount; }
         }
        /// <summary>
        /// Set by each refresh to the grid row count less one for the header; 0 when the grid is
        /// empty or missing.
        /// </summary>
        private int _listRowCount = 0;
       
        #endregion

        #region "内部变量"
        /// <summary>
        /// Class full number and name captured in Show; the double-click handler later passes them
        /// into the edit dialog.
        /// </summary>
        private string _strBasicDataClassFullNumber = string.Empty;
        private string _strBasicDataClassFullName = string.Empty;
        #endregion


        #region 方法 
        /// <summary>
        /// 显示view方法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parameter"></param>
        public override void Show(string name, JSONObject parameter)
        { 
            // Both values are read before base.Show, so they are in place for any refresh that
            // base.Show triggers.
            _strBasicDataClassFullNumber = parameter.optString("FClassFullNumber");
            _strBasicDataClassFullName = parameter.optString("FClassFullName");
            base.Show(name, parameter, null);
        }

        /// <summary>
        /// [01]：显示时根据数据表个数的多少而做出对应的处理；
        /// </summary>
        /// <returns></returns>
        private int dgvBind()
        {
            // Builds one page query from two sources. Table, key and default order come from
            // ModelView's "PagerParameter". Page index, size and conditions come from the Pager's
            // current state. A non-empty Parameter "order" overrides the default order.
            Pager pager = xmlLoader.Get("Pager") as Pager;
            JSONObject pagerParameter  = this.ModelView.optJSONObject("PagerParameter");
            PageData pageData = new PageData();
            pageData.TableName = pagerParameter.optString("PagerTableName");
            pageData.PrimaryKey = pagerParameter.optString("PagerPrimaryKey");
            pageData.OrderStr = this.Parameter.optString("order") != "" ? this.Parameter.optString("order") : pagerParameter.optString("PagerOrderStr");   // the filter's sort
            pageData.PageIndex = pager.PageCurrent;
            pageData.PageSize = pager.PageSize;
            pageData.QueryCondition = pager.SqlCondition;
            pageData.QueryConditionForCount = pager.SqlConditionForCount;
            pageData.QueryFieldName = "*";
           
            // When the query returns data, the page's table is bound through the pager's binding
            // source to both the navigator and the "List" grid. The same table becomes this view's
            // DataSource and AR's DataSet, so later id lookups and deletes see only this page.
            DataSet ds = pageData.QueryDataTable();
            if (null != ds)
            {
                pager.bindingSource.DataSource = ds.Tables[0];
                pager.bindingNavigator.BindingSource = pager.bindingSource;
                FlexGrid grid = xmlLoader.Get("List") as FlexGrid;
                if (grid != null)
                {
                    grid.DataSource = pager.bindingSource;
                }
                this.DataSource = ds.Tables[0];
                this.AR.DataSet = ds;

            }
            // TotalCount is the query's total row count, which is returned even when the query
            // yielded no DataSet.
            return pageData.TotalCount;
        }
        /// <summary>
		/// [02]响应分页事件
		/// </summary>
		protected int OnEventPaging(EventPagingArg e)
		{
            // Reloads the page that the Pager currently points to and returns its total row count.
            return dgvBind();
		}
        /// <summary>
        /// [03] 感应分页事件；
        /// </summary>
        public void RefreshDataForPager()
        {
            // Refreshes through the Pager starting at page 1. The WHERE condition is built the
            // same way as in RefreshData, but here it is handed to the Pager instead of being
            // queried directly.
            string condition = "";
            int SelectedRow = 0;
            FlexGrid flexGrid = xmlLoader.Get("List") as FlexGrid;
            if (flexGrid != null)
            {
                // The previously selected row index is kept so the selection can be restored after
                // rebinding; 0 means none.
                if (flexGrid.RowSel > 0)
                    SelectedRow = flexGrid.RowSel;
            }

            if (this.ModelView != null)
            {
                 string table = this.ModelView.optString("dataset");
                 if (!string.IsNullOrEmpty(table))
                 {
                     AR = new ActiveRecordset(table);
                     // Without "itemGroup_id" the condition stays empty and every record is paged.
                     // An id of 0 uses only the supplied condition.
                     if (this.Parameter.has("itemGroup_id"))
                     {
                         //fixed for 基础资料分录问题；[2010-09-11][修改不判断是否第一级组别，取消第一次打开不查找数据的问题]
                         if (this.Parameter.optInt("itemGroup_id") == 0)
                         {
                             condition = this.Parameter.optString("condition");
                         }
                         else
                         {
                             // Matches the group with exactly the given number and every group
                             // nested below it. For example "01.02" matches "01.02" and
                             // "01.02.003" but not "01.020". Single quotes in the number are
                             // doubled. Any extra condition is appended with AND.
                             string itemgroupCondition = string.Format("[itemGroup_id] IN (SELECT id FROM itemGroup WHERE [itemGroup].[number] = '{0}' OR [itemGroup].[number] LIKE '{0}.%')", this.Parameter.optString("itemGroup_number").Replace("'", "''"));
                             condition = string.Format("{0} {1} ",itemgroupCondition,
                             (string.IsNullOrEmpty(this.Parameter.optString("condition",string.Empty)) ? string.Empty : " AND " + this.Parameter.optString("condition")));
                         }
                     }
                 }
            }
             
            Pager pager = xmlLoader.Get("Pager") as Pager;
            if (pager != null)
            {
                pager.PageCurrent = 1;
                // Page size comes from the config entry. A NULL value becomes 1000 through isnull,
                // and a missing row falls back to 1000 below. A non-numeric value makes int.Parse
                // throw.
                string sql = " select isnull(val,1000) as FPagerRows from config where [name] = 'Other.BasicDataListOnePagerShowRowNums' ";
                DataSet dset = ActiveRecord.ActiveRecordset.ExecuteDataSet(sql);
                if (dset != null && dset.Tables[0] != null && dset.Tables[0].Rows.Count >0)
                {
                    pager.PageSize = int.Parse(dset.Tables[0].Rows[0]["FPagerRows"].ToString());
                }
                else
                {
                    pager.PageSize = 1000;
                }
                // The count query gets the condition as built. The page query gets it with single
                // quotes doubled.
                pager.SqlConditionForCount = condition;
                pager.SqlCondition = condition.Replace("'","''");
                pager.Bind();
            }
            if (flexGrid != null && flexGrid.Rows.Count > 0)
            {
                // Rows.Count includes the header row, so the old index is clamped to the last data
                // row. For example, an old selection of 8 with 5 rows now selects row 4.
                if (!(flexGrid.Rows.Count > SelectedRow))
                    SelectedRow = flexGrid.Rows.Count - 1;
                flexGrid.Select(SelectedRow, -1);
                // One is subtracted for the header row counted in Rows.Count. The same figure is
                // shown as the record total.
                _listRowCount = flexGrid.Rows.Count-1;  

                //测试显示RowCount
                string strMessage = string.Empty;
                int RowCountOfPager = 0;
                RowCountOfPager = flexGrid.Rows.Count - 1;
                strMessage = "共计: " + RowCountOfPager + " 条记录";
                StatusBarService.SetMessage("Information", strMessage);
            }
            else
            {
                _listRowCount = 0;
            }
        }
        /// <summary>
        /// 刷新列表数据；
        /// </summary>
        public override void RefreshData()
        {
            // A non-empty "condition" parameter loads all matching rows in one AR.Find without
            // paging. Otherwise the call goes to RefreshDataForPager.
            if (this.ModelView == null)
                return;
            if (this.Parameter.has("condition") && !string.IsNullOrEmpty(this.Parameter.optString("condition")))
            {
                int SelectedRow = 0;
                
                FlexGrid flexGrid = xmlLoader.Get("List") as FlexGrid;
                if (flexGrid != null)
                {
                    if (flexGrid.RowSel > 0)
                        SelectedRow = flexGrid.RowSel;
                }
                
                string table = this.ModelView.optString("dataset");
                if (!string.IsNullOrEmpty(table))
                {
                    AR = new ActiveRecordset(table);
                    if (this.Parameter.has("itemGroup_id"))
                    {
                        //fixed for 基础资料分录问题；[2010-09-11][修改不判断是否第一级组别，取消第一次打开不查找数据的问题]
                        if (this.Parameter.optInt("itemGroup_id") == 0)
                        {
                            // Group id 0 filters by the supplied condition alone, with the
                            // requested order.
                            AR.Find(this.Parameter.optString("condition"), this.Parameter.optString("order"));
                        }
                        else
                        {
                            //为了支持12级的编号规则，itemGroup_id按组别编号前缀匹配；
                            string itemgroupCondition = string.Format("[itemGroup_id] IN (SELECT id FROM itemGroup WHERE [itemGroup].[number] = '{0}' OR [itemGroup].[number] LIKE '{0}.%')", this.Parameter.optString("itemGroup_number").Replace("'", "''"));
                            // Combines the group-subtree filter with the optional extra condition,
                            // the same way as in RefreshDataForPager.
                            string sql = string.Format("{0} {1} ",itemgroupCondition,
                            (string.IsNullOrEmpty(this.Parameter.optString("condition",string.Empty)) ? string.Empty : " AND " + this.Parameter.optString("condition")));
                            AR.Find(sql, this.Parameter.optString("order"));

                        }
                    }
                    else
                    {
                        // With no group parameter, every record of the dataset is loaded even
                        // though a condition was given.
                        AR.Find();
                    }
                    Pager pager = xmlLoader.Get("Pager") as Pager;
                    // The whole result is bound through the pager's binding source, so the grid
                    // shows every matching row and the pager does not limit it.
                    if (this.AR.DataSet != null)
                    {
                        pager.bindingSource.DataSource = this.AR.DataSet.Tables[0];
                        pager.bindingNavigator.BindingSource = pager.bindingSource;
                        flexGrid.DataSource = pager.bindingSource;
                        this.DataSource = this.AR.DataSet.Tables[0];
                    }
                    
                    if (flexGrid != null && flexGrid.Rows.Count > 0)
                    {
                        if (!(flexGrid.Rows.Count > SelectedRow))
                            SelectedRow = flexGrid.Rows.Count - 1;
                        flexGrid.Select(SelectedRow, -1);
                        _listRowCount = flexGrid.Rows.Count - 1;

                        //测试显示RowCount
                        string strMessage = string.Empty;
                        int RowCountOfPager = 0;
                        RowCountOfPager = flexGrid.Rows.Count - 1;
                        strMessage = "共计: " + RowCountOfPager + " 条记录";
                        StatusBarService.SetMessage("Information", strMessage);
                    }
                    else
                    {
                        _listRowCount = 0;
                    }
                }
            }
            else
            {
                
                RefreshDataForPager();
            }
        }
     
        /// <summary>
        /// 保存记录
        /// </summary>
        public override bool SaveRecord()
        {
            try
            {
                using (WaitCursor wait = new WaitCursor())
                {
                    // Only tables listed under the model's "tables" key that also exist in the
                    // loaded DataSet and have a binding manager are checked.
                    JSONObject tables = ModelDataSet.optJSONObject("tables");

                    for (int i = 0; i < tables.Count; i++)
                    {
                        string key = tables[i];
                        if (this.DataSet.Tables.Contains(key))
                        {
                            if (this.BindingContext.Contains(DataSet.Tables[key]))
                            {
                                foreach (DataRow row in this.DataSet.Tables[key].Rows)
                                {
                                    // Every live row is validated; deleted rows are skipped
                                    // because their values can no longer be read.
                                    if (row.RowState != DataRowState.Deleted)
                                        DefaultView.Validation(row);
                                }
                                // Ending the current edit pushes values still being typed in the
                                // grid into the row before AR.Save runs. Without it, the last
                                // edited cell would be left out of the save.
                                this.BindingContext[DataSet.Tables[key]].EndCurrentEdit();
                            }
                        }
                    }
                    // Errors from the save are reported in the DataSet's "error" extended property
                    // and turned into an exception here. The dirty flag is therefore cleared only
                    // after a save without errors.
                    DataSource = AR.Save();
                    if (this.DataSet.ExtendedProperties.Contains("error"))
                        throw new Exception(this.DataSet.ExtendedProperties["error"].ToString());
                    //保存成功之后数据集将不再是脏数据集；
                    SetDirty = false;
                }
 
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}",MessageType.Success);
                return base.SaveRecord();
            }
            catch (Framework.ActiveRecord.Common.ValidationException ex)
            {
                string errorMessage = string.Empty;
                int i = 0;
                // Validation messages are numbered and joined with line breaks. For example, two
                // errors A and B give "1.A", a line break, then "2.B".
                foreach (string str in ex.ValidationErrorMessages)
                {
                    errorMessage += string.Format("{0}{1}.{2}", (errorMessage != "" ? "\r\n" : ""), ++i, str);
                }
                StatusBarService.SetMessage(errorMessage, MessageType.Warning);
                return false;
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }


        /// <summary>
        /// 响应新增事件，新增的常规值处理；
        /// </summary>
        protected override void OnAdded(object sender, ViewEventArgs e)
        {
            base.OnAdded(sender, e);
            DataRow dr =  e.Data as DataRow;
            if (dr != null)
            {
                // A newly added row is placed in the group currently being listed, taken from the
                // parameter's "itemGroup_id".
                if (this.Parameter.has("itemGroup_id"))
                    dr["itemGroup_id"] = this.Parameter.optInt("itemGroup_id");
            }
        }

        /// <summary>
        /// 选择基础资料的单据
        /// </summary>
        protected void OnSelChange(object sender, EventArgs e)
        {
            try
            {
                FlexGrid flexGrid = xmlLoader.Get("List") as FlexGrid;

                // RowSel 0 is the header row, so only data rows raise RowChanged, carrying that
                // row's "id" cell value.
                if (flexGrid != null && flexGrid.RowSel > 0)
                {
                    int row = (int)flexGrid.GetRowColNameData(flexGrid.RowSel, "id");//对应地对应列名；
                    if (RowChanged != null)
                        RowChanged(this, new CommonEventArgs<int>(row));
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 双击查看
        /// </summary>
        protected override void OnDoubleClick(object sender, EventArgs e)
        {
            // Opens the edit dialog for the selected row and passes it the class full number and
            // name captured in Show.
            ShowEditDialog(this._strBasicDataClassFullNumber, this._strBasicDataClassFullName);
        }

        /// <summary>
        /// 显示更新对话框
        /// </summary>
        public void ShowEditDialog()
        {
            try
            {
                if (this.SelectedRow != null)
                {
                    // Nothing happens unless a row is selected and its table has an "id" column.
                    DataRow dr =  SelectedRow;
                    int id = (int)dr["id"];
                    string view = Item.optString("edit_view");
                    // Item is Parameter itself, so "ListItemIds" and "id" are written into this
                    // list's own parameter object and stay there after the dialog closes.
                    JSONArray jsonIds = new JSONArray(ListAllItemIds);
                    Item.put("ListItemIds", jsonIds);
                    Item.put("id", id);

                    // The form loads the chosen id, updates its UI state and sets which fields can
                    // be typed into before it is shown. ShowDialog blocks until the user closes
                    // it, and the form is then disposed.
                    BaseDataForm baseForrm = new BaseDataForm(view, Item, this);
                    baseForrm.ItemDetailControl.RefreshData(id);
                    baseForrm.ItemDetailControl.ChangeUiState();
                    baseForrm.ItemDetailControl.SetCatalogEditStatus(false);//根据通用方案设置基础资料上下页和分录的可输入状态；


                    baseForrm.Owner = (Form)WorkbenchSingleton.Workbench;
                    baseForrm.ShowDialog(WorkbenchSingleton.MainForm);
                    baseForrm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Framework.Kernel.StatusBarService.SetMessage(ex.Message, Framework.Kernel.MessageType.Error);
            }
        }
        /// <summary>
        /// 显示更新对话框
        /// </summary>
        public void ShowEditDialog(string strFullNumber, string strFullName)
        {
            try
            {
                if (this.SelectedRow != null)
                {
                    DataRow dr = SelectedRow;
                    int id = (int)dr["id"];
                    string view = Item.optString("edit_view");
                    JSONArray jsonIds = new JSONArray(ListAllItemIds);
                    Item.put("ListItemIds", jsonIds);
                    Item.put("id", id);
                    // Also passes the class full number and name, which the parameterless overload
                    // leaves out.
                    Item.put("FClassFullNumber", strFullNumber).put("FClassFullName", strFullName);

                    BaseDataForm baseForrm = new BaseDataForm(view, Item, this);
                    baseForrm.ItemDetailControl.RefreshData(id);
                    baseForrm.ItemDetailControl.ChangeUiState();
                    baseForrm.ItemDetailControl.SetCatalogEditStatus(false);//根据通用方案设置基础资料上下页和分录的可输入状态；
                    


                    baseForrm.Owner = (Form)WorkbenchSingleton.Workbench;
                    baseForrm.ShowDialog(WorkbenchSingleton.MainForm);
                    baseForrm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Framework.Kernel.StatusBarService.SetMessage(ex.Message, Framework.Kernel.MessageType.Error);
            }
        }

        
        /// <summary>
        ///  删除列表中的单据
        ///  如果是系统预设的，则给予提示("是系统预设对象，不能删除！")
        ///  如果是已经发生业务的，则给予提示（是系统已经发生过业务的，不能删除） 
        /// </summary>
        public override bool DeleteRecord()
        {
            //删除前检查合法性，并给予提示
            string strInformation = string.Empty;
            try
            {
                if (this.SelectedDataRows != null)
                {
                    // Checks run against AR's first table, which holds only the currently loaded
                    // rows. A selected id missing from that table is not checked for the
                    // system-preset flag.
                    DataTable dt = AR.DataSet.Tables[0];
                    if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
                    {
                        int FID;
                        string FName;
                        bool used = false;
                        List<int> selectedIds = SelectedIds;

                        // First pass: every loaded row whose id is selected and whose "systemic"
                        // column is true adds a message. The check is skipped when the table has
                        // no such column.
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (!selectedIds.Contains((int)dr["id"]))
                                continue;
                            //删除前检查是否系统预设基础资料，并给予提示
                            if (dt.Columns.Contains("systemic") && dr["systemic"] != System.DBNull.Value && (bool)dr["systemic"])
                            {
                                if (dr["name"] != null)
                                {
                                    if (strInformation == string.Empty)
                                    {
                                        strInformation = "当前基础资料:" + dr["name"].ToString() + " 是系统预设对象，不能删除！" + System.Environment.NewLine;
                                        continue;
                                    }
                                    else
                                    {
                                        strInformation = strInformation + "当前基础资料:" + dr["name"].ToString() + " 是系统预设对象，不能删除！" + System.Environment.NewLine;
                                    }
                                }
                            }
                        }
                        // Second pass: every selected grid row is looked up in the usage registry
                        // through IsUsedOfBaseMaterial, which runs one database batch per row.
                        foreach (Row dr in this.SelectedDataRows)
                        {
                            FID = (int)dr["id"];
                            FName = Grid.Cols.Contains("name") ? Convert.ToString(dr["name"]) : string.Empty;   // a price row has no name
                            //删除前检查是否已已发生业务或已被使用的基础资料，并给予提示
                            used = IsUsedOfBaseMaterial(dr);
                            if (used)
                            {
                                if (strInformation == string.Empty)
                                {
                                    strInformation = "当前基础资料:" + FName + " 已发生过业务或已被使用，不能删除！" + System.Environment.NewLine;
                                    continue;
                                }
                                else
                                {
                                    strInformation = strInformation + "当前基础资料:" + FName + " 已发生过业务或已被使用，不能删除！" + System.Environment.NewLine;
                                }
                            }
                        }
                        // Deletion is all or nothing. If any selected item is preset or in use,
                        // the collected reasons are shown and no row is deleted. For example,
                        // selecting three items where one is preset deletes none of them.
                        if (strInformation != string.Empty)//检查基础资料
                        {
                            StatusBarService.SetMessage(strInformation, MessageType.Warning);//显示不能删除的原因提示信息 
                        }
                        else
                        {
                            // Destroys the freshly queried copies of the selected rows, then
                            // reloads the list so the grid no longer shows them.
                            Activerecordor.Destroy(BaseDataSelectedRowCollection);
                            StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}",MessageType.Success);
                            RefreshData();
                        }
                        
                    }
                }
                // Every path that does not throw returns base.DeleteRecord(), including after a
                // cancelled confirmation or a refused batch.
                return base.DeleteRecord();
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }

                #region fixed b_js Form_Load()方法重写调用问题
        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnInitialized(object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);

            try
            {
                if (xmlLoader.Exist("List"))
                {
                    FlexGrid fgrid = xmlLoader.Get("List") as FlexGrid;
                    // The first three grid columns are frozen so they stay in view during
                    // horizontal scrolling. Column visibility and widths are then applied from the
                    // database layout.
                    fgrid.Cols.Frozen = 3;
                    SetBasicDataListGridColVisible();
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
        
        /// <summary>
        /// 基础资料的显示列；
        /// </summary>
        protected void SetBasicDataListGridColVisible()
        {
            try
            {
                if (xmlLoader.Exist("List"))
                {
                    #region 设置列的显示和隐藏；
                    Framework.WinControls.C1.FlexGrid fgrid = xmlLoader.Get("List") as Framework.WinControls.C1.FlexGrid;

                    #region 获取分录显示方案；

                    // The model's "default" object supplies "tranType", which defaults to 0. It
                    // selects the column layout rows with FType 4 in ICEntryColSet.
                    JSONObject showFieldList = this.ModelView.optJSONObject("default");
                    int FType = showFieldList.optInt("tranType", 0);
                    //获取详细的字段列表
                    int colNum = 0;
                    string sGridFieldName = string.Empty, fieldName = string.Empty;

                    DataSet dset = null;
                    DataTable dtable = null;
                    //数据来源采用的是ICEntryColSet 视图；
                    string sql = "SELECT fieldName,colWidth, FVisible FROM ICEntryColSet WHERE FType = 4 AND classType_id = "+FType;
                    dset = ActiveRecord.ActiveRecordset.ExecuteDataSet(sql);
                    if (dset != null)
                    {
                        dtable = dset.Tables[0];
                        colNum = dtable.Rows.Count;
                        if (colNum > 0)
                        {
                            // For each grid column, the first layout row whose fieldName matches
                            // exactly (case-sensitive) sets its visibility and width. Columns with
                            // no matching row keep their current settings.
                            for (int i = 0; i < fgrid.Columns.Count; i++)
                            {
                                sGridFieldName = fgrid.Columns[i].FieldName;
                                foreach (DataRow row in dtable.Rows)
                                {
                                    fieldName = (string)row["fieldName"];
                                    if (string.Equals(sGridFieldName, fieldName))
                                    {
                                        fgrid.Columns[i].Visible = (bool)row["FVisible"];
                                        fgrid.Columns[i].Width = Convert.ToInt32(row["colWidth"].ToString());
                                        break;/*继续下一个遍历*/
                                    }
                                }

                            }
                        }
                    }


                    #endregion

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Framework.Kernel.StatusBarService.SetMessage(ex.Message, Framework.Kernel.MessageType.Error);
            }
        }
        #endregion

        /// <summary>
        /// 取消记录的删除操作
        /// 如果是系统预设的，则给予提示("是系统预设对象，不能删除！")
        /// 如果是已经发生业务的，则给予提示（是系统已经发生过业务的，不能删除） 
        /// </summary>
        private bool CancleDelete()
        {
           
            // Scans every loaded row, not only the selected ones. It stops at the first row
            // flagged as system-preset, reports it by name when possible, and returns true;
            // otherwise it returns false.
            DataTable dt = AR.DataSet.Tables[0];

            
            foreach (DataRow dr in dt.Rows)
            {
                
                //删除前检查合法性，并给予提示
                if (dt.Columns.Contains("systemic") && dr["systemic"] != System.DBNull.Value && (bool)dr["systemic"])
                {
                    if (dr["name"] != null)
                    {
                        StatusBarService.SetMessage(string.Format("{0}是系统预设对象，不能删除", dr["name"].ToString()), MessageType.Warning);
                    }
                    else
                    {
                        StatusBarService.SetMessage("${res:MainWindow.StatusBar.SystemObjectDeleteMessage}", MessageType.Warning);
                    }
                    return true;
                }
               
            }
            return false;
        }

        /// <summary>
        /// 判定基础资料已被使用,已发生业务
        /// success-false 否 true-已被使用 
        /// </summary>
        /// <param name="selRow"></param>
        /// <returns></returns>
        private bool IsUsedOfBaseMaterial(Row selRow)
        {
            // Builds one SQL batch that checks whether the item id is stored in any table and
            // column registered in base_ObjectInUsed for this item class. It returns true if at
            // least one of them holds it.
            int itemClassID = ModelView.optInt("itemClassID");
            int FID = 0;
            DataSet dset = null;
            DataTable dtable = null;

            FID = (int)selRow["id"];

            // The temporary table starts with one unflagged row holding the class id and the item
            // id. The UPDATE statements below flag it.
            string sql = "CREATE TABLE #ObjectItemID(ItemClassID INT NOT NULL,ItemID INT NOT NULL,FUsedFlag BIT DEFAULT(0),FDescription VARCHAR(400) NULL)" + System.Environment.NewLine;
            sql = sql + "INSERT INTO #ObjectItemID(ItemClassID,ItemID,FUsedFlag,FDescription) VALUES(" + itemClassID + "," + FID + ",0,'')" + System.Environment.NewLine;

            // With no registered usages, or if this query fails, the method returns false without
            // running the batch.
            string sqlGetUsedInformation = string.Concat("SELECT itemClassID,FTable,FColumn,FDescription FROM base_ObjectInUsed WHERE itemClassID = ",itemClassID);
            dset = ActiveRecordset.ExecuteDataSet(sqlGetUsedInformation);
            if (dset != null)
            {
                dtable = dset.Tables[0];
                if (dtable.Rows.Count > 0)
                {
                    string strDescription = string.Empty;//FDescription
                    string strTable = string.Empty;
                    string strColumn = string.Empty;
                    for (int i = 0; i < dtable.Rows.Count; i++)
                    {
                        strDescription = dtable.Rows[i]["FDescription"].ToString();
                        strTable = dtable.Rows[i]["FTable"].ToString();
                        strColumn = dtable.Rows[i]["FColumn"].ToString();
                        // Each registration adds an UPDATE that flags the row when the registered
                        // column equals the item id. The FUsedFlag = 0 filter means only the first
                        // matching registration writes its description. For example, id 42 found
                        // in the second of two registered tables sets the flag once, with that
                        // table's description.
                        sql = sql + "UPDATE #ObjectItemID SET FUsedFlag = 1,FDescription= '" + strDescription.Replace("'", "''") + "' FROM #ObjectItemID t1, " + strTable + " WHERE t1.ItemID= " + strColumn + " AND t1.FUsedFlag = 0 " + System.Environment.NewLine;
                    }
                    // CREATE, INSERT, UPDATE and DROP return no result sets, so the count is the
                    // batch's only one and appears as Tables[0].
                    sql = sql + "SELECT COUNT(1) AS FCount FROM #ObjectItemID WHERE FUsedFlag=1" + System.Environment.NewLine;
                    sql = sql + "DROP TABLE #ObjectItemID ";
                    dset = ActiveRecordset.ExecuteDataSet(sql);
                    if (dset != null)
                    {
                        dtable = dset.Tables[0];
                        if (dtable.Rows.Count > 0)
                        {
                            // Any flagged row means the item is referenced somewhere. FCount is 0
                            // or 1, since the temporary table holds a single row.
                            int count = Convert.ToInt32(dtable.Rows[0]["FCount"].ToString());
                            if (count == 0)//未被使用
                            {
                                return false;
                            }
                            else//已被使用
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region 导出
        /// <summary>
        /// 导出网格
        /// </summary>
        public override void Export()
        {
            // Exports only when the "List" object is a FlexGrid; otherwise the call does nothing.
            object obj = xmlLoader.Get("List");
            if (obj != null)
            {
                FlexGrid flexgrid = obj as FlexGrid;
                if (flexgrid != null)
                {
                    ExportService.Export(flexgrid);
                }
            }
        }
        #endregion
    }
}
