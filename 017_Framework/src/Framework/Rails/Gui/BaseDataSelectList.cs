/*
 * A ListView that loads records into a paged C1FlexGrid and lets the user pick one by
 * double-clicking. Setting Item stores the JSON parameter and calls RefreshData. RefreshData
 * remembers the selected row, builds a filter from the parameter and hands it to ListPages, which
 * resets the Pager and binds it. OnEventPaging loads one page into the List grid and returns the
 * total count. After a refresh, the earlier selection is restored, clamped to the new row count. A
 * double-click copies the row's number and name into static fields on BaseDataSelectForm and
 * closes the owning view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Nii.JSON;
using Framework.Rails.Gui.Controls;
using Framework.ActiveRecord;
using C1.Win.C1FlexGrid;
using Framework.WinControls;

namespace Framework.Rails.Gui
{
    public class BaseDataSelectList : ListView
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so a double-click then sets the
        /// selection without closing any view.
        /// </summary>
        private BaseDataSelectView _baseDataSelectView;

        public event EventHandler<CommonEventArgs<int>> RowChanged;
        

        public BaseDataSelectList(BaseDataSelectView baseDataSelectView)
        {
            _baseDataSelectView = baseDataSelectView;
        }
        public BaseDataSelectList() { }

        public JSONObject Item
        {
            // Setting a new parameter reloads the list at once.
            get { return Parameter; }
            set
            {
                Parameter = value;
                RefreshData();
            }
        }


        public C1FlexGrid Grid
        {
            get
            {
                // Null when the base grid is not a C1FlexGrid.
                return base.Grid as C1FlexGrid;
            }
        }
        public override int CurrentRowIndex
        {
            get
            {
                // Any exception while reading Grid.Row is treated as no selection and returns -1.
                try
                {
                    return (Grid == null) ? -1 : Grid.Row;
                }
                catch
                {
                    return -1;
                }
            }
        }

        public C1.Win.C1FlexGrid.Row SelectedDataRow
        {
            get
            {
                if (CurrentRowIndex > -1)
                    return Grid.Rows[CurrentRowIndex] as C1.Win.C1FlexGrid.Row;
                else
                    return null;
            }
        }
        public override DataRow SelectedRow
        {
            get
            {
                DataRow dataRow = null;
                // Only rows bound through a DataRowView whose table has an "id" column count as
                // selected; otherwise the result is null.
                if (SelectedDataRow != null && SelectedDataRow.DataSource != null)
                {
                    object dr = SelectedDataRow.DataSource;
                    if (dr != null)
                    {
                        DataRowView drv = dr as DataRowView;
                        dataRow = drv.Row as DataRow;
                        if (!dataRow.Table.Columns.Contains("id"))
                            dataRow = null;
                    }
                }
                return dataRow;
            }
        }
            

        public override void RefreshData()
        {    
                // The selection is captured before reloading so it can be restored afterwards;
                // with RowSel 0 or no grid it falls back to row 0.
                int selectRowIndex = 0;
                FlexGrid dataList = this.xmlLoader.Get("List") as FlexGrid;
                if (dataList != null && dataList.RowSel > 0)
                {
                    selectRowIndex = dataList.RowSel;
                }

                if (ModelView != null)
                {

                    string dsName = ModelView.optString("dataset");
                    if (!String.IsNullOrEmpty(dsName))
                    {
                        // A fresh recordset is built from the view's dataset name on every
                        // refresh.
                        AR = new ActiveRecordset(dsName);

                        //因为传入的数据为number，所以需要过滤出目录级别大于当前传入的Number的那些分类里的料品。
                        if (Parameter.has("itemGroup_id"))
                        {
                            // An itemGroup_id of 0 means no category filter, so only the caller's
                            // condition applies.
                            if (Parameter.optInt("itemGroup_id") == 0)
                                ListPages(Parameter.optString("condition"));
                            else
                            {
                                // Matches the group with the given number and every group under
                                // it. For example, number "01" matches "01" and "01.02" but not
                                // "010". Single quotes in the number are doubled.
                                string categoryCondition = String.Format(
                                        "[itemGroup_id] IN (SELECT id FROM itemGroup WHERE [itemGroup].[number] = '{0}' OR [itemGroup].[number] LIKE '{0}.%')",
                                        (Parameter.optString("itemGroup_number") ?? string.Empty).Replace("'", "''"));
                                // With an empty caller condition this is just the category filter;
                                // otherwise " AND condition" is appended.
                                string condition = String.Format("{0} {1} ", categoryCondition, 
                                    (string.IsNullOrEmpty(Parameter.optString("condition", string.Empty)) ? string.Empty : " AND " + Parameter.optString("condition")));
                                ListPages(condition);
                            }
                        }
                        else
                            ListPages(string.Empty);

                        if (dataList != null && dataList.Rows.Count > 0)
                        {
                            // Keeps the old index in range. For example, a previous row 12 with
                            // only 5 rows now selects row 4.
                            if (dataList.Rows.Count <= selectRowIndex)
                                selectRowIndex = dataList.Rows.Count - 1;
                            dataList.Select(selectRowIndex, -1);
                        }
                    }
                }
        }

        /// <summary>Lists the records of the condition a page at a time through the view's Pager.</summary>
        void ListPages(string condition)
        {
            // Paging restarts at page 1 for each new condition. The paged query gets its single
            // quotes doubled, while the count query receives the condition unchanged.
            Pager pager = xmlLoader.Get("Pager") as Pager;
            pager.PageCurrent = 1;
            pager.SqlConditionForCount = condition;
            pager.SqlCondition = condition.Replace("'", "''");
            pager.Bind();
        }

        /// <summary>The Pager's page: loaded into the list; gives the count of all pages' records.</summary>
        protected int OnEventPaging(EventPagingArg e)
        {
            // Table name, key and ordering come from the model view's PagerParameter; page size
            // and conditions come from the Pager. The first result table is bound to the List
            // grid, and the whole set becomes this view's DataSource.
            Pager pager = xmlLoader.Get("Pager") as Pager;
            JSONObject pagerParameter = ModelView.optJSONObject("PagerParameter");
            PageData pageData = new PageData();
            pageData.TableName = pagerParameter.optString("PagerTableName");
            pageData.PrimaryKey = pagerParameter.optString("PagerPrimaryKey");
            pageData.OrderStr = pagerParameter.optString("PagerOrderStr");
            pageData.PageIndex = e.PageIndex;
            pageData.PageSize = pager.PageSize;
            pageData.QueryCondition = pager.SqlCondition;
            pageData.QueryConditionForCount = pager.SqlConditionForCount;
            pageData.QueryFieldName = "*";
            DataSet ds = pageData.QueryDataTable();
            this.DataSource = ds;
            FlexGrid grid = xmlLoader.Get("List") as FlexGrid;
            if (grid != null)
                grid.DataSource = ds.Tables[0];
            return pageData.TotalCount;
        }

        /// <summary>
        /// The selected row must contain "number" and "name" columns.
        /// </summary>
        protected override void OnDoubleClick(object sender, EventArgs e)
        {
            if (SelectedRow != null)
            {
                
                DataRow dr = this.SelectedRow as DataRow;
                string number = dr["number"].ToString();
                string name = dr["name"].ToString();
                
                // The choice is passed back through static fields, so it is shared by all
                // instances.
                BaseDataSelectForm.selectNumber = number;
                BaseDataSelectForm.selectName = name;
				
                if (_baseDataSelectView != null)
                {
                    _baseDataSelectView.OnExitBtnClicked();
                }
            }
        }
    }
}
