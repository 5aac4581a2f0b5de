/*
 * A bill journal: a list view over a C1FlexGrid that shows bill entry rows and acts on the bills
 * behind the selected rows. The selection drives most members. SelectedDataRow and
 * SelectedDataRows give grid rows, SelectedRow turns the focused one into its bound DataRow, and
 * ListSelectedRowsId maps the selection to distinct bill ids, usually through parent_id. The
 * action methods (check, close, cancel, BOM use, delete) load those bills through a cached
 * ActiveRecordset, change status fields in memory, save, and refresh the list, where totals rows
 * are rebuilt. Column layout and frozen columns come from settings tables at initialization.
 * Printing reads the isSeriate flag to choose between the whole list and the focused bill.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;

using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui.Controls;
using Framework.Script;
using Framework.WinControls;

using Framework.Filter;
using Framework.Print;
using Framework.WinControls.PaneControl;

using Nii.JSON;

namespace Framework.Rails.Gui {
	/// <summary>
	/// 单据序时簿类
	/// </summary>
	public class Journal : ListView {

		/// <summary>
		/// True makes DataSetForPrint and TypeForPrint use the journal's own data and the type
		/// "LIST"; false makes them use the focused bill's dataset and type. Only PrintSeriate sets
		/// it to false, and only around one print call.
		/// </summary>
		private bool isSeriate = true;
		/// <summary>
		/// 标识是否由序时簿打印
		/// </summary>
		public bool IsSeriate {
			get {
				return isSeriate;
			}
			set {
				isSeriate = value;
			}
		}

		/// <summary>
		/// Hides the base Grid with the C1FlexGrid-typed view of the same control; the result is
		/// null when the base grid is some other type, and many members test Grid for null before
		/// use.
		/// </summary>
		public new C1.Win.C1FlexGrid.C1FlexGrid Grid {
			get {
				return base.Grid as C1.Win.C1FlexGrid.C1FlexGrid;
			}
		}

		/// <summary>
		/// 当前选中行的序号
		/// </summary>
		public override int CurrentRowIndex {
			get {
				// Any exception from reading the cursor row is turned into -1, the same value as
				// having no grid, so callers only need to test for -1.
				try {
					return Grid != null ? Grid.Row : -1;
				}
				catch {
					return -1;
				}
			}
		}

		public C1.Win.C1FlexGrid.Row SelectedDataRow {
			get { 
				// The grid Row object under the cursor, or null when CurrentRowIndex reports -1;
				// indexes count every row of the grid's Rows collection.
				return CurrentRowIndex > (-1) ? ((C1FlexGridBase)Grid).Rows[CurrentRowIndex] : null; 
			}
		}

		public C1.Win.C1FlexGrid.RowCollection SelectedDataRows {
			get {
				// The grid's own collection of selected rows, which may not include the focused
				// row; null only when there is no grid.
				return Grid != null ? ((C1FlexGridBase)Grid).Rows.Selected : null;
			}
		}

		/// <summary>
		/// 选中的行ID
		/// </summary>
		public override int SelectedId {
			get {
				if(SelectedRow != null) {
					// The cast requires the "id" column to hold an Int32 value; -1 stands for no
					// data row.
					return (int)SelectedRow["id"];
				}
				return -1;
			}
		}

		/// <summary>
		/// 选中的多条ID，List
		/// </summary>
		public override List<int> SelectedIds {
			get {
				// One entry per selected grid row, read from the "id" column rather than
				// parent_id, so two entry rows of the same bill give two values and repeats are
				// kept.
				List<int> ret = new List<int>();
				if(SelectedDataRows.Count > 0) {
					foreach(C1.Win.C1FlexGrid.Row drs in SelectedDataRows) {
						ret.Add((int)drs["id"]);
					}
				}

				return ret;
			}
		}

		/// <summary>
		/// 列表中全部单据的单据ID
		/// </summary>
		public List<int> ListAllbillIds {
			get {
				// Distinct bill ids of every row in the first table, in table order rather than
				// the grid's sort order; rows whose parent_id is null are skipped. For example,
				// parent_id values 7, 7, null, 9 give [7, 9]. An empty list results when there is
				// no DataSet or no parent_id column.
				List<int> ret = new List<int>();
				if(DataSet != null && DataSet.Tables[0].Columns.Contains("parent_id")) {
					foreach(DataRow dr in DataSet.Tables[0].Rows) {
						if(!dr.IsNull("parent_id")) {
							int filterId = Convert.ToInt32(dr["parent_id"]);
							if(!ret.Contains(filterId)) {
								ret.Add(filterId);
							}
						}
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// 列表中全部单据的相关信息
		/// </summary>
		public JSONObject ListAllBillsInfo {
			get {
				// 格式:
				// {
				// 		"id":	JSONObject
				//		BillStatus: *状态*
				//		IsRedBill: *true or false*
				// }
				JSONObject ret = new JSONObject();
				// The "status" and "parent_id" columns are read without a column check, so this
				// property needs both; OpenCurrentBill asks for it only when both exist.
				DataColumnCollection columns = DataSet.Tables[0].Columns;
				bool hasIsRedBillColumn = columns.Contains("rubric");

				foreach(DataRow dr in DataSet.Tables[0].Rows){
					// 业务单据id
					if(!dr.IsNull("parent_id")){
						int filterId = Convert.ToInt32(dr["parent_id"]);
						// Only the first row seen for each bill fills its entry, so later entry
						// rows of the same bill cannot change BillStatus or IsRedBill.
						if(!ret.has(filterId.ToString())) {
							JSONObject billInfo = new JSONObject();
							
							// 状态
							if(!dr.IsNull("status")){
								// A null status is stored as the text "None" rather than left out,
								// so every bill entry has a BillStatus key.
								billInfo.put("BillStatus", Convert.ToString(dr["status"]));
							}
							else{
								billInfo.put("BillStatus", "None");
							}

							// 是否为红单
							if(hasIsRedBillColumn && string.Equals(dr["rubric"].ToString().ToUpper(), "TRUE")){
								billInfo.put("IsRedBill", true);
							}
							else{
								billInfo.put("IsRedBill", false);
							}

							ret.put(filterId.ToString(), billInfo);
						}
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// 获取当前选中的数据行
		/// </summary>
		public override DataRow SelectedRow {
			get {
				DataRow drRet = null;
				// Grid rows that have no DataSource give null here, so only data-bound rows reach
				// the DataRowView cast below.
				if(SelectedDataRow != null && SelectedDataRow.DataSource != null) {
					object dataSource = SelectedDataRow.DataSource;
					if(dataSource != null) {
                    
						DataRowView drv = dataSource as DataRowView;
                    
						// The DataRowView is a view of the table row, so drRet is the live row of
						// the bound table and not a copy.
						drRet = drv.Row;
                    
						// 在筛选或者排序时，若是空行则该表没有id列
						if(!drRet.Table.Columns.Contains("id")) {
							drRet = null;
						}
					}
				}
				return drRet;
			}
		}

		/// <summary>
		/// 获取当前选中的数据行集合
		/// </summary>
		public override DataRowCollection SelectedRows {
			get {
				// Returns rows of a new standalone table. With no selection it is an empty table
				// without columns; otherwise it has the schema cloned from the first selected
				// row's table.
				DataTable dtResult = new DataTable();
				DataRow drResult = null;

				if(SelectedDataRows.Count > 0) {
					dtResult = (SelectedDataRows[0].DataSource as DataRowView).Row.Table.Clone();
					foreach(C1.Win.C1FlexGrid.Row drs in SelectedDataRows) {
						drResult = (drs.DataSource as DataRowView).Row;
						// ImportRow adds a copy, so edits to the returned rows never reach the
						// grid's data.
						dtResult.ImportRow(drResult);
					}
				}

				return dtResult.Rows;
			}
		}

		protected override void OnInitialized(object sender, EventArgs e) {
			base.OnInitialized(sender, e);

			try {
				// Runs only when the layout has a "List" control and ModelView has a "default"
				// object with a positive tranType.
				if(xmlLoader.Exist("List")) {
					JSONObject jo = null;

					jo = ModelView.optJSONObject("default");

					if(jo != null) {
						int ttid = jo.optInt("tranType", 0);
						int fFlag = 0;
						if(ttid>0){
							Framework.Rails.Gui.Controls.FlexGrid fg = xmlLoader.Get("List") as Framework.Rails.Gui.Controls.FlexGrid;
							// tranType from 1 to 9999 is treated as a bill journal and uses
							// settings of FType 2; larger values are treated as a report and use
							// FType 3. For example, tranType 21 reads FType 2 rows and tranType
							// 10001 reads FType 3 rows.
							if(ttid > 0 && ttid < 10000) {
								// 单据序时簿
								// 设置列表列的显示状态
								SetEntryColVisible(2);
								fFlag = GetFrozenColsValue(ttid, 2);
							}
							else{
								// 报表
								// 设置列表列的显示状态
								SetEntryColVisible(3);
								fFlag = GetFrozenColsValue(ttid, 3);
							}

							// Applies the frozen column count from C1GridSetInfo to the list grid;
							// a count of 0 leaves no columns frozen.
							fg.Cols.Frozen = fFlag;
						}
					}
				}
			}
			catch(Exception errMsg) {
				// Any failure in the layout setup is shown on the status bar, and the view goes on
				// opening with the default layout.
				StatusBarService.SetMessage(errMsg.Message, MessageType.Error);
			}

		}

		/// <summary>
		/// Returns frozenCols from the first C1GridSetInfo row for this transaction type and FType,
		/// or 0 when there is no such row.
		/// </summary>
		private int GetFrozenColsValue(int iTranType,int iFType) {
			DataSet ds = null;
			string sql = string.Empty;

			sql = "SELECT frozenCols FROM C1GridSetInfo WHERE tranType = " + iTranType + " AND FType = " + iFType + Environment.NewLine;
			ds = ActiveRecordset.ExecuteDataSet(sql);

			if(ds != null && ds.Tables[0].Rows.Count>0) {
				return Convert.ToInt32(ds.Tables[0].Rows[0]["frozenCols"]);
			}

			return 0;
		}

		protected void SetSubTotalRowStyle(C1.Win.C1FlexGrid.C1FlexGrid _flex) {
			// Locks the grid against column dragging and editing so that subtotal rows cannot be
			// moved or typed into. It narrows column 0 to a third of its current display width (60
			// pixels become 20) and puts the outline tree in column 1.
			_flex.AllowDragging = AllowDraggingEnum.None;
			_flex.AllowEditing = false;
			_flex.Cols[0].WidthDisplay = _flex.Cols[0].WidthDisplay / 3;
			_flex.Tree.Column = 1;
		}

		/// <summary>
		/// 更新合计行
		/// </summary>
		/// <param name="_flex"></param>
		protected void UpdateTotals(C1.Win.C1FlexGrid.C1FlexGrid _flex) {
			// Clearing first removes the subtotal rows from the last build, so totals are not
			// added twice when the method runs again.
			_flex.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Clear);

			if(ModelView!=null && ModelView.has("subTotalCol")) {
				JSONArray jsonSubTotalCol = ModelView.optJSONArray("subTotalCol");
				for(int i = 0; i < jsonSubTotalCol.Count; i++) {
					string subTotalColName = jsonSubTotalCol.optString(i,string.Empty);
					// Level 0 with an empty group column makes one grand-total row per listed
					// column, captioned "合计"; listed names come from ModelView "subTotalCol", and
					// without that key only the clear and the auto-size happen.
					_flex.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, 0, "", subTotalColName, "合计");
				}
			}

			// 自动适应列宽
			_flex.AutoSizeCols();
		}

		/// <summary>
		/// 更新合计行
		/// </summary>
		/// <param name="_flex"></param>
		protected void UpdateSubTotals(C1.Win.C1FlexGrid.C1FlexGrid _flex) {
			// Same clear-then-add order as UpdateTotals, with a second level of group subtotals
			// added on top of the grand total.
			_flex.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Clear);

			if(ModelView != null && ModelView.has("subTotalCol")) {
				JSONArray jsonSubTotalCol = ModelView.optJSONArray("subTotalCol");
				// The group column defaults to "number"; C1FlexGrid starts a new group wherever
				// this column's value changes between adjacent rows, so the "{0}" caption is
				// filled with each group's value.
				string treeColName = ModelView.optString("treeColName", "number");
				for(int i = 0; i < jsonSubTotalCol.Count; i++) {
					string subTotalColName = jsonSubTotalCol.optString(i, string.Empty);
					_flex.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, 0, "", subTotalColName, "合计");
					_flex.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, 1, treeColName, subTotalColName, "小计 {0}");
				}
			}

			// 自动适应列宽
			_flex.AutoSizeCols();
		}

		/// <summary>
		/// Paging callback. It builds a PageData query from ModelView "PagerParameter" (table,
		/// primary key, order) and the pager's current page and size, with no condition and all
		/// fields. It binds the page through the pager's binding source to the list grid and
		/// returns the total row count, which the pager uses for its page count.
		/// </summary>
		private int dgvBind() {
			Framework.WinControls.Pager exePager = xmlLoader.Get("Pager") as Framework.WinControls.Pager;
			JSONObject pagerParameter = ModelView.optJSONObject("PagerParameter");
			PageData pd = new PageData();
			pd.TableName = pagerParameter.optString("PagerTableName");
			pd.PrimaryKey = pagerParameter.optString("PagerPrimaryKey");
			pd.OrderStr = pagerParameter.optString("PagerOrderStr");
			pd.PageIndex = exePager.PageCurrent;
			pd.PageSize = exePager.PageSize;
			pd.QueryCondition = "";
			pd.QueryConditionForCount = "";
			pd.QueryFieldName = "*";
			DataSet ds = pd.QueryDataTable();
			if(ds != null) {
				exePager.bindingSource.DataSource = ds.Tables[0];
				exePager.bindingNavigator.BindingSource = exePager.bindingSource;
				Framework.Rails.Gui.Controls.FlexGrid fg = xmlLoader.Get("List") as Framework.Rails.Gui.Controls.FlexGrid;
				if(fg != null) {
					fg.DataSource = exePager.bindingSource;
				}
			}
			// TotalCount is returned whether or not the query gave a DataSet.
			return pd.TotalCount;
		}

		/// <summary>
		/// 刷新数据
		/// </summary>
		public override void RefreshData() {
			try {
				Framework.WinControls.Pager exePager = xmlLoader.Get("Pager") as Framework.WinControls.Pager;
				Framework.Rails.Gui.Controls.FlexGrid fg = xmlLoader.Get("List") as Framework.Rails.Gui.Controls.FlexGrid;
				// Paging applies when the filter condition is empty or starts with AND; otherwise
				// the whole result is shown through the base refresh.
				if(IsShowPagerCtl()) {

					base.RefreshData();

					if(exePager != null) {
						exePager.Visible = true;
						// Each refresh in paging mode starts again at page 1.
						exePager.PageCurrent = 1;
						// 从config类里面获取分页显示的行数

						string sql = " select isnull(val,1000) as FPagerRows from config where [name] = 'Other.BillListOnePagerShowRowNums' ";
						DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
						if(ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0) {
							exePager.PageSize = int.Parse(ds.Tables[0].Rows[0]["FPagerRows"].ToString());
						}
						else {
							exePager.PageSize = 1000;
						}

						// Bind drives the paging query, which reaches dgvBind through the paging
						// event.
						exePager.Bind(); // 数据分页绑定
					}

				}
				else {

					base.RefreshData();

					if(exePager != null && exePager.Visible) {

						// A pager still shown from an earlier paged load is pointed at the freshly
						// loaded AR data, so grid and navigator show the same rows.
						exePager.bindingSource.DataSource = AR.DataSet.Tables[0];
						exePager.bindingNavigator.BindingSource = exePager.bindingSource;
						fg.DataSource = exePager.bindingSource;
					}
				}

				// The totals are rebuilt after every reload because the subtotal rows are dropped
				// along with the old data. A journal without a grid (the chart views) has none.
				if(Grid != null) {
					SetSubTotalRowStyle(Grid);
					UpdateTotals(Grid);
				}
			}
			catch(Exception errMsg) {
				StatusBarService.SetMessage(errMsg.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// Example: " and status='OP'" trims and uppercases to "AND STATUS='OP'" and returns true;
		/// "status='OP'" returns false, so that load is not paged.
		/// </summary>
		private bool IsShowPagerCtl() {
			string condition = Parameter.optString("condition");
            if (string.IsNullOrEmpty(condition))
            {
                return true;
            }
            else
            {
                string validCondition = condition.ToUpper().Trim();
                if (validCondition.Substring(0, 3) == "AND")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
		}


		private Framework.ActiveRecord.ActiveRecordor _activerecordor;
		public Framework.ActiveRecord.ActiveRecordor Activerecordor {
			get {
				// Created on first use from ModelView "billDataset" and then reused.
				// BillSelectedRowCollection, BillEntrySelectedRowCollection, the Save calls and
				// Destroy all go through this one instance.
				return _activerecordor ?? (_activerecordor = new ActiveRecordset(ModelView.optString("billDataset")));
			}
		}

		private Framework.ActiveRecord.ActiveRecordor _activerecordorForChkInv;
		public Framework.ActiveRecord.ActiveRecordor ActiverecordorForChkInv {
			get {
				// Same lazy single instance, fixed to the "ds_list_chkInvScheme" dataset, used
				// only by the check-inventory scheme actions.
				return _activerecordorForChkInv ?? (_activerecordorForChkInv = new ActiveRecordset("ds_list_chkInvScheme"));
			}
		}

		public List<int> ListSelectedRowsId {
			get {
				// The type is taken once from the focused row (SelectedRow must not be null) and
				// applied to every selected row, even to rows of another type.
				string type = SelectedRow["type"].ToString().Trim();
				string jatset = ModelView.optString("dataset");
				List<int> IDList = new List<int>();
				if(SelectedDataRows.Count > 0) {
					int tmpId;
					foreach(C1.Win.C1FlexGrid.Row dr in SelectedDataRows) {
						// 以下操作暂时为生产计划管理模块提供
						if(type == "CHECK" || type == "ICMO" || type == "RPYSK" || type == "RPYFK" || type == "QMRJT" || type == "GXZYD") {
							tmpId = 0;
							if(type == "CHECK" && jatset == "ds_list_ICCheckBill2") {
								// 为实现生产计划管理模块提供，由于形态转换单与盘点单关联
								tmpId = System.Convert.ToInt32(dr["parent_id"]);
								if(IDList.Contains(tmpId)) {
									continue;
								}
								IDList.Add((int)dr["parent_id"]);
							}
							else {
								tmpId = System.Convert.ToInt32(dr["id"]);
								// Ids already collected are skipped, so several entry rows of one
								// bill give it once. For example, parent_id 5, 5, 8 give [5, 8].
								if(IDList.Contains(tmpId)) {
									continue;
								}
								IDList.Add((int)dr["id"]);
							}
						}
						else {
							tmpId = System.Convert.ToInt32(dr["parent_id"]);
							if(IDList.Contains(tmpId)) {
								continue;
							}
							IDList.Add((int)dr["parent_id"]);
						}
					}
				}
				// Returns null rather than an empty list, and the Bill*RowCollection properties
				// test for that null.
				return IDList.Count > 0 ? IDList : null;
			}
		}

		public List<int> ListSelectedRowsIdForChkInv {
			get {
				List<int> IDList = new List<int>();
				if(SelectedDataRows.Count > 0) {
					int tmpId;
					foreach(C1.Win.C1FlexGrid.Row dr in SelectedDataRows) {
						// Distinct "id" values of the selected rows, in selection order; null when
						// nothing is selected.
						tmpId = System.Convert.ToInt32(dr["id"]);
						if(IDList.Contains(tmpId)) {
							continue;
						}
						IDList.Add((int)dr["id"]);
					}
				}
				return IDList.Count > 0 ? IDList : null;
			}
		}

		private DataRowCollection BillSelectedRowCollectionForChkInv {
			get {
				// Each read runs a new Find on the selected ids, and the id list itself is built
				// twice per read. The rows come from table "checkInventoryScheme"; the result is
				// null without a grid or a selection.
				return Grid != null && ListSelectedRowsIdForChkInv != null ? ActiverecordorForChkInv.Find(ListSelectedRowsIdForChkInv.ToArray()).Tables["checkInventoryScheme"].Rows : null;
			}
		}
		protected DataRowCollection BillSelectedRowCollection {
			get {
				// Each read runs a new Find. A guard such as BillSelectedRowCollection != null and
				// the loop that follows it therefore work on two separate results, and the edits
				// made in the loop are the ones later saved through Activerecordor. Rows come from
				// the table named by ModelView "billMainTable".
				return Grid != null && ListSelectedRowsId != null ? Activerecordor.Find(ListSelectedRowsId.ToArray()).Tables[ModelView.optString("billMainTable")].Rows : null;
			}
		}
		protected DataRowCollection BillEntrySelectedRowCollection {
			get {
				// Same Find as BillSelectedRowCollection, but returns the entry table named by
				// ModelView "billEntryTable", holding the entry rows of all selected bills
				// together.
				return Grid != null && ListSelectedRowsId != null ? Activerecordor.Find(ListSelectedRowsId.ToArray()).Tables[ModelView.optString("billEntryTable")].Rows : null;
			}
		}

		protected override void OnDoubleClick(object sender, EventArgs e) {
			// Double-click opens the focused bill read-only.
			OpenCurrentBill(DefaultView.BillOpenType.View);
		}

		protected void OnAfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e) {
			// Rebuilds the grand totals after a sort has reordered the rows.
			UpdateTotals(Grid);
		}

		protected virtual void OpenCurrentBill(DefaultView.BillOpenType openType) {
			try {
				// Nothing happens when no grid row is focused; every exception in the block ends
				// as a status bar message.
				if(SelectedDataRow != null) {
					Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
					try {
						string viewName = this.SelectedViewName;
						// An empty view name, meaning no data row or no type column, opens
						// nothing.
						if(!string.IsNullOrEmpty(viewName)) {
							// 生成各种JSON对象
							DataRow sRow = SelectedRow;
							int id = (int)SelectedRow["id"];
							string billStatus = string.Empty;
							bool isRedBill = false;
							bool hasParentId = sRow.Table.Columns.Contains("parent_id");
							bool hasStatus = sRow.Table.Columns.Contains("status");
							// Journal rows are entry rows, so when parent_id exists the bill id
							// replaces the row's own id.
							if(hasParentId) {
								// 业务单据Id
								id = (int)SelectedRow["parent_id"];
							}

							if(hasStatus) {
								billStatus = SelectedRow["status"].ToString();
							}


							if(sRow.Table.Columns.Contains("rubric")) {
								// The cast requires rubric to hold a boolean.
								isRedBill = (bool)SelectedRow["rubric"];
							}

							// 单据对应的序时簿信息
							JSONArray jourIds = null;
							JSONObject allInfos = null;
							// The bill list and per-bill info are passed only when both parent_id
							// and status exist, because ListAllBillsInfo reads both columns;
							// otherwise the keys are sent as null.
							if(hasParentId && hasStatus) {
								jourIds = GetJournalBillIDs();
								allInfos = ListAllBillsInfo;
							}

							// The view gets the bill id, the open mode, the focused row's status
							// and red flag, and, when available, all bill ids of the list in table
							// order together with each bill's status and red flag.
							ViewService.Show(viewName, new JSONObject().put("id", id).put("OpenType", openType)
								.put("BillStatus", billStatus).put("IsRedBill", isRedBill)
								.put("JournalBillIds", jourIds).put("allBillsInfo", allInfos));

						}
					}
					finally {
						// Disposing in finally restores the cursor even when ViewService.Show
						// throws.
						if(cursor != null) cursor.Dispose();

					}
				}
			}
			catch(Exception errMsg) {
				StatusBarService.SetMessage(errMsg.Message, MessageType.Error);
			}
		}

		private JSONArray GetJournalBillIDs() {
			// Wraps ListAllbillIds, so ids are distinct and follow the table order, not the grid
			// order.
			JSONArray jsonBillIds = new JSONArray(ListAllbillIds);
			return jsonBillIds;
		}

		public string SelectedViewName {
			get {
				string viewName = string.Empty;
				if(SelectedRow != null) {
					DataRow sRow = SelectedRow;
					if(sRow.Table.Columns.Contains("type")) {
						// The trimmed type is the default view name; an empty result means no
						// focused data row or no type column.
						viewName = sRow["type"].ToString().Trim();
						// 分销单由于有多个视图，用type已经无法唯一确定视图名了。

						JSONObject vlType = RailsService.Get("valuelist", "VLBillType");
						if(vlType != null) {
							JSONArray items = vlType.optJSONArray("items");
							for(int ii = 0; ii < items.Count; ++ii) {
								JSONObject item = items.optJSONObject(ii);
								if(viewName == item.optString("value", string.Empty)) {
									viewName = item.optString("view", viewName);
									break;
								}
							}
						}
					}
				}
				return viewName;
			}
		}

		/// <summary>
		/// 网格控件相应
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnRowColChange(object sender, EventArgs e) {
			// Every row or column change in the grid triggers the status update, which in turn
			// leads to the setting and reset handlers below.
			OnUpdateStaus(sender, e);
		}

		public override void OnSettingControl(object sender,SettingEventArgs e) {
			base.OnSettingControl(sender, e);

			// A focused row with a status column enables delete and copies its status text into
			// the ToolStripStatus item. A focused row without that column leaves the base settings
			// untouched.
			if(SelectedRow != null && SelectedRow.Table.Columns.Contains("status")) {
				e.AddEnabledSetting(true, "delete");
				e.AddVisibleSetting(true, "status");
				xmlLoader.SetValue("ToolStripStatus", "Value", (object)SelectedRow["status"].ToString());
			}
			else if(SelectedRow == null) {
				e.AddEnabledSetting(false, "delete");
				e.AddVisibleSetting(false, "status");
			}
		}

		protected override void OnResetControl(object sender, ViewEventArgs e) {
			base.OnResetControl(sender, e);
			// Toolbar states are recalculated after every reset so they follow the current
			// selection.
			ChangeUiState();
			// 通知PaneControl.TitlePane类，更新其中的控件状态
			Framework.WinControls.PaneControl.TitlePane title = xmlLoader.Get("Title") as Framework.WinControls.PaneControl.TitlePane;
			if(title != null)   // a pick-up's list (NoticeList) has no title
				title.RecordInfo = string.Format("合计:{0}张单据,{1}条记录", ListAllbillIds.Count, DataSet.Tables[0].Rows.Count);
		}

		protected int OnEventPaging(EventPagingArg e) {
			// Page-change handler: the returned total count lets the pager work out its number of
			// pages.
			return dgvBind();
		}

		/// <summary>
		/// 获取并设置列头合计
		/// </summary>
		private void SetAggregate() {
			// Runs only when there is data and the grid has more than one row, and places any
			// subtotal rows below the data.
			if(DataSet.Tables[0].Rows.Count > 0 && Grid != null && Grid.Rows.Count > 1) {
				Grid.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
				if(ModelView != null) {
					JSONObject jsonControls = ModelView.optJSONObject("controls");
					if(jsonControls != null && jsonControls.Count > 0) {
						List<string> lstSetAggregateTextColName = new List<string>();
						Object keyValue;

						for(int colIndex = 0; colIndex < jsonControls.Count; colIndex++) {
							// The integer indexer is used to get each key name, and that name then
							// looks up the column's settings object in "controls".
							keyValue = jsonControls[colIndex];
							if(keyValue != null) {
								string colName = keyValue.ToString();
								if(!string.IsNullOrEmpty(colName)) {
									JSONObject jsonCtl = jsonControls.optJSONObject(colName);
									if(jsonCtl != null) {
										if(jsonCtl.has("AggregateEnum")) {
											// The name must match an AggregateEnum member exactly,
											// or Enum.Parse throws; the result is then used as a
											// level 1 subtotal with no group column, captioned
											// with the column name.
											object aggregateEnum = Enum.Parse(typeof(C1.Win.C1FlexGrid.AggregateEnum), (string)jsonCtl.optString("AggregateEnum"));
											// 必须要在这儿转换类型，而且一定要先转换为object类型，才可以工作。
											if(aggregateEnum != null)
												Grid.Subtotal((AggregateEnum)aggregateEnum, 1, string.Empty, colName, colName);
										}
										else if(jsonCtl.has("SetAggregateText")) {
											// Columns are only collected here, and each appears
											// once; the text is written after the loop so that it
											// lands in the summary row a single time.
											if(!lstSetAggregateTextColName.Contains(colName)) {
												lstSetAggregateTextColName.Add(colName);
											}
										}
									}
								}
							}
						}

						// 下列代码之前在循环体内，导致以前在合计行出现多次文字。
						foreach(string colname in lstSetAggregateTextColName) {
							JSONObject jsonCtl = jsonControls.optJSONObject(colname);
							if(jsonCtl != null && jsonCtl.has("SetAggregateText")) {
								// Assumes the last grid row is the summary row written below the
								// data, and puts the bill and row counts into every collected
								// column.
								Grid.Rows[Grid.Rows.Count - 1][colname] = string.Format("合计:{0}张单据,{1}条记录", ListAllbillIds.Count, DataSet.Tables[0].Rows.Count);
							}
							if(Grid.Rows[Grid.Rows.Count - 1].Style != null) {
								// Only rows that already have their own style are tinted; rows
								// without a style keep the default look.
								Grid.Rows[Grid.Rows.Count - 1].Style.BackColor = Color.LightYellow;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 设置列是否可见
		/// </summary>
		/// <param name="iTypeFlag"></param>
		protected  void SetEntryColVisible(int iTypeFlag) {
			// Applies per-column visibility and width from ICEntryColSet for the given FType (2
			// for journals, 3 for reports) and the view's tranType.
			try {
				if(xmlLoader.Exist("List")) {
					Framework.WinControls.C1.FlexGrid grdJournal = xmlLoader.Get("List") as Framework.WinControls.C1.FlexGrid;
					JSONObject jo = ModelView.optJSONObject("default");
					int iClassType = jo.optInt("tranType", 0);
					int iRowCount = 0;
					string sFieldName= string.Empty;
					string sColName= string.Empty;

					DataSet ds = null;
					DataTable dtDG = null;
					string sql = "SELECT fieldName,colWidth, FVisible FROM ICEntryColSet WHERE FType = " + iTypeFlag + " AND classType_id = " + iClassType;

					ds = ActiveRecordset.ExecuteDataSet(sql);
					if(ds != null) {
						dtDG = ds.Tables[0];
						iRowCount = dtDG.Rows.Count;
						if(iRowCount > 0) {
							// For each grid column, the first settings row whose fieldName matches
							// exactly (case-sensitive) sets Visible and Width. Columns with no
							// matching row keep their current state. For example, the row (number,
							// 120, false) hides the "number" column and gives it width 120.
							for(int ii = 0; ii < grdJournal.Columns.Count; ii++) {
								sFieldName = grdJournal.Columns[ii].FieldName;
								foreach(DataRow dr in dtDG.Rows) {
									sColName = (string)dr["fieldName"];
									if(string.Equals(sFieldName, sColName)) {
										grdJournal.Columns[ii].Visible = (bool)dr["FVisible"];
										grdJournal.Columns[ii].Width = Convert.ToInt32(dr["colWidth"].ToString());
										break;
									}
								}
							}
						}
					}
				}
			}
			catch(Exception errMsg) {
				// Errors such as a missing "default" object or a non-boolean FVisible are shown on
				// the status bar and leave the remaining columns unchanged.
				StatusBarService.SetMessage(errMsg.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// 改变工具栏的状态
		/// </summary>
		public virtual void ChangeUiState() {
			// Each button is looked up by name in the layout, and any the layout lacks is skipped
			// below.
			System.Windows.Forms.ToolStripButton toolStripButtonEdit = xmlLoader.Get("ToolStripButtonEdit") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonView = xmlLoader.Get("ToolStripButtonView") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonClose = xmlLoader.Get("ToolStripClose") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonUnClose = xmlLoader.Get("ToolStripUnClose") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonCancel = xmlLoader.Get("ToolStripCancel") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonUnCancel = xmlLoader.Get("ToolStripUnCancel") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripButton toolStripButtonCopy = xmlLoader.Get("ToolStripButtonCopy") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonExport = xmlLoader.Get("ToolStripExport") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripDeleteRecord = xmlLoader.Get("ToolStripDeleteRecord") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonLink = xmlLoader.Get("ToolStripButtonLink") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonTracking = xmlLoader.Get("ToolStripButtonTracking") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonSubTotal = xmlLoader.Get("ToolStripButtonSubTotal") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripSplitButton toolStripCheck = xmlLoader.Get("ToolStripCheck") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripUnCheck = xmlLoader.Get("ToolStripUnCheck") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonPreview = xmlLoader.Get("ToolStripPreview") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripMenuItem toolStripButtonPreviewDialog = xmlLoader.Get("ToolStripPreviewDialog") as System.Windows.Forms.ToolStripMenuItem;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonPrint = xmlLoader.Get("ToolStripPrint") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripMenuItem toolStripButtonPrintDialog = xmlLoader.Get("ToolStripPrintDialog") as System.Windows.Forms.ToolStripMenuItem;

			if(toolStripButtonEdit != null) {
				// All these items are enabled exactly when at least one grid row is selected;
				// their states do not depend on bill status.
				toolStripButtonEdit.Enabled = SelectedDataRows.Count > 0 ? true : false;
			}
			if(toolStripButtonView != null) {
				toolStripButtonView.Enabled = SelectedDataRows.Count > 0 ? true : false;
			}
			if(toolStripButtonCopy != null) {
				toolStripButtonCopy.Enabled = SelectedDataRows.Count > 0 ? true : false;
			}
			if(toolStripButtonExport != null) {
				toolStripButtonExport.Enabled = SelectedDataRows.Count > 0 ? true : false;
			}
			if(toolStripDeleteRecord != null) {
				toolStripDeleteRecord.Enabled = SelectedDataRows.Count > 0 ? true : false;
			}
			if(toolStripButtonLink != null) {
				toolStripButtonLink.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripButtonTracking != null) {
				toolStripButtonTracking.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripButtonSubTotal != null) {
				toolStripButtonSubTotal.Enabled = SelectedDataRows.Count > 0;
			}

			if(toolStripCheck != null) {
				toolStripCheck.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripUnCheck != null) {
				toolStripUnCheck.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripButtonClose != null) {
				toolStripButtonClose.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripButtonUnClose != null) {
				toolStripButtonUnClose.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripButtonCancel != null) {
				toolStripButtonCancel.Enabled = SelectedDataRows.Count > 0;
			}
			if(toolStripButtonUnCancel != null) {
				toolStripButtonUnCancel.Enabled = SelectedDataRows.Count > 0;
			}

			if(toolStripButtonPreview != null) {
				toolStripButtonPreview.Enabled = SelectedDataRows.Count > 0;
			}
		
			if(toolStripButtonPreviewDialog != null) {
				toolStripButtonPreviewDialog.Enabled = SelectedDataRows.Count > 0;
			}
		
			if(toolStripButtonPrint != null) {
				toolStripButtonPrint.Enabled = SelectedDataRows.Count > 0;
			}

			if(toolStripButtonPrintDialog != null) {
				toolStripButtonPrintDialog.Enabled = SelectedDataRows.Count > 0;
			}
		}


		// 复制最新单据
		public void CopyCurrentBill() {
			// The wait cursor is disposed in finally, but there is no catch here, so an exception
			// reaches the caller.
			Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
			try {
				// Only the focused row's checkStatus is tested; a value of 1 stops the copy for
				// the whole selection.
				int checkStatus = (int)SelectedRow["checkStatus"];
				if(checkStatus == 1) {
					StatusBarService.SetMessage("复制单据失败！只能复制处于“打开”状态的单据！", MessageType.Warning);
					return;
				}
				string type = SelectedRow["type"].ToString().Trim();

				if(SelectedDataRow != null && ListSelectedRowsId != null) {
					List<int> lstRowsId = new List<int>();
					foreach(C1.Win.C1FlexGrid.Row dr in SelectedDataRows) {
						int iID = 0;
						// The focused row's type decides the id column for all rows: "id" for
						// ICMO, parent_id otherwise.
						if(type=="ICMO") {
							iID = System.Convert.ToInt32(dr["id"]);
						}
						else {
							iID = (int)dr["parent_id"];
						}

						// 如若存在该单据，则记载下来
						if(!lstRowsId.Contains(iID)) {
							lstRowsId.Add(iID);
							// One new window per distinct bill, named by the uppercased type and
							// flagged duplicate. For example, selected rows with parent_id 4, 4, 6
							// open two windows.
							ViewService.Show(type.ToUpper(CultureInfo.InvariantCulture), new JSONObject().put("id", iID).put("duplicate", true), ViewOpenType.NewWindow);
						}
					}
				}
			}
			finally {
				if(cursor != null) cursor.Dispose();
			}
		}

		/// <summary>
		/// 新建单据
		/// </summary>
		public void CreateNewBill() {
			using(new Framework.Base.Gui.WaitCursor(DateTime.Now)) {
				// Opens the bill view named by BillViewName in a new window with id 0; the using
				// block restores the cursor afterwards.
				ViewService.Show(BillViewName, new JSONObject().put("id", 0), ViewOpenType.NewWindow);
			}
		}

		/// <summary>
		/// 审核单据
		/// </summary>
		public void CheckSelectedBill() {
			try {
				// The selection is loaded (a Find) before the question is asked, so an empty
				// selection shows no prompt.
				if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要审核所选单据吗?")) {
					CheckOperate(true);
				}
			}
			catch(Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}
		/// <summary>
		/// 反审核单据
		/// </summary>
		public void UnCheckSelectedBill() {
			try {
				if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要反审核所选单据吗？")) {
					// Each selected bill is checked in order, and the first failing rule shows a
					// warning and returns before CheckOperate, so nothing is saved.
					foreach(DataRow dr in BillSelectedRowCollection) {
						// A bill marked as having children blocks the whole uncheck.
						if((bool)dr["children"]) {
							StatusBarService.SetMessage("反审核单据失败！所选单据中包含已被关联的单据。", MessageType.Warning);
							return;
						}
						// 盘点单是否已生成盘点差异单
						if(dr["type"].ToString() == "CHECK") {
							// A CHECK bill blocks the uncheck when either PYFlag or PKFlag is set.
							if((bool)dr["PYFlag"]) {
								StatusBarService.SetMessage("反审核单据失败！所选物料盘点单已生成了盘盈入库单！", MessageType.Warning);
								return;
							}

							if((bool)dr["PKFlag"]) {
								StatusBarService.SetMessage("反审核单据失败！所选物料盘点单已生成了盘亏毁损单！", MessageType.Warning);
								return;
							}
						}

						// BOM单是否已被使用到BOM表
						if(dr["type"].ToString() == "ICBOM") {
							// An ICBOM bill blocks the uncheck while its useStatus is set;
							// UnUseSelectedBomBill clears that flag.
							if((bool)dr["useStatus"]) {
								StatusBarService.SetMessage("反审核单据失败！必须先反使用所选的BOM单，才能执行反审核操作！", MessageType.Warning);
								return;
							}
						}
						// 已结案的生产任务不可反审
						if(dr["type"].ToString() == "SCOUT" && int.Parse(dr["selTranType_id"].ToString()) == 85 && !string.IsNullOrEmpty(dr["selBillNo"].ToString())) {
							// Single quotes in the bill number are doubled so the number stays one
							// SQL string literal.
							string sql = "SELECT FStatus FROM ICMO WHERE number = '" + dr["selBillNo"].ToString().Replace("'", "''") + "'";
							DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
							int checkStatus = int.Parse(ds.Tables[0].Rows[0]["FStatus"].ToString());
							if(checkStatus == 4) {
								StatusBarService.SetMessage("反审核单据失败！生产领料单对应的生产任务单已经结案！", MessageType.Warning);
								return;
							}
						}
					}
					CheckOperate(false);
				}
			}
			catch(Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}
		/// <summary>
		/// 关闭单据
		/// </summary> 
		public void CloseSelectedBill() {
			try {
				if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要关闭所选单据吗?")) {
					CloseBillOperate(true);
				}
			}
			catch(Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// 反关闭单据
		/// </summary>
		public void UnCloseSelectedBill() {
			// Starts true and stays true only while every entry has auxCommitQty at least equal to
			// auxQty.
			bool bIsCheckAll = true; // 是否全部选择所有物料
			try {
				if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要反关闭所选单据吗？")) {
					double tmdQty = 0;
					double tmdCommitQty = 0;

					foreach(DataRow dr in BillEntrySelectedRowCollection) {
						tmdQty = Convert.ToDouble(dr["auxQty"]);
						tmdCommitQty = Convert.ToDouble(dr["auxCommitQty"]);
						// && binds tighter than ?:, so the line is just bIsCheckAll && (commit >=
						// qty). Entries (10, 10) and (5, 2) give false, so the unclose proceeds.
						bIsCheckAll = bIsCheckAll && (tmdCommitQty >= tmdQty)? true : false;
					}

					// Every entry of every selected bill fully committed, or no entries at all,
					// blocks the unclose.
					if(bIsCheckAll) {
						StatusBarService.SetMessage("反关闭单据失败，所选单据上所有物料的数量均已选完。", MessageType.Warning);
						return;
					}
					CloseBillOperate(false);
				}
			}
			catch(Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}
		/// <summary>
		/// 作废单据
		/// </summary>
		public void CancelSelectedBill() {
			try {
				if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要作废所选单据吗?")) {
					CancelBillOperate(true);
				}
			}
			catch(Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}
		/// <summary>
		/// 反作废单据
		/// </summary>
		public void UnCancelSelectedBill() {
			try {
				if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要反作废所选单据吗？")) {
					CancelBillOperate(false);
				}
			}
			catch(Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// 判断是否已结账资金年月
		/// </summary>
		/// <param name="dBillDate">各类单据的单据日期</param>
		/// <returns></returns>
		public bool IsClosedPeriodBill(DateTime dBillDate) {
			string sql = "SELECT val As FYear FROM config WHERE [name] = 'period.currentYear'";
			DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
			// Both values come from the config table on every call, and the action methods call
			// this once per selected bill; a missing config row or a non-numeric value throws.
			int iYear = int.Parse(ds.Tables[0].Rows[0]["FYear"].ToString());
			sql = "SELECT val As FPeriod FROM config WHERE [name] = 'period.currentPeriod'";
			ds = ActiveRecordset.ExecuteDataSet(sql);
			int iPeriod = int.Parse(ds.Tables[0].Rows[0]["FPeriod"].ToString());
			// 0-0 is no current period yet (before 结束初始化): nothing is closed.
			if(iYear == 0 && iPeriod == 0) return false;

			// Builds day 1 of the current period's month. With year Y and period P, a bill dated
			// on the last day of month P-1 counts as closed, and a bill dated the first day of P
			// does not.
			if(dBillDate < DateTime.Parse(iYear + "-" + iPeriod + "" + "-1")) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// 使用选中的BOM单
		/// </summary>
		public void UseSelectedBomBill() {
			// Unlike the other actions, there is no try block here; EnableBomBillOperate catches
			// its own errors.
			if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要使用所选的BOM单吗?")) {
				EnableBomBillOperate(true);
			}
		}
		/// <summary>
		/// 撤销使用选中的BOM单
		/// </summary>
		public void UnUseSelectedBomBill() {
			if(BillSelectedRowCollection != null && MessageService.AskQuestion(this,"确认要反使用所选BOM单吗？")) {
				EnableBomBillOperate(false);
			}
		}

		public virtual void EditCurrentBill(){
			// Every selected bill must have status OP; the first one that does not stops the edit.
			// Only the focused bill is then opened.
			foreach(DataRow dr in BillSelectedRowCollection) {
				if(dr["status"].ToString().Trim() != "OP") {
					StatusBarService.SetMessage("只能修改处于“打开”状态的单据！", MessageType.Warning);
					return;
				}
			}

			OpenCurrentBill(DefaultView.BillOpenType.Edit);
		}

		public void ViewCurrentBill(){
			OpenCurrentBill(DefaultView.BillOpenType.View);
		}

		/// <summary>
		/// 显示联查单据窗口
		/// </summary>
		public void ShowLinkBill() {
			try {
				string srcBillName = string.Empty;//来源单据名称
				string destBillName = string.Empty; //目标单据名称
				
				// 源单据
				string srcViewName = GetSrcBillListViewName();
				// Source and target names come back through the ref strings, which stay empty when
				// the transaction type lookup finds nothing.
				JSONObject srcCondition = GetSrcBillFilterCondition(ref srcBillName);

				// 目标单据
				string destViewName = GetDestBillListViewName();
				JSONObject destCondition = GetDestBillFilterCondition(ref destBillName);

				//显示联查窗口
				LinkBillForm lbf = new LinkBillForm(srcBillName, destBillName, srcViewName, destViewName, srcCondition, destCondition);
				// Owned by the workbench and shown modeless, so the journal stays usable while the
				// form is open.
				lbf.Owner = (Form) WorkbenchSingleton.Workbench;
				lbf.Show(WorkbenchSingleton.MainForm);
			}
			catch(Exception errMsg) {
				StatusBarService.SetMessage(errMsg.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// 显示单据追踪窗口
		/// </summary>
		public void ShowBillTrackingForm() {
			try {
				if(SelectedDataRow != null) {
					Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
					try {
						DataRow sRow = SelectedRow;

						DataSet ds = null;
						string strSql = string.Empty;
						int iTranType = 0;
						int iParentID = 0;
						int iEntryID = 0;
						int iItemID = 0;
						string sItemNumber = string.Empty;
						string sItemName = string.Empty;

						// Each key is read only when its column exists; a missing column leaves 0
						// or an empty string.
						if(sRow.Table.Columns.Contains("tranType")) {
							iTranType = (int)SelectedRow["tranType"];
						}

						if(sRow.Table.Columns.Contains("parent_id")) {
							iParentID = (int)SelectedRow["parent_id"];
						}

						if(sRow.Table.Columns.Contains("entryID")) {
							iEntryID = (int)SelectedRow["entryID"];
						}

						if(sRow.Table.Columns.Contains("item_id")) {
							iItemID = (int)SelectedRow["item_id"];
						}

						if(sRow.Table.Columns.Contains("item_number")) {
							sItemNumber = SelectedRow["item_number"].ToString();
						}
						if(sRow.Table.Columns.Contains("item_name")) {
							sItemName = SelectedRow["item_name"].ToString();
						}

						// The tracking procedure runs only when transaction type, bill, entry and
						// item ids are all positive; otherwise the call ends with no window and no
						// message.
						if(iTranType > 0 && iParentID > 0 && iEntryID > 0 && iItemID > 0) {
							strSql = "EXEC p_BillItemTracking " + iTranType + "," + iParentID + "," + iEntryID + "," + iItemID;
							ds = ActiveRecordset.ExecuteDataSet(strSql);
							if(ds != null && ds.Tables[0] != null) {
								// The item number and name are passed only for display next to the
								// tracking rows.
								BillTrackingForm trackingForm = new BillTrackingForm(ds.Tables[0], sItemNumber, sItemName);
								trackingForm.Owner = (Form) WorkbenchSingleton.Workbench;
								trackingForm.Show(WorkbenchSingleton.MainForm);
							}
						}
					}
					finally {
						if(cursor != null) cursor.Dispose();
					}
				}
			}
			catch(Exception errMsg) {
				StatusBarService.SetMessage(errMsg.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// 设置子合计行
		/// </summary>
		public void SetSubTotalRows() {
			System.Windows.Forms.ToolStripButton toolStripButtonSubTotal = xmlLoader.Get("ToolStripButtonSubTotal") as System.Windows.Forms.ToolStripButton;
			if(toolStripButtonSubTotal != null) {
				// The button's text is the toggle state: "汇总" switches to group subtotals and
				// disables bill actions, and "取消汇总" goes back to grand totals and enables them
				// again.
				if(toolStripButtonSubTotal.Text == "汇总") {
					UpdateSubTotals(Grid);
					toolStripButtonSubTotal.Text = "取消汇总";
					// 设置单据相关的按钮状态
					SetBillOptBtnStauts(false);
				}
				else {
					UpdateTotals(Grid);
					toolStripButtonSubTotal.Text = "汇总";
					// 设置单据相关的按钮状态
					SetBillOptBtnStauts(true);
				}
			}
		}

		/// <summary>
		/// 设置与单据有关的按钮的可用状态
		/// </summary>
		/// <param name="bIsEnabled">表示是否可用</param>
		protected void SetBillOptBtnStauts(bool bIsEnabled) {
			// Sets only the bill action buttons to the given state; export, tracking, subtotal and
			// print buttons are left as they are, unlike in ChangeUiState.
			System.Windows.Forms.ToolStripButton toolStripButtonEdit = xmlLoader.Get("ToolStripButtonEdit") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonView = xmlLoader.Get("ToolStripButtonView") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonCopy = xmlLoader.Get("ToolStripButtonCopy") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripDeleteRecord = xmlLoader.Get("ToolStripDeleteRecord") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripButton toolStripButtonLink = xmlLoader.Get("ToolStripButtonLink") as System.Windows.Forms.ToolStripButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonClose = xmlLoader.Get("ToolStripClose") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonUnClose = xmlLoader.Get("ToolStripUnClose") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonCancel = xmlLoader.Get("ToolStripCancel") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripButtonUnCancel = xmlLoader.Get("ToolStripUnCancel") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripCheck = xmlLoader.Get("ToolStripCheck") as System.Windows.Forms.ToolStripSplitButton;
			System.Windows.Forms.ToolStripSplitButton toolStripUnCheck = xmlLoader.Get("ToolStripUnCheck") as System.Windows.Forms.ToolStripSplitButton;

			if(toolStripButtonEdit != null) {
				toolStripButtonEdit.Enabled = bIsEnabled;
			}
			if(toolStripButtonView != null) {
				toolStripButtonView.Enabled = bIsEnabled;
			}
			if(toolStripButtonCopy != null) {
				toolStripButtonCopy.Enabled = bIsEnabled;
			}
			if(toolStripDeleteRecord != null) {
				toolStripDeleteRecord.Enabled = bIsEnabled;
			}

			if(toolStripCheck != null) {
				toolStripCheck.Enabled = bIsEnabled;
			}
			if(toolStripUnCheck != null) {
				toolStripUnCheck.Enabled = bIsEnabled;
			}
			if(toolStripButtonClose != null) {
				toolStripButtonClose.Enabled = bIsEnabled;
			}
			if(toolStripButtonUnClose != null) {
				toolStripButtonUnClose.Enabled = bIsEnabled;
			}
			if(toolStripButtonCancel != null) {
				toolStripButtonCancel.Enabled = bIsEnabled;
			}
			if(toolStripButtonUnCancel != null) {
				toolStripButtonUnCancel.Enabled = bIsEnabled;
			}

		}

		/// <summary>
		/// 得到来源单据的序时簿的视图名
		/// </summary>
		/// <returns>序时簿的名称</returns>
		public string GetSrcBillListViewName() {
			string viewName = string.Empty;
			int srcTranType = 0;
			int billID = 0;

			// ICMO单据之前的逻辑与其他单据有所不同
			if(SelectedDataRow["type"].ToString().Trim().ToUpper() == "ICMO") {
				// 生产任务单来源单据
				srcTranType = SelectedDataRow["selTranType_id"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["selTranType_id"]);
				billID = SelectedDataRow["selBillID"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["selBillID"]);
				if(billID == 0) {
					return string.Empty;
				}
			}
			else {
				srcTranType = SelectedDataRow["sourceTranType"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["sourceTranType"]);
			}

			string sql = "SELECT billType FROM ictransactiontype WHERE [id] = " + srcTranType;
			DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
			if(ds.Tables[0].Rows.Count > 0) {
				// The view name is the transaction type's billType followed by "List"; for
				// example, "X" gives "XList". An unknown type gives an empty string.
				viewName = ds.Tables[0].Rows[0]["billType"].ToString() + "List";
			}

			return viewName;
		}

		public string GetDestBillListViewName() {
			string viewName = string.Empty;
			int srcTranType = 0;

			if(SelectedDataRow !=null) {
				// Despite its name, srcTranType below holds the target type: the first
				// destClassType_id whose source is this row's tranType, with the listed type ids
				// left out.
				int tranType = SelectedDataRow["tranType"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["tranType"]);

				string sql = "SELECT TOP 1 destClassType_id FROM icselbillsview WHERE destClassType_id not in(1010,1011,1012,1015,1016) AND sourClassType_id = " + tranType;
				DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
				if(ds.Tables[0].Rows.Count > 0) {
					srcTranType = ds.Tables[0].Rows[0]["destClassType_id"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["destClassType_id"]);
				}
				// With no target found, the lookup runs for id 0.
				sql = "SELECT billType FROM ictransactiontype WHERE [id] = " + srcTranType;
				ds = ActiveRecordset.ExecuteDataSet(sql);
				if(ds.Tables[0].Rows.Count > 0) {
					viewName = ds.Tables[0].Rows[0]["billType"].ToString() + "List";
				}
				return viewName;
			}
			else {
				return string.Empty;
			}
		}


		/// <summary>
		/// 得到联查单据目标序时簿过滤条件
		/// </summary>
		/// <returns>jo  过滤序时簿的条件JSONObject对象</returns>
		public JSONObject GetDestBillFilterCondition(ref string destBillName){
			string strSql = string.Empty;
			string headTable = string.Empty;//表头
			string entryTable = string.Empty;//表体
			string condition = string.Empty;
            int destTranType = 0;

			int parentID = SelectedDataRow["parent_id"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["parent_id"]);
			int tranType = SelectedDataRow["tranType"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["tranType"]);

			//根据当前业务单据查找目标单据
			strSql = "SELECT TOP 1 destClassType_id FROM icselbillsview WHERE destClassType_id not in(1010,1011,1012,1015,1016) AND sourClassType_id = " + tranType;
			DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
			if(ds.Tables[0].Rows.Count > 0) {
				// The target type is picked the same way as in GetDestBillListViewName, so the
				// form's view and filter refer to the same type.
				destTranType = ds.Tables[0].Rows[0]["destClassType_id"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["destClassType_id"]);
			}
			
			//根据目标单据找表头、表体
			strSql = "SELECT [name] AS FName,headTable,entryTable FROM ictransactiontype WHERE [id] = " + destTranType;

			ds = ActiveRecordset.ExecuteDataSet(strSql);
			// No ictransactiontype row for the target type returns null and leaves destBillName as
			// it was.
			if(ds.Tables[0].Rows.Count > 0) {
				headTable = ds.Tables[0].Rows[0]["headTable"].ToString();
				entryTable = ds.Tables[0].Rows[0]["entryTable"].ToString();
				destBillName = ds.Tables[0].Rows[0]["FName"].ToString();
				// Collects the distinct target bills that have at least one entry naming this bill
				// (its tranType and parent_id) as its source.
				strSql = "SELECT DISTINCT t.[id] AS id FROM " + headTable+" t " + Environment.NewLine;
				strSql += " LEFT JOIN " + entryTable + " t1 ON(t.[id] = t1.[parent_id]) " + Environment.NewLine;
				strSql += " WHERE tranType = " + destTranType + " AND t1.sourceTranType = " + tranType + " AND t1.sourceInterID = " + parentID;

				ds = ActiveRecordset.ExecuteDataSet(strSql);
				// every target bill found (a source bill received in parts has several); with none the filter asks for id 0
				foreach(DataRow dest in ds.Tables[0].Rows) {
					condition += "," + dest["id"];
				}
				condition = "[parent_id] IN (0" + condition + ")";   // the bill ids of the journal's rows

				return new JSONObject().put("condition", condition);
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// 得到联查单据源单据序时簿过滤条件
		/// </summary>
		/// <returns>jo  过滤序时簿的条件JSONObject对象</returns>
		public JSONObject GetSrcBillFilterCondition(ref string srcBillName) {
			string headTable = string.Empty;
			string condition = string.Empty;
			int srcTranType = 0;
			int billID = 0;

			// ICMO rows take their source from selTranType_id and selBillID; other rows take it
			// from sourceTranType and sourceInterID. A null value gives 0.
			if(SelectedDataRow["type"].ToString().Trim().ToUpper() == "ICMO") {
				srcTranType = SelectedDataRow["selTranType_id"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["selTranType_id"]);
				billID = SelectedDataRow["selBillID"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["selBillID"]);
			}
			else {
				srcTranType = SelectedDataRow["sourceTranType"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["sourceTranType"]);
				billID = SelectedDataRow["sourceInterID"] == DBNull.Value ? 0 : Convert.ToInt32(SelectedDataRow["sourceInterID"]);
			}

			string sql = "SELECT [name] AS FName,headTable FROM ictransactiontype WHERE [id] = " + srcTranType;
			DataSet ds = ActiveRecordset.ExecuteDataSet(sql);
			// srcBillName is set only when the source type is found. The condition is returned in
			// both cases, so a row with no source gives "[parent_id] = 0".
			if(ds.Tables[0].Rows.Count > 0) {
				headTable = ds.Tables[0].Rows[0]["headTable"].ToString();
				srcBillName =ds.Tables[0].Rows[0]["FName"].ToString();
			}
		
			condition = "[parent_id] = " + billID;   // the bill id of the journal's rows

			return new JSONObject().put("condition", condition);
		}

		/// <summary>
		/// 关闭按钮单击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnToolStripButtonClose_Click(object sender, EventArgs e) {
			// The prompt embeds the clicked button's text, so the sender must be a
			// ToolStripButton. The action always takes the check branch.
			if(BillSelectedRowCollectionForChkInv != null && MessageService.AskQuestion(this,string.Format("确认{0}该盘点方案吗？",((ToolStripButton)sender).Text)) ) {
				CheckOperateForChkInv(true);
			}
		
		}

		/// <summary>
		/// 审核/反审核操作
		/// </summary>
		/// <param name="check">true：审核操作；false：反审核操作；</param>
		private void CheckOperateForChkInv(bool check) {
			try {
				Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
				try {
					DataRow dr;
					// Scheme rows are set straight to CK, or back to OP, whatever their current
					// status, with no period or state rules.
					if(check) {
						foreach(DataRow dr1 in BillSelectedRowCollectionForChkInv) {
							dr = dr1;
							if(dr["status"].ToString().Trim() != "CK") {
								dr["status"] = "CK";
							}
						}
					}
					else {
						foreach(DataRow dr1 in BillSelectedRowCollectionForChkInv) {
							dr = dr1;
							if(dr["status"].ToString().Trim() != "OP") {
								dr["status"] = "OP";
							}
						}
					}

					// Saved through the check-inventory recordor, then reloaded with the base
					// refresh only, so paging and totals are not rebuilt.
					DataSet ds = ActiverecordorForChkInv.SaveForChkInv(true);
					
					base.RefreshData();
					StatusBarService.SetMessage(check ? "${res:MainWindow.StatusBar.CheckSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnCheckSuccessfulMessage}", MessageType.Normal);
				}
				finally {
					if(cursor != null) cursor.Dispose();
				}
			}
			catch(Exception ex) {
				// Errors are logged and shown in a message box rather than on the status bar.
				LoggingService.Error(ex);
				MessageService.ShowMessage(ex.Message);
			}
		}
		protected void CheckOperate(bool check) {
			try {
				Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
				try {
					if(check) {
						foreach(DataRow dr in BillSelectedRowCollection) {
							// Every bill is tested against the closed period first; the first bill
							// inside a closed period stops the action before any save.
							DateTime dBillDate = System.DateTime.Parse(dr["bill_on"].ToString());
							bool IsClosedPeriod = IsClosedPeriodBill(dBillDate);
							if(IsClosedPeriod) {
								StatusBarService.SetMessage("审核单据失败，不能审核已结账期间的单据！", MessageType.Warning);
								return;
							}
							// Checking moves OP to CK and sets checkStatus to 1. Any other status
							// stops the action, and rows changed earlier in the loop are not saved
							// by this call.
							if(dr["status"].ToString().Trim() == "OP") {
								dr["status"] = "CK";
								dr["checkStatus"] = 1;
							}
							else {
								StatusBarService.SetMessage("审核单据失败，只能审核处于“打开”状态的单据！", MessageType.Normal);
								return;
							}
						}
					}
					else {
						foreach(DataRow dr in BillSelectedRowCollection) {
							DateTime dBillDate = System.DateTime.Parse(dr["bill_on"].ToString());
							bool IsClosedPeriod = IsClosedPeriodBill(dBillDate);
							if(IsClosedPeriod) {
								StatusBarService.SetMessage("反审核单据失败，不能反审核已结账期间的单据！", MessageType.Warning);
								return;
							}
							// Unchecking reverses the move: CK goes back to OP with checkStatus 0.
							if(dr["status"].ToString().Trim() == "CK") {
								dr["status"] = "OP";
								dr["checkStatus"] = 0;
							}
							else {
								StatusBarService.SetMessage("反审核单据失败，只能反审核处于“审核”状态的单据！", MessageType.Normal);
								return;
							}
						}
					}

					DataSet ds = Activerecordor.Save(true);
					// The save reports failure through an "error" extended property, which is
					// turned into an exception so the catch below logs and shows it.
					if(ds.ExtendedProperties.Contains("error")) throw new Exception(ds.ExtendedProperties["error"].ToString());
					// 单据审核操作完后，刷新序时簿
					RefreshData();
					StatusBarService.SetMessage(check ? "${res:MainWindow.StatusBar.CheckSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnCheckSuccessfulMessage}", MessageType.Normal);
				}
				finally {
					if(cursor != null) cursor.Dispose();
				}
			}
			catch(Exception ex) {
				LoggingService.Error(ex);
				MessageService.ShowMessage(ex.Message);
			}
		}

		protected void CloseBillOperate(bool close) {
			try {
				Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
				try {
					if(close) {
						foreach(DataRow dr in BillSelectedRowCollection) {
							DateTime dBillDate = System.DateTime.Parse(dr["bill_on"].ToString());
							bool IsClosedPeriod = IsClosedPeriodBill(dBillDate);
							if(IsClosedPeriod) {
								StatusBarService.SetMessage("关闭单据失败，不能关闭已结账期间的单据！", MessageType.Warning);
								return;
							}
							// Closing moves CK to CO, and unclosing moves CO back to CK; the same
							// closed-period test comes first, and any other status stops before
							// the save.
							if(dr["status"].ToString().Trim() == "CK") {
								dr["status"] = "CO";
							}
							else {
								StatusBarService.SetMessage("关闭单据失败，只能关闭处于“审核”状态的单据！", MessageType.Normal);
								return;
							}
						}
					}
					else {
						foreach(DataRow dr in BillSelectedRowCollection) {
							DateTime dBillDate = System.DateTime.Parse(dr["bill_on"].ToString());
							bool IsClosedPeriod = IsClosedPeriodBill(dBillDate);
							if(IsClosedPeriod) {
								StatusBarService.SetMessage("反关闭单据失败！不能反关闭已结账期间的单据！", MessageType.Warning);
								return;
							}
							if(dr["status"].ToString().Trim() == "CO") {
								dr["status"] = "CK";
							}
							else {
								StatusBarService.SetMessage("反关闭单据失败，只能反关闭处于“关闭”状态的单据！", MessageType.Normal);
								return;
							}
						}
					}

					DataSet ds = Activerecordor.Save(true);
					if(ds.ExtendedProperties.Contains("error")) throw new Exception(ds.ExtendedProperties["error"].ToString());

					RefreshData();
					StatusBarService.SetMessage(close ? "${res:MainWindow.StatusBar.CloseSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnCloseSuccessfulMessage}", MessageType.Normal);
				}
				finally {
					if(cursor != null) cursor.Dispose();
				}
			}
			catch(Exception ex) {
				LoggingService.Error(ex);
				MessageService.ShowMessage(ex.Message);
			}
		}

		protected void CancelBillOperate(bool cancel) {
			try {
				Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
				try {
					if(cancel) {
						foreach(DataRow dr in BillSelectedRowCollection) {
							DateTime dBillDate = System.DateTime.Parse(dr["bill_on"].ToString());
							bool IsClosedPeriod = IsClosedPeriodBill(dBillDate);
							if(IsClosedPeriod) {
								StatusBarService.SetMessage("作废单据失败！不能作废已结账期间的单据！", MessageType.Warning);
								return;
							}

							// Cancelling moves OP to CE, and uncancelling moves CE back to OP,
							// under the same period test and stop-before-save rule.
							if(dr["status"].ToString().Trim() == "OP") {
								dr["status"] = "CE";
							}
							else {
								StatusBarService.SetMessage("作废单据失败，只能作废处于“打开”状态的单据！", MessageType.Normal);
								return;
							}

						}

					}
					else {
						foreach(DataRow dr in BillSelectedRowCollection) {
							DateTime dBillDate = System.DateTime.Parse(dr["bill_on"].ToString());
							bool IsClosedPeriod = IsClosedPeriodBill(dBillDate);
							if(IsClosedPeriod) {
								StatusBarService.SetMessage("反作废单据失败！不能反作废已结账期间的单据！", MessageType.Warning);
								return;
							}

							if(dr["status"].ToString().Trim() == "CE") {
								dr["status"] = "OP";
							}
							else {
								StatusBarService.SetMessage("反作废单据失败，只能反作废处于“作废”状态的单据！", MessageType.Normal);
								return;
							}
						}
					}

					DataSet ds = Activerecordor.Save(true);
					if(ds.ExtendedProperties.Contains("error")) throw new Exception(ds.ExtendedProperties["error"].ToString());
					RefreshData();
					StatusBarService.SetMessage(cancel ? "${res:MainWindow.StatusBar.CancelSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnCancelSuccessfulMessage}", MessageType.Normal);
				}
				finally {
					if(cursor != null) cursor.Dispose();
				}
			}
			catch(Exception ex) {
				LoggingService.Error(ex);
				MessageService.ShowMessage(ex.Message);
			}
		}

		protected void EnableBomBillOperate(bool bUse) {
			try {
				Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
				try {
					if(bUse) {
						foreach(DataRow dr in BillSelectedRowCollection) {
							// Use needs useStatus unset and FStatus 1, and then sets useStatus to
							// 1. A bill already in use or with another FStatus stops the action
							// before any save.
							if(!(bool)dr["useStatus"]) {
								if(System.Convert.ToInt32(dr["FStatus"]) == 1) {
									dr["useStatus"] = 1;
								}
								else {
									StatusBarService.SetMessage("使用BOM单据失败，所选的BOM单尚未审核！", MessageType.Normal);
									return;
								}
							}
							else {
								StatusBarService.SetMessage("使用BOM单据失败，所选的BOM单已经是使用状态！", MessageType.Normal);
								return;
							}
						}
					}
					else {
						foreach(DataRow dr in BillSelectedRowCollection) {
							// Unuse needs useStatus set and clears it; a bill not in use stops the
							// action.
							if((bool)dr["useStatus"]) {
								dr["useStatus"] = 0;
							}
							else {
								StatusBarService.SetMessage("反使用BOM单据失败，只能操作处于“使用”状态的单据！", MessageType.Normal);
								return;
							}
						}
					}

					// Unlike the status actions, this save passes false. After an error check like
					// theirs, it reloads with the base refresh only.
					DataSet ds = Activerecordor.Save(false);
					if(ds.ExtendedProperties.Contains("error")) throw new Exception(ds.ExtendedProperties["error"].ToString());
					base.RefreshData();
					StatusBarService.SetMessage(bUse ? "${res:MainWindow.StatusBar.UseBOMSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnUseBOMSuccessfulMessage}", MessageType.Normal);
				}
				finally {
					if(cursor != null) cursor.Dispose();
				}
			}
			catch(Exception ex) {
				LoggingService.Error(ex);
				MessageService.ShowMessage(ex.Message);
			}
		}

		public override bool DeleteRecord()
		{
			if(MessageService.AskQuestion("${res:MainWindow.DeleteMessage}")) {
				WaitCursor wc = new WaitCursor();
				try {
					// A status of CK or CO on the focused row or on any selected row blocks deletion.
					bool hasLockedRow = false;
					// Every selected row and the focused row are tested, since the focused row
					// need not be in the selected set; one CK or CO status blocks the whole
					// delete.
					if(SelectedDataRows != null) {
						foreach(C1.Win.C1FlexGrid.Row selRow in SelectedDataRows) {
							string selStatus = selRow["status"].ToString();
							if(selStatus == "CK" || selStatus == "CO") {
								hasLockedRow = true;
							}
						}
					}
					if(hasLockedRow || (SelectedDataRow != null && (SelectedDataRow["status"].ToString() == "CK" || SelectedDataRow["status"].ToString() == "CO"))) {
						StatusBarService.SetMessage("${res:MainWindow.StatusBar.FailToDeleteMessage}", MessageType.Normal);
					}
					else {
						// Destroys the bills loaded by a fresh Find of the selected ids, that is,
						// whole bills rather than single entry rows.
						Activerecordor.Destroy(BillSelectedRowCollection);
						StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Normal);
						RefreshData();
					}
				}
				catch(Exception  errMsg) {
					LoggingService.Error(errMsg);
					StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeletingExceptionMessage}", MessageType.Error);
				}
				finally {
					if(wc != null) wc.Dispose();
				}
			}
			// The base delete runs whether or not the user confirmed and whatever the outcome
			// above.
			return base.DeleteRecord();
		}

		/// <summary>
		/// 新建单据
		/// </summary>
		public override void NewRecord(){
			// Acts only when a "sout" view is registered; otherwise the call does nothing.
			if(RailsService.Get("view", "sout") != null){
				ViewService.Show("sout");
				base.NewRecord();
			}
		}

		/// <summary>
		/// 修改单据
		/// </summary>
		public override void EditRecord(){
			if(SelectedDataRow != null) {
				using(new Framework.Base.Gui.WaitCursor(DateTime.Now)) {
					// Opens the focused row's bill by parent_id in the view named by its
					// lowercased type, with no status check, unlike EditCurrentBill.
					ViewService.Show(SelectedDataRow["type"].ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), new JSONObject().put("id", (int)SelectedDataRow["parent_id"]));
				}
			}
		}

		/// <summary>
		/// 复制单据
		/// </summary>
		public override void DuplicateRecord(){
			Framework.Base.Gui.WaitCursor cursor = new WaitCursor(DateTime.Now);
			try {
				if(SelectedDataRow != null && ListSelectedRowsId != null) {
					List<int> lstRowsId = new List<int>();
					foreach(C1.Win.C1FlexGrid.Row dr in SelectedDataRows) {
						// Unlike CopyCurrentBill, the bill id is always parent_id, each row's own
						// type names the view, and checkStatus is not tested.
						int iID = (int)dr["parent_id"];

						// 如若存在该单据，则记载下来
						if(!lstRowsId.Contains(iID)) {
							lstRowsId.Add(iID);
							ViewService.Show(dr["type"].ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), new JSONObject().put("id", (int)iID).put("duplicate", true), ViewOpenType.NewWindow);
						}
					}
				}
			}
			finally {
				if(cursor != null) cursor.Dispose();
			}
		}

		protected override DataSet DataSetForPrint {
			get {
				DataSet set = null;
				if(isSeriate) {
					set = AR.DataSet;
				}
				else {
					// print_dataset is used when present, and the view's dataset otherwise. A new
					// recordset is created on every read and finds the focused bill, or id -1 when
					// no row is focused.
					string mainTable = ModelView.optString("print_dataset",
						ModelView.optString("dataset", string.Empty));
					// The assert acts only in debug builds; in release an empty name just returns
					// null.
					Debug.Assert(!string.IsNullOrEmpty(mainTable));
					if(!string.IsNullOrEmpty(mainTable)) {
						ActiveRecordset arSet = new ActiveRecordset(mainTable);
						set = arSet.Find(SelectedDataRow != null ? (int)SelectedDataRow["parent_id"] : -1);
					}
				}

				return set;
			}
		}

		protected override string TypeForPrint {
			get {
				// "LIST" for list printing; otherwise the focused row's trimmed type, or an empty
				// string when no row is focused.
				return isSeriate ? "LIST" : 
					SelectedDataRow != null ? SelectedDataRow["type"].ToString().Trim() : "";
			}
		}

		protected void ExecutePrint(Framework.Print.PrintMode mode){
			try {
				// DataSetForPrint is read up to three times here, and when isSeriate is false each
				// read runs a new Find. A null set or an empty first table shows an information
				// message instead of printing.
				if(DataSetForPrint != null && DataSetForPrint.Tables[0].Rows.Count > 0)
					PrintService.Show(mode, DataSetForPrint, TypeForPrint);
				else
					InformationService.Show("当前无打印的内容",MessageType.Normal);
			}
			catch(Exception errMsg) {
				// Print errors are logged, and the user sees only the generic status bar message.
				LoggingService.Error(errMsg);
				StatusBarService.SetMessage("${res:MainWindow.StatusBar.PrintingExceptionMessage}", MessageType.Error);
			}
		}

		/// <summary>
		/// 预览
		/// </summary>
		public override void Preview()
		{
			// Prints the grid control itself rather than a report. The view title is the page
			// header, in a 15 point font, with both the preview and print dialogs shown.
			string strTitle = ModelView.optString("title");

            // C1FlexGrid 的打印
			((C1FlexGridBase)Grid).PrintParameters.HeaderFont = new Font("宋体", 15); // 为使标题醒目，设定标题的字体大小与其非标题行的不一样。

			((C1FlexGridBase)Grid).PrintParameters.Header = strTitle;

			((C1FlexGridBase)Grid).PrintGrid(strTitle, PrintGridFlags.ShowPreviewDialog |
				PrintGridFlags.ShowPrintDialog);
		}

		/// <summary>
		/// 预览(打开预览对话框)
		/// </summary>
		public override void PreviewDialog()
		{
			ExecutePrint(PrintMode.PreviewDialog);
		}

		/// <summary>
		/// 打印
		/// </summary>
		public override void Print()
		{
			// Same direct grid print with a 14 point header font, opening the page setup dialog
			// instead.
			string strTitle = ModelView.optString("title");
			// C1FlexGrid 的打印
			((C1FlexGridBase)Grid).PrintParameters.HeaderFont = new Font("宋体", 14); // 为使标题醒目，设定标题的字体大小与其非标题行的不一样。
			((C1FlexGridBase)Grid).PrintParameters.Header = strTitle;

			((C1FlexGridBase)Grid).PrintGrid(strTitle, PrintGridFlags.ShowPageSetupDialog);
		}

		/// <summary>
		/// 序时打印
		/// </summary>
		public override void PrintSeriate(){
			// ExecutePrint catches its own exceptions, so the flag is always set back to true
			// after this one print of the focused bill.
			isSeriate = false;
			ExecutePrint(PrintMode.Print);
			isSeriate = true;
		}

		/// <summary>
		/// 打印(打开打印对话框)
		/// </summary>
		public override void PrintDialog()
		{
			ExecutePrint(PrintMode.PrintDialog);
		}

		/// <summary>
		/// 打印选项
		/// </summary>
		public override void PrintOptions()
		{
			ExecutePrint(PrintMode.PrintOptions);
		}

		/// <summary>
		/// 设计
		/// </summary>
		public override void Design()
		{
			ExecutePrint(PrintMode.Design);
		}

        public void SetGrid() {
			string sCaption = ModelView.optString("caption", "");
			JSONObject jo = ModelView.optJSONObject("default");
			int iClassType = jo.optInt("tranType", 0);
			// Splits on the same 10000 limit as OnInitialized, but a tranType of 0 or less also
			// gets FType 2 here.
			int iFlag = (iClassType < 10000) ? 2 : 3;
			string sTypeDesc = (iClassType < 10000) ? "单据序时薄" : "报表";

			// Opens the column settings form for this transaction type and FType; the settings are
			// read back by SetEntryColVisible on the next initialization.
			EntryColSetFrom ecsFrom = new EntryColSetFrom(iClassType,iFlag,sCaption,sTypeDesc);
			ecsFrom.Owner = (Form) WorkbenchSingleton.Workbench;
			ecsFrom.Show(WorkbenchSingleton.MainForm);
        }

		/// <summary>
		/// 工具栏
		/// </summary>
		/// <param name="isVisible"></param>
		public void SetToolBarVisible(bool isVisible) {
			System.Windows.Forms.ToolStrip tsList = xmlLoader.Get("ToolBar") as System.Windows.Forms.ToolStrip;

			if(tsList != null) {
				// Only a toolbar named "ToolBar" in the layout is affected; without one the call
				// does nothing.
				tsList.Visible = isVisible;
			}
		}

		/// <summary>
		/// 信息面板
		/// </summary>
		/// <param name="isVisible"></param>
		public void SetTitlePanelVisible(bool isVisible) {
			Framework.WinControls.PaneControl.TitlePane title = xmlLoader.Get("Title") as Framework.WinControls.PaneControl.TitlePane;

			if(title != null) {
				// The title pane is optional, as in OnResetControl.
				title.Visible = isVisible;
			}
		}

        // 生成图表
        protected void CreateGraph_GradientByZBars(ZedGraph.ZedGraphControl z1)
        {
            // get a reference to the GraphPane
            ZedGraph.GraphPane myPane = z1.GraphPane;
 
            // Set the Titles
            myPane.Title.Text = "Demonstration of Multi-Colored Bars with a Single BarItem";
            // Fills the given ZedGraph control with one bar series whose colours follow each
            // point's Z value.
            myPane.XAxis.Title.Text = "Bar Number";
            myPane.YAxis.Title.Text = "Value";
 
            // Make up some random pairs of X,Y values
            ZedGraph.PointPairList list = new ZedGraph.PointPairList();
            // The Y values are random, so every call draws different bar heights.
            Random rand = new Random();
 
            // Add 16 bars, just to display the pretty colors
            for (int i=0;i<16;i++)
            {
                double x = (double) i+1;
                double y = rand.NextDouble() * 1000;
                // Z rises by 0.25 per bar, from 0 to 3.75. For example, i = 5 gives x 6 and z
                // 1.25, so each group of four bars moves one step along the colour range.
                double z = i/4.0;
 
                // Add a new data point. The Z value controls the color
                list.Add( x, y, z );
            }
 
            // Add a blue bar
            ZedGraph.BarItem curve = myPane.AddBar( "Multi-Colored Bars", list, Color.Blue );

            Color[] clrs = new Color[] { Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.Purple }; 
            // The five colours are spread over a Z range of 0 to 4 by the GradientByZ fill type,
            // so each bar's colour comes from its Z value and not from the series colour.
            curve.Bar.Fill = new ZedGraph.Fill( clrs );
            curve.Bar.Fill.Type = ZedGraph.FillType.GradientByZ;
            curve.Bar.Fill.RangeMin = 0;
            curve.Bar.Fill.RangeMax = 4;
 
            // make the chart fill a gradient from white to light blue, with an angle of 45 degrees
            myPane.Chart.Fill = new ZedGraph.Fill( Color.White, Color.FromArgb(220,220,255), 45F );
 
            // make the pane fill a gradient from white to light yellow, with an angle of 45 degrees
            myPane.Fill = new ZedGraph.Fill( Color.White, Color.FromArgb(255,255,225), 45F );
 
            // Calculate the Axis Scale Ranges
            z1.AxisChange();
        }

		#region  表间导出功能实现
        
		/// <summary>
		/// Hands the list grid to ExportService; without a C1FlexGrid there is nothing to export.
		/// </summary>
		public override void Export() {
			if(Grid!=null) {
				ExportService.Export(Grid);
			}
		}
		#endregion 表间导出功能实现
	}
}
