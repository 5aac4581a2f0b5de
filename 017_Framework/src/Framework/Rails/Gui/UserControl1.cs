/*
 * Shows bill-of-materials data in one of two modes chosen by keys in Parameter. With
 * "rightTopView", RefreshData loads the ModelView dataset through an ActiveRecordset, optionally
 * filtered by BomID and a condition. With "rightDownView", it runs a stored procedure for BomID
 * and builds a 24-column tree in the grid. A selection change in the "List" grid raises RowChanged
 * with that row's id, and setting Item replaces Parameter and reloads. Opening, deleting and
 * exporting work on the rows selected in the grid.
 */
using System;
using Framework.Kernel;
using Framework.Rails.Gui.Controls;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Nii.JSON;
using System.Collections.Generic;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Framework.Rails.Gui
{
	public class UserControl1: ListView
	{
		#region Properties

		/// <summary>
		/// Backing delegate for RowChanged; the accessors lock on this instance. It is null when
		/// nothing is subscribed, so every raise checks it first.
		/// </summary>
		private EventHandler<CommonEventArgs<int>> bu;
		public event EventHandler<CommonEventArgs<int>> RowChanged
		{
			add { lock (this) { bu += value; } }
			remove { lock (this) { bu -= value; } }
		}

		private ActiveRecordor _activerecordor;
		public ActiveRecordor Activerecordor
		{
			// Created on first access from the ModelView "billDataset" name, then reused by Find
			// and Destroy in later calls.
			get { return _activerecordor == null ? _activerecordor = new ActiveRecordset(ModelView.optString("billDataset")) : _activerecordor; }
		}

		private int _listRowCount = 0;

		/// <summary>
		/// 样例属性
		/// </summary>
		public JSONObject Item
		{
			get { return Parameter; }
			set
			{
				// Parameter is replaced before the reload, so the new mode key, BomID and
				// condition take effect in this same RefreshData call.
				Parameter = value;
				this.RefreshData();
			}
		}

		/// <summary>
		/// 当前grid。注意：不再检查是否是sheetgrid。
		/// </summary>
		public C1FlexGrid Grid
		{
			// The as-cast yields null when the base grid is some other control type.
			get { return base.Grid == null ? null : base.Grid as C1FlexGrid; }
		}
		public override int CurrentRowIndex
		{
			get
			{
				try
				{
					// -1 means no current row; it is returned when there is no grid or reading Row
					// throws, and SelectedDataRow treats it as nothing selected.
					return Grid != null ? Grid.Row : -1;
				}
				catch
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// 当前表的选定行所对应的视图
		/// </summary>
		public string SelectedViewName
		{
			get
			{
				// Result is empty when there is no selected row or no "type" column; otherwise it
				// is the trimmed type, mapped through the VLBillType value list.
				string type = string.Empty;
				if (this.SelectedRow != null)
				{
					DataRow row = SelectedRow;
					if (row.Table.Columns.Contains("type"))
					{
						type = row["type"].ToString().Trim();
						JSONObject o = RailsService.Get("valuelist", "VLBillType");
						if (o != null)
						{
							JSONArray items = o.optJSONArray("items");
							for (int i = 0; i < items.Count; i++)
							{
								JSONObject item = items.optJSONObject(i);
								// The first item whose "value" equals the type supplies its
								// "view"; with no match or no list, the raw type itself is
								// returned as the view name.
								if (type == item.optString("value", string.Empty))
								{
									type = item.optString("view", type);
									break;
								}
							}
						}
					}
				}
				return type;
			}
		}

		/// <summary>
		/// 当前选中的FlexGrid Row
		/// </summary>
		public Row SelectedDataRow
		{
			get { return CurrentRowIndex > -1 ? Grid.Rows[CurrentRowIndex] : null; }
		}

		/// <summary>
		/// 取FlexGrid的当前行
		/// </summary>
		public override DataRow SelectedRow
		{
			get
			{
				DataRow dr = null;
				// Only rows bound through a DataRowView give a DataRow here.
				if (SelectedDataRow != null && SelectedDataRow.DataSource != null)
				{
					object obj = SelectedDataRow.DataSource;
					if (obj != null)
					{
						DataRowView dv = obj as DataRowView;
						dr = dv.Row;
						// A table without an "id" column yields null, so callers that read ["id"]
						// can rely on it existing.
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
		/// 返回存储单据主表（不含子表ChildDataSetView）中选中行的数据集
		/// </summary>
		public DataRowCollection BillSelectedRowCollection
		{
			// Reloads the selected ids through Activerecordor and returns the rows of the
			// "billMainTable" table; null when there is no grid or no collected ids.
			get { return Grid != null && ListSelectedRowsId != null ? Activerecordor.Find(ListSelectedRowsId.ToArray()).Tables[ModelView.optString("billMainTable")].Rows : null; }
		}

		public List<int> ListSelectedRowsId
		{
			get
			{
				// Requires a selected row whose table has a "type" column; the type of this
				// current row decides whether any selected row is collected.
				string type = SelectedRow["type"].ToString();
				List<int> ids = new List<int>();
				if (SelectedDataRows.Count > 0)
				{
					foreach (Row r in SelectedDataRows)
					{
						// Only when the current row's type is "ICBOM" are ids added; duplicates
						// are skipped, so selected ids 5, 5, 7 give [5, 7]. An empty result is
						// returned as null.
						if (type == "ICBOM")
						{
							int id = System.Convert.ToInt32(r["id"]);
							if (ids.Contains(id))
								continue;
							ids.Add((int)r["id"]);
						}
					}
				}
				return ids.Count > 0 ? ids : null;
			}
		}

		/// <summary>
		/// 当前表中所有选定行
		/// </summary>
		public RowCollection SelectedDataRows
		{
			get { return Grid != null ? Grid.Rows.Selected : null; }
		}

		#endregion

		#region Miscellaneous

		/// <summary>
		/// 打开当前表中当前记录
		/// </summary>
		public void OpenCurrentBill(DefaultView.BillOpenType openType)
		{
			if (SelectedDataRow != null)
			{
				using (WaitCursor wc = new WaitCursor(System.DateTime.Now))
				{
					// An empty view name means nothing is opened.
					string viewName = SelectedViewName;// 查看对应的视图
					if (!string.IsNullOrEmpty(viewName))
					{
						DataRow row = SelectedRow; // 当前行

						int id = (int)SelectedRow["id"]; // 当前行ID
						string status = string.Empty;
						bool isredbill = false;

						// Detail rows carry parent_id, which replaces the row id so the owning
						// header record is opened.
						if (row.Table.Columns.Contains("parent_id"))
						{
							// 对于子表的情况，要打开其父记录
							// 目前只有销售出货单、采购收货单、采购退货单、生产退料单为明细单据，都是以parent_id关联主表
							id = (int)SelectedRow["parent_id"];
						}
						if (row.Table.Columns.Contains("status"))
						{
							status = SelectedRow["status"].ToString();
						}
						if (row.Table.Columns.Contains("rubric"))
						{
							isredbill = (bool)SelectedRow["rubric"];
						}

						// The view receives the record id, the open mode, the status text (empty
						// if no column) and the red-bill flag (false if no "rubric" column).
						ViewService.Show(viewName, new JSONObject()
							.put("id", id)
							.put("OpenType", openType)
							.put("BillStatus", status)
							.put("IsRedBill", isredbill));
					}
				}
			}
		}

		/// <summary>
		/// 删除选定的单据
		/// </summary>
		public override bool DeleteRecord()
		{
			if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
			{
				using (new WaitCursor())
				{
					try
					{
						//删除选中的行
						foreach (DataRow row in BillSelectedRowCollection)
						{
							// One selected bill with status CK or CO stops the whole delete before
							// anything is destroyed, and the method returns false.
							if ((row["status"].ToString() == "CK") || (row["status"].ToString() == "CO"))
							{
								StatusBarService.SetMessage("${res:MainWindow.StatusBar.FailToDeleteMessage}", MessageType.Error); // 删除失败，已审核的单据不可删除！
								return false;
							}
						}
						// 删除
						Activerecordor.Destroy(BillSelectedRowCollection);
						StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Error);
						// 重新查询
						base.RefreshData();
						// The lower grid explodes the BOM now selected, or none once the list is empty.
						if (Grid.RowSel > 0) OnSelChange(this, EventArgs.Empty);
						else if (bu != null) bu(this, new CommonEventArgs<int>(0));
					}
					catch (Exception x)
					{
						// Failures are logged and reported on the status bar, and control then
						// falls through to base.DeleteRecord.
						LoggingService.Error(x);
						StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeletingExceptionMessage}", MessageType.Exception); //删除过程出现异常！请详细查看日志。
					}
				}
			}
			// Also reached when the user declines the question, so the result is whatever the base
			// class returns.
			return base.DeleteRecord();
		}

		/// <summary>
		/// 刷新数据
		/// </summary>
		public override void RefreshData()
		{
			// Remembers the selected "List" row so the same position can be reselected after the
			// reload.
			int _listRowCount = 0;//每当grid数据刷新前记录grid行数

			#region 判断grid是否存在，存在获取grid行数
			Controls.FlexGrid list = this.xmlLoader.Get("List") as Controls.FlexGrid;
			if(list!=null&&list.RowSel>0)
			{
				_listRowCount= list.RowSel;
			}
			#endregion

			#region 针对统一显示界面使用xmllayout的刷新
			if(this.Parameter.has("rightTopView"))
			{
				string ds = ModelView.optString("dataset");
				if (!string.IsNullOrEmpty(ds))
				{
					this.AR = new ActiveRecordset(ds);
					if(Parameter.has("BomID"))
					{
						// With BomID 12 and condition "status='A'" the filter becomes "[id]=12
						// AND status='A' "; with no condition only the id test remains.
						this.AR.Find(string.Format("[id]={0} {1} ", Parameter.optInt("BomID"),string.IsNullOrEmpty(Parameter.optString("condition", string.Empty))?string.Empty : " AND "+Parameter.optString("condition")));
					}
					else
					{
						this.AR.Find();
					}
					this.DataSource = this.AR.DataSet;
					#region 选择第一行
					if (list != null && list.Rows.Count > 0)
					{
							//如果数据行小于当前行
						if(list.Rows.Count<=_listRowCount)
							_listRowCount = list.Rows.Count - 1;
						list.Select(_listRowCount, -1);
					}
					#endregion
				}
			}
			#endregion
			#region 针对flexgrid的自定义刷新
			else if(this.Parameter.has("rightDownView"))
			{
				// The first table of the procedure's result feeds the tree; a null DataSet leaves
				// the grid as it was.
				string strSql = string.Format("EXEC MutilBOMExplanData {0}",Parameter.optInt("BomID"));
				DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
				DataTable infoTable = null;
				if(ds!=null)
				{
					infoTable = ds.Tables[0];
				}
				if (infoTable != null)
				{
					// 24 matches the captions set in SetFlexGridTitleRow, and each result row must
					// supply at least 24 columns for the copy loop.
					int nCol = 24;
					Grid.Cols.Count = nCol;
					// One row keeps only the header and clears the previous tree; the first three
					// columns stay frozen while scrolling horizontally.
					Grid.Rows.Count = 1;
					Grid.Cols.Fixed = 0;
					Grid.Cols.Frozen = 3;
					Grid.ExtendLastCol = true;//设置此项为真表示填充整个grid
					Grid.AutoSizeCols();// 自动调整列宽
					SetFlexGridTitleRow();

					// The tree draws in column 0, the level column.
					Grid.Tree.Column = 0;
					Grid.Tree.Style = TreeStyleFlags.Symbols | TreeStyleFlags.Lines | TreeStyleFlags.Leaf | TreeStyleFlags.Complete | TreeStyleFlags.ButtonBar;
					Grid.Tree.LineColor = Color.DarkBlue;
					Grid.Tree.LineStyle = DashStyle.Dot;

					for (int i = 0; i < infoTable.Rows.Count; i++)
					{
						object[] infos = new object[nCol];
						int j=0;
						// Copies as many values as the grid has columns, by position, from the
						// result row.
						for (; j < Grid.Cols.Count; j++)
						{
							infos[j] = infoTable.Rows[i][j];
						}
						Grid.AddItem(infos);
						Row r = Grid.Rows[Grid.Rows.Count - 1]; // 刚搞定的行
						// Every added row becomes a node whose level is read from column 0 of the
						// result; levels 0, 1, 1, 2 nest the second and third rows under the first
						// and the fourth under the third.
						r.IsNode = true;
						Node n = r.Node;
						n.Level = Convert.ToInt32(infoTable.Rows[i][0]);
					}
					Grid.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
				}
				#region 选择第一行
				if (list != null && list.Rows.Count > 0)
				{
					//如果数据行小于当前行
					if (list.Rows.Count <= _listRowCount)
						_listRowCount = list.Rows.Count - 1;
					list.Select(_listRowCount, -1);
				}
				#endregion
			}
			#endregion
		}
		/// <summary>
		/// 设置grid的标题行
		/// </summary>
		private void SetFlexGridTitleRow()
		{
			// Sets the caption, width and centered header for each of the 24 columns; column 6
			// shows four decimals, columns 7 and 8 a short date, and columns 9 and 10 two
			// decimals.
			Grid.Cols[0].Caption = "层次";
			Grid.Cols[0].Width = 150;
			Grid.Cols[0].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[1].Caption = "物料代码";
			Grid.Cols[1].Width = 120;
			Grid.Cols[1].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[2].Caption = "物料名称";
			Grid.Cols[2].Width = 150;
			Grid.Cols[2].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[3].Caption = "规格型号";
			Grid.Cols[3].Width = 120;
			Grid.Cols[3].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[4].Caption = "物料属性";
			Grid.Cols[4].Width = 100;
			Grid.Cols[4].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[5].Caption = "计量单位";
			Grid.Cols[5].Width = 80;
			Grid.Cols[5].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[6].Caption = "用量";
			Grid.Cols[6].Width = 120;
			Grid.Cols[6].Format = "#,###.0000";
			Grid.Cols[6].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[7].Caption = "生效日期";
			Grid.Cols[7].Width = 120;
			Grid.Cols[7].Format = "d";
			Grid.Cols[7].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[8].Caption = "失效日期";
			Grid.Cols[8].Width = 120;
			Grid.Cols[8].Format = "d";
			Grid.Cols[8].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[9].Caption = "计划百分比(%)";
			Grid.Cols[9].Width = 120;
			Grid.Cols[9].Format = "#,###.00";
			Grid.Cols[9].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[10].Caption = "损耗率(%)";
			Grid.Cols[10].Width = 120;
			Grid.Cols[10].Format = "#,###.00";
			Grid.Cols[10].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[11].Caption = "位置号";
			Grid.Cols[11].Width = 80;
			Grid.Cols[11].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[12].Caption = "坏料尺寸";
			Grid.Cols[12].Width = 80;
			Grid.Cols[12].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[13].Caption = "坏料数";
			Grid.Cols[13].Width = 80;
			Grid.Cols[13].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[14].Caption = "子项类型";
			Grid.Cols[14].Width = 100;
			Grid.Cols[14].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[15].Caption = "工序号";
			Grid.Cols[15].Width = 100;
			Grid.Cols[15].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[16].Caption = "工序";
			Grid.Cols[16].Width = 100;
			Grid.Cols[16].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[17].Caption = "工位";
			Grid.Cols[17].Width = 100;
			Grid.Cols[17].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[18].Caption = "发料仓库";
			Grid.Cols[18].Width = 150;
			Grid.Cols[18].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[19].Caption = "关键件标志";
			Grid.Cols[19].Width = 100;
			Grid.Cols[19].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[20].Caption = "使用状态";
			Grid.Cols[20].Width = 100;
			Grid.Cols[20].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[21].Caption = "备注1";
			Grid.Cols[21].Width = 100;
			Grid.Cols[21].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[22].Caption = "备注2";
			Grid.Cols[22].Width = 100;
			Grid.Cols[22].TextAlignFixed = TextAlignEnum.CenterCenter;

			Grid.Cols[23].Caption = "备注3";
			Grid.Cols[23].Width = 100;
			Grid.Cols[23].TextAlignFixed = TextAlignEnum.CenterCenter;

		}



		/// <summary>
		/// grid的select事件改变发送事件
		/// </summary>
		protected void OnSelChange(object sender, EventArgs e)
		{
			try
			{
				// RowSel above 0 skips row 0, so no event is raised when there is no selection.
				Controls.FlexGrid list = this.xmlLoader.Get("List") as Controls.FlexGrid;
				if(list!=null&&list.RowSel>0)
				{
					// Reads the "id" column of the selected row; a missing or non-integer value
					// throws and is shown on the status bar instead.
					int rowId =(int)list.GetRowColNameData(list.RowSel, "id");
				    if (bu != null) bu(this, new CommonEventArgs<int>(rowId));
				}
				
			}
			catch (Exception ex)
			{
				StatusBarService.SetMessage(ex.Message, MessageType.Exception);
			}
		}
		#endregion

		public override void Export()
		{
			// Only the "List" control is exported, and only when it is a FlexGrid; otherwise
			// nothing happens.
			object obj = this.xmlLoader.Get("List");
			if (obj != null)
			{
				FlexGrid grid = obj as FlexGrid;
				if (grid != null)
				{
					ExportService.Export(grid);
				}
			}
		}
	}
}
