/*
 * A chart view fills one SingleSeriesChart when it loads, using the data source named in the
 * view's model settings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;
using Framework.ActiveRecord;
using Framework.Script;
using Framework.Rails.Gui.Controls;

namespace Framework.Rails.Gui {
    [Serializable]
    public class SingleSeriesChartView : DefaultView {
        private Framework.Rails.Gui.Controls.SingleSeriesChart valvariaBarChart1;
   
        public SingleSeriesChartView()
            : base() 
        {
            InitializeComponent();
        }
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets the designer layout: the chart fills the view and starts with no SQL and no bound
        /// fields.
        /// </summary>
        private void InitializeComponent() {
            this.valvariaBarChart1 = new Framework.Rails.Gui.Controls.SingleSeriesChart();
            this.SuspendLayout();
            // 
            // valvariaBarChart1
            // 
            this.valvariaBarChart1.ChartSql = null;
            this.valvariaBarChart1.ChartTitle = "Chart Title";
            this.valvariaBarChart1.ChartTitleColor = System.Drawing.Color.Black;
            this.valvariaBarChart1.ChartTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.valvariaBarChart1.ColumnLabelStyle = "Horizontal";
            this.valvariaBarChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.valvariaBarChart1.Enable3DStyle = false;
            this.valvariaBarChart1.EnableLegend = true;
            this.valvariaBarChart1.EnableSmartLabel = false;
            this.valvariaBarChart1.LabelShowStyle = "Outside";
            this.valvariaBarChart1.LegendInsideChartArea = "NotSet";
            this.valvariaBarChart1.Location = new System.Drawing.Point(0, 0);
            this.valvariaBarChart1.Name = "valvariaBarChart1";
            this.valvariaBarChart1.SeriesDrawingStyle = null;
            this.valvariaBarChart1.ShowPointLabel = false;
            this.valvariaBarChart1.ShowXAxisEndLabels = true;
            this.valvariaBarChart1.Size = new System.Drawing.Size(524, 418);
            this.valvariaBarChart1.TabIndex = 0;
            this.valvariaBarChart1.XAxisBindingField = null;
            this.valvariaBarChart1.XAxisCanBindFields = null;
            this.valvariaBarChart1.XAxisTitle = "";
            this.valvariaBarChart1.XAxisTitleColor = System.Drawing.Color.Black;
            this.valvariaBarChart1.XAxisTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.valvariaBarChart1.YAxisBindingField = null;
            this.valvariaBarChart1.YAxisCanBindFields = null;
            this.valvariaBarChart1.YAxisScaleMaxVal = double.NaN;
            this.valvariaBarChart1.YAxisScaleMinVal = double.NaN;
            this.valvariaBarChart1.YAxisTitle = "";
            this.valvariaBarChart1.YAxisTitleColor = System.Drawing.Color.Black;
            this.valvariaBarChart1.YAxisTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            // 
            // SingleSeriesChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.valvariaBarChart1);
            this.Name = "SingleSeriesChart";
            this.Size = new System.Drawing.Size(524, 418);
            this.Load += new System.EventHandler(this.SingleSeriesChart_Load);
            this.ResumeLayout(false);

        }

        private void SingleSeriesChart_Load(object sender, EventArgs e) {
            // Binding happens only when PrepareData returns at least one row. The x and y column
            // names come from the xFieldName and yFieldName settings.
            this.valvariaBarChart1.ChartSql = ModelView.optString("chartSql");
            DataTable dt = PrepareData();
            if (dt != null && dt.Rows.Count > 0) {
                valvariaBarChart1.DataBind(dt, ModelView.optString("xFieldName"),ModelView.optString("yFieldName"));
            }
        }


        private DataTable PrepareData() {
            string datasetName = ModelView.optString("dataset");
            string sql = ModelView.optString("chartSql");
            // A configured dataset name takes precedence over chartSql and is queried through
            // ActiveRecordset.Find with the view's Parameter, returning the first table. With only
            // chartSql, the query's first table is used. With neither setting, the result is null.
            if (!string.IsNullOrEmpty(datasetName)) {
                ActiveRecordset arTemp = new ActiveRecordset(datasetName);
                return arTemp.Find(Parameter).Tables[0];
            } else if (!string.IsNullOrEmpty(sql)) {
                DataSet dst = ActiveRecordset.ExecuteDataSet(sql);
                if (dst != null) {
                    return dst.Tables[0];
                } else {
                    return null;
                }
            } else {
                return null;
            }
        }
    }
}
