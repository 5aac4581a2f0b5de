/*
 * Grid-backed list views driven by JSON parameters. ListView stores the condition, order and bill
 * view name from the parameter given to Show, then reloads by building an ActiveRecordset over the
 * model view's "dataset" and calling Find with the whole Parameter object; RefreshData(condition,
 * order) and Filter both write into Parameter before reloading. PickList turns this into a
 * read-only selection dialog: Search(string) turns typed words into a SQL LIKE condition over
 * searchable fields, its RefreshData finds by that condition string, and button actions and
 * double-click set the owner form's DialogResult.
 */
using System;
using System.Data;
using DevExpress.XtraGrid;
using Framework.ActiveRecord;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using Nii.JSON;
using Framework.Base.Gui;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Description of ListView.
    /// </summary>
    [Serializable()]
    public class ListView : DefaultView,IFilterable
    {
        private string condition = string.Empty;
        private string order = string.Empty;
        private string billViewName = string.Empty;
        /// <summary>
        /// Condition and Order mirror the "condition" and "order" parameter entries;
        /// ListView.RefreshData queries with Parameter instead, while PickList.RefreshData reads
        /// Condition directly.
        /// </summary>
        protected string Condition
        {
            get
            {
                return condition;
            }
            set
            {
                condition = value;
            }
        }
        protected string Order
        {
            get
            {
                return order;
            }
            set
            {
                order = value;
            }
        }
        /// <summary>
        /// Filled from the parameter key "billType", not "billViewName".
        /// </summary>
        protected string BillViewName
        {
            get
            {
                return billViewName;
            }
            set
            {
                billViewName = value;
            }
        }
        public override void Show(string name,JSONObject parameter)
        {
            Show(name, parameter, null);
        }
        /// <summary>
        /// With a null parameter, base.Show and the three field updates are skipped and only
        /// RefreshData runs.
        /// </summary>
        public override void Show(string name,Nii.JSON.JSONObject parameter,DataSet ds)
        {
            if (parameter != null)
            {
                base.Show(name, parameter, ds);
                // Missing keys become empty strings, never null.
                this.Condition = parameter.optString("condition", string.Empty);
                this.Order = parameter.optString("order", string.Empty);
                this.billViewName = parameter.optString("billType", string.Empty);
            }
            // RefreshData is virtual, so for a PickList this runs PickList's override.
            RefreshData();
        }

        /// <summary>
        /// ModifyType is reset to "View" on every reload; when ModelView has no "dataset" entry, AR
        /// and DataSource are left as they were.
        /// </summary>
        public override void RefreshData()
        {
            using (WaitCursor cur = new WaitCursor())
            {
                ModifyType = "View";
                string datasource = ModelView.optString("dataset");
                if (!string.IsNullOrEmpty(datasource))
                {
                    AR = new ActiveRecordset(datasource);
                    DataSource = AR.Find(Parameter);
                }
            }
        }
        public override void RefreshData(string condition, string order)
        {
            this.Condition = condition;
            this.Order = order;
            // Also written into Parameter because ListView.RefreshData passes Parameter to Find
            // and never reads the Condition and Order fields.
            Parameter.put("condition", condition);
            Parameter.put("order", order);
            RefreshData();
        }
        /// <summary>
        /// ViewService is seeded with an empty JSONObject for this ViewName; a null result leaves
        /// everything unchanged, otherwise its keys are merged into the current Parameter before
        /// the reload.
        /// </summary>
        public virtual void Filter()
        {
           JSONObject  parameter= ViewService.GetParameter(ViewName, new JSONObject());
           if (parameter != null)
           {
                //将当前参数融合
                Parameter.Merge(parameter);
                RefreshData();
           }
        }
    }

}
namespace Framework.Rails.Gui.Applets
{
    /// <summary>
    /// Selection dialog over a list; Owner must be assigned before Select or Cancel runs, since
    /// both set owner.DialogResult.
    /// </summary>
    class PickList : ListView
    {
        DataRow selectedRow = null;
        DataRow[] selectedRows = null;
        System.Windows.Forms.Form owner = null;
        DevExpress.XtraGrid.Views.Grid.GridView gridView = null;
        public DataRow SelectedRow
        {
            get
            {
                return selectedRow;
            }
        }
        /// <summary>
        /// Rebuilt on each get from the grid's selected row handles once a focus change has cached
        /// gridView, e.g. handles [0, 2] give two DataRows; before that, or when no handles come
        /// back, the last cached array (initially null) is returned.
        /// </summary>
        public DataRow[] SelectedRows
        {
            get
            {
                if (this.gridView != null)
                {
                    int[] rows = this.gridView.GetSelectedRows();
                    if (rows != null)
                    {//填充rows对应的datarows
                        System.Collections.Generic.List<DataRow> list = new System.Collections.Generic.List<DataRow>();
                        for (int i = 0; i < rows.Length; i++)
                        {
                            list.Add(this.gridView.GetDataRow(rows[i]));
                        }

                        this.selectedRows = list.ToArray();
                    }
                }

                return selectedRows;
            }
        }

        public System.Windows.Forms.Form Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }
        /// <summary>
        /// Taken from the "filter" key and ANDed onto the condition in Search(string).
        /// </summary>
        private string base_filter = string.Empty;
        /// <summary>
        /// base.Show has already run RefreshData before base_filter is read, so the filter first
        /// applies at the next Search(string); afterwards the "List" control is made read-only.
        /// </summary>
        public override void Show(string name, JSONObject parameter)
        {
            base.Show(name, parameter);
            if (parameter != null)
            {
                this.base_filter = parameter.optString("filter");
            }
            //change to readonly
            object _obj = this.xmlLoader.Get("List");

            if (_obj != null)
                this.xmlLoader.SetValue(_obj, "ReadOnly", true);
        }
        /// <summary>
        /// Queries with the Condition string rather than Parameter; when Condition is empty no
        /// query runs and the grid keeps its previous data, so the first load shows rows only if
        /// the show parameter carried a "condition".
        /// </summary>
        public override void RefreshData()
        {
            using (WaitCursor cur = new WaitCursor())
            {
                string datasource = ModelView.optString("dataset");
                if (!string.IsNullOrEmpty(datasource)
                    && !string.IsNullOrEmpty(this.Condition))
                {
                    AR = new ActiveRecordset(datasource);
                    AR.Find(this.Condition);
                    DataSource = AR.DataSet;
                }
            }
        }
        /// <summary>
        /// An action with an empty "invoke" does nothing, not even the base handler; unknown names
        /// go to the base class.
        /// </summary>
        protected override void OnInvokeMethod(object sender, EventArgs e)
        {
            JSONObject action = this.Get(sender);
            string invoke = action.optString("invoke");
            if (!string.IsNullOrEmpty(invoke))
            {
                switch (invoke)
                {
                    case "Search":
                        Search();
                        break;
                    case "Select":
                        SelectItem();
                        break;
                    case "Cancel":
                        Cancel();
                        break;
                    default:
                        base.OnInvokeMethod(sender, e);
                        break;
                }
            }
        }
        public void SelectItem()
        {
            // Setting DialogResult on a modal form closes it; the caller then reads SelectedRow or
            // SelectedRows.
            owner.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        public void Cancel()
        {
            // Cleared so a caller reading SelectedRow after Cancel gets null.
            selectedRow = null;
            owner.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        public void Search()
        {
            RefreshData();
        }
        protected override void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The grid is cached here so SelectedRows can later ask it for the multi-row
            // selection.
            gridView = (GridView)sender;
            selectedRow = gridView.GetDataRow(e.FocusedRowHandle);
        }

        protected override void OnDoubleClick(object sender, EventArgs e)
        {
            this.SelectItem();
        }
        /// <summary>
        /// Builds an OR chain of LIKE tests on one column from the words of findPattern, skipping
        /// words starting with "/" and doubling single quotes; e.g. "ab /x cd" on column name gives
        /// " [name] like N'%ab%'OR [name] like N'%cd%'".
        /// </summary>
        private string GetPattern(string name)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string[] patterns = findPattern.Split(new char[] { ' ' });
            //排除掉/开头的pattern
            for (int i = 0; i < patterns.Length; i++)
            {
                string _pattern = patterns[i].Trim();
                if (_pattern.StartsWith("/"))
                    continue;
                if (!string.IsNullOrEmpty(_pattern))
                {
                    sb.AppendFormat(
                        "{0} [{1}] like N'%{2}%'",
                        string.IsNullOrEmpty(sb.ToString()) ? "" : "OR",
                        name,
                        _pattern.Replace("'", "''")
                        );
                }
            }
            return sb.ToString();
        }
        private string findPattern = string.Empty;
        /// <summary>
        /// Repeating the last pattern returns without querying; only the first entry of "tables" is
        /// searched, and the positional indexers yield key names that are then looked up.
        /// </summary>
        public void Search(string findPattern)
        {
            if (this.findPattern == findPattern)
                return;
            this.findPattern = findPattern;
            JSONObject tables = this.ModelDataSet.optJSONObject("tables");
            JSONObject table = tables.optJSONObject(tables[0]);
            JSONObject fields = table.optJSONObject("fields");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < fields.Count; i++)
            {
                string fname = fields[i];
                JSONObject field = fields.optJSONObject(fname);
                string findName = GetPattern(fname);
                // Non-searchable fields, and fields when every word was skipped, add nothing; a
                // blank pattern yields an empty condition.
                if (field.optBoolean("searchable", false) && !string.IsNullOrEmpty(findName))
                {
                    sb.AppendFormat(
                        " {0} {1} ",
                        string.IsNullOrEmpty(sb.ToString()) ? "" : "OR",
                        findName
                        );
                }
            }
            string condition = sb.ToString();

            // Each extra clause wraps what came before, e.g. condition c with view condition v
            // becomes "  (c) And  (v) ", or just "  (v) " when c is empty; base_filter is then
            // added the same way.
            if (!string.IsNullOrEmpty(ModelView.optString("condition", string.Empty)))
            {
                condition = string.Format(
                    " {0} ({1}) ",
                    string.IsNullOrEmpty(condition.Trim()) ? "" : " (" + condition + ") And ",
                    ModelView.optString("condition", string.Empty));
            }
            if(!string.IsNullOrEmpty(this.base_filter))
            {
                condition = string.Format(
                    " {0} ({1}) ",
                    string.IsNullOrEmpty(condition.Trim()) ? "" : " (" + condition + ") And ",
                    this.base_filter);
            }
            this.Condition = condition;
            RefreshData();
        }
    }
}
