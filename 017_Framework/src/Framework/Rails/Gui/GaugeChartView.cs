/*
 * Shows a gauge chart whose data and layout come from the view's ModelView settings. The
 * constructor wires the Load handler. OnInitialized then takes the control named "Gauge" from
 * xmlLoader. On Load the data is fetched, and only when at least one row comes back is the
 * container set up from "gaugeContainer" and the table bound to it.
 */
using System;
using System.Windows.Forms;
using Nii.JSON;
using Framework.Rails.Gui.Controls;
using Framework.ActiveRecord;
using System.Data;

namespace Framework.Rails.Gui
{
    public class GaugeChartView : DefaultView
    {
        protected GaugeChart _gaugeChart = null;

        public GaugeChartView()
            : base()
        {
            this.InitializeComponent();
        }

        protected override void OnInitialized(object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);
            this._gaugeChart = xmlLoader.Get("Gauge") as GaugeChart;
        }

        /// <summary>
        /// A non-empty "dataset" setting wins over "chartSql": that table is searched with the
        /// view's Parameter and the first result table is returned. Otherwise the SQL is run. Null
        /// comes back when neither setting is given or the query yields no data set.
        /// </summary>
        private DataTable PrepareData()
        {
            string tableName = this.ModelView.optString("dataset");
            string chartSql = this.ModelView.optString("chartSql");
            if (!string.IsNullOrEmpty(tableName))
            {
                ActiveRecordset acheckset = new ActiveRecordset(tableName);
                return acheckset.Find(this.Parameter).Tables[0];
            }
            else if (!string.IsNullOrEmpty(chartSql))
            {
                DataSet dataSet = ActiveRecordset.ExecuteDataSet(chartSql);
                if (dataSet != null)
                {
                    return dataSet.Tables[0];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        private void GaugeChartView_Load(object sender, EventArgs e)
        {
            DataTable resultDataTable = this.PrepareData();
            if (resultDataTable != null && resultDataTable.Rows.Count > 0)
            {
                JSONObject guageObject = this.ModelView.optJSONObject("gaugeContainer");
                this._gaugeChart.InitGaugeContainer(guageObject);
                this._gaugeChart.BindDataToGrid(resultDataTable);
            }
        }

        void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "GaugeView";
            this.Load += new EventHandler(this.GaugeChartView_Load);
            this.ResumeLayout(false);
        }
    }
}
