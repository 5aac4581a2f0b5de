/*
 * Builds a two-tab dialog panel for editing a query's filter conditions and sort order, and turns
 * the edits into a JSON result and back. A private DataSet with a "filter" table and an "order"
 * table backs the two grids, and its Result property converts between those rows and a JSON object
 * with "filter" and "order" arrays. OnInitialize must run before anything else: it sets up the
 * lookup and radio editors once, then makes a fresh data set, loads the inherited result into it
 * and binds the grids. While the user edits, CustomRowCellEdit picks a per-row editor for the
 * operator and value cells from the chosen column's JSON. Extra radio groups under the filter grid
 * add their own filter entries through the data set's GetExtend and SetExtend events.
 * OnReturnResult reads the data set back into the inherited result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Nii.JSON;
using Framework.Kernel;
using Framework.ActiveRecord;
using System.Data;
using Framework.Filter;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace Framework.Filter.Generic
{
    public partial class DefaultFilterPanel : AbstractFilterPanel
    {
        /// <summary>
        /// Recreated on every OnInitialize call; every handler that reads rows or the result goes
        /// through this instance.
        /// </summary>
        private FilterDataSource _dataSource;

        /// <summary>
        /// Binds the grid columns to the FilterDataSource table columns by name and turns off grid
        /// filtering, grouping and sorting. Row order therefore stays the order the rows were
        /// entered in.
        /// </summary>
        public DefaultFilterPanel()
        {
            InitializeComponent();
            // These field names must match the DataColumn names created in FilterDataSource, or
            // the cells show nothing and edits are lost.
            this.gridColumnColumn.FieldName = "column";
            this.gridColumnOperate.FieldName = "operate";
            this.gridColumnValue.FieldName = "values";
            this.gridColumnReleation.FieldName = "relation";

            this.gridColumnField.FieldName = "column";
            this.gridColumnDec.FieldName = "asc";

            gridViewOrder.OptionsView.ShowAutoFilterRow = false;
            gridViewOrder.OptionsCustomization.AllowFilter = false;
            gridViewOrder.OptionsCustomization.AllowGroup = false;
            gridViewOrder.OptionsCustomization.AllowSort = false;
            // Multi-select lets the context-menu actions delete several rows at once and lets
            // "clear all" select every row before deleting.
            gridViewOrder.OptionsSelection.MultiSelect = true;

            gridViewWhere.OptionsView.ShowAutoFilterRow = false;
            gridViewWhere.OptionsCustomization.AllowFilter = false;
            gridViewWhere.OptionsCustomization.AllowGroup = false;
            gridViewWhere.OptionsCustomization.AllowSort = false;
            gridViewWhere.OptionsSelection.MultiSelect = true;

            this.gridColumnOperate.AppearanceCell.ForeColor = System.Drawing.Color.Green;
        }
        #region 初始化

        /// <summary>
        /// The editor setup is guarded by the column lookup's DataSource, so a repeated call only
        /// rebuilds the data set and rebinds the grids. It does not add a second set of radio
        /// groups or attach the change handlers twice.
        /// </summary>
        public override void OnInitialize()
        {
            if (repositoryItemLookUpEditColumn.DataSource == null)
            {
                ((System.ComponentModel.ISupportInitialize)this.repositoryItemLookUpEditColumn).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.repositoryItemRadioGroupReleation).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.repositoryItemRadioGroupDec).BeginInit();

                // The column list doubles as the lookup's rows: Caption is shown, and Number is
                // the key stored in the row's "column" cell.
                this.repositoryItemLookUpEditColumn.DataSource = _columns;

                // The designer's fixed OR/AND and ASC/DESC items are replaced by the inherited
                // relation and sort lists.
                this.repositoryItemRadioGroupReleation.Items.Clear();
                foreach (ItemData<string> data in _relations)
                {
                    this.repositoryItemRadioGroupReleation.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(data.Value, data.Caption));
                }
                this.repositoryItemRadioGroupDec.Items.Clear();
                foreach (ItemData<string> data in _sort)
                {
                    this.repositoryItemRadioGroupDec.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(data.Value, data.Caption));
                }

                ((System.ComponentModel.ISupportInitialize)this.repositoryItemLookUpEditColumn).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.repositoryItemRadioGroupReleation).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.repositoryItemRadioGroupDec).EndInit();
                // The sort grid's field column uses the same column lookup, so sort rows also
                // store the column Number.
                this.gridColumnField.ColumnEdit = repositoryItemLookUpEditColumn;

                // Each entry in the "VLRadioGroup" value list adds one radio group, docked below
                // the filter grid. The entry's "value" names a second value list that holds the
                // group's options.
                JSONObject radiogroups = this.GetValuelist("VLRadioGroup");
                if (radiogroups != null)
                {
                    JSONArray items = radiogroups.optJSONArray("items");

                    for (int n = 0; n < items.Count; n++)
                    {
                        JSONObject radioGroup = items.optJSONObject(n);

                        RadioGroup group = new RadioGroup();
                        group.Name = radioGroup.optString("value");
                        group.Dock = DockStyle.Bottom;
                        group.Size = new System.Drawing.Size(475, 24);

                        tabPageFilter.Controls.Add(group);

                        InitializeRadioGroup(group, radioGroup.optString("value"));
                    }
                }

                // One handler serves both the column and the operator lookups; it resets the
                // dependent cells of the focused row.
                this.repositoryItemLookUpEditColumn.EditValueChanged += new EventHandler(repositoryItemLookUpEditColumn_EditValueChanged);
                this.repositoryItemLookUpEditOperate.EditValueChanged += new EventHandler(repositoryItemLookUpEditColumn_EditValueChanged);
            }
            // The extend handlers must be attached before Result is assigned, because the setter
            // raises SetExtend for extend filters as it loads them.
            _dataSource = new FilterDataSource();
            _dataSource.GetExtend += new EventHandler<CustomEventArgs<JSONArray>>(_dataSource_GetExtend);
            _dataSource.SetExtend += new EventHandler<CustomEventArgs<JSONObject>>(_dataSource_SetExtend);

            _dataSource.Result = _result;

            // Binding happens after loading, so the grids open with the rows rebuilt from the
            // inherited result.
            this.gridWhere.DataSource = _dataSource.Tables["filter"];
            this.gridOrder.DataSource = _dataSource.Tables["order"];
        }

        /// <summary>
        /// Fills one radio group from the named value list and attaches it to a filter column. The
        /// group is hidden when no known column matches.
        /// </summary>
        private void InitializeRadioGroup(RadioGroup group, string valuelist)
        {
            JSONObject radioGroup = this.GetValuelist(valuelist);

            // The match is a suffix test on the column Number, so a value-list column "name"
            // matches a Number such as "t.name". The first list entry that matches wins.
            ItemData<JSONObject> found = _columns.Find(delegate(ItemData<JSONObject> match) { return match.Number.EndsWith(radioGroup.optString("column")); });
            if (found != null)
            {
                List<ItemData<JSONObject>> datas = new List<ItemData<JSONObject>>();
                JSONArray array = radioGroup.optJSONArray("items");
                for (int n = 0; n < array.Count; n++)
                {
                    JSONObject _child = array.optJSONObject(n);
                    // Each option keeps its whole JSON object as its value, with "text" as caption
                    // and "value" as key.
                    datas.Add(new ItemData<JSONObject>(_child.optString("text"), _child, _child.optString("value")));
                }
                group.Caption = radioGroup.optString("caption");
                group.DataSource = datas;
                group.Visible = true;
                // The matched column entry is handed to the group, which builds its filter result
                // from it.
                group.Data = found;
            }
            else
            {
                group.Visible = false;
            }
        }

        #endregion

        #region 结果转换

        /// <summary>
        /// The Result getter builds a new JSON object from the current rows and radio groups each
        /// time it is read.
        /// </summary>
        public override void OnReturnResult()
        {
            _result = _dataSource.Result;
        }

        #endregion

        #region 收到对话框消息

        /// <summary>
        /// Only OK is validated, and every other message is accepted. A column whose JSON has
        /// "filter_input" set to true must appear in at least one filter row with a non-empty
        /// value. Otherwise a warning naming the column's caption is shown and false is returned,
        /// so the dialog stays open.
        /// </summary>
        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            if (message == DialogMessage.OK)
            {
                DataRowCollection rows = _dataSource.Tables["filter"].Rows;
                foreach (ItemData<JSONObject> data in _columns)
                {
                    if (data.Value.optBoolean("filter_input", false))
                    {
                        bool hasValue = false;
                        foreach (DataRow row in rows)
                        {
                            // Rows store the column Number, so the comparison is against Number
                            // rather than Caption.
                            if (row["column"].ToString() == data.Number)
                            {
                                if (! string.IsNullOrEmpty(row["values"].ToString()))
                                {
                                    hasValue = true;
                                    break;
                                }
                            }
                        }
                        if (!hasValue)
                        {
                            StatusBarService.SetMessage(string.Format("必须输入查询字段'{0}'的值.", data.Caption), MessageType.Warning);
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #region 设置每一行的编辑模式
        /// <summary>
        /// The grid asks for an editor per cell. The operator and value cells get editors built
        /// from the row's selected column and operator, and the other cells keep their defaults.
        /// The row's keys are first resolved back to their JSON through the lookups, and any
        /// exception is logged rather than raised.
        /// </summary>
        private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            try
            {
                DataRow row = gridViewWhere.GetDataRow(e.RowHandle);


                // Rows with no column chosen yet, including the new-item row, keep the default
                // editors.
                if (row == null || string.IsNullOrEmpty(row["column"].ToString())) return;

                JSONObject column = null;
                JSONObject operate = null;

                ItemData<JSONObject> match = repositoryItemLookUpEditColumn.GetDataSourceRowByKeyValue(row["column"].ToString()) as ItemData<JSONObject>;
                if (match != null)
                {
                    column = match.Value;
                }

                // The operator key is resolved through the current operator lookup, which
                // ResetOperateRepositoryItem replaces. Its items carry an "editor" entry that the
                // value cell relies on.
                match = repositoryItemLookUpEditOperate.GetDataSourceRowByKeyValue(row["operate"].ToString()) as ItemData<JSONObject>;
                if (match != null)
                {
                    operate = match.Value;
                }

                if (e.Column == this.gridColumnOperate)
                {
                    if (column != null)
                    {
                        DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit rep = e.RepositoryItem as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit;
                        ((System.ComponentModel.ISupportInitialize)rep).BeginInit();
                        // A null result means the column has no operator definition, and the
                        // designer's operator lookup is kept.
                        RepositoryItemLookUpEdit responseRep = ResetOperateRepositoryItem(column);

                        if (responseRep != null)
                        {
                            e.RepositoryItem = responseRep;
                        }
                        ((System.ComponentModel.ISupportInitialize)rep).EndInit();
                    }
                }
                else if (e.Column == this.gridColumnValue)
                {
                    if (operate != null && column != null)
                    {
                        // Operators default to taking input when "input" is absent.
                        if (operate.optBoolean("input", true))
                        {
                            string s_Type = operate.optString("editor");

                            JSONObject _operator = this.GetOperator(column);

                            // When the operator's editor differs from the column operator's own
                            // editor, the editor of the first operator item is used instead.
                            if (_operator != null && s_Type != _operator.optString("editor"))
                            {
                                s_Type = _operator.optJSONArray("items").optJSONObject(0).optString("editor");
                            }
                            e.RepositoryItem = CreateValueRepositoryItem(s_Type, column);
                        }
                        else
                        {
                            // Operators that take no input get a plain text box.
                            e.RepositoryItem = new RepositoryItemTextEdit();
                        }
                        // For operators that take no input, the cell gets its own plain text box,
                        // made read-only and tinted.
                        e.RepositoryItem.ReadOnly = !operate.optBoolean("input", true);

                        e.RepositoryItem.Appearance.BackColor = operate.optBoolean("input", true) ? System.Drawing.Color.White : System.Drawing.Color.LemonChiffon;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Builds a new operator lookup from the column's operator definition. Its rows are the
        /// definition's "items", each with "text" as caption and "value" as key. The new lookup
        /// also replaces the repositoryItemLookUpEditOperate field, so later key lookups in
        /// CustomRowCellEdit resolve against these items.
        /// </summary>
        private RepositoryItemLookUpEdit ResetOperateRepositoryItem(JSONObject column)
        {
            JSONObject _operator = this.GetOperator(column);
            if (_operator == null)
            {
                return null;
            }

            string editor = _operator.optString("editor", string.Empty);

            List<ItemData<JSONObject>> datasource = new List<ItemData<JSONObject>>();

            JSONArray items = _operator.optJSONArray("items");
            for (int n = 0; n < items.Count; n++)
            {
                JSONObject item = items.optJSONObject(n);
                // An item without its own "editor" inherits the operator-level one, falling back
                // to an empty string, so each item carries the editor the value cell will use.
                item = item.put("editor", item.optString("editor", editor));
                datasource.Add(new ItemData<JSONObject>(item.optString("text"), item, item.optString("value")));
            }

            DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit s_operate = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            s_operate.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Caption", "Caption", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Number", "Number", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None)});
            s_operate.DisplayMember = "Caption";
            s_operate.Name = "repositoryItemLookUpEditOperate";
            s_operate.NullText = "";
            s_operate.AutoHeight = true;
            s_operate.ShowFooter = false;
            s_operate.ShowHeader = false;
            s_operate.ValueMember = "Number";

            s_operate.PopupWidth = 100;
            s_operate.DataSource = datasource;
            // The new editor gets the same change handler, so choosing an operator also clears the
            // row's value.
            s_operate.EditValueChanged += new EventHandler(repositoryItemLookUpEditColumn_EditValueChanged);

            repositoryItemLookUpEditOperate = s_operate;

            return s_operate;
        }

        /// <summary>
        /// Maps an editor type name to a new editor for the value cell. Unknown names fall back to
        /// a text box. The image combo and pick-list cases can return null when the column's
        /// "operate" does not name a matching value list or view.
        /// </summary>
        private RepositoryItem CreateValueRepositoryItem(string type, JSONObject column)
        {
            RepositoryItem responseRep = null;

            switch (type)
            {
                case "RepositoryItemSpinEdit":
                    responseRep = new RepositoryItemSpinEdit();
                    responseRep.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    // The format is "d" plus the column's "scale", which defaults to 0; a scale of
                    // 2 gives "d2".
                    responseRep.DisplayFormat.FormatString = string.Format("d{0}", column.optInt("scale", 0));
                    break;
                case "RepositoryItemCalcEdit":
                    responseRep = new RepositoryItemCalcEdit();
                    responseRep.DisplayFormat.FormatType = FormatType.Numeric;
                    responseRep.DisplayFormat.FormatString = string.Format("d{0}", column.optInt("scale", 0));
                    break;
                case "RepositoryItemCheckEdit":
                    responseRep = new RepositoryItemCheckEdit();
                    break;
                case "RepositoryItemDateEdit":
                    responseRep = new RepositoryItemDateEdit();
                    break;
                case "RepositoryItemImageComboBox":
                    if (column != null)
                    {
                        RepositoryItemImageComboBox combo = new RepositoryItemImageComboBox();

                        JSONObject _operator = column.optJSONObject("operate");
                        // The combo is only returned when the operate type is "valuelist" and the
                        // named list exists. Each item shows "text" and stores "value".
                        if (_operator != null && _operator.optString("type") == "valuelist")
                        {
                            string _valuelist = _operator.optString("name");

                            JSONObject _valuelistJSON = this.GetValuelist(_valuelist);
                            if (_valuelistJSON != null)
                            {
                                JSONArray items = _valuelistJSON.optJSONArray("items");

                                for (int n = 0; n < items.Count; n++)
                                {
                                    JSONObject item = items.optJSONObject(n);

                                    combo.Items.Add(new ImageComboBoxItem(
                                        item.optString("text"),
                                        item.optString("value")));

                                }
                                responseRep = combo;
                            }
                        }
                    }
                    break;
                case "RepositoryItemPickList":
                    if (column != null)
                    {
                        DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit combo = new RepositoryItemLookUpEdit();

                        JSONObject _operator = column.optJSONObject("operate");
                        if (_operator != null && _operator.optString("type") == "picklist")
                        {
                            string _view = _operator.optString("name");

                            JSONObject viewJson = this.GetView(_view);
                            if (viewJson != null)
                            {
                                JSONObject controls = viewJson.optJSONObject("controls");
                                int width = 0;
                                if (controls != null)
                                {
                                    // One lookup column is added per view control that has a
                                    // "field". The field is split on '.' and the second part is
                                    // used, so "orders.name" binds to "name".
                                    for (int n = 0; n < controls.Count; n++)
                                    {
                                        string control = controls[n];
                                        JSONObject json = controls.optJSONObject(control);
                                        string _field = json.optString("field");
                                        if (!string.IsNullOrEmpty(_field))
                                        {
                                            JSONObject _propertys = json.optJSONObject("propertys");
                                            LookUpColumnInfo info = new LookUpColumnInfo();
                                            info.Caption = StringParser.Parse(_propertys.optString("Caption"));
                                            info.FieldName = _field.Split(new char[] { '.' })[1];
                                            info.Width = _propertys.optInt("Width", 100);
                                            info.Visible = _propertys.optBoolean("Visible", true);
                                            info.Alignment = (HorzAlignment)Enum.Parse(typeof(HorzAlignment), _propertys.optString("TextAlignment", "Default"));
                                            info.FormatType = (FormatType)Enum.Parse(typeof(FormatType), _propertys.optString("FormatType", "None"));
                                            info.FormatString = _propertys.optString("FormatString");
                                            // The popup width is the sum of the visible column
                                            // widths; columns of 100 and 80, plus a hidden one,
                                            // give 180.
                                            if (info.Visible)
                                                width += info.Width;
                                            combo.Columns.Add(info);
                                        }
                                    }
                                }

                                // The lookup rows come from the view's dataset queried with its
                                // condition. Display and value members default to "name" and "id".
                                combo.DataSource = new ActiveRecordset(viewJson.optString("dataset")).Find(viewJson.optString("condition")).Tables[0];
                                combo.DisplayMember = _operator.optString("DisplayMember", "name");
                                combo.ValueMember = _operator.optString("ValueMember", "id");
                                combo.PopupWidth = width;
                                responseRep = combo;
                            }
                        }
                    }
                    break;
                case "RepositoryItemButtonEdit":
                    XRepositoryItemButtonEdit btn = new XRepositoryItemButtonEdit();

                    btn.ButtonClick += new ButtonPressedEventHandler(button_ButtonClick);

                    responseRep = btn;
                    break;
                default:
                    responseRep = new RepositoryItemTextEdit();
                    break;
            }
            return responseRep;
        }

        void button_ButtonClick(object sender, ButtonPressedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Runs when a column or operator lookup value changes. It does nothing for the sort grid.
        /// In the filter grid it works on the focused row.
        /// </summary>
        void repositoryItemLookUpEditColumn_EditValueChanged(object sender, EventArgs e)
        {
            LookUpEdit lookUpEdit = sender as LookUpEdit;
            if (lookUpEdit == null) return;
            GridControl control = lookUpEdit.Parent as GridControl;
            if (control == this.gridOrder) return;
            GridView view = control.MainView as GridView;

            DataRow row = view.GetDataRow(view.FocusedRowHandle);

            // The lookup's "Value" holds the selected item's JSON. Only a selection whose JSON has
            // a "column" key resets the operator to the first operator item and copies "sysType";
            // the value cell is cleared in every case.
            JSONObject column = lookUpEdit.GetColumnValue("Value") as JSONObject;

            if (column.has("column"))
            {
                JSONObject _operator = this.GetOperator(column);
                if (_operator != null)
                    row["operate"] = _operator.optJSONArray("items").optJSONObject(0).optString("value");
                row["sysType"] = column.optString("sysType");
            }
            row["values"] = string.Empty;
        }

        /// <summary>
        /// The order table's primary key on "column" rejects a second row for the same field. The
        /// rejected row is dropped without the grid's own error dialog, and a warning is shown
        /// instead.
        /// </summary>
        private void gridViewOrder_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            e.ExceptionMode = ExceptionMode.NoAction;
            StatusBarService.SetMessage("排序字段不允许重复，请重新选择.", MessageType.Warning);
        }

        /// <summary>
        /// Shared by both grids. Row, summary and column menus are replaced with a two-item menu
        /// for deleting selected rows or clearing all rows. The Tag marks a menu that was already
        /// replaced.
        /// </summary>
        private void gridViewWhere_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Row || e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Summary || e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
            {
                if (e.Menu == null || e.Menu.Tag == null)
                {
                    DevExpress.XtraGrid.Menu.GridViewMenu menu = new DevExpress.XtraGrid.Menu.GridViewMenu(sender as DevExpress.XtraGrid.Views.Grid.GridView);
                    menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("删除选中行", new EventHandler(OnDeleteRow)));
                    menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("全部清除", new EventHandler(OnClearAll)));
                    menu.Tag = true;
                    e.Menu = menu;
                }
            }
        }

        /// <summary>
        /// Deletes the selected rows of whichever grid currently has focus.
        /// </summary>
        private void OnDeleteRow(object sender, EventArgs e)
        {
            GridView dv = this.VisitActiveView();
            if (dv != null) dv.DeleteSelectedRows();

        }

        /// <summary>
        /// Returns the main view of the focused grid, or null when focus is not on a grid.
        /// </summary>
        private GridView VisitActiveView()
        {
            GridControl dgv = this.ActiveControl as GridControl;
            if (dgv == null) return null;
            GridView dv = dgv.MainView as GridView;
            return dv;
        }

        /// <summary>
        /// Focus comes first so the selection applies to this view, then every row is selected and
        /// deleted.
        /// </summary>
        private void OnClearAll(object sender, EventArgs e)
        {
            GridView dv = this.VisitActiveView();
            if (dv != null)
            {
                dv.Focus();
                dv.SelectAll();
                dv.DeleteSelectedRows();
            }
        }



        /// <summary>
        /// Each radio group under the filter grid receives every extend filter loaded from the
        /// result; each group decides whether it applies.
        /// </summary>
        private void _dataSource_SetExtend(object sender, CustomEventArgs<JSONObject> e)
        {
            foreach (Control l in tabPageFilter.Controls)
            {
                RadioGroup group = l as RadioGroup;
                if (group != null)
                {
                    group.Result = e.Data;
                }
            }
        }

        /// <summary>
        /// Each radio group with a non-null Result adds one entry. These entries come before the
        /// grid's rows in the filter array.
        /// </summary>
        private void _dataSource_GetExtend(object sender, CustomEventArgs<JSONArray> e)
        {
            foreach (Control l in tabPageFilter.Controls)
            {
                RadioGroup group = l as RadioGroup;
                if (group != null)
                {
                    JSONObject result = group.Result;
                    if (result != null)
                    {
                        e.Data.put(result);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the rows that back both grids. The "filter" table holds column, operator, value,
        /// relation and system type. The "order" table holds column and direction, keyed on column.
        /// </summary>
        private class FilterDataSource : DataSet
        {
            public FilterDataSource()
            {
                DataTable filterTable, orderTable;
                DataColumn nodeColumn;

                Type stringType = typeof(System.String);
                filterTable = new DataTable("filter");

                nodeColumn = new DataColumn("column", stringType);
                filterTable.Columns.Add(nodeColumn);

                nodeColumn = new DataColumn("operate", stringType);
                // The defaults give a new row "=", "AND" and "System.String" until they are
                // changed.
                nodeColumn.DefaultValue = "=";
                filterTable.Columns.Add(nodeColumn);

                nodeColumn = new DataColumn("values");
                filterTable.Columns.Add(nodeColumn);

                nodeColumn = new DataColumn("relation", stringType);
                nodeColumn.DefaultValue = "AND";
                filterTable.Columns.Add(nodeColumn);

                nodeColumn = new DataColumn("sysType", stringType);
                nodeColumn.DefaultValue = "System.String";
                filterTable.Columns.Add(nodeColumn);

                this.Tables.Add(filterTable);

                orderTable = new DataTable("order");

                nodeColumn = new DataColumn("column", stringType);
                orderTable.Columns.Add(nodeColumn);
                // The key makes a sort field unique; a duplicate raises the grid's invalid-row
                // handling.
                orderTable.PrimaryKey = new DataColumn[] { nodeColumn };

                nodeColumn = new DataColumn("asc", stringType);
                nodeColumn.DefaultValue = "ASC";
                orderTable.Columns.Add(nodeColumn);

                this.Tables.Add(orderTable);
            }

            /// <summary>
            /// The getter builds fresh JSON from the tables and the radio groups. The setter
            /// appends rows to the existing tables without clearing them.
            /// </summary>
            public JSONObject Result
            {
                get
                {
                    JSONObject json = new JSONObject();
                    JSONArray filters = new JSONArray();
                    if (GetExtend != null)
                    {
                        GetExtend(this, new CustomEventArgs<JSONArray>(filters));
                    }
                    foreach (DataRow row in Tables["filter"].Rows)
                    {
                        string column = row["column"].ToString();
                        // Rows with an empty column are skipped, so a half-entered row is not
                        // exported.
                        if (!string.IsNullOrEmpty(column))
                        {
                            JSONObject filter = new JSONObject();
                            // The single cell value is wrapped in a one-element array, for example
                            // "5" becomes ["5"].
                            filter.put("column", column).put("operate", row["operate"].ToString()).put("values", new JSONArray().put(row["values"].ToString())).put("relation", row["relation"].ToString()).put("sysType", row["sysType"].ToString());
                            filters.put(filter);
                        }
                    }
                    json.put("filter", filters);
                    JSONArray orders = new JSONArray();
                    foreach (DataRow row in Tables["order"].Rows)
                    {
                        // The column indexer is case-insensitive, so "ASC" reads the "asc" column.
                        // The direction becomes true only for "ASC".
                        JSONObject order = new JSONObject().put("column", row["column"]).put("asc", row["ASC"].ToString() == "ASC");
                        orders.put(order);
                    }
                    json.put("order", orders);
                    return json;
                }
                set
                {
                    // A null value loads nothing.
                    if (value != null)
                    {
                        JSONArray filters = value.optJSONArray("filter");
                        for (int n = 0; n < filters.Count; n++)
                        {
                            JSONObject filter = filters.optJSONObject(n);
                            DataTable table = Tables["filter"];
                            // Non-extend filters become grid rows; extend filters go to the radio
                            // groups through SetExtend.
                            if (!filter.optBoolean("extend", false))
                            {
                                DataRow row = table.NewRow();
                                row["column"] = filter.optString("column");
                                // Only the first element of "values" is kept, because a row holds
                                // a single value.
                                row["values"] = filter.optJSONArray("values").optString(0);
                                row["operate"] = filter.optString("operate");
                                row["relation"] = filter.optString("relation");
                                row["sysType"] = filter.optString("sysType");
                                table.Rows.Add(row);
                            }
                            else if (SetExtend != null)
                            {
                                SetExtend(this, new CustomEventArgs<JSONObject>(filter));
                            }
                        }
                        JSONArray orders = value.optJSONArray("order");
                        for (int n = 0; n < orders.Count; n++)
                        {
                            JSONObject order = orders.optJSONObject(n);
                            DataTable table = Tables["order"];
                            DataRow row = table.NewRow();
                            row["column"] = order.optString("column");
                            // A missing "asc" counts as ascending.
                            row["asc"] = order.optBoolean("asc", true) ? "ASC" : "DESC";
                            table.Rows.Add(row);
                        }
                    }
                }
            }

            /// <summary>
            /// Raised once for each extend filter while Result is being set.
            /// </summary>
            public event EventHandler<CustomEventArgs<JSONObject>> SetExtend;

            /// <summary>
            /// Raised at the start of each Result read with the filter array, which the handler
            /// appends entries to.
            /// </summary>
            public event EventHandler<CustomEventArgs<JSONArray>> GetExtend;
        }
    }
}
