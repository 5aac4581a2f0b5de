/*
 * Chart view that, when loaded, fetches one DataTable and binds it, with the model's "chartAreas"
 * JSON object, to the MutilSeriesChart the xmlLoader holds under "Chart". The data come from the
 * named dataset queried with the view's Parameter, or else from the model's chartSql text. When
 * neither is set, or the table has no rows, the chart is left unbound.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using Framework.Rails.Gui.Controls;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 多序列图表视图：模型的 dataset 或 chartSql 取数，按 chartAreas 绑定到控件 "Chart"（MutilSeriesChart）。
    /// </summary>
    [Serializable]
    public class MutilSeriesChartView : DefaultView
    {
        public MutilSeriesChartView()
            : base()
        {
            this.Load += new EventHandler(this.MutilSeriesChartView_Load);
        }

        private void MutilSeriesChartView_Load(object sender, EventArgs e)
        {
            DataTable dt = PrepareData();
            if (dt != null && dt.Rows.Count > 0)
            {
                ((MutilSeriesChart)xmlLoader.Get("Chart")).DataBind(dt, ModelView.optJSONObject("chartAreas"));
            }
        }

        /// <summary>
        /// A "dataset" takes precedence over "chartSql", as in the single-series and gauge views.
        /// </summary>
        private DataTable PrepareData()
        {
            string datasetName = ModelView.optString("dataset");
            string sql = ModelView.optString("chartSql");
            if (!string.IsNullOrEmpty(datasetName))
            {
                return new ActiveRecordset(datasetName).Find(Parameter).Tables[0];
            }
            else if (!string.IsNullOrEmpty(sql))
            {
                DataSet dst = ActiveRecordset.ExecuteDataSet(sql);
                // A null DataSet from the query yields null here instead of an exception.
                return dst == null ? null : dst.Tables[0];
            }
            return null;
        }
    }
}
