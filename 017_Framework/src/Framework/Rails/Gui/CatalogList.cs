/*
 * Shows the records of one dataset, named by the model view's "dataset" entry, in the "List" grid,
 * and lets the user add, save, delete and export them. Setting Item stores a JSON parameter and
 * reloads: "typeID" narrows rows by subMesType_id, with an optional extra "condition", and new
 * rows take subMesType_id from "type_id". SaveRecord validates and commits pending grid edits
 * before saving through the recordset. DeleteRecord marks the chosen non-systemic rows deleted,
 * then relies on SaveRecord and RefreshData. A change of selected row is passed on through
 * RowChanged as that row's id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Base;
using Framework.Base.Gui;
using Framework.Rails.Gui.Controls;
using Framework.CommonLibrary;
using Framework.Kernel;
using Nii.JSON;
using C1.Win.C1FlexGrid;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// CatalogList 关联列表的类
    /// </summary>
    /// <remarks>
    /// 描述：定义基础编辑和目录编辑的UI， 添加新记录和保存等操作
    /// </remarks>
    [Serializable]
    public partial class CatalogList : ListView
    {
        /// <summary>
        /// NonSerialized on the backing field keeps subscribers out of the serialized state of this
        /// [Serializable] control.
        /// </summary>
        [field: NonSerialized]
        private event EventHandler<CommonEventArgs<int>> RowChangedHandler;
        /// <summary>
        /// Subscribers attach through this wrapper, and OnSelChange raises the backing event with
        /// the selected row's id.
        /// </summary>
        public event EventHandler<CommonEventArgs<int>> RowChanged
        {
            add
            {
                RowChangedHandler += value;
            }
            remove
            {
                RowChangedHandler -= value;
            }
        }

        public CatalogList()
        {
        }

        /// <summary>
        /// Hides the base Item with a JSONObject that is the view's Parameter. Assigning it reloads
        /// the grid at once, so changes made to the object afterwards take effect only at the next
        /// RefreshData.
        /// </summary>
        public new JSONObject Item
        {
            get
            {
                return this.Parameter;
            }
            set
            {
                this.Parameter = value;
                RefreshData();
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <returns></returns>
        public override void RefreshData()
        {
            // Row 0 is not a record (the record count below is Rows.Count - 1), so a selection is
            // remembered only when it is above 0, to be restored after the reload.
            int rowSel = 0;
            Gui.Controls.FlexGrid gridList = this.xmlLoader.Get("List") as Gui.Controls.FlexGrid;

            //记录列表model当前选择的行
            if (gridList != null && gridList.RowSel > 0)
            {
                rowSel = gridList.RowSel;
            }
            // Without a "dataset" name in the model view nothing is loaded, and the grid keeps its
            // current data.
            string dataset = ModelView.optString("dataset");
            if (!string.IsNullOrEmpty(dataset))
            {
                using (AR = new Framework.ActiveRecord.ActiveRecordset(dataset))
                {
                    // A "typeID" of 0 loads all records, and any other value filters on
                    // subMesType_id. Example: typeID 3 with condition "active=1" gives the filter
                    // "[subMesType_id]=3  AND active=1 ". An empty condition adds nothing.
                    if (Parameter.has("typeID"))
                    {
                        if (Parameter.optInt("typeID") == 0)
                        {
                            AR.Find();
                        }
                        else
                            AR.Find(string.Format("[subMesType_id]={0} {1} "
                                , Parameter.optInt("typeID")
                                , string.IsNullOrEmpty(Parameter.optString("condition", string.Empty)) ?
                                    string.Empty : " AND " + Parameter.optString("condition")));
                    }
                    else
                    {
                        AR.Find();
                    }
                    // Binding the new DataSet replaces the grid's rows, which is why the
                    // remembered selection is clamped below.
                    this.DataSource = AR.DataSet;
                    // A row added in the grid is a new record of the kind shown (OnAdded).
                    AR.DataSet.Tables[0].TableNewRow += delegate(object sender, DataTableNewRowEventArgs e) { OnAdded(this, new ViewEventArgs(e.Row)); };
                    if (gridList != null)
                    {
                        if (gridList.Rows.Count > 0)
                        {
                            // If the reload left fewer rows, the selection moves to the last row.
                            // For example, rowSel 9 with 6 rows becomes 5.
                            if (gridList.Rows.Count <= rowSel)
                            {
                                rowSel = gridList.Rows.Count - 1;
                            }
                            gridList.Select(rowSel, -1);
                            string message = String.Empty;
                            int count = 0;
                            // One grid row is not counted, so 6 grid rows are reported as 5
                            // records.
                            count = gridList.Rows.Count - 1;
                            message = "共计: " + count + " 条记录";
                            StatusBarService.SetMessage("Information", message);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        public override bool SaveRecord()
        {
            try
            {
                using (WaitCursor wait = new WaitCursor())
                {
                    // Only the tables named in the model's "tables" list are checked. A listed
                    // table that is missing from the DataSet, or not bound in the BindingContext,
                    // is skipped.
                    JSONObject tables = ModelDataSet.optJSONObject("tables");
                    for (int i = 0; i < tables.Count; i++)
                    {
                        string table = tables[i];
                        //判断dataset中是否存在相应的表数据
                        if (this.DataSet.Tables.Contains(table))
                        {
                            //增加对所有模型的数据进行校验
                            if (this.BindingContext.Contains(this.DataSet.Tables[table]))
                            {
                                foreach (DataRow dr in this.DataSet.Tables[table].Rows)
                                {
                                    // Deleted rows are skipped because a deleted DataRow's current
                                    // values cannot be read.
                                    if (dr.RowState != DataRowState.Deleted)
                                        DefaultView.Validation(dr);
                                }
                                // EndCurrentEdit pushes a half-finished grid edit into its row, so
                                // that edit is included in the save.
                                this.BindingContext[this.DataSet.Tables[table]].EndCurrentEdit();
                            }
                        }
                    }
                    // The saved result becomes the new data source. An "error" extended property
                    // on it is turned into an exception, so the save reports failure instead of
                    // clearing the dirty flag.
                    this.DataSource = AR.Save();
                    if (this.DataSet.ExtendedProperties.Contains("error"))
                        throw new Exception(this.DataSet.ExtendedProperties["error"].ToString());
                    this.SetDirty = false;
                }
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Highlight);

                // On success the result is the base class's answer. Both catch blocks put their
                // message on the status bar and return false.
                return base.SaveRecord();
            }
            //主要是对保存界面时的校验
            catch (Framework.ActiveRecord.Common.ValidationException validationEx)
            {
                string errorMessage = string.Empty;
                int index = 0;
                foreach (string message in validationEx.ValidationErrorMessages)
                {
                    // Messages are numbered from 1 and joined by line breaks, so two messages A
                    // and B become "1.A\r\n2.B".
                    errorMessage += string.Format("{0}{1}.{2}", !string.IsNullOrEmpty(errorMessage) ? "\r\n" : "", ++index, message);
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

        protected override void OnAdded(object sender, ViewEventArgs e)
        {
            base.OnAdded(sender, e);
            DataRow dr = e.Data as DataRow;
            if (dr != null)
            {
                // The new row gets subMesType_id from the parameter's "type_id" key when that key
                // is present. Otherwise the row keeps the table's default.
                if (Parameter.has("type_id"))
                    dr["subMesType_id"] = Parameter.optInt("type_id");
            }
        }
        protected void OnSelChange(object sender, EventArgs e)
        {
            FlexGrid gridList = this.xmlLoader.Get("List") as FlexGrid;
            if (gridList != null && gridList.RowSel > 0)
            {
                // The cast requires the selected row's "id" cell to hold an int.
                int row = (int)gridList.GetRowColNameData(gridList.RowSel, "id");
                if (RowChangedHandler != null)
                    RowChangedHandler(this, new CommonEventArgs<int>(row));
            }
        }
        public override bool DeleteRecord()
        {
            FlexGrid gridList = this.xmlLoader.Get("List") as FlexGrid;
            if (gridList != null)
            {
                // Walks every row of the selected range from r1 to r2. Rows not bound to a
                // DataRowView are skipped. Rows whose "systemic" flag is DBNull or false are
                // collected for deletion. Each systemic row writes a warning instead, and each
                // warning replaces the previous one, so only the last stays on the status bar.
                CellRange cr = gridList.Selection;
                List<DataRow> rows = new List<DataRow>();
                for (int i = cr.r1; i <= cr.r2; i++)
                {
                    DataRowView view = gridList.Rows[i].DataSource as DataRowView;
                    if (view == null)
                        continue;
                    if (gridList.GetRowColNameData(i, "systemic") == DBNull.Value || !(bool)gridList.GetRowColNameData(i, "systemic"))
                        rows.Add(view.Row);
                    else
                    {
                        if (gridList.GetRowColNameData(i, "name") != null)
                        {
                            StatusBarService.SetMessage(string.Format("{0}是系统预设对象，不能删除", gridList.GetRowColNameData(i, "name").ToString()), MessageType.Warning);
                        }
                        else
                        {
                            StatusBarService.SetMessage("${res:MainWindow.StatusBar.SystemObjectDeleteMessage}", MessageType.Warning);
                        }

                    }

                }
                //删除所选的非系统预设对象
                if (rows.Count > 0 && MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
                {
                    // Rows are only marked Deleted here; they leave the database through the
                    // SaveRecord call below.
                    rows.ForEach(dr => dr.Delete());
                    // SaveRecord stores the deletions and reports its own failure, which stays on the status bar.
                    if (SaveRecord())
                    {
                        RefreshData();
                        StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Success);
                    }
                }
            }
            // The base result is returned whether or not anything was deleted or saved.
            return base.DeleteRecord();

        }

        /// <summary>
        /// 单据界面加载极限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnInitialized(object sender, EventArgs e)
        {
            // Freezing two columns keeps the grid's first two columns in view while scrolling. An
            // error here is shown on the status bar and does not stop initialization.
            base.OnInitialized(sender, e);
            try
            {
                if (xmlLoader.Exist("List"))
                {
                    Gui.Controls.FlexGrid flexGrid = xmlLoader.Get("List") as Gui.Controls.FlexGrid;
                    flexGrid.Cols.Frozen = 2;
                }
            }
            catch (Exception ex)
            {
                Framework.Kernel.StatusBarService.SetMessage(ex.Message, Framework.Kernel.MessageType.Error);
            }

        }
        public override void Export()
        {
            // Export does nothing when there is no "List" object of the framework's FlexGrid type.
            object obj = this.xmlLoader.Get("List");
            if (obj != null)
            {
                Gui.Controls.FlexGrid grid = obj as Gui.Controls.FlexGrid;
                if (grid != null)
                {
                    ExportService.Export(grid);
                }
            }
        }
    }
}
