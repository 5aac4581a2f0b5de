/*
 * Exposes the selection of a detail grid bound to a DataTable and handles adding, deleting and
 * editing its rows. OnInitialized must run first, because it picks the grid that every selection
 * property reads; with no grid those properties return -1, null or an empty result. The single-row
 * path goes from Grid.Row to the grid Row, then to the DataRowView it is bound to, then to its
 * DataRow and the "id" column. NewRecord and DeleteRecord find their list control through
 * GetListControlName, which matches the "data_binding" setting in the view's JSON controls against
 * DataTable.TableName.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;

using Framework.Kernel;
using Framework.ActiveRecord;
using C1.Win.C1FlexGrid;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    [Serializable]
    public class WLHXDSubView : DefaultView
    {
        /// <summary>
        /// Set only in OnInitialized; null when the layout has neither a "TopList" nor a "DownList"
        /// control.
        /// </summary>
        private Framework.Rails.Gui.Controls.FlexGrid _c1Grid;
        public Framework.Rails.Gui.Controls.FlexGrid Grid
        {
            get { return _c1Grid; }
        }

        /// <summary>
        /// 主界面列表当前行索引
        /// </summary>
        public override int CurrentRowIndex
        {
            get
            {
                // Any exception from reading Grid.Row is treated the same as having no grid,
                // giving -1.
                try
                {
                    return Grid != null ? Grid.Row : -1;
                }
                catch { return -1; }
            }
        }
        /// <summary>
        /// 选中的数据行
        /// </summary>
        public Row SelectedDataRow
        {
            get { return CurrentRowIndex > -1 ? Grid.Rows[CurrentRowIndex] : null; }
        }
        /// <summary>
        /// 选中的多个数据行
        /// </summary>
        public RowCollection SelectedDataRows
        {
            get { return Grid != null ? Grid.Rows.Selected : null; }
        }

        /// <summary>
        /// 主界面GRID控件选中行所对应的Id
        /// </summary>
        public override int SelectedId
        {
            get
            {
                // SelectedRow is null when the grid row is unbound or its table has no "id"
                // column, so -1 covers both cases.
                if (SelectedRow != null)
                {
                    return (int)SelectedRow["id"];
                }
                else
                    return -1;
            }
        }
        /// <summary>
        /// 主界面grid控件多条选中行的Id列表
        /// </summary>
        public override List<int> SelectedIds
        {
            get
            {
                List<int> _lstIds = new List<int>();
                // Returns an empty list rather than null when there is no grid or nothing is
                // selected.
                if (SelectedDataRows != null && SelectedDataRows.Count > 0)
                {
                    foreach (Row dr in SelectedDataRows)
                    {
                        // Assumes every selected row's "id" value is boxed as an int; any other
                        // type fails the cast.
                        _lstIds.Add((int)dr["id"]);
                    }
                }
                return _lstIds;
            }
        }

        /// <summary>
        /// 主界面grid控件选中行对应的DataRow
        /// </summary>
        public override DataRow SelectedRow
        {
            get
            {
                DataRow _selectedRow = null;
                if (SelectedDataRow != null && SelectedDataRow.DataSource != null)
                {
                    object rowObj = SelectedDataRow.DataSource;
                    if (rowObj != null)
                    {
                        // Treats the grid row's data source as a DataRowView, i.e. the grid is
                        // bound to a DataTable or DataView.
                        DataRowView rowView = rowObj as DataRowView;
                        _selectedRow = rowView.Row;
                        // A row from a table without an "id" column counts as no selection.
                        if ((rowView.Row as DataRow).Table.Columns.Contains("id") == false)
                            _selectedRow = null;
                    }
                }
                return _selectedRow;
            }
        }

        /// <summary>
        /// 主界面grid控件多条选中行对应的DataRows
        /// </summary>
        public override DataRowCollection SelectedRows
        {
            get
            {
                // With no selection the result is the Rows of a new empty table, never null.
                DataTable _Table = new DataTable();
                DataRow _Row = null;
                if (SelectedDataRows != null && SelectedDataRows.Count > 0)
                {
                    // Clone copies only the schema, and ImportRow adds copies, so the returned
                    // rows belong to a detached table and edits to them do not reach the bound
                    // data.
                    _Table = (SelectedDataRows[0].DataSource as DataRowView).Row.Table.Clone();
                    foreach (Row dr in SelectedDataRows)
                    {
                        _Row = (dr.DataSource as DataRowView).Row;
                        _Table.ImportRow(_Row);
                    }
                }
                return _Table.Rows;
            }
        }

        public WLHXDSubView(string view, IAppletList ownerView) : base(view, ownerView) { }

        protected override void OnInitialized(object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);

            // TopList takes priority over DownList when the layout defines both.
            if (xmlLoader.Exist("TopList"))
            {
                _c1Grid = xmlLoader.Get("TopList") as Framework.Rails.Gui.Controls.FlexGrid;
            }
            else if (xmlLoader.Exist("DownList"))
            {
                _c1Grid = xmlLoader.Get("DownList") as Framework.Rails.Gui.Controls.FlexGrid;
            }
            else
            {
                _c1Grid = null;
            }
        }


        public override bool DeleteRecord()
        {
            object obj = xmlLoader.GetValue(GetListControlName(), "SelectedItem");
            // Nothing selected returns true without asking the user and without calling the base
            // implementation.
            if (obj == null) return true;
            if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
            {
                DataRow _selectedRow = ((DataRowView)obj).Row;
                // Delete only marks the row as deleted in the DataTable; the base call that
                // follows receives the changed table.
                _selectedRow.Delete();
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Information);
            }
            return base.DeleteRecord();
        }

        public override void NewRecord()
        {
            DataRow _newRow = DataTable.NewRow();

            ActiveRecordor _activeRecordor = DataTable.DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordor;
            DataRelation _parentRelation = DataTable.ParentRelations[0];
            // The new row is detached and has no key values yet, so this lookup normally gives
            // null and the next step falls back to the first parent row.
            DataRow _parentRow = _newRow.GetParentRow(_parentRelation);//默认取第一行作为明细新增行的主表数据行

            if (_parentRow == null)
                _parentRow = _parentRelation.ParentTable.Rows[0];

            // The row returned by the ActiveRecordor replaces the one built above, which was used
            // only for the parent lookup.
            _newRow = _activeRecordor.New(_parentRow, DataTable.TableName);

            // Copies each parent key column into the matching child column of the relation. For
            // example, ParentColumns [id] and ChildColumns [master_id] give newRow["master_id"] =
            // parentRow["id"].
            for (int i = 0; i < _parentRelation.ChildColumns.Length; i++)
            {
                _newRow[_parentRelation.ChildColumns[i].ColumnName] = _parentRow[_parentRelation.ParentColumns[i].ColumnName];
            }

            InitDefaultValue(_newRow);

            DataTable.Rows.Add(_newRow);

            //定位到新增的行
            string _listControlName = GetListControlName();
            IList _lstItems = (IList)xmlLoader.GetValue(_listControlName, "Items");
            // Selects the last list item, which assumes the list shows rows in the order they were
            // added.
            xmlLoader.SetValue(_listControlName, "SelectedIndex", _lstItems.Count - 1);
            base.NewRecord();
        }

        private string GetListControlName()
        {
            string _controlName = "ListControl";
            JSONObject _jsonControls = ModelView.getJSONObject("controls");
            // If no control matches, the loop leaves the name of the last control it checked.
            // "ListControl" is returned only when the controls object is empty.
            for (int i = 0; i < _jsonControls.Count; i++)
            {
                _controlName = _jsonControls[i];
                if (_jsonControls.getJSONObject(_controlName).has("data_binding"))
                {
                    if (_jsonControls.getJSONObject(_controlName).optString("data_binding", string.Empty) == DataTable.TableName)
                    {
                        return _controlName;
                    }
                }
            }
            return _controlName;
        }


        /// <summary>
        /// Grid单元格值发生改变后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void AfterEditValueChanged(object sender, RowColEventArgs e)
        {
            base.AfterEditValueChanged(sender, e);

            double exchangeRate = 0;
            double fAmount = 0;
            string cName;
            try
            {
                cName = Grid.Cols[e.Col].Name;
                // Only edits to the FCurrentCheckAmount column are converted. For example, an
                // amount of 100 with exchange rate text "6.5" writes 650 into
                // FCurrentCheckAmountFor on the same row.
                if (cName == "FCurrentCheckAmount")
                {
                    if (DefaultView.txtExchangeRate != null)
                    {
                        if (!String.IsNullOrEmpty(DefaultView.txtExchangeRate.Text))
                        {
                            exchangeRate = Double.Parse(DefaultView.txtExchangeRate.Text);
                            fAmount = Double.Parse((Grid.GetData(e.Row, e.Col)).ToString()) * exchangeRate;
                            Grid.SetData(e.Row, "FCurrentCheckAmountFor", fAmount);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors, such as non-numeric rate text or an empty cell, are shown on the
                // status bar instead of being thrown.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
    }
}//namespace
