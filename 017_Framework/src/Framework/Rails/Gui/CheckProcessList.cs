/*
 * Lists check-process bills in a C1FlexGrid and lets the user create one through a dialog, save
 * edits, delete the selected bill with its entry rows, and export the grid. Selection flows from
 * Grid.Row through SelectedDataRow to SelectedRow, which yields the bound DataRow only when its
 * table has an "id" column, and DeleteRecord reads that id. SaveRecord validates and commits each
 * bound table before saving through AR, and reports success or failure on the status bar instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using Framework.Rails.Gui;
using System.Drawing.Printing;
using C1.Win.C1FlexGrid;
using Framework.Base.Gui;
using Framework.Kernel;
using System.Windows.Forms;
using System.Data;
using Framework.ActiveRecord;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    public class CheckProcessList : ListView
    {
        public event EventHandler ExitBtnClicked; 

        /// <summary>
        /// Each assignment replaces the base parameter and reloads at once through RefreshData, so
        /// setting Item always costs a data refresh.
        /// </summary>
        public JSONObject Item
        {
            get { return base.Parameter; }
            set
            {
                base.Parameter = value;
                base.RefreshData();
            }
        }

        /// <summary>
        /// Reports -1 when there is no grid or reading Row throws; SelectedDataRow treats -1 as no
        /// selection.
        /// </summary>
        public override int CurrentRowIndex
        {
            get
            {
                try
                {
                    return (this.Grid != null ? this.Grid.Row : -1);
                }
                catch
                {
                    return -1;
                }
            }
        }

        public Row SelectedDataRow
        {
            get
            {
                return CurrentRowIndex > -1 ? Grid.Rows[CurrentRowIndex] : null;

            }
        }

        /// <summary>
        /// Maps the selected grid row back to its DataRow through its DataRowView, and returns null
        /// when the row has no data source or its table lacks an "id" column, so DeleteRecord's id
        /// cast only meets id-keyed tables.
        /// </summary>
        public override DataRow SelectedRow
        {
            get
            {
                DataRow dr = null;
                if (this.SelectedDataRow != null && this.SelectedDataRow.DataSource != null)
                {
                    object o = this.SelectedDataRow.DataSource;
                    if (o != null)
                    {
                        dr = (o as DataRowView).Row;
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
        /// 选择的列表网格
        /// </summary>
        public C1FlexGrid Grid 
        {
            get
            {
                return base.Grid as C1FlexGrid;
            }
        }

        /// <summary>
        /// The dialog is modal, so RefreshData runs only after it closes and then shows whatever it
        /// added.
        /// </summary>
        public void CreateNewCheckProcess()
        {
            SelCheckStockForm dlg = new SelCheckStockForm();
            dlg.Owner = WorkbenchSingleton.Workbench as Form;
            dlg.ShowDialog(WorkbenchSingleton.MainForm);
            dlg.Dispose(); // a closed dialog left to the finalizer resets its Owner there, off the UI thread
            this.RefreshData();

        }

        public override bool SaveRecord()
        {
            try
            {
                using (WaitCursor waitCursor = new WaitCursor())
                {
                    // Only tables named in the model's "tables" object that also exist in DataSet
                    // and have a binding manager are handled. Deleted rows are skipped because
                    // reading a deleted DataRow's current values throws, and EndCurrentEdit pushes
                    // any edit still open in a bound control into the table before AR.Save.
                    JSONObject tables = ModelDataSet.optJSONObject("tables");
                    for (int i = 0; i < tables.Count; i++)
                    {
                        string key = tables[i];
                        if (DataSet.Tables.Contains(key))
                        {
                            if (BindingContext.Contains(DataSet.Tables[key]))
                            {
                                foreach (DataRow row in DataSet.Tables[key].Rows)
                                {
                                    if (row.RowState != DataRowState.Deleted)
                                        DefaultView.Validation(row);
                                }
                                BindingContext[DataSet.Tables[key]].EndCurrentEdit();
                            }
                        }
                    }

                    // The saved result becomes the new data source, and an "error" extended
                    // property is rethrown so the general catch shows it; the dirty flag is
                    // cleared only when no error came back.
                    base.DataSource = AR.Save();
                    if (DataSet.ExtendedProperties.Contains("error"))
                        throw new Exception(DataSet.ExtendedProperties["error"].ToString());

                    SetDirty = false;
                }

                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}");
                return base.SaveRecord();

            }

            catch (Framework.ActiveRecord.Common.ValidationException ex)
            {
                // Joins the validation messages into numbered lines, e.g. "a" and "b" become
                // "1.a", a line break, then "2.b".
                string message = string.Empty;
                int index = 0;
                foreach (string o in ex.ValidationErrorMessages)
                {
                    message += string.Format("{0}{1}.{2}", (!string.IsNullOrEmpty(message) ? "\r\n" : ""), ++index, o);
                }

                StatusBarService.SetMessage(message, Kernel.MessageType.Warn);
                return false;

            }

            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }

        /// <summary>
        /// The id is read before the confirmation prompt. Each row in AR's first table with that id
        /// causes a two-statement batch: entry rows whose parent_id equals the row's billNo, then
        /// the bill itself. Without a selection, or when the user declines, it falls through to
        /// base.DeleteRecord; any exception is shown as an error and returns false.
        /// </summary>
        public override bool DeleteRecord()
        {
            try
            {
                if (SelectedDataRow != null)
                {
                    int checkid = (int)SelectedRow["id"];
                    if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
                    {
                        DataTable dt = AR.DataSet.Tables[0];
                        foreach (DataRow dr in dt.Rows)
                        {
                            if ((int)dr["id"] == checkid)
                            {
                                int billNo = Convert.ToInt32(dr["billNo"]);
                                string sql = "DELETE FROM ICCheckBillEntry WHERE parent_id = " + billNo + Environment.NewLine;
                                sql += "DELETE FROM ICCheckBill WHERE id = " + checkid;
                                ActiveRecordset.ExecuteNonQuery(sql);
                            }
                        }
                        OnDeleted(this, new ViewEventArgs(DataSet));

                        StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}");

                        this.RefreshData();
                    }
                }
                return base.DeleteRecord();
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }

        /// <summary>
        /// Raises ExitBtnClicked only if a handler is attached.
        /// </summary>
        public void OnExitBtnClicked()
        {
            if(ExitBtnClicked != null)
                ExitBtnClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// 视图 调用
        /// </summary>
        public override void Export()
        {
            // Exports only when the "List" control exists and is a FlexGrid; otherwise it does
            // nothing.
            object obj = xmlLoader.Get("List");
            if (obj != null)
            {
                Framework.Rails.Gui.Controls.FlexGrid wg = obj as Framework.Rails.Gui.Controls.FlexGrid;
                if (wg != null)
                {
                    ExportService.Export(wg);
                }
            }
        }
    }
}
