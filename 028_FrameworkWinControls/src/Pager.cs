/*
 * Provides a page bar and a paged table query. Pager clamps each button's target page, asks the
 * EventPaging handler to load that page and rebuilds its label from the returned count. PageData
 * counts the matching rows, fetches the top PageIndex*PageSize rows and drops the rows of earlier
 * pages.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Framework.ActiveRecord;

namespace Framework.WinControls
{
    public class EventPagingArg : EventArgs
    {
        public EventPagingArg(int pageIndex) { PageIndex = pageIndex; }

        public int PageIndex { get; private set; }
    }

    /// <summary>Loads one page; returns the number of records of all pages.</summary>
    public delegate int EventPagingHandler(EventPagingArg e);

    /// <summary>
    /// Page bar of a list: first/previous/next/last and "page x of y". Bind() asks the list (the
    /// EventPaging handler) to load page PageCurrent, which answers with the record count.
    /// </summary>
    public class Pager : UserControl
    {
        public BindingSource bindingSource = new BindingSource();
        public BindingNavigator bindingNavigator = new BindingNavigator(false) { Dock = DockStyle.Fill };
        readonly ToolStripLabel label = new ToolStripLabel();
        /// <summary>
        /// Stays 1 until the first Bind, so before then every button clamps to page 1 and does
        /// nothing.
        /// </summary>
        int pageCount = 1;

        public event EventPagingHandler EventPaging;

        public Pager()
        {
            PageCurrent = 1;
            PageSize = 1000;
            Height = 25;
            bindingNavigator.Items.Add(new ToolStripButton("首页", null, delegate { Go(1); }));
            bindingNavigator.Items.Add(new ToolStripButton("上页", null, delegate { Go(PageCurrent - 1); }));
            bindingNavigator.Items.Add(new ToolStripButton("下页", null, delegate { Go(PageCurrent + 1); }));
            bindingNavigator.Items.Add(new ToolStripButton("末页", null, delegate { Go(pageCount); }));
            bindingNavigator.Items.Add(label);
            Controls.Add(bindingNavigator);
        }

        public int PageCurrent { get; set; }

        public int PageSize { get; set; }

        public string SqlCondition { get; set; }

        public string SqlConditionForCount { get; set; }

        public void Bind()
        {
            // Without a handler the total is 0, shown as one empty page.
            int total = EventPaging == null ? 0 : EventPaging(new EventPagingArg(PageCurrent));
            // Ceiling division with a floor of one page: 2500 records at 1000 a page give (2500 +
            // 999) / 1000 = 3 pages. The inner Math.Max keeps a PageSize of 0 from dividing by
            // zero.
            pageCount = Math.Max(1, (total + PageSize - 1) / Math.Max(1, PageSize));
            label.Text = string.Format("第{0}/{1}页 共{2}条", PageCurrent, pageCount, total);
        }

        void Go(int page)
        {
            // Previous on page 1 or Next on the last page clamps to the current page and returns
            // without reloading.
            page = Math.Max(1, Math.Min(pageCount, page));
            if (page == PageCurrent) return;
            PageCurrent = page;
            Bind();
        }
    }

    /// <summary>
    /// One page of a table: the rows after the first (PageIndex - 1) * PageSize in OrderStr order.
    /// QueryCondition comes quoted for a string literal (quotes doubled); QueryConditionForCount as is.
    /// </summary>
    public class PageData
    {
        public string TableName { get; set; }
        public string PrimaryKey { get; set; }
        public string OrderStr { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string QueryCondition { get; set; }
        public string QueryConditionForCount { get; set; }
        public string QueryFieldName { get; set; }
        public int TotalCount { get; private set; }

        public DataSet QueryDataTable()
        {
            string order = string.IsNullOrEmpty(OrderStr) ? PrimaryKey : OrderStr;
            DataSet count = ActiveRecordset.ExecuteDataSet(string.Format("SELECT COUNT(*) FROM {0}{1}",
                TableName, string.IsNullOrEmpty(QueryConditionForCount) ? "" : " WHERE " + QueryConditionForCount));
            // Set from the first cell of the count result before the page query runs.
            TotalCount = Convert.ToInt32(count.Tables[0].Rows[0][0]);
            // TOP fetches every row up to the end of the requested page, e.g. PageIndex 3 with
            // PageSize 50 fetches 150 rows; doubled quotes in QueryCondition become single ones
            // first.
            DataSet ds = ActiveRecordset.ExecuteDataSet(string.Format("SELECT TOP {0} {1} FROM {2}{3} ORDER BY {4}",
                PageIndex * PageSize, QueryFieldName, TableName,
                string.IsNullOrEmpty(QueryCondition) ? "" : " WHERE " + QueryCondition.Replace("''", "'"), order));
            // Rows of earlier pages are removed from the end backwards so indexes stay valid; in
            // the example, rows 99 down to 0 go and rows 100 to 149 remain. Min keeps a short
            // result in range, which then ends up empty.
            for (int i = Math.Min(ds.Tables[0].Rows.Count, (PageIndex - 1) * PageSize) - 1; i >= 0; i--) ds.Tables[0].Rows.RemoveAt(i);
            ds.AcceptChanges();
            return ds;
        }
    }
}
