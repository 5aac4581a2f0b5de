/*
 * Edits one write-off bill, made of a header and two entry grids, top and bottom. Show sets the
 * read-only state and status marks, loads the bill by id through RefreshData, and then either
 * duplicates it, starts a new bill or binds a dataset the caller supplies. The check type picked
 * in the classTypeID combo decides which partner fields are used and which bill kinds feed each
 * grid. PickUpBillEx reads configuration tables and copies picked source rows into the grid it
 * chose. AutoCheck spreads amounts between the grids. Save and submit run the currency and amount
 * checks and drop zero rows before AR.Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using C1.Win.C1FlexGrid;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Print;
using Framework.Rails.Gui.Controls;
using Framework.WinControls;
using Framework.WinControls.PaneControl;
using Nii.JSON;
using System.Windows.Forms;
using System.Text;
namespace Framework.Rails.Gui
{
	/// <summary>
	/// Implements INoticeable only through the empty Notice and Send at the end; the bill behaviour
	/// comes from overrides of DefaultView members plus the grid helpers below.
	/// </summary>
	[Serializable]
	public class WLHXDCardView : DefaultView , INoticeable 
	{
		/// <summary>
		/// 单据Id
		/// </summary>
		int id = int.MinValue;
		/// <summary>
		/// Bill id: int.MinValue until Show runs, the parameter's id (0 when absent) after Show, 0
		/// after NewRecord or DuplicateRecord, and the saved header row's id after a save.
		/// ChangeUiState enables delete, preview and print only while it is above zero.
		/// </summary>
		public int Id
		{			
			get{ return id;}
		}
		/// <summary>
		/// 上表体
		/// </summary>
		private FlexGrid _topC1Grid = null;
		/// <summary>
		/// Set in OnInitialized from the layout element named TopList; null before that, or when
		/// that element is not a grid.
		/// </summary>
		public FlexGrid TopC1Grid
		{
			get { return _topC1Grid; }
		}
        /// <summary>
        /// 下表体
        /// </summary>
        private FlexGrid _downC1Grid = null;
        /// <summary>
        /// Set in OnInitialized from the layout element named DownList; null before that, or when
        /// that element is not a grid.
        /// </summary>
        public FlexGrid DownC1Grid
        {
            get { return _downC1Grid; }
        }
		/// <summary>
		/// 当前操作的分录表格
		/// </summary>
		private EntryGridType _CurrentEntryGridType = EntryGridType.TopGrid;

		public WLHXDCardView() : base()
		{
		}
        #region 通用
        /// <summary>
        /// Runs the base initialisation first so that xmlLoader holds the built controls. It then
        /// caches both grids and stores the check-type combo and the exchange-rate box in
        /// DefaultView's static fields. Because those fields are static, a view initialised later
        /// replaces what an earlier one stored, and IsSeletedCheckType reads whichever combo was
        /// stored last.
        /// </summary>
        protected override void OnInitialized(object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);
            _topC1Grid = xmlLoader.Get("TopList") as FlexGrid;
            _downC1Grid = xmlLoader.Get("DownList") as FlexGrid;
            DefaultView.ocmbCheckType = (ComboBox)xmlLoader.Get("classTypeID");
            DefaultView.txtExchangeRate = (TextBox)xmlLoader.Get("exchangeRate");
        }

		/// <summary>
		/// Passes no dataset, so an id of 0 in the parameter leads to a new record and an id of -1
		/// binds a null dataset.
		/// </summary>
		public override void Show(string name, JSONObject parameter)
        {
			Show(name, parameter, null);
		}

        /// <summary>
        /// Does nothing when parameter is null. Otherwise the order is base.Show, the read-only
        /// flag, the status image, the red-bill mark, loading by id, one branch for duplicate, new
        /// or supplied data, restoring ModifyType, and finally ChangeUiState.
        /// </summary>
        public override void Show(string name, JSONObject parameter, DataSet ds)
        {
            if (parameter != null)
            {
                base.Show(name, parameter, ds);

                //查看、编辑功能
                string sOpenType = parameter.optString("OpenType", string.Empty);
                // Any OpenType other than View or Edit leaves ReadOnly as base.Show set it.
                if (!string.IsNullOrEmpty(sOpenType))
                {
                    switch (sOpenType)
                    {
                        case "View":
                            //不可编辑
                            ReadOnly = true;
                            break;
                        case "Edit":
                            //可编辑
                            ReadOnly = false;
                            break;
                    }
                }

                //单据状态，核销状态
                string sBillStatus = parameter.optString("BillStatus", string.Empty);
                // OP hides the status image, while CK, CE and CO show Checked, Closed and Audited.
                // An unknown code leaves the image as it was.
                if (!string.IsNullOrEmpty(sBillStatus))
                {
                    switch (sBillStatus)
                    {
                        case "OP":
                            SetBillStatusImage(StatusImageType.None, false);
                            break;
                        case "CK":
                            SetBillStatusImage(StatusImageType.Checked, true);
                            break;
                        case "CE":
                            SetBillStatusImage(StatusImageType.Closed, true);
                            break;
                        case "CO":
                            SetBillStatusImage(StatusImageType.Audited, true);
                            break;
                    }
                }

                //是否红冲单
                bool blIsRedBill = parameter.optBoolean("IsRedBill", false);
                // The red-bill mark is only switched on here. It is never hidden when IsRedBill is
                // false, so clearing it is left to rubric_OnClick.
                if (blIsRedBill)
                {
                    SetRedBillImageVisible(true);
                }

                // optInt falls back to 0, so a parameter without an id behaves as a new bill.
                // RefreshData runs before the branches, so every branch starts from an AR rebuilt
                // from the model's dataset name.
                id = parameter.optInt("id", 0);
                RefreshData();
                // The duplicate branch copies the record RefreshData just loaded for the same id.
                // Unlike DuplicateRecord, it leaves id at the source bill's value, so
                // ChangeUiState still enables delete and print for the copy, and CheckRecord saves
                // the copy first when it is dirty.
                if (parameter.optBoolean("duplicate", false))
                {
                    AR.Duplicate(parameter.optInt("id", 0));
                    InitDefaultValue(AR.DataSet.Tables[0].Rows[0]);   // a new record's defaults (an open bill), as the card's 复制 gives
                    DataSource = AR.DataSet;
                }
                else if (id == 0 && ds == null)
                {
                    // An id of 0 with no dataset replaces whatever RefreshData found with a fresh
                    // bill. NewRecord first offers to save pending changes through CheckDirty.
                    NewRecord();
                }
                else if (id == -1)
                {
                    // An id of -1 means the caller supplies the data. The given dataset becomes
                    // both AR's dataset and the bound source. Any other id keeps the record
                    // RefreshData loaded.
                    DataSource = AR.DataSet = ds;
                }

                // RefreshData forced ModifyType to View. This restores the OpenType from the
                // parameter, or keeps the current value when none was given.
                ModifyType = parameter.optString("OpenType", ModifyType);

                // Runs last because it reads both ModifyType and Id, which the steps above have
                // just set.
                ChangeUiState();
            }
        }

		/// <summary>
		/// Sets ModifyType to View, rebuilds AR from the model's dataset name and binds the record
		/// found for id. With no dataset name, AR and DataSource keep their earlier values. The
		/// wait cursor is disposed on exit, even when Find throws.
		/// </summary>
		public override void RefreshData()
		{
			using (WaitCursor wait = new WaitCursor())
			{
				ModifyType = "View";
				string dataset = ModelView.optString("dataset");
				if (!string.IsNullOrEmpty(dataset))
				{
					AR = new ActiveRecordset(dataset);
					DataSource = AR.Find(id);
				}
			}
		}

		/// <summary>
		/// Stores the id first, because the parameterless RefreshData looks the record up by the
		/// field.
		/// </summary>
		public override void RefreshData(int id)
		{
			this.id = id;
			RefreshData();
		}
		#endregion
        #region Button:ToolStrip、Form
        /// <summary>
        /// 状态变化
        /// </summary>
        public void ChangeUiState()
        {
            // Each tool item is looked up by name. The as casts yield null for a missing item or
            // one of another type, and such items are skipped below.
            ToolStripMenuItem toolStripDuplicateRecord = xmlLoader.Get("ToolStripDuplicateRecord") as ToolStripMenuItem;
            ToolStripSplitButton toolStripSaveRecord = xmlLoader.Get("ToolStripSaveRecord") as ToolStripSplitButton;
            ToolStripButton toolStripDeleteRecord = xmlLoader.Get("ToolStripDeleteRecord") as ToolStripButton;
            ToolStripButton toolStripDeleteOneRowData = xmlLoader.Get("ToolStripDeleteOneRowData") as ToolStripButton;
            ToolStripButton toolStripPickupBill = xmlLoader.Get("ToolStripPickupBill") as ToolStripButton;
            ToolStripButton toolStripAutoCheck = xmlLoader.Get("ToolStripAutoCheck") as ToolStripButton;


            ToolStripSplitButton toolStripPreview = xmlLoader.Get("ToolStripPreview") as ToolStripSplitButton;
            ToolStripMenuItem toolStripPreviewDialog = xmlLoader.Get("ToolStripPreviewDialog") as ToolStripMenuItem;

            ToolStripSplitButton toolStripPrint = xmlLoader.Get("ToolStripPrint") as ToolStripSplitButton;
            ToolStripMenuItem toolStripPrintDialog = xmlLoader.Get("ToolStripPrintDialog") as ToolStripMenuItem;

            // In View mode, delete, row delete, pick-up and auto check are all disabled.
            // Otherwise, deleting the bill needs a saved bill (Id > 0), while the three row tools
            // are always enabled.
            bool isView = string.Equals(this.ModifyType, "View");

            if (toolStripDeleteRecord != null)
            {
                if (isView)
                {
                    toolStripDeleteRecord.Enabled = false;
                }
                else
                {
                    toolStripDeleteRecord.Enabled = Id > 0;
                }
            }

            if (toolStripDeleteOneRowData != null)
            {
                if (isView)
                {
                    toolStripDeleteOneRowData.Enabled = false;
                }
                else
                {
                    toolStripDeleteOneRowData.Enabled = true;
                }
            }

            if (toolStripPickupBill != null)
            {
                if (isView)
                {
                    toolStripPickupBill.Enabled = false;
                }
                else
                {
                    toolStripPickupBill.Enabled = true;
                }
            }

            if (toolStripAutoCheck != null)
            {
                if (isView)
                {
                    toolStripAutoCheck.Enabled = false;
                }
                else
                {
                    toolStripAutoCheck.Enabled = true;
                }
            }

            if (toolStripPreview != null)
            {
                // Preview and print ignore the mode and depend only on a saved bill. For example,
                // Id is 0 after NewRecord, so all four print items turn off.
                toolStripPreview.Enabled = Id > 0;
            }

            if (toolStripPreviewDialog != null)
            {
                toolStripPreviewDialog.Enabled = Id > 0;
            }

            if (toolStripPrint != null)
            {
                toolStripPrint.Enabled = Id > 0;
            }

            if (toolStripPrintDialog != null)
            {
                toolStripPrintDialog.Enabled = Id > 0;
            }
        }

        /// <summary>
        /// 删除选中的表体行
        /// </summary>
        public void DeleteSelectedRows()
        {
            // Acts only on the grid chosen by the last pick-up (the top grid by default). When
            // that grid is null, nothing happens and no question is asked.
            FlexGrid activeEntryGrid = GetActiveEntryGrid();
            if (activeEntryGrid != null)
            {
                if (MessageService.AskQuestion("是否删除当前选中的行？"))
                {
                    // Redraw is off while rows are removed, so the grid repaints once at the end
                    // instead of after each removal.
                    activeEntryGrid.Redraw = false;
                    foreach (Row r in activeEntryGrid.Rows.Selected)
                    {
                        activeEntryGrid.Rows.Remove(r.Index);
                    }

                    activeEntryGrid.Redraw = true;
                    // Renumbers entryID after the removal so that it again matches the row index.
                    ReSetEntryRowNumber(activeEntryGrid);
                }
            }
        }
        /// <summary>
        /// _CurrentEntryGridType starts as TopGrid and is changed only by PickUpBillEx. Null is
        /// returned when the matching grid was not found in OnInitialized.
        /// </summary>
        public FlexGrid GetActiveEntryGrid()
        {
            if (_topC1Grid != null && _CurrentEntryGridType == EntryGridType.TopGrid)
            {
                return _topC1Grid;
            }
            else if (_downC1Grid != null && _CurrentEntryGridType == EntryGridType.DownGrid)
            {
                return _downC1Grid;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Row 0 is the header row, so data rows start at 1 and get entryID 1, 2, 3 and so on. For
        /// example, after the second of four data rows is removed, the three left are numbered 1, 2
        /// and 3.
        /// </summary>
        public void ReSetEntryRowNumber(FlexGrid activeEntryGrid)
        {
            for (int i = 1; i < activeEntryGrid.Rows.Count; i++)
            {
                activeEntryGrid.Rows[i]["entryID"] = i;
            }
        }
        /// <summary>
        /// Returns true at the first header row whose systemic column is true, after a status-bar
        /// warning that uses the row's name. Returns false when the table has no systemic column or
        /// no row sets it. Null systemic values count as false.
        /// </summary>
        private bool CancleDelete()
        {
            DataTable table = AR.DataSet.Tables[0];
            foreach (DataRow row in table.Rows)
            {
                if (table.Columns.Contains("systemic") && row["systemic"] != DBNull.Value && (bool)row["systemic"])
                {
                    //某某是系统预设对象，不能删除
                    if (row["name"] != null)
                    {
                        StatusBarService.SetMessage(string.Format("{0}是系统预设对象，不能删除", row["name"].ToString()), MessageType.Warning);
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
        /// Asks once, then in order runs the systemic check, OnDeleting, marking of every header
        /// row as deleted, and SaveRecord. On success it raises OnDeleted and starts a new bill; on
        /// failure RejectChanges restores the rows. base.DeleteRecord is called in every case,
        /// including when the user answers no.
        /// </summary>
        public override bool DeleteRecord()
        {
            if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
            {
                bool cancle = CancleDelete();
                if (!cancle)
                {
                    // A handler of OnDeleting cancels the delete by setting Cancle on the args.
                    ViewEventArgs args = new ViewEventArgs(DataSet, cancle);
                    OnDeleting(this, args);
                    if (!args.Cancle)
                    {
                        DataTable table = AR.DataSet.Tables[0];
                        foreach (DataRow row in table.Rows)
                        {
                            row.Delete();
                        }
                        // SaveRecord runs IsPassCheckCurreny, IsValidCheckAmount and
                        // DeleteUnCheckAmtRows before saving, so a bill whose grids fail those
                        // checks is not deleted and its rows are restored by RejectChanges.
                        if (SaveRecord())
                        {
                            OnDeleted(this, new ViewEventArgs(DataSet));
                            NewRecord();

                            StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Highlight);
                        }
                        else
                        {
                            DataSet.RejectChanges();
                        }
                    }
                }
            }
            return base.DeleteRecord();
        }
        /// <summary>
        /// CheckDirty may save pending changes first. When AR exists, its whole dataset is cleared,
        /// header and entries, and one new header row with default values is added and bound.
        /// Setting id to 0 makes ChangeUiState disable delete and print. When AR is null, only
        /// CheckDirty and OnAdding run.
        /// </summary>
        public override void NewRecord()
        {
            CheckDirty();

            OnAdding(this, new ViewEventArgs(DataSet));
            if (AR != null)
            {
                AR.DataSet.Clear();

                DataRow row = AR.New();

                AR.Add(row);

                InitDefaultValue(row);
                DataSet = AR.DataSet;

                OnAdded(this, new ViewEventArgs(row));

                id = 0;
                base.NewRecord();
            }
        }

        /// <summary>
        /// Uses the recordset stored under the dataset's ActiveRecord extended property and
        /// duplicates it in place. The first header row then receives default values like a new
        /// bill, and id becomes 0, so the view treats the copy as unsaved. Nothing past OnAdding
        /// happens when that property holds no recordset.
        /// </summary>
        public override void DuplicateRecord()
        {
            CheckDirty();

            OnAdding(this, new ViewEventArgs(DataSet));

            ActiveRecordset ar = DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordset;
            if (ar != null)
            {
                DataSet dataset = ar.DataSet;
                ar.Duplicate();

                DataRow row = DataSet.Tables[0].Rows[0];
                InitDefaultValue(row);
                OnAdded(this, new ViewEventArgs(row));

                id = 0;
                base.DuplicateRecord();
            }
        }
        /// <summary>
        /// 保存记录
        /// </summary>
        public override bool SaveRecord()
        {
            // The order matters. The currency check runs first, then the amount check, then the
            // removal of zero rows, then a save with checkStatus false. A failed check returns
            // false before any row is removed, and an exception is shown in the status bar as
            // false.
            try
            {
                //保存前要做的事情
                if (!IsPassCheckCurreny() || !IsValidCheckAmount())
                {
                    return false;
                }
                DeleteUnCheckAmtRows();
                return SaveRecord(false);
            }
            catch (Exception e)
            {
                StatusBarService.SetMessage(e.Message, MessageType.Error);
                return false;
            }
        }
        /// <summary>
        /// Ignores the incoming args and passes fresh ones holding the current DataSet. The toolbar
        /// is then refreshed, because the save may have changed id from 0 to the new bill's id.
        /// </summary>
        protected override void OnSaved(object sender, ViewEventArgs e)
        {
            base.OnSaved(this, new ViewEventArgs(DataSet));
 
            ChangeUiState();
        }

        /// <summary>
        /// 提交记录
        /// </summary>
        public override void CheckRecord(object sender, EventArgs e)
        {
            // A duplicated bill with unsaved edits is first saved as a plain save. If that save
            // fails, nothing is submitted.
            if (this.Parameter.optBoolean("duplicate", false) && SetDirty)
            {
                if (!SaveRecord())
                {
                    return;
                }
            }

            try
            {
                // The same checks as a plain save, then a save that passes true to AR.Save. The
                // result is not used, because SaveRecord(bool) reports any failure in the status
                // bar itself.
                if (!IsPassCheckCurreny() || !IsValidCheckAmount())
                {
                    return;
                }
                DeleteUnCheckAmtRows();
                SaveRecord(true);
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 保存记录
        /// </summary>
        private bool SaveRecord(bool checkStatus)
        {
            // Raises OnSaving, validates and commits each table named in the model's tables list,
            // saves through AR, then updates id and the dirty flag and raises OnSaved. Any failure
            // returns false with a status-bar message, and id is then left as it was.
            try
            {
                using (WaitCursor wait = new WaitCursor())
                {
                    OnSaving(this, new ViewEventArgs(DataSet));

                    // tables is indexed by position, and its first entry is taken as the header
                    // table for the status test below.
                    JSONObject tables = ModelDataSet.optJSONObject("tables");

                    //验证数据
                    for (int i = 0; i < tables.Count; i++)
                    {
                        string tableName = tables[i];

                        // Applies only to the first table when it has a status column. A header
                        // marked deleted whose original status is not OP is refused. For example,
                        // deleting a bill in status CO, shown as Audited by Show, stops here with
                        // false.
                        if (i == 0 && DataSet.Tables[tableName].Columns.Contains("status"))
                        {
                            if (DataSet.Tables[tableName].Rows[0].RowState == DataRowState.Deleted
                                && DataSet.Tables[tableName].Rows[0]["status", DataRowVersion.Original].ToString() != "OP")
                            {
                                StatusBarService.SetMessage("${res:MainWindow.StatusBar.FailToDeleteMessage}", MessageType.Error);
                                return false;
                            }
                        }

                        if (DataSet.Tables.Contains(tableName))
                        {
                            // Validation and EndCurrentEdit run only for tables bound through this
                            // view's BindingContext. Deleted rows are skipped because their
                            // current values cannot be read.
                            if (this.BindingContext.Contains(DataSet.Tables[tableName]))
                            {
                                foreach (DataRow table in DataSet.Tables[tableName].Rows)
                                {
                                    if (table.RowState != DataRowState.Deleted)
                                        DefaultView.Validation(table);
                                }

                                this.BindingContext[DataSet.Tables[tableName]].EndCurrentEdit();
                            }
                        }
                    }

                    // AR.Save returns the saved dataset, which becomes the bound source. An error
                    // it records under the error extended property is rethrown, so the general
                    // catch below shows it.
                    DataSource = AR.Save(checkStatus);

                    if (DataSet.ExtendedProperties.Contains("error"))
                        throw new Exception(DataSet.ExtendedProperties["error"].ToString());

                    // No header row left, as after a delete, gives id 0. Otherwise id is the saved
                    // row's id, which must be an int.
                    if (DataSet.Tables[0].Rows.Count == 0)
                    {
                        id = 0;
                    }
                    else
                    {
                        id = (int)DataSet.Tables[0].Rows[0]["id"];
                    }

                    this.SetDirty = false;
                    OnSaved(this, new ViewEventArgs(DataSet));
                    // The status image is hidden after every save, a submit included.
                    SetBillStatusImage(StatusImageType.None ,false);
                }

                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Highlight);
                return base.SaveRecord();
            }
            catch (ValidationException ve)
            {
                StringBuilder builder = new StringBuilder();
                int i = 0;
                foreach (string s in ve.ValidationErrorMessages)
                {
                    builder.AppendFormat("{0}{1}.{2}", string.IsNullOrEmpty(builder.ToString()) ? "" : "\r\n", ++i, s);
                }
                StatusBarService.SetMessage(builder.ToString(), MessageType.Warning);
                return false;
            }
            catch (Exception e)
            {
                StatusBarService.SetMessage(e.Message, MessageType.Error);
                return false;
            }
        }
        /// <summary>
        /// Does nothing when the layout has no TitlePane named Title.
        /// </summary>
        public void SetBillStatusImage(StatusImageType status, bool isVisible)
        {
            TitlePane titlePane = xmlLoader.Get("Title") as TitlePane;
            if (titlePane != null)
            {
                titlePane.StatusImage = status;
                titlePane.ShowStatusImage = isVisible;
            }
        }
        /// <summary>
        /// Shows or hides the red-bill mark on the Title pane. Show only turns it on, while
        /// rubric_OnClick toggles it.
        /// </summary>
        public void SetRedBillImageVisible(bool isVisible)
        {
            TitlePane titlePane = xmlLoader.Get("Title") as TitlePane;
            titlePane.ShowRedBillImage = isVisible;
        }
        public override void EditRecord()
        {
            base.EditRecord();
        }
        /// <summary>
        /// Only ticked rows count, meaning column 0 reads "True". The tests run in a fixed order
        /// and the first failure shows its message: a non-zero top total, a non-zero bottom total,
        /// equal totals, then rows whose current amount exceeds the open amount, top grid first.
        /// For example, a top row 2 with current 100 and open 80 is reported as "2,". An empty or
        /// non-numeric amount makes decimal.Parse throw, which the calling save catches.
        /// </summary>
        private bool IsValidCheckAmount()
        {
            decimal dGridCheckAmtTotal1 = 0;
            decimal dGridCheckAmtTotal2 = 0;
            string sWrongRowId1 = string.Empty;
            string sWrongRowId2 = string.Empty;
            //验证上表体的本次核销金额不能大于未核销金额
            for (int i = 1; i < _topC1Grid.Rows.Count; i++)
            {
                if (_topC1Grid.GetData(i, 0) != null 
                    && string.Equals("True", _topC1Grid.GetData(i, 0).ToString()))
                {
                    if (decimal.Parse(_topC1Grid.GetData(i, "FCurrentCheckAmount").ToString()) 
                        > decimal.Parse(_topC1Grid.GetData(i, "FUnCheckAmount").ToString()))
                    {
                        // Collects grid row indexes, each followed by a comma, so the message
                        // lists every offending row and not just the first one.
                        sWrongRowId1 = sWrongRowId1 + i.ToString() + ",";

                    }
                    dGridCheckAmtTotal1 = dGridCheckAmtTotal1 + decimal.Parse(_topC1Grid.GetData(i, "FCurrentCheckAmount").ToString());
                }
            }
            if (dGridCheckAmtTotal1 == 0)
            {
                MessageService.ShowMessage("保存失败！上表体中未录入本次核销金额，请检查！");
                return false;
            }
            //验证下表体的本次核销金额不能大于未核销金额
            for (int i = 1; i < _downC1Grid.Rows.Count; i++)
            {
                if (_downC1Grid.GetData(i, 0) != null 
                    && string.Equals("True", _downC1Grid.GetData(i, 0).ToString()))
                {
                    if (decimal.Parse(_downC1Grid.GetData(i, "FCurrentCheckAmount").ToString()) 
                        > decimal.Parse(_downC1Grid.GetData(i, "FUnCheckAmount").ToString()))
                    {
                        sWrongRowId2 = sWrongRowId2 + i.ToString() + ",";
                    }
                    dGridCheckAmtTotal2 = dGridCheckAmtTotal2 + decimal.Parse(_downC1Grid.GetData(i, "FCurrentCheckAmount").ToString());
                }
            }
            if (dGridCheckAmtTotal2 == 0)
            {
                MessageService.ShowMessage("保存失败！下表体中未录入本次核销金额，请检查！");
                return false;
            }
            //核验上下表体本次核销金额的合计数要相等
            if (dGridCheckAmtTotal1 != dGridCheckAmtTotal2)
            {
                MessageService.ShowMessage("保存失败！上下表体中本次核销金额的合计数必须相等，请检查！");
                return false;
            }
            //输出上表体行的错误不平记录
            if (!string.IsNullOrEmpty(sWrongRowId1))
            {
                string sMsg = "保存失败！上表体中以下行号的记录的本次核销金额必须小于等于未核销金额，请检查！" + System.Environment.NewLine;
                sMsg += sWrongRowId1;               
                MessageService.ShowMessage(sMsg);
                return false;
            }
            //输出下表体行的错误不平记录
            if (!string.IsNullOrEmpty(sWrongRowId2))
            {
                string sMsg = "保存失败！下表体中以下行号的记录的本次核销金额必须小于等于未核销金额，请检查！" + System.Environment.NewLine;
                sMsg += sWrongRowId2;
                MessageService.ShowMessage(sMsg);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Removes each row whose current amount is null or rounds to zero at two decimals, ticked
        /// or not; for example, 0.004 rounds to 0.00 and is removed. Indexes are gathered first and
        /// then removed from the highest down, so one removal does not shift an index still
        /// waiting. Errors only reach the status bar, and the calling save continues.
        /// </summary>
        private void DeleteUnCheckAmtRows()
        {
            List<int> lstTopRowId = new List<int>();
            List<int> lstDownRowId = new List<int>();
            try
            {
                //删除上表体的核销金额为零的行
                for (int i = 1; i < _topC1Grid.Rows.Count; i++)
                {
                    if (_topC1Grid.GetData(i, "FCurrentCheckAmount") == null 
                        || Math.Round(decimal.Parse(_topC1Grid.GetData(i, "FCurrentCheckAmount").ToString()), 2) == 0)
                    {
                        lstTopRowId.Add(i);
                    }
                }
                //删除下表体的核销金额为零的行
                for (int i = 1; i < _downC1Grid.Rows.Count; i++)
                {
                    if (_downC1Grid.GetData(i, "FCurrentCheckAmount") == null 
                        || Math.Round(decimal.Parse(_downC1Grid.GetData(i, "FCurrentCheckAmount").ToString()), 2) == 0)
                    {
                        lstDownRowId.Add(i);
                    }
                }
                //删除上表体的行
                if (lstTopRowId.Count > 0)
                {
                    for (int i = lstTopRowId.Count - 1; i >= 0; i--)
                    {
                        _topC1Grid.RemoveItem(lstTopRowId[i]);
                    }
                }
                //删除下表体的行
                if (lstDownRowId.Count > 0)
                {
                    for (int i = lstDownRowId.Count - 1; i >= 0; i--)
                    {
                        _downC1Grid.RemoveItem(lstDownRowId[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
        /// <summary>
        /// Steps in order: the check type, the required partner and the currency must be set. The
        /// destination type comes from the model's default.tranType. A dialog picks the grid and
        /// the source bill. Fixed mappings and two configuration queries give the source view, its
        /// condition, order and field mapping. A filter dialog and a pick-up dialog then run, and
        /// the picked rows are copied into the chosen grid.
        /// </summary>
        public void PickUpBillEx()
        {
            string strSelBillName = string.Empty;
            string strSrcBillMaintrTable = string.Empty;
            string strSrcBillViewName = string.Empty;
            string strTopGridBillName = string.Empty;
            string strDownGridBillName = string.Empty;
            string strSelBillTypeName = string.Empty;
            string strOrder = string.Empty;
            DataSet dataSourceSet = null;
            DataTable icselbillstable = null;
            string strCheckTypeName = string.Empty;
            int iSrcBillTypeID = 0;
            int iSrcBillTypeExtFlagID = 0;
            int iDestBillTypeID = 0;
            string ViewCondition = string.Empty;
            int iSupplyID = 0;
            int iOrganizatonID = 0;
            int iCurrencyID = 0;
            try
            {
                //核对基础数据
                bool blIsSeletedCheckType = IsSeletedCheckType(ref strCheckTypeName);
                bool blIsSeletedMustAssocaite = IsSeletedMustAssocaite(ref iSupplyID, ref iOrganizatonID, strCheckTypeName);
                bool blIsSeletedCurrency = IsSeletedCurrency(ref iCurrencyID);
                if (!blIsSeletedCheckType || !blIsSeletedMustAssocaite || !blIsSeletedCurrency)
                {
                    return;
                }

                //选择单据
                JSONObject defaultView = ModelView.optJSONObject("default");
                if (defaultView != null)
                {
                    iDestBillTypeID = defaultView.optInt("tranType", 0);
                }
                GetEntryGridBillName(strCheckTypeName, ref strTopGridBillName, ref strDownGridBillName);
                WLHXSelectBillTypeForm selBill = new WLHXSelectBillTypeForm(strTopGridBillName, strDownGridBillName);
                selBill.Owner = WorkbenchSingleton.Workbench as System.Windows.Forms.Form;
                selBill.ShowDialog(WorkbenchSingleton.MainForm);
                selBill.Dispose();

                if (selBill.DialogResult == DialogResult.Cancel)
                {
                    return;
                }
                //当前操作分录表格
                if (selBill.GridType == EntryGridType.TopGrid)
                {
                    this._CurrentEntryGridType = EntryGridType.TopGrid;
                }
                else
                {
                    this._CurrentEntryGridType = EntryGridType.DownGrid;
                }

                strSelBillTypeName = selBill.SelBillTypeName;
                strSelBillName = selBill.SelBillName;
                // An unknown bill name leaves both type ids at 0, and the configuration queries
                // below then search with those zeros.
                GetSrcBillInfo(strSelBillName, ref iSrcBillTypeID, ref iSrcBillTypeExtFlagID, ref strSrcBillMaintrTable);
                GetSrcBillViewData(iSrcBillTypeID, iSrcBillTypeExtFlagID, iDestBillTypeID,
                    ref strSrcBillViewName, ref ViewCondition, ref strOrder, ref icselbillstable);

                //选择单据对应的视图配置
                if (!string.IsNullOrEmpty(strSrcBillViewName))
                {
                    JSONObject source = RailsService.Get("view", strSrcBillViewName);
                    if (source != null
                        && !string.IsNullOrEmpty(source.optString("filter", string.Empty)))
                    {
                        FilterDialog queryform = new FilterDialog(strSrcBillViewName);
                        if (queryform.ShowDialog() == DialogResult.OK)
                        {
                            StringBuilder sb = new StringBuilder();
                            // The filter and view condition are joined with " AND " only when
                            // both are present.
                            sb.Append(queryform.SqlWhere);
                            if (!string.IsNullOrEmpty(queryform.SqlWhere) && !string.IsNullOrEmpty(ViewCondition))
                            {
                                sb.Append(" AND ");
                            }
                            sb.Append(ViewCondition);
                            //组合供应商和购货单位的关联条件
                            string strWhereCondition = sb.ToString().Trim() + GetAssocaiteConditon(strSelBillTypeName, strSrcBillMaintrTable, iSupplyID, iOrganizatonID, iCurrencyID);
                            PickupNotice pickup = new PickupNotice(strSrcBillViewName, strWhereCondition, strOrder);
                            if (pickup != null)
                            {
                                if (pickup.ShowDialog() == DialogResult.OK)
                                {
                                    SetValueToDstBill(pickup.SelectedRows, icselbillstable);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // ToString puts the exception's full text, stack included, into the status bar.
                StatusBarService.SetMessage(ex.ToString(), MessageType.Error);
            }

        }

        /// <summary>
        /// 获取关联查询条件
        /// </summary>
        private string GetAssocaiteConditon(string strSelBillTypeName, string strSrcBillMaintTable, int iSupplyID
            , int iOrganizationID, int iCurrencyID)
        {
            // Receipt-side kinds (预收单据 and 应收单据) filter by organization and payment-side kinds
            // (预付单据 and 应付单据) by supplier, and both filter by currency. Any other name gives an
            // empty string and adds no filter. Ids are inserted as integers.
            string strCondition = string.Empty;
            switch (strSelBillTypeName)
            {
                case "预收单据":
                case "应收单据":
                    strCondition = " AND " + strSrcBillMaintTable + ".organization_id = " + iOrganizationID 
                        + " AND " + strSrcBillMaintTable + ".currency_id = " + iCurrencyID;
                    break;
                case "预付单据":
                case "应付单据":
                    strCondition = " AND " + strSrcBillMaintTable + ".supplier_id = " + iSupplyID + " AND "
                        + strSrcBillMaintTable + ".currency_id = " + iCurrencyID;
                    break;
            }
            return strCondition;
        }
        /// <summary>
        /// 判断核销类型是否选择
        /// </summary>
        private bool IsSeletedCheckType(ref string strCheckTypeName)
        {
            // Reads the static combo stored in OnInitialized. Returns false with no message when
            // none was stored.
            if (DefaultView.ocmbCheckType != null)
            {
                if (!string.IsNullOrEmpty(DefaultView.ocmbCheckType.Text))
                {
                    strCheckTypeName = DefaultView.ocmbCheckType.Text;
                    return true;
                }
                else
                {
                    MessageService.ShowMessage("请先选择核销类型！");
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private bool IsSeletedCurrency(ref int iCurrencyID)
        {
            // Tests the control's Text but parses its EditValue. int.Parse throws when EditValue
            // is not a whole number, and PickUpBillEx catches that.
            if (!string.IsNullOrEmpty(xmlLoader.GetValue("currency_id", "Text").ToString()))
            {
                iCurrencyID = int.Parse(xmlLoader.GetValue("currency_id", "EditValue").ToString());
                return true;
            }
            else
            {
                MessageService.ShowMessage("请先选择币别！");
                return false;
            }
        }
        /// <summary>
        /// 检查是否关联供应商和购货单位
        /// </summary>
        private bool IsSeletedMustAssocaite(ref int iSupplyID, ref int iOrganizatonID, string strCheckTypeName)
        {
            // 预收冲应收 needs only the organization and 预付冲应付 only the supplier. 应收冲应付 and 应付冲应收 need
            // both, and both ids above zero. A missing control or an unknown check type returns
            // false with no message. Only the ids a case reads are written, so the others keep the
            // caller's 0.
            switch (strCheckTypeName)
            {
                case "预收冲应收":
                    if (xmlLoader.Exist("organization_id"))
                    {
                        if (!string.IsNullOrEmpty(xmlLoader.GetValue("organization_id", "Text").ToString()))
                        {
                            iOrganizatonID = int.Parse(xmlLoader.GetValue("organization_id", "EditValue").ToString());
                            return true;
                        }
                        else
                        {
                            MessageService.ShowMessage("请先选择购货单位！");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case "应收冲应付":
                    if (xmlLoader.Exist("organization_id"))
                    {
                        if (!string.IsNullOrEmpty(xmlLoader.GetValue("organization_id", "Text").ToString()))
                        {
                            iOrganizatonID = int.Parse(xmlLoader.GetValue("organization_id", "EditValue").ToString());
                        }
                        else
                        {
                            MessageService.ShowMessage("请先选择购货单位！");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    if (xmlLoader.Exist("supplier_id"))
                    {
                        if (!string.IsNullOrEmpty(xmlLoader.GetValue("supplier_id", "Text").ToString()))
                        {
                            iSupplyID = int.Parse(xmlLoader.GetValue("supplier_id", "EditValue").ToString());
                        }
                        else
                        {
                            MessageService.ShowMessage("请先选择供应商！");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    // Both ids must be positive. For example, an EditValue of 0 passes the text
                    // test but fails here with no message.
                    if (iOrganizatonID > 0 && iSupplyID > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "预付冲应付":
                    if (xmlLoader.Exist("supplier_id"))
                    {
                        if (!string.IsNullOrEmpty(xmlLoader.GetValue("supplier_id", "Text").ToString()))
                        {
                            iSupplyID = int.Parse(xmlLoader.GetValue("supplier_id", "EditValue").ToString());
                            return true;
                        }
                        else
                        {
                            MessageService.ShowMessage("请先选择供应商！");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case "应付冲应收":
                    if (xmlLoader.Exist("organization_id"))
                    {
                        if (!string.IsNullOrEmpty(xmlLoader.GetValue("organization_id", "Text").ToString()))
                        {
                            iOrganizatonID = int.Parse(xmlLoader.GetValue("organization_id", "EditValue").ToString());
                        }
                        else
                        {
                            MessageService.ShowMessage("请先选择购货单位！");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    if (xmlLoader.Exist("supplier_id"))
                    {
                        if (!string.IsNullOrEmpty(xmlLoader.GetValue("supplier_id", "Text").ToString()))
                        {
                            iSupplyID = int.Parse(xmlLoader.GetValue("supplier_id", "EditValue").ToString());
                        }
                        else
                        {
                            MessageService.ShowMessage("请先选择供应商！");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    if (iOrganizatonID > 0 && iSupplyID > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }
            return false;
        }
        /// <summary>
        /// Maps a bill name to a type id and an extension flag. Several names share a type id and
        /// differ only by flag; for example, 期初预收 and 期初应收 both give 1006, with flags 1 and 2. An
        /// unknown name leaves the caller's values unchanged, but the header table is still looked
        /// up.
        /// </summary>
        private void GetSrcBillInfo(string strSelBillName, ref int iSrcBillTypeID, ref int iSrcBillTypeExtFlagID, ref string strBillMainTable)
        {
            switch (strSelBillName)
            {
                case "期初预收":
                    iSrcBillTypeExtFlagID = 1;
                    iSrcBillTypeID = 1006;
                    break;
                case "预收款单":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 1013;
                    break;
                case "期初应收":
                    iSrcBillTypeExtFlagID = 2;
                    iSrcBillTypeID = 1006;
                    break;
                case "销售发票(普通)":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 86;
                    break;
                case "销售发票(专用)":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 80;
                    break;
                case "其他应收":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 1008;
                    break;
                case "期初预付":
                    iSrcBillTypeExtFlagID = 3;
                    iSrcBillTypeID = 1007;
                    break;
                case "预付款单":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 1014;
                    break;
                case "期初应付":
                    iSrcBillTypeExtFlagID = 4;
                    iSrcBillTypeID = 1007;
                    break;
                case "采购发票(普通)":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 76;
                    break;
                case "采购发票(专用)":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 75;
                    break;
                case "其他应付":
                    iSrcBillTypeExtFlagID = 0;
                    iSrcBillTypeID = 1009;
                    break;
            }

            //获取单据对应的主表表名
            strBillMainTable = GetBillMainTableName(iSrcBillTypeID);
        }
        private string GetBillMainTableName(int iBillTypeID)
        {
            // Reads headTable from the first matching transaction type and returns an empty string
            // when no row matches. The id is inserted as an integer.
            string sql = " SELECT TOP 1 headTable FROM ictransactiontype WHERE id = " + iBillTypeID;
            DataSet dsTable = ActiveRecordset.ExecuteDataSet(sql);
            if (dsTable != null && dsTable.Tables[0].Rows.Count > 0)
            {
                return dsTable.Tables[0].Rows[0]["headTable"].ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        private void GetEntryGridBillName(string strCheckTypeName, ref string strTopGridBillName, ref string strDownGridBillName)
        {
            // Uses the same four check types and pairs as the tab captions in
            // classTypeID_OnChanged. The names go to the select dialog and to
            // GetAssocaiteConditon's switch. An unknown type leaves both names empty.
            switch (strCheckTypeName)
            {
                case "预收冲应收":
                    strTopGridBillName = "预收单据";
                    strDownGridBillName = "应收单据";
                    break;
                case "应收冲应付":
                    strTopGridBillName = "应收单据";
                    strDownGridBillName = "应付单据";
                    break;
                case "预付冲应付":
                    strTopGridBillName = "预付单据";
                    strDownGridBillName = "应付单据";
                    break;
                case "应付冲应收":
                    strTopGridBillName = "应付单据";
                    strDownGridBillName = "应收单据";
                    break;
            }
        }

        protected void GetSrcBillViewData(int iSrcBillTypeID, int iSrcBillTypeExtFlagID, int iDestBillTypeID, ref string srcViewName
            , ref string strViewCondition, ref string strViewOrder, ref DataTable tbView)
        {
            // Both queries use the same key: source type, destination type and extension flag. The
            // first query gives the view name, condition and order from one matching row. The
            // second gives every field-mapping row. When a query finds nothing, its outputs keep
            // their values, so tbView stays null and SetValueToDstBill then does nothing.
            string sql = "SELECT TOP 1 viewName,viewCondition,viewOrder FROM ICSelBillsView WHERE sourClassType_id = "
                    + iSrcBillTypeID + " and destClassType_id = " + iDestBillTypeID + " and srcBillExtFlagID = " + iSrcBillTypeExtFlagID;
            DataSet dsIcSelBillsView = ActiveRecordset.ExecuteDataSet(sql);
            if (dsIcSelBillsView != null && dsIcSelBillsView.Tables[0].Rows.Count > 0)
            {
                srcViewName = dsIcSelBillsView.Tables[0].Rows[0]["viewName"].ToString();
                strViewCondition = dsIcSelBillsView.Tables[0].Rows[0]["viewCondition"].ToString();
                strViewOrder = dsIcSelBillsView.Tables[0].Rows[0]["viewOrder"].ToString();
            }
            sql = "SELECT FProperty,FValue,FEditable,FIsBillHeader,FControl,FControlType,FCondition FROM icselbills WHERE sourClassType_id = "
                    + iSrcBillTypeID + " and destClassType_id = " + iDestBillTypeID + " and srcBillExtFlagID = " + iSrcBillTypeExtFlagID;
            DataSet dsIcSelBills = ActiveRecordset.ExecuteDataSet(sql);
            if (dsIcSelBills != null && dsIcSelBills.Tables[0].Rows.Count > 0)
            {
                tbView = dsIcSelBills.Tables[0];
            }
        }
        //自动核销
        public void AutoCheck()
        {
            //上表体选择的行数据
            Dictionary<int, decimal> dictTopGridSelData = new Dictionary<int, decimal>();
            //下表体选择的行数据
            Dictionary<int, decimal> dictDownGridSelData = new Dictionary<int, decimal>();
            //上表体所有行的核销金额集合
            List<decimal> lstTopUnCheckAmt = new List<decimal>();
            //下表体所有行的核销金额集合
            List<decimal> lstDownUnCheckAmt = new List<decimal>();
            decimal dTopUnCheckAmtTotal = 0;
            decimal dGridUnCheckAmtTotal = 0;
            // Both reads run before any test and clear the current amounts on every row. Even a
            // failed auto check therefore leaves all current amounts at zero.
            bool blIsHasTopSelData = GetGridSelDataRowDict(_topC1Grid, ref dictTopGridSelData, ref lstTopUnCheckAmt, ref dTopUnCheckAmtTotal);
            bool blIsHasDownSelData = GetGridSelDataRowDict(_downC1Grid, ref dictDownGridSelData, ref lstDownUnCheckAmt, ref dGridUnCheckAmtTotal);
            if (!blIsHasTopSelData || !blIsHasDownSelData)
            {
                MessageService.ShowMessage("没有找到可核销的单据记录，请检查！");
            }
            else if (!IsPassCheckCurreny())
            {
                // IsPassCheckCurreny has already shown its own message, so this one follows it.
                MessageService.ShowMessage("表头币别与分录币别不相同，请检查！");
            }
            else
            {
                //获取票面汇率
                decimal dExchangeRate = 0;
                // An empty exchange rate leaves 0, so every FCurrentCheckAmountFor written below
                // becomes 0.
                if (!string.IsNullOrEmpty(xmlLoader.GetValue("exchangeRate", "Text").ToString()))
                {
                    dExchangeRate = decimal.Parse(xmlLoader.GetValue("exchangeRate", "Text").ToString());
                }
                //若下方的核销金额小于等于上方的核销金额
                if (dTopUnCheckAmtTotal >= dGridUnCheckAmtTotal)
                {
                    //将所有下方行的核销金按照未核销金额全部赋值
                    foreach (KeyValuePair<int, decimal> kvp in dictDownGridSelData)
                    {
                        // The dictionary key is the grid row index of each ticked row.
                        _downC1Grid.SetData(kvp.Key, "FCurrentCheckAmount", kvp.Value);
                        _downC1Grid.SetData(kvp.Key, "FCurrentCheckAmountFor", kvp.Value * dExchangeRate);
                    }
                    //将上方所有选中的行按照未核销金额进行从小到大进行排序
                    lstTopUnCheckAmt.Sort();
                    //按照排序这的顺序给上方金额赋值，直到下方的金额核销到0为止
                    for (int i = 0; i < lstTopUnCheckAmt.Count; i++)
                    {
                        // The dictionary is keyed by row index and holds each row's open amount; the
                        // first row whose amount equals the current sorted value is taken, so rows
                        // with equal amounts are each picked once because a used row is set to
                        // zero.
                        foreach (KeyValuePair<int, decimal> kvp in dictTopGridSelData)
                        {
                            if (kvp.Value == lstTopUnCheckAmt[i] && dGridUnCheckAmtTotal > 0)
                            {
                                decimal dUnCheckAmt = decimal.Parse(_topC1Grid.GetData(kvp.Key, "FUnCheckAmount").ToString());
                                // The full open amount is used when the remainder covers it.
                                // Otherwise the remainder is used and drops to 0, so the test
                                // above skips every later row.
                                if (dGridUnCheckAmtTotal >= dUnCheckAmt)
                                {
                                    _topC1Grid.SetData(kvp.Key, "FCurrentCheckAmount", dUnCheckAmt);
                                    _topC1Grid.SetData(kvp.Key, "FCurrentCheckAmountFor", Math.Round(dUnCheckAmt * dExchangeRate, 2));
                                    dGridUnCheckAmtTotal = dGridUnCheckAmtTotal - dUnCheckAmt;
                                }
                                else
                                {
                                    _topC1Grid.SetData(kvp.Key, "FCurrentCheckAmount", dGridUnCheckAmtTotal);
                                    _topC1Grid.SetData(kvp.Key, "FCurrentCheckAmountFor", Math.Round(dGridUnCheckAmtTotal * dExchangeRate, 2));
                                    dGridUnCheckAmtTotal = 0;
                                }
                                //当前金额已被操作，不能再参与下次比较
                                dictTopGridSelData[kvp.Key] = 0;
                                break;
                            }
                        }
                    }
                }
                else
                { 
                    //将所有上方行的核销金按照未核销金额全部赋值                   
                    foreach (KeyValuePair<int, decimal> kvpTop in dictTopGridSelData)
                    {
                        // Mirrors the branch above with the roles swapped, because the top total
                        // is smaller here. For example, top 40 against bottom 25 and 30 gives
                        // bottom 25, then 15.
                        _topC1Grid.SetData(kvpTop.Key, "FCurrentCheckAmount", kvpTop.Value);
                        _topC1Grid.SetData(kvpTop.Key, "FCurrentCheckAmountFor", Math.Round(kvpTop.Value * dExchangeRate, 2));
                    }
                    //将下方所有选中的行按照未核销金额进行从小到大进行排序
                    lstDownUnCheckAmt.Sort();
                    //按照排序后的顺序给下方金额赋值，直到上方的金额核销到0为止
                    for (int i = 0; i < lstDownUnCheckAmt.Count; i++)
                    {
                        foreach (KeyValuePair<int, decimal> kvpDown in dictDownGridSelData)
                        {
                            if (kvpDown.Value == lstDownUnCheckAmt[i] && dTopUnCheckAmtTotal > 0)
                            {
                                decimal dUnCheckAmt = decimal.Parse(_downC1Grid.GetData(kvpDown.Key, "FUnCheckAmount").ToString());
                                if (dTopUnCheckAmtTotal >= dUnCheckAmt)
                                {
                                    _downC1Grid.SetData(kvpDown.Key, "FCurrentCheckAmount", dUnCheckAmt);
                                    _downC1Grid.SetData(kvpDown.Key, "FCurrentCheckAmountFor", Math.Round(dUnCheckAmt * dExchangeRate, 2));
                                    dTopUnCheckAmtTotal = dTopUnCheckAmtTotal - dUnCheckAmt;
                                }
                                else
                                {
                                    _downC1Grid.SetData(kvpDown.Key, "FCurrentCheckAmount", dTopUnCheckAmtTotal);
                                    _downC1Grid.SetData(kvpDown.Key, "FCurrentCheckAmountFor", Math.Round(dTopUnCheckAmtTotal * dExchangeRate, 2));
                                    dTopUnCheckAmtTotal = 0;
                                }
                                //当前金额已被操作，不能再参与下次比较
                                dictDownGridSelData[kvpDown.Key] = 0;
                                break;
                            }
                        }
                    }
                }
                // Shown after either branch, even when some ticked rows received nothing.
                MessageService.ShowMessage("自动核销完成！");
            }
        }
        private bool IsPassCheckCurreny()
        {
            // Compares the header's currency EditValue with the first top row's currency_id as
            // strings, so "3" and "03" differ. Only that one top row is checked, and the bottom
            // grid is not checked at all. A top grid holding only the header row fails.
            string currency_id = xmlLoader.GetValue("currency_id", "EditValue").ToString();
            if (string.IsNullOrEmpty(currency_id))
            {
                MessageService.ShowMessage("保存失败！表头币别不能为空，请检查！");
                return false;
            }
            else
            {
                string sGridcurrency_id = string.Empty;
                if (_topC1Grid.Rows.Count > 1 && _topC1Grid.GetData(1, "currency_id") != null)
                {
                    sGridcurrency_id = _topC1Grid.GetData(1, "currency_id").ToString();
                }
                else
                {
                    MessageService.ShowMessage("保存失败！上表体分录无数据，请检查！");
                    return false;
                }
                if (currency_id == sGridcurrency_id)
                {
                    return true;
                }
                else
                {
                    MessageService.ShowMessage("保存失败！表头币别与分录币别不相同，请检查！");
                    return false;
                }
            }
        }
        private bool GetGridSelDataRowDict(FlexGrid entryGrid, ref Dictionary<int, decimal> dictGridSelData, ref List<decimal> lstGridUnCheckAmt, ref decimal dGridUnCheckAmtTotal)
        {
            // A grid with no rows returns false before anything is cleared. A grid holding only
            // the header row loops over nothing and returns false through the empty dictionary.
            int iCountRows = entryGrid.Rows.Count;//行数
            int i_EntryID = 0;
            decimal d_FUnCheckAmount = 0;
            if (iCountRows == 0)
            {
                return false;
            }
            for (int i = 1; i < entryGrid.Rows.Count; i++)
            {
                //清空当前核销金额
                entryGrid.SetData(i, "FCurrentCheckAmount", 0);
                entryGrid.SetData(i, "FCurrentCheckAmountFor", 0);
                //获取选中行的数据
                if (entryGrid.GetData(i, 0) != null && string.Equals("True", entryGrid.GetData(i, 0).ToString()))
                {
                    i_EntryID = int.Parse(entryGrid.GetData(i, "entryID").ToString());
                    d_FUnCheckAmount = decimal.Parse(entryGrid.GetData(i, "FUnCheckAmount").ToString());
                    // Results accumulate into the collections and the total passed in, so each
                    // caller passes fresh ones starting at zero.
                    lstGridUnCheckAmt.Add(d_FUnCheckAmount);
                    dGridUnCheckAmtTotal = dGridUnCheckAmtTotal + d_FUnCheckAmount;
                    // Keyed by grid row index so the caller writes back to the same row.
                    dictGridSelData.Add(i, d_FUnCheckAmount);
                }
            }
            if (dictGridSelData.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Empties the active grid, then adds one entry row per picked row to the table that grid
        /// belongs to. Each non-header mapping row copies the picked row's FValue column into the
        /// entry's FProperty column and sets that grid column's editability from FEditable. An
        /// error stops the loop with a message, and rows already added stay.
        /// </summary>
        protected void SetValueToDstBill(DataRowCollection dataRows, DataTable icselbills)
        {
            int rowID = 1;
            if (dataRows != null && icselbills != null)
            {
                try
                {
                    FlexGrid activeEntryGrid = GetActiveEntryGrid();
                    ResetGrid(activeEntryGrid);

                    foreach (DataRow row in dataRows)
                    {
                        DataRow dr = null;

                        // With no active grid, dr stays null, and entryID is not set below.
                        if (activeEntryGrid != null)
                        {
                            if (_CurrentEntryGridType == EntryGridType.TopGrid)
                            {
                                dr = TopGridNewRecord();
                            }
                            else
                            {
                                dr = DownGridNewRecord();
                            }
                        }

                        for (int i = 0; i < icselbills.Rows.Count; i++)
                        {
                            // Mappings marked as header fields are skipped here, so only entry
                            // columns are filled. FIsBillHeader must hold a bool for the cast.
                            bool isBillHeader = (bool)icselbills.Rows[i]["FIsBillHeader"];
                            if (!isBillHeader)
                            {
                                dr[icselbills.Rows[i]["FProperty"].ToString()] = row[icselbills.Rows[i]["FValue"].ToString()];
                                if (activeEntryGrid.Cols.Contains(icselbills.Rows[i]["FProperty"].ToString()))
                                {
                                    activeEntryGrid.Cols[icselbills.Rows[i]["FProperty"].ToString()].AllowEditing = (bool)icselbills.Rows[i]["FEditable"];
                                }
                            }
                        }

                        if (activeEntryGrid != null)
                        {
                            // entryID is numbered from 1 in pick order, which keeps it equal to
                            // the grid row index.
                            dr["entryID"] = rowID;
                            rowID++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    InformationService.Show(ex.Message, MessageType.Error);
                }
            }
        }
        /// <summary>
        /// Removes rows from the last one down to row 1 and keeps header row 0. Going downward
        /// keeps every index still to be removed valid.
        /// </summary>
        protected void ResetGrid(FlexGrid activeEntryGrid)
        {
            if (activeEntryGrid != null)
            {
                activeEntryGrid.Focus();
                for (int i = activeEntryGrid.Rows.Count - 1; i > 0; i--)
                {
                    activeEntryGrid.RemoveItem(i);
                }
            }
        }
        /// <summary>
        /// The entry table is named by the model's billEntryTable and reached through its first
        /// parent relation. When no parent is found for the freshly made row, the relation's first
        /// parent row, the bill header, is used. The new row is made by the recordset stored under
        /// ActiveRecord and then added to the table.
        /// </summary>
        protected DataRow TopGridNewRecord()
        {
            DataRow row = this.DataSet.Tables[this.ModelView.optString("billEntryTable")].NewRow();
            ActiveRecordor ar = this.DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordor;
            DataRelation relation = this.DataSet.Tables[this.ModelView.optString("billEntryTable")].ParentRelations[0];
            DataRow parentRow = row.GetParentRow(relation);
            if (parentRow == null)
                parentRow = relation.ParentTable.Rows[0];
            row = ar.New(parentRow, this.ModelView.optString("billEntryTable"));

            this.DataSet.Tables[this.ModelView.optString("billEntryTable")].Rows.Add(row);

            return row;
        }
        /// <summary>
        /// Same steps as TopGridNewRecord, but for the table named by billEntryTable2.
        /// </summary>
        protected DataRow DownGridNewRecord()
        {
            DataRow row = this.DataSet.Tables[this.ModelView.optString("billEntryTable2")].NewRow();
            ActiveRecordor ar = this.DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordor;
            DataRelation relation = this.DataSet.Tables[this.ModelView.optString("billEntryTable2")].ParentRelations[0];
            DataRow parentRow = row.GetParentRow(relation);
            if (parentRow == null)
                parentRow = relation.ParentTable.Rows[0];
            row = ar.New(parentRow, this.ModelView.optString("billEntryTable2"));

            this.DataSet.Tables[this.ModelView.optString("billEntryTable2")].Rows.Add(row);

            return row;
        }
        protected virtual void CheckDirty()
        {
            // Asks only when IsDirty. SaveRecord's result is not checked, so NewRecord and
            // DuplicateRecord go on to replace the data whether the save succeeded or not.
            if (IsDirty && MessageService.AskQuestion("${res:MainWindow.SaveChangesMessage}"))
            {
                SaveRecord();
            }
        }
        /// <summary>
        /// Sets the partner fields and tab captions for the chosen check type, using the same pairs
        /// as GetEntryGridBillName. Nothing changes when either dropdown is missing. The
        /// single-partner types clear and disable the unused field, with an ivory background, only
        /// when it was enabled. The two-partner types enable and clear both. 预收冲应收 keeps the
        /// organization's value.
        /// </summary>
        public void classTypeID_OnChanged(object sender, EventArgs e)
        {
            try
            {
                DropDownControl organization = xmlLoader.Get("organization_id") as DropDownControl;
                DropDownControl supplier = xmlLoader.Get("supplier_id") as DropDownControl;
                TabPage tabPage0 = xmlLoader.Get("TabPage0") as TabPage;
                TabPage tabPage1 = xmlLoader.Get("TabPage1") as TabPage;
                ComboBox classTypeID = (ComboBox)sender;
                if (organization != null && supplier != null)
                {
                    switch (classTypeID.Text)
                    {
                        case "预收冲应收":
                            organization.Enabled = true;
                            organization.BackColor = System.Drawing.Color.White;
                            //供应商
                            if (supplier.Enabled)
                            {
                                supplier.Clear();
                                supplier.Enabled = false;
                                supplier.BackColor = System.Drawing.Color.Ivory;
                            }
                            tabPage0.Text = "预收单据";
                            tabPage1.Text = "应收单据";
                            break;
                        case "应收冲应付":
                            organization.Enabled = true;
                            organization.BackColor = System.Drawing.Color.White;
                            organization.Clear();
                            //供应商
                            supplier.Enabled = true;
                            supplier.BackColor = System.Drawing.Color.White;
                            supplier.Clear();
                            tabPage0.Text = "应收单据";
                            tabPage1.Text = "应付单据";
                            break;
                        case "预付冲应付":
                            if (organization.Enabled)
                            {
                                organization.Clear();
                                organization.Enabled = false;
                                organization.BackColor = System.Drawing.Color.Ivory;
                            }
                            supplier.Enabled = true;
                            supplier.BackColor = System.Drawing.Color.White;
                            tabPage0.Text = "预付单据";
                            tabPage1.Text = "应付单据";
                            break;
                        case "应付冲应收":
                            //客户单位
                            organization.Enabled = true;
                            organization.BackColor = System.Drawing.Color.White;
                            organization.Clear();
                            //供应商
                            supplier.Enabled = true;
                            supplier.Clear();
                            supplier.BackColor = System.Drawing.Color.White;
                            tabPage0.Text = "应付单据";
                            tabPage1.Text = "应收单据";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        #endregion

        #region Type and DataSet

        /// <summary>
        /// Returns the same value as TypeForPrint.
        /// </summary>
        public string Type
        {
            get
            {
                return TypeForPrint;
            }
        }

        /// <summary>
        /// When the model has a default section, its type is used, even when empty. Only without
        /// that section is the header row's type column used, trimmed, and an empty string
        /// otherwise.
        /// </summary>
        protected override string TypeForPrint
        {
            get
            {
                JSONObject defaultView = ModelView.optJSONObject("default");
                if (defaultView != null)
                {
                    return defaultView.optString("type",string.Empty);
                }
                else
                {
                    if (DataSet != null && DataSet.Tables[0].Columns.Contains("type") && !string.IsNullOrEmpty(DataSet.Tables[0].Rows[0]["type"].ToString()))
                    {
                        return DataSet.Tables[0].Rows[0]["type"].ToString().Trim();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Prefers print_dataset and falls back to dataset. Each access loads the bill for id
        /// through a new recordset instead of the view's DataSet. Debug.Assert acts only in debug
        /// builds, and otherwise an empty name returns null.
        /// </summary>
        protected override DataSet DataSetForPrint
        {
            get
            {
                string dataset = ModelView.optString("print_dataset", ModelView.optString("dataset", string.Empty));

                Debug.Assert(!(string.IsNullOrEmpty(dataset)));

                DataSet ds = null;
                if (!string.IsNullOrEmpty(dataset))
                {
                    ActiveRecordset ar = new ActiveRecordset(dataset);
                    ds = ar.Find(id);
                }
                return ds;
            }
        }

        #endregion

        #region Print

        /// <summary>
        /// Print failures are logged in full and only a generic message reaches the status bar.
        /// </summary>
        private void ExecutePrint(PrintMode mode)
        {
            try
            {
                PrintService.Show(mode, DataSetForPrint, TypeForPrint);
            }
            catch (Exception e)
            {
                LoggingService.Error(e);
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.PrintingExceptionMessage}", MessageType.Error);
            }
        }

        /// <summary>
        /// Each print entry below passes its own mode to ExecutePrint, and ChangeUiState enables
        /// these entries only while Id is above zero.
        /// </summary>
        public override void Preview()
        {
            ExecutePrint(PrintMode.Preview);
        }

        public override void PreviewDialog()
        {
            ExecutePrint(PrintMode.PreviewDialog);
        }

        public override void Print()
        {
            ExecutePrint(PrintMode.Print);
        }

        public override void PrintDialog()
        {
            ExecutePrint(PrintMode.PrintDialog);
        }

        public override void PrintOptions()
        {
            ExecutePrint(PrintMode.PrintOptions);
        }

        public override void Design()
        {
            ExecutePrint(PrintMode.Design);
        }

        #endregion

        #region 调用

        protected void rubric_OnClick(object sender, EventArgs e)
		{
			// The red-bill mark follows the checkbox state on every click.
			CheckBox rubric = (CheckBox)sender;
			bool flag = rubric.Checked;
			if (flag)
			{
				SetRedBillImageVisible(true);
			}
			else
			{
				SetRedBillImageVisible(false);
			}

		}

		#endregion

		#region 未实现
		/// <summary>
		/// Empty INoticeable members, declared virtual so that a derived view can override them.
		/// </summary>
		public virtual void Notice()
		{
		}
		public virtual void Send()
		{
		}

		#endregion
	}
}
