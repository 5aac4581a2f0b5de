/*
 * Shows a grid of report filter conditions and turns what the user enters into a filter JSON
 * object. OnInitialize builds one DataTable row per field-operator pair from base._columns and
 * binds the table to the grid. As each row is added, flexGrid_GridChanged sets that grid row's
 * data type and any value list or lookup editor. Up to two radio groups, for date and status,
 * appear when a matching value list and column exist. OnReturnResult writes the rows and the
 * visible radio group results into _result["filter"], and earlier values in _result fill in the
 * grid again the next time it is initialized.
 */
namespace Framework.Filter.Generic
{
    using C1.Win.C1FlexGrid;
    using Framework.Kernel;
    using Framework.Picklist;
    using Nii.JSON;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class ReportFilterPanel : AbstractFilterPanel
    {
        private DataTable _dataSource;
        private System.Collections.Generic.Dictionary<string, string> _operatorTable;
        private C1.Win.C1FlexGrid.C1FlexGrid flexGrid;
        private System.ComponentModel.IContainer components = null;
        private RadioGroup _radioGroupDate;
        private RadioGroup _radioGroupStatus;
        private TabControl tabControl;
        private TabPage tabPageFilter;

        public ReportFilterPanel()
        {
            // The order matters: InitializeComponent creates flexGrid and tabPageFilter, which
            // AddColumnsToGrid and AddRadioGroups then use.
            this.InitializeComponent();
            this.AddColumnsToGrid();
            this.InitDataSource();
            this.AddRadioGroups();
        }

        /// <summary>
        /// Column names "caption" and "values" match DataTable column names, and
        /// AutoGenerateColumns is false, so binding shows only these two table columns. The caption
        /// column is read-only, and only values can be edited.
        /// </summary>
        private void AddColumnsToGrid()
        {
            C1.Win.C1FlexGrid.Column col = this.flexGrid.Cols.Add();
            C1.Win.C1FlexGrid.Column column2 = this.flexGrid.Cols.Add();
            col.Caption = "过滤条件名";
            col.Name = "caption";
            col.Width = 0xee;
            col.AllowEditing = false;
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            col.Style.BackColor = Color.Ivory;
            column2.Caption = "过滤条件值";
            column2.Name = "values";
            column2.Width = 50;
        }

        /// <summary>
        /// Both groups start hidden and empty, docked at the bottom of the filter tab, and only
        /// InitRadioGroup fills them and makes them visible.
        /// </summary>
        private void AddRadioGroups()
        {
            this._radioGroupDate = new RadioGroup(this.tabPageFilter);
            this._radioGroupDate.Caption = null;
            this._radioGroupDate.Data = null;
            this._radioGroupDate.DataSource = null;
            this._radioGroupDate.Dock = DockStyle.Bottom;
            this._radioGroupDate.Location = new Point(3, 0x182);
            this._radioGroupDate.Name = "radioGroupState";
            this._radioGroupDate.Result = null;
            this._radioGroupDate.Size = new Size(0x1db, 0x18);
            this._radioGroupDate.TabIndex = 3;
            this._radioGroupDate.Value = "";
            this._radioGroupDate.Visible = false;
            this._radioGroupDate.BackColor = Color.FromArgb(240, 240, 240);
            this._radioGroupStatus = new RadioGroup(this.tabPageFilter);
            this._radioGroupStatus.Caption = null;
            this._radioGroupStatus.Data = null;
            this._radioGroupStatus.DataSource = null;
            this._radioGroupStatus.Dock = DockStyle.Bottom;
            this._radioGroupStatus.Location = new Point(3, 0x16a);
            this._radioGroupStatus.Name = "radioGroupStatus";
            this._radioGroupStatus.Result = null;
            this._radioGroupStatus.Size = new Size(0x1db, 0x18);
            this._radioGroupStatus.TabIndex = 3;
            this._radioGroupStatus.Value = "";
            this._radioGroupStatus.Visible = false;
            this._radioGroupStatus.BackColor = Color.FromArgb(240, 240, 240);
        }

        /// <summary>
        /// The field's "operator" string, "=" by default, is split on commas, and one row is made
        /// for each part: "=,&gt;" gives an "=" row and a "&gt;" row for the same column.
        /// </summary>
        private void AddToDataSource(JSONObject field)
        {
            string[] strArray = field.optString("operator", "=").Split(new char[] { ',' });
            if (strArray.Length == 1)
            {
                this.AddToDataSource(field, strArray[0].Trim());
            }
            else
            {
                for (int i = 0; i < strArray.Length; i++)
                {
                    this.AddToDataSource(field, strArray[i].Trim());
                }
            }
        }

        /// <summary>
        /// The caption joins the field caption and the operator's text from OperatorTable. The
        /// Dictionary indexer throws KeyNotFoundException if opt is not a key there.
        /// </summary>
        private void AddToDataSource(JSONObject field, string opt)
        {
            DataRow row = this._dataSource.NewRow();
            string str = field.optString("column");
            row["column"] = str;
            row["operate"] = opt;
            row["caption"] = field.optString("caption") + this.OperatorTable[opt];
            row["sysType"] = field.optString("sysType");
            row["filter_input"] = field.optBoolean("filter_input", false);
            row["operation"] = this.GetOperationString(field);
            // Restores the value saved for this column and operator by an earlier OnReturnResult,
            // or null.
            row["values"] = this.GetFilterValue(str, opt);
            this._dataSource.Rows.Add(row);
            // A field whose _name starts with "@" and becomes "status" after trimming '@' from
            // both ends and lowercasing is removed at once, so it never reaches OnReturnResult or
            // the required-input check.
            if (field.optString("_name", string.Empty).StartsWith("@") && (field.optString("_name", string.Empty).Trim(new char[] { '@' }).ToLower() == "status"))
            {
                this._dataSource.Rows.Remove(row);
            }
        }

        /// <summary>
        /// index is the DataTable row, and currentRow is the matching grid row. The row's
        /// "operation" JSON picks the editing aid, and any type other than "valuelist" or "lookup"
        /// leaves the row unchanged.
        /// </summary>
        private void DoOperation(Row currentRow, int index)
        {
            JSONObject obj2 = new JSONObject(this._dataSource.Rows[index]["operation"] as string);
            string str = obj2.optString("type");
            if (str == "valuelist")
            {
                JSONObject obj3 = base.GetValuelist(obj2.optString("name"));
                System.Collections.IDictionary dataMap = new System.Collections.Hashtable();
                // A value list that is not found leaves an empty map. Hashtable.Add throws if two
                // items share the same value.
                if (obj3 != null)
                {
                    JSONArray array = obj3.optJSONArray("items");
                    for (int i = 0; i < array.Count; i++)
                    {
                        JSONObject obj4 = array.optJSONObject(i);
                        dataMap.Add(obj4.optString("value"), obj4.optString("text"));
                    }
                }
                currentRow.DataMap = dataMap;
            }
            else if (str == "lookup")
            {
                Framework.Picklist.MultiGrid grid = new Framework.Picklist.MultiGrid();
                JSONObject obj5 = RailsService.Get("view", obj2.optString("name"));
                // The fetched view gets the "condition" string, empty by default, and the lookup
                // uses the "key" column, "number" by default.
                grid.View = obj5.put("condition", obj2.optString("condition", string.Empty));
                grid.KeyColumn = obj2.optString("key", "number");
                grid.StyleInfo = "EmptyArea{BackColor:White;Border:Flat,1,ControlDarkDark,Both;}";
                currentRow.Editor = grid;
            }
        }

        /// <summary>
        /// Returns the first element of the first filter entry in _result that matches both column
        /// and operate and has at least one value. Entries with an empty values array are skipped.
        /// </summary>
        private object GetFilterValue(string column, string operate)
        {
            if (base._result != null)
            {
                JSONArray array = base._result.optJSONArray("filter");
                for (int i = 0; i < array.Count; i++)
                {
                    JSONObject obj2 = array.optJSONObject(i);
                    JSONArray array2 = obj2.optJSONArray("values");
                    if ((array2.Count > 0) && ((obj2.optString("column") == column) && (obj2.optString("operate") == operate)))
                    {
                        return array2[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the radio group entry saved earlier: only filter entries marked "extend" and whose
        /// column equals the group's column Number.
        /// </summary>
        private JSONObject GetRadioGroupValue(string number)
        {
            if (base._result == null)
            {
                return null;
            }
            JSONArray array = base._result.optJSONArray("filter");
            for (int i = 0; i < array.Count; i++)
            {
                JSONObject obj2 = array.optJSONObject(i);
                if (obj2.optBoolean("extend") && (obj2.optString("column") == number))
                {
                    return obj2;
                }
            }
            return null;
        }

        /// <summary>
        /// Serializes the field's "operate" object, and an empty string stands for "none", which
        /// OperationDefined checks.
        /// </summary>
        private string GetOperationString(JSONObject field)
        {
            JSONObject obj2 = field.optJSONObject("operate");
            if (obj2 != null)
            {
                return obj2.ToString();
            }
            return string.Empty;
        }

        private void InitDataSource()
        {
            this._dataSource = new DataTable();
            Type type = typeof(string);
            this._dataSource.Columns.Add(new DataColumn("column", type));
            this._dataSource.Columns.Add(new DataColumn("caption", type));
            this._dataSource.Columns.Add(new DataColumn("sysType", type));
            this._dataSource.Columns.Add(new DataColumn("operate", type));
            this._dataSource.Columns.Add(new DataColumn("relation", type));
            this._dataSource.Columns.Add(new DataColumn("operation", type));
            this._dataSource.Columns.Add(new DataColumn("filter_input", typeof(bool)));
            // No type is given, so "values" holds object and can take whatever the grid editor
            // produces for each row's DataType.
            this._dataSource.Columns.Add(new DataColumn("values"));
        }

        private void InitRadioGroup(RadioGroup group, string valuelist)
        {
            JSONObject radioGroupInfo = base.GetValuelist(valuelist);
            // Matches the column whose Number ends with the value list's "column". Columns named
            // with the "@bill_on" prefix, in any case, are skipped, and so is no match, and then
            // the group stays hidden.
            ItemData<JSONObject> data = base._columns.Find(match => match.Number.EndsWith(radioGroupInfo.optString("column")));
            if ((data != null) && !data.Value.optString("_name", string.Empty).StartsWith("@bill_on", StringComparison.CurrentCultureIgnoreCase))
            {
                System.Collections.Generic.List<ItemData<JSONObject>> list = new System.Collections.Generic.List<ItemData<JSONObject>>();
                JSONArray array = radioGroupInfo.optJSONArray("items");
                for (int i = 0; i < array.Count; i++)
                {
                    JSONObject item = array.optJSONObject(i);
                    list.Add(new ItemData<JSONObject>(item.optString("text"), item, item.optString("value")));
                }
                group.Caption = radioGroupInfo.optString("caption");
                group.DataSource = list;
                group.Visible = true;
                group.Data = data;
                // Restores the group's earlier selection from _result, or null when none was
                // saved.
                group.Result = this.GetRadioGroupValue(data.Number);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportFilterPanel));
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.flexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageFilter.SuspendLayout();
            this.flexGrid.BeginInit();
            this.tabControl.SuspendLayout();
            base.SuspendLayout();
            this.tabPageFilter.Controls.Add(this.flexGrid);
            this.tabPageFilter.Location = new Point(4, 0x15);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFilter.Size = new Size(0x140, 0x123);
            this.tabPageFilter.TabIndex = 0;
            this.tabPageFilter.Text = "过滤";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            this.flexGrid.AllowDragging = AllowDraggingEnum.None;
            this.flexGrid.AllowSorting = AllowSortingEnum.None;
            this.flexGrid.AutoGenerateColumns = false;
            this.flexGrid.AutoResize = false;
            this.flexGrid.BackColor = Color.White;
            this.flexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.flexGrid.ColumnInfo = "0,0,0,0,0,0,Columns:";
            this.flexGrid.Dock = DockStyle.Fill;
            this.flexGrid.ExtendLastCol = true;
            this.flexGrid.ForeColor = Color.Black;
            this.flexGrid.Location = new Point(3, 3);
            this.flexGrid.Name = "flexGrid";
            this.flexGrid.Rows.DefaultSize = 0x12;
            this.flexGrid.Size = new Size(0x13a, 0x11d);
            this.flexGrid.StyleInfo = resources.GetString("flexGrid.StyleInfo");
            this.flexGrid.TabIndex = 1;
            this.flexGrid.GridChanged += new GridChangedEventHandler(this.flexGrid_GridChanged);
            this.tabControl.Controls.Add(this.tabPageFilter);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(0x148, 0x13c);
            this.tabControl.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.tabControl);
            base.Name = "ReportFilterPanel";
            base.Size = new Size(0x148, 0x13c);
            this.tabPageFilter.ResumeLayout(false);
            this.flexGrid.EndInit();
            this.tabControl.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public override void OnInitialize()
        {
            // Clearing first means a second OnInitialize does not duplicate rows.
            this._dataSource.Clear();
            // Bound before the rows are built: binding a filled table raises no RowAdded, and
            // each row's type, map and editor are set in flexGrid_GridChanged as it is added.
            this.flexGrid.DataSource = this._dataSource;
            for (int i = 0; i < base._columns.Count; i++)
            {
                JSONObject field = base._columns[i].Value;
                this.AddToDataSource(field);
            }
            this.InitRadioGroup(this._radioGroupDate, "VLDateRadioGroup");
            this.InitRadioGroup(this._radioGroupStatus, "VLStatusRadioGroup");
        }

        /// <summary>
        /// Each row becomes a filter entry with relation "AND" and a values array of one element,
        /// even when that element is DBNull. The visible radio groups add their Result objects
        /// after the rows, status first and then date.
        /// </summary>
        public override void OnReturnResult()
        {
            JSONArray array3 = new JSONArray();
            foreach (DataRow row in this._dataSource.Rows)
            {
                JSONObject obj4 = new JSONObject();
                obj4.put("column", row["column"]).put("sysType", row["sysType"]).put("operate", row["operate"]).put("relation", "AND").put("values", new JSONArray().put(row["values"]));
                array3.put(obj4);
            }
            if (this._radioGroupStatus.Visible)
            {
                array3.put(this._radioGroupStatus.Result);
            }
            if (this._radioGroupDate.Visible)
            {
                array3.put(this._radioGroupDate.Result);
            }
            if (base._result == null)
            {
                base._result = new JSONObject();
            }
            // "filter" and "order" are replaced every time, and any other keys already in _result
            // are kept.
            base._result.put("filter", array3).put("order", new JSONArray());
        }

        /// <summary>
        /// Takes the DataTable index, not the grid row index.
        /// </summary>
        private bool OperationDefined(int index)
        {
            return (((this._dataSource.Rows[index]["operation"] as string) != string.Empty) ? true : false);
        }

        /// <summary>
        /// Only the Close message is checked: the first row marked filter_input with a DBNull or
        /// empty value posts an error naming its caption and returns false. Every other message
        /// returns true.
        /// </summary>
        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            if (message == DialogMessage.Close)
            {
                foreach (DataRow row in this._dataSource.Rows)
                {
                    if (((bool) row["filter_input"]) && ((row["values"] == DBNull.Value) || string.IsNullOrEmpty(row["values"].ToString())))
                    {
                        StatusBarService.SetMessage(string.Format("必须输入查询字段'{0}'的值.", row["caption"]), MessageType.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        private void flexGrid_GridChanged(object sender, GridChangedEventArgs e)
        {
            if (e.GridChangedType == GridChangedTypeEnum.RowAdded)
            {
                // The new row is the grid's last. The post-decrement reads it at Rows.Count - 1
                // and then moves index back by one for the header row. For example, the first data
                // row is grid row 1 and DataTable row 0.
                int index = this.flexGrid.Rows.Count - 1;
                Row row = this.flexGrid.Rows[index--];
                string str = this._dataSource.Rows[index]["sysType"] as string;
                // sysType is used as a type name for Type.GetType, which returns null for names it
                // cannot resolve.
                row.DataType = Type.GetType(str);
                if (this.OperationDefined(index))
                {
                    this.DoOperation(row, index);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loaded once, on first use, from the "VLOperatorCaption" value list, mapping operator
        /// value to display text. Dictionary.Add throws if two items share a value.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> OperatorTable
        {
            get
            {
                if (this._operatorTable == null)
                {
                    this._operatorTable = new System.Collections.Generic.Dictionary<string, string>();
                    JSONObject obj2 = RailsService.Get("valuelist");
                    JSONArray array = obj2.optJSONObject("VLOperatorCaption").optJSONArray("items");
                    for (int i = 0; i < array.Count; i++)
                    {
                        JSONObject obj3 = array.optJSONObject(i);
                        this._operatorTable.Add(obj3.optString("value"), obj3.optString("text"));
                    }
                }
                return this._operatorTable;
            }
        }
    }
}
