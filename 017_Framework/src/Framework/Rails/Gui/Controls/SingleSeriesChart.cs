/*
 * Wraps a Dundas chart in a WinForms user control that shows one series, bound either from a SQL
 * query through DataBindXY or from a DataTable through DataBind. The designer code builds one
 * chart area, legend, series and title, and the styling properties read or write element zero of
 * those collections, so they depend on InitializeComponent having run. On Load the control adds a
 * custom context menu command; firing it opens a SingleSeriesSetForm on this instance after making
 * sure the candidate field lists exist. Mouse handlers highlight the hovered point and, for pie
 * series, explode the clicked slice.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using Dundas.Charting.WinControl;

using Framework.ActiveRecord;
#endregion

namespace Framework.Rails.Gui.Controls
{
    #region class SingleSeriesChart

    /// <summary>
    /// Keeps the bind state (SQL text, chosen X and Y fields, candidate field lists) in its own
    /// fields, while the styling properties pass straight through to the embedded chart's first
    /// series, area, legend or title.
    /// </summary>
    public class SingleSeriesChart : UserControl
    {
        #region 自定义属性


        #region Name:ShowPointLabel

        /// <summary>
        /// 是否显示数据点标签属性的值
        /// </summary>
        [Description("是否显示数据点标签属性的值")]
        [Category("自定义属性")]
        public bool ShowPointLabel
        {
            // Changes value labels on the first series only; any series added later at runtime is
            // left as it is.
            get { return (this.chart1.Series[0] as Series).ShowLabelAsValue; }
            set { (this.chart1.Series[0] as Series).ShowLabelAsValue = value; }
        }

        #endregion
        #region Name:Enable3DStyle

        /// <summary>
        /// 是否启用3D图表效果
        /// </summary>
        [Category("自定义属性")]
        [Description("是否启用3D图表效果")]
        public bool Enable3DStyle
        {
            // Affects only the first chart area, which InitializeComponent creates as the area
            // named Default.
            get { return (this.chart1.ChartAreas[0] as ChartArea3D).Area3DStyle.Enable3D; }
            set { (this.chart1.ChartAreas[0] as ChartArea3D).Area3DStyle.Enable3D = value; }
        }
        #endregion
        #region Name:EnableSmartLabel

        /// <summary>
        /// 是否启用智能标签
        /// </summary>
        [Description("是否启用智能标签")]
        [Category("自定义属性")]
        public bool EnableSmartLabel
        {
            get { return this.chart1.Series[0].SmartLabels.Enabled; }
            set { this.chart1.Series[0].SmartLabels.Enabled = value; }
        }
        #endregion
        #region Name:LegendInsideChartArea

        /// <summary>
        /// 指定图例放置的位置
        /// </summary>
        [Category("自定义属性")]
        [Description("指定图例放置的位置")]
        public string LegendInsideChartArea
        {
            get { return this.chart1.Legends[0].InsideChartArea; }
            set { this.chart1.Legends[0].InsideChartArea = value; }
        }
        #endregion
        #region Name:EnableLegend

        /// <summary>
        /// 显示或隐藏图例
        /// </summary>
        /// 
        [Description("显示或隐藏图例")]
        [Category("自定义属性")]
        public bool EnableLegend
        {
            get { return this.chart1.Legends[0].Enabled; }
            set { this.chart1.Legends[0].Enabled = value; }
        }
        #endregion
        #region Name:ColumnLabelStyle

        /// <summary>
        /// 列标签的显示式样
        /// </summary>
        [Category("自定义属性")]
        [Description("列标签的显示式样")]
        public string ColumnLabelStyle
        {
            get
            {
                // When the custom attribute was never set, the getter reports Horizontal instead
                // of calling ToString on null.
                if (this.chart1.Series[0]["ColumnLabelStyle"] == null)
                {
                    return "Horizontal";
                }
                else
                {
                    return this.chart1.Series[0]["ColumnLabelStyle"].ToString();
                }
            }
            // Stored as a free-form custom attribute string with no check on its value, so a
            // misspelled style is kept as given.
            set { this.chart1.Series[0]["ColumnLabelStyle"] = value; }
        }
        #endregion
        #region Name:ShowXAxisEndLabels

        /// <summary>
        /// 是否显示所有X轴的标签
        /// </summary>
        [Description("是否显示所有X轴的标签")]
        [Category("自定义属性")]
        public bool ShowXAxisEndLabels
        {
            get { return (this.chart1.ChartAreas[0].AxisX as Axis).LabelStyle.ShowEndLabels; }
            set { (this.chart1.ChartAreas[0].AxisX as Axis).LabelStyle.ShowEndLabels = value; }
        }
        #endregion
        #region Name:ChartTitle

        /// <summary>
        /// 图表的标题文本
        /// </summary>
        [Category("自定义属性")]
        [Description("图表的标题文本")]
        public string ChartTitle
        {
            get 
            {
                // Each title accessor checks Titles.Count, so if the designer's title is removed,
                // getters fall back to empty text, a null font or black, and setters do nothing.
                if (chart1.Titles.Count > 0)
                {
                    return this.chart1.Titles[0].Text;
                }
                return string.Empty;
            }
            set 
            {
                if (chart1.Titles.Count > 0)  this.chart1.Titles[0].Text = value;
            }
        }
        #endregion
        #region Name:ChartTitleFont

        /// <summary>
        /// 图表标题的字体
        /// </summary>
        [Description("图表标题的字体")]
        [Category("自定义属性")]
        public Font ChartTitleFont
        {
            get 
            {
                if (chart1.Titles.Count > 0)
                {
                    return this.chart1.Titles[0].Font; 
                }
                return null;
            }
            set
            {
                if (chart1.Titles.Count > 0) this.chart1.Titles[0].Font = value;
            }
        }
        #endregion
        #region Name:ChartTitleColor

        /// <summary>
        /// 图表标题颜色
        /// </summary>
        [Category("自定义属性")]
        [Description("图表标题颜色")]
        public Color ChartTitleColor
        {
            get
            {
                if (chart1.Titles.Count > 0)
                {
                    return this.chart1.Titles[0].Color;
                }
                return Color.Black;
            }
            set
            {
                if (chart1.Titles.Count > 0) this.chart1.Titles[0].Color = value;
            }
        }
        #endregion
        #region Name:XAxisTitle

        /// <summary>
        /// X轴的标题
        /// </summary>
        [Category("自定义属性")]
        [Description("X轴的标题")]
        public string XAxisTitle
        {
            get
            {
                // Only ChartAreas[0] is consulted; when that entry is null, the getter returns an
                // empty string and the setter does nothing.
                if (this.chart1.ChartAreas[0] != null)
                {
                    return this.chart1.ChartAreas[0].AxisX.Title;
                }
                return string.Empty; 
            }
            set
            {
                if (this.chart1.ChartAreas[0] != null)
                {
                    this.chart1.ChartAreas[0].AxisX.Title = value;
                }
            }
        }
        #endregion
        #region Name:XAxisTitleFont

        /// <summary>
        /// X轴标题的字体
        /// </summary>
        [Category("自定义属性")]
        [Description("X轴标题的字体")]
        public Font XAxisTitleFont
        {
            get
            {
                if (this.chart1.ChartAreas[0].AxisX.TitleFont != null)
                {
                    return this.chart1.ChartAreas[0].AxisX.TitleFont;
                }
                return null;
            }
            set
            {
                if (this.chart1.ChartAreas[0].AxisX.TitleFont != null)
                {
                    this.chart1.ChartAreas[0].AxisX.TitleFont = value;
                }
            }
        }
        #endregion
        #region Name:XAxisTitleColor

        /// <summary>
        /// X轴标题颜色
        /// </summary>
        [Description("X轴标题颜色")]
        [Category("自定义属性")]
        public Color XAxisTitleColor
        {
            get { return this.chart1.ChartAreas[0].AxisX.TitleColor; }
            set { this.chart1.ChartAreas[0].AxisX.TitleColor = value; }
        }
        #endregion
        #region Name:XAxisCanBindFields

        /// <summary>
        /// Candidate X fields for the settings form. The command handler fills in a default only
        /// when this is null, so a list that is empty but not null stays empty.
        /// </summary>
        List<string> _XAxisCanBindFields = new List<string>();
        /// <summary>
        /// X轴可以绑定的字段列表
        /// </summary>
        [Category("自定义属性")]
        [Description("X轴可以绑定的字段列表")]
        public List<string> XAxisCanBindFields
        {
            get { return _XAxisCanBindFields; }
            set { _XAxisCanBindFields = value; }
        }
        #endregion
        #region Name:XAxisBindingField

        /// <summary>
        /// Recorded by DataBind, and by DataBindXY only when its reader was read; assigning it
        /// directly does not rebind the chart.
        /// </summary>
        string _XAxisBindingField;
        /// <summary>
        /// X轴当前绑定的字段
        /// </summary>
        [Category("自定义属性")]
        [Description("X轴当前绑定的字段")]
        public string XAxisBindingField
        {
            get{return _XAxisBindingField;}
            set{_XAxisBindingField = value;}
        }
        #endregion
        #region Name:YAxisCanBindFields

        /// <summary>
        /// Follows the same rule as the X list: when the settings command fires, null is replaced
        /// by three default entries, and an empty list is left as it is.
        /// </summary>
        List<string> _YAxisCanBindFields = new List<string>();
        /// <summary>
        /// Y轴可以绑定的字段列表
        /// </summary>
        [Description("Y轴可以绑定的字段列表")]
        [Category("自定义属性")]
        public List<string> YAxisCanBindFields
        {
            get { return _YAxisCanBindFields; }
            set { _YAxisCanBindFields = value; }
        }
        #endregion
        #region Name:YAxisBindingField

        string _YAxisBindingField;
        /// <summary>
        /// Y轴当前绑定的字段
        /// </summary>
        [Description("Y轴当前绑定的字段")]
        [Category("自定义属性")]
        public string YAxisBindingField
        {
            get{return _YAxisBindingField;}
            set{_YAxisBindingField = value;}
        }
        #endregion
        #region Name:YAxisTitle

        /// <summary>
        /// Y轴的标题
        /// </summary>
        [Category("自定义属性")]
        [Description("Y轴的标题")]
        public string YAxisTitle
        {
            get 
            {
                if (this.chart1.ChartAreas[0] != null)
                {
                    return this.chart1.ChartAreas[0].AxisY.Title;
                }
                return string.Empty; 
            }
            set
            {
                if (this.chart1.ChartAreas[0] != null)
                {
                    this.chart1.ChartAreas[0].AxisY.Title = value;
                }
            }
        }
        #endregion
        #region Name:YAxisTitleFont

        /// <summary>
        /// Y轴标题的字体
        /// </summary>
        [Category("自定义属性")]
        [Description("Y轴标题的字体")]
        public Font YAxisTitleFont
        {
            get
            {
                if (this.chart1.ChartAreas[0].AxisY.TitleFont != null)
                {
                    return this.chart1.ChartAreas[0].AxisY.TitleFont;
                }
                return null;
            }
            set
            {
                if (this.chart1.ChartAreas[0].AxisY.TitleFont != null)
                {
                    this.chart1.ChartAreas[0].AxisY.TitleFont = value;
                }
            }
        }
        #endregion
        #region Name:YAxisTitleColor

        /// <summary>
        /// Y轴标题颜色
        /// </summary>
        [Category("自定义属性")]
        [Description("Y轴标题颜色")]
        public Color YAxisTitleColor
        {
            get { return this.chart1.ChartAreas[0].AxisY.TitleColor; }
            set { this.chart1.ChartAreas[0].AxisY.TitleColor = value; }
        }
        #endregion
        #region Name:LabelShowStyle

        /// <summary>
        /// Pie型图表 Label(标签显示的风格)
        /// </summary>
        [Category("自定义属性")]
        [Description("Pie型图表 Label(标签显示的风格)")]
        public string LabelShowStyle
        {
            get
            {
                // PieLabelStyle is a custom attribute, so when it was never set the getter reports
                // Outside rather than reading null.
                if (this.chart1.Series[0]["PieLabelStyle"] != null)
                {
                    return this.chart1.Series[0]["PieLabelStyle"].ToString();
                }
                return "Outside";
            }
            set
            {
                // Written whatever the series type is, unlike SeriesDrawingStyle, which checks the
                // type first.
                this.chart1.Series[0]["PieLabelStyle"] = value;
            }
        }
        #endregion
        #region Name:ChartSql

        /// <summary>
        /// 图表的SQL语句,用于读取数据库，得到生成图表所需的数据)
        /// </summary>
        [Category("自定义属性")]
        [Description("图表的SQL语句,用于读取数据库，得到生成图表所需的数据)")]
        public string ChartSql
        {
            // The query text that DataBindXY runs; it has to be set before that call.
            get { return _chartSql; }
            set { _chartSql = value; }
        }
        #endregion
        #region Name:YAxisScaleMinVal

        /// <summary>
        /// 获取/设置 Y轴的最小比例)
        /// </summary>
        [Category("自定义属性")]
        [Description("获取/设置 Y轴的最小比例)")]
        public double YAxisScaleMinVal
        {
            get
            {
                // Returns 0 only when the Y axis is missing and otherwise the chart's own minimum.
                // AutoSetAxisScale writes the same Maximum and Minimum pair without this null
                // check.
                if (this.chart1.ChartAreas[0].AxisY != null)
                {
                    return (this.chart1.ChartAreas[0].AxisY as Axis).Minimum;
                }
                return 0;
            }
            set
            {
                if (this.chart1.ChartAreas[0].AxisY != null)
                {
                    (this.chart1.ChartAreas[0].AxisY as Axis).Minimum = value;
                }
            }
        }
        #endregion
        #region Name:YAxisScaleMaxVal

        /// <summary>
        /// 获取/设置 Y轴的最大比例)
        /// </summary>
        [Category("自定义属性")]
        [Description("获取/设置 Y轴的最大比例)")]
        public double YAxisScaleMaxVal
        {
            get
            {
                // The fallback of 100 applies only when the Y axis is missing.
                if (this.chart1.ChartAreas[0].AxisY != null)
                {
                    return (this.chart1.ChartAreas[0].AxisY as Axis).Maximum;
                }
                return 100;
            }
            set
            {
                if (this.chart1.ChartAreas[0].AxisY != null)
                {
                    (this.chart1.ChartAreas[0].AxisY as Axis).Maximum = value;
                }
            }
        }
        #endregion
        #region Name:SeriesDrawingStyle

        /// <summary>
        /// 获取/设置 Pie,Bar,Column形图表的序列绘制式样)
        /// </summary>
        [Category("自定义属性")]
        [Description("获取/设置 Pie,Bar,Column形图表的序列绘制式样)")]
        public string SeriesDrawingStyle
        {
            get
            {
                // The attribute key depends on the current type: pie series use PieDrawingStyle,
                // column and bar series use DrawingStyle, and any other type reads as an empty
                // string.
                if (this.chart1.Series[0].Type == SeriesChartType.Pie)
                {
                    return this.chart1.Series[0].GetAttribute("PieDrawingStyle");
                }
                else if (this.chart1.Series[0].Type == SeriesChartType.Column || this.chart1.Series[0].Type == SeriesChartType.Bar)
                {
                    return this.chart1.Series[0].GetAttribute("DrawingStyle");
                }
                return string.Empty;
            }
            set
            {
                // The key is chosen from the current type, so set the chart type first. On a Line
                // series, for example, the assignment is dropped, and switching to Column
                // afterwards shows no drawing style from it.
                if (this.chart1.Series[0].Type == SeriesChartType.Pie)
                {
                    this.chart1.Series[0]["PieDrawingStyle"] = value;
                }
                else if (this.chart1.Series[0].Type == SeriesChartType.Column || this.chart1.Series[0].Type == SeriesChartType.Bar)
                {
                    this.chart1.Series[0]["DrawingStyle"] = value;
                }
            }
        }
        #endregion
        #region Name:SeriesChartType

        /// <summary>
        /// 获取/设置 图表类型)
        /// </summary>
        public SeriesChartType SeriesChartType
        {
            // Read-only here; the type comes from the designer or from the chart type commands
            // built in InitializeComponent.
            get { return this.chart1.Series[0].Type; }
        }
        #endregion


        #endregion

        #region 成员变量

        /// <summary>
        /// Backing field for ChartSql, read by DataBindXY.
        /// </summary>
        string _chartSql;

        SqlDataReader _sqlDataReader;

        /// <summary>
        /// The hosted chart, created and filled in InitializeComponent, so its Series, ChartAreas,
        /// Legends and Titles each hold one entry before any property is touched.
        /// </summary>
        private Dundas.Charting.WinControl.Chart chart1;

        /// <summary>
        /// Designer component container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Name:SingleSeriesChart

        /// <summary>
        /// InitializeComponent must run before any chart property is used, because those properties
        /// index element zero of the chart's collections.
        /// </summary>
        public SingleSeriesChart()
        {
            InitializeComponent();
        }
        #endregion

        #region Name:chart1_CommandFired

        /// <summary>
        /// Runs for every chart command, but only ID 300 is handled here. That ID must match the
        /// custom command added in ValvariaChart_Load; the built-in commands keep their default
        /// behaviour.
        /// </summary>
        private void chart1_CommandFired(object sender, Dundas.Charting.WinControl.CommandFiredArgs e)
        {
            if (e.Command.CommandID == 300)
            {
                // Both lists are made non-null before the form is constructed. With a null Y list,
                // for example, it ends up holding three entries.
                if (_XAxisCanBindFields == null)
                {
                    _XAxisCanBindFields = new List<string>();
                    this._XAxisCanBindFields.Add("供应商");
                }
                if (_YAxisCanBindFields == null)
                {
                    _YAxisCanBindFields = new List<string>();
                    _YAxisCanBindFields.Add("采购金额");
                    _YAxisCanBindFields.Add("准时率");
                    _YAxisCanBindFields.Add("合格率");
                }

                if (this != null)
                {
                    SingleSeriesSetForm form = new SingleSeriesSetForm(this);
                    // ShowDialog makes the form modal, so this handler returns only after the form
                    // closes.
                    form.ShowDialog();
                }
            }
        }
        #endregion

        #region Name:ValvariaChart_Load

        private void ValvariaChart_Load(object sender, EventArgs e)
        {
            // The command goes into UI.Commands and is also appended as a context menu item after
            // the eight items the designer added.
            Command command = new Command();
            command.CommandID = 300;
            command.Text = "图表属性";
            this.chart1.UI.Commands.Add(command);
            this.chart1.UI.ContextMenu.Items.Add(command);     
            
            // Runs at Load, after the command is added, so it sees whatever series type the
            // designer or the host set before the control loaded.
            SetChartProperties();
        }
        #endregion

        #region Name:SetChartProperties

        /// <summary>
        /// 设置图表的一些初始属性
        /// </summary>
        private void SetChartProperties()
        {
            // Only a Line series is changed, and it gets circle markers; Column, Bar, Pie and
            // every other type keep their designer settings.
            SeriesChartType seriesChartType = this.chart1.Series[0].Type;

            switch (seriesChartType)
            {
                case SeriesChartType.Column:
                    break;
                case SeriesChartType.Bar:
                    break;
                case SeriesChartType.Pie:
                    break;
                case SeriesChartType.Line:
                    (this.chart1.Series[0] as DataPointAttributes).MarkerStyle = MarkerStyle.Circle;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Name:DataBindXY

        /// <summary>
        /// 通过SqlDataReader给图表绑定数据
        /// </summary>
        public void DataBindXY(string xField, string yField)
        {
            // The reader is opened on _chartSql and closed in the finally block, whatever happens
            // during binding.
            IDataReader source = ActiveRecordset.ExecuteReader(_chartSql);
            // Binding runs only when the result is a SqlDataReader that is still open. Otherwise
            // nothing is bound, and the binding fields keep their old values.
            SqlDataReader reader = source as SqlDataReader;

            try
            {
                if (reader != null && !reader.IsClosed)
                {
                    // The same reader is passed as both the X and the Y source, so both columns
                    // come from one forward pass over the rows.
                    chart1.Series[0].Points.DataBindXY(reader, xField, reader, yField);

                    _XAxisBindingField = xField;
                    _YAxisBindingField = yField;
                }
            }
            finally
            {
                // Closes the original IDataReader rather than the cast result, so the reader is
                // closed even when it was not a SqlDataReader.
                if (source != null)
                {
                    source.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// Name:DataBind
        /// 通过DataTable给图表绑定数据
        /// </summary>
        public void DataBind(DataTable dtChart,string xFieldName,string yFieldName)
        {
            // A null table counts as zero rows. In that case and in the empty case the current
            // points stay on the chart, yet the field names below are still recorded.
            int iRows = dtChart == null ? 0 : dtChart.Rows.Count;
            if (dtChart != null && iRows > 0)   //如果返回的结果不为空,且返回记录的条数大于0
            {
                string[] xValues = new string[iRows];
                double[] yValues = new double[iRows];
                DataPoint[] dpIn = new DataPoint[iRows];   //  定义数据点  
                //循环DataTable_in,生成要添加到图表中的数据  
                int j = 0;
                foreach (DataRow dr in dtChart.Rows)
                {
                    //添加x轴标签 
                    xValues[j] = dr[xFieldName].ToString();
                    // Parses the cell's text with the current culture. A non-numeric or DBNull
                    // cell (DBNull prints as an empty string) throws a FormatException, which ends
                    // the bind before any point is changed.
                    yValues[j] = double.Parse(dr[yFieldName].ToString());

                    dpIn[j] = new DataPoint(0, yValues[j]);
                    dpIn[j].LegendText = xValues[j];

                    ++j;
                }

                // Example: rows (A, 3.5) and (B, 2) give X labels A and B with Y values 3.5 and 2,
                // replacing the series' existing points.
                chart1.Series[0].Points.DataBindXY(xValues, yValues);

                // The bold 8-point font is applied only on a non-empty bind, so an empty table
                // leaves the previous label font.
                chart1.Series[0].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            }

            _XAxisBindingField = xFieldName;
            _YAxisBindingField = yFieldName;
        }

        #region Name:AutoSetAxisScale

        /// <summary>
        /// 自动设置Y轴刻度区间
        /// </summary>
        /// <param name="dMaxVal">刻度区间最大值</param>
        /// <param name="dMinVal">刻度区间最小值</param>
        public void AutoSetAxisScale(double dMaxVal,double dMinVal)
        {
            (this.chart1.ChartAreas[0].AxisY as Axis).Maximum = dMaxVal;
            (this.chart1.ChartAreas[0].AxisY as Axis).Minimum = dMinVal;
        }
        #endregion

        /// <summary>
        /// 图形控件中的鼠标悬停事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            // Hit testing runs on every move. Every point first goes back to the normal look, so
            // only the one under the cursor ends up highlighted.
            HitTestResult result = chart1.HitTest(e.X, e.Y);
            // Reset Data Point attributes
            foreach (DataPoint point in chart1.Series[0].Points)
            {
                point.BackGradientEndColor = System.Drawing.Color.Black;
                point.BackHatchStyle = ChartHatchStyle.None;
                point.BorderWidth = 1;
            }
            // Set Data Point attributes
            if ((result.ChartElementType == ChartElementType.DataPoint || result.ChartElementType == ChartElementType.DataPointLabel) && result.PointIndex >= 0)
            {
                // The hand cursor marks points and their labels; a negative PointIndex or any
                // other element restores the default cursor.
                this.Cursor=Cursors.Hand;
                
                DataPoint point = chart1.Series[0].Points[result.PointIndex];
                if (chart1.Series[0].Type == SeriesChartType.Pie)
                {
                    // #PERCENT and #VAL are chart keywords replaced by the point's share and value
                    // when the tooltip shows; non-pie series put the point's axis label in front.
                    chart1.Series[0].Points[result.PointIndex].ToolTip = "占比: #PERCENT";
                }
                else
                {
                    chart1.Series[0].Points[result.PointIndex].ToolTip = chart1.Series[0].Points[result.PointIndex].AxisLabel + ": #VAL";
                }

                // A white gradient end, a 50 percent hatch and border width 2 set the hovered
                // point apart from the reset look of black, no hatch and width 1.
                point.BackGradientEndColor = System.Drawing.Color.White;
                point.BackHatchStyle = ChartHatchStyle.Percent50;
                point.BorderWidth = 2;
            }
            else
            {
                this.Cursor=Cursors.Default;
            }
        }

        #region method	chart1_MouseDown
        /// <summary>
        /// 饼图中点击数据点或其标签时分离该扇区，再次点击时还原
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only pie series respond to clicks; every other type ignores the mouse down.
            if (chart1.Series[0].Type == SeriesChartType.Pie)
            {
                HitTestResult result = chart1.HitTest(e.X, e.Y);

                // A click outside any point gives a negative index and leaves the slices as they
                // are.
                if (result.PointIndex < 0) return;

                // Check if point is already exploded
                bool exploded = chart1.Series[0].Points[result.PointIndex].CustomAttributes == "Exploded=true";
                // Reset all points
                foreach (DataPoint point in chart1.Series[0].Points)
                {
                    // Clearing every point's custom attributes leaves at most one slice exploded.
                    // It also wipes any other custom attribute set on single points.
                    point.CustomAttributes = "";
                }
                // Return if already exploded
                if (exploded) return;

                // Explode data point if area was clicked on
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    // A click on the slice and a click on its label both explode the same point.
                    DataPoint point = chart1.Series[0].Points[result.PointIndex];
                    point.CustomAttributes = "Exploded = true";
                }

                // Explode data point if label was clicked on
                if (result.ChartElementType == ChartElementType.DataPointLabel)
                {
                    DataPoint point = chart1.Series[0].Points[result.PointIndex];
                    point.CustomAttributes = "Exploded = true";
                }
            }
        }
        #endregion

        /// <summary>
        /// Enter事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_Enter(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only when disposing is true; base.Dispose then disposes
            // the child controls, chart1 among them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Builds the one chart area, legend, series and title, then a tree of commands with
        /// submenus for open, save, chart type, palette and annotations, many of them hidden.
        /// Context menu and toolbar items refer to commands by name string, not by object. The
        /// method ends by wiring the Enter, mouse and CommandFired handlers and the control's Load
        /// event to ValvariaChart_Load.
        /// </summary>
        private void InitializeComponent()
        {
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
            Dundas.Charting.WinControl.Title title1 = new Dundas.Charting.WinControl.Title();
            Dundas.Charting.WinControl.Command command1 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command2 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command3 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command4 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command5 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command6 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command7 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command8 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command9 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command10 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command11 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command12 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command13 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command14 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command15 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command16 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command17 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command18 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command19 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command20 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command21 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command22 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command23 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command24 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command25 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command26 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command27 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command28 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command29 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command30 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command31 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command32 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command33 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command34 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command35 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command36 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command37 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command38 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command39 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command40 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command41 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command42 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command43 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command44 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command45 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command46 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command47 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command48 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command49 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command50 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command51 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command52 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command53 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command54 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command55 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command56 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command57 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command58 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command59 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command60 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command61 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command62 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command63 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command64 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command65 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command66 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command67 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command68 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command69 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command70 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command71 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.CommandUIItem commandUIItem1 = new Dundas.Charting.WinControl.CommandUIItem("SaveGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem2 = new Dundas.Charting.WinControl.CommandUIItem("LoadAll", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem3 = new Dundas.Charting.WinControl.CommandUIItem("Copy", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem4 = new Dundas.Charting.WinControl.CommandUIItem("Print", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem5 = new Dundas.Charting.WinControl.CommandUIItem("PrintPreview", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem6 = new Dundas.Charting.WinControl.CommandUIItem("SelectChartGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem7 = new Dundas.Charting.WinControl.CommandUIItem("SelectPaletteGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem8 = new Dundas.Charting.WinControl.CommandUIItem("AddAnnotationGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem9 = new Dundas.Charting.WinControl.CommandUIItem("SaveImage", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem10 = new Dundas.Charting.WinControl.CommandUIItem("Copy", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem11 = new Dundas.Charting.WinControl.CommandUIItem("Print", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem12 = new Dundas.Charting.WinControl.CommandUIItem("PrintPreview", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem13 = new Dundas.Charting.WinControl.CommandUIItem("Separator", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem14 = new Dundas.Charting.WinControl.CommandUIItem("SelectChartGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem15 = new Dundas.Charting.WinControl.CommandUIItem("SelectPaletteGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem16 = new Dundas.Charting.WinControl.CommandUIItem("ToggleLegend", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem17 = new Dundas.Charting.WinControl.CommandUIItem("Toggle3D", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem18 = new Dundas.Charting.WinControl.CommandUIItem("Separator", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem19 = new Dundas.Charting.WinControl.CommandUIItem("AddAnnotationGroup", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem20 = new Dundas.Charting.WinControl.CommandUIItem("Separator", "");
            Dundas.Charting.WinControl.CommandUIItem commandUIItem21 = new Dundas.Charting.WinControl.CommandUIItem("Properties", "");
            this.chart1 = new Dundas.Charting.WinControl.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // chart1
            // 
            this.chart1.AlwaysRecreateHotregions = true;
            this.chart1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.chart1.BackGradientEndColor = System.Drawing.Color.White;
            this.chart1.BackGradientType = Dundas.Charting.WinControl.GradientType.DiagonalLeft;
            this.chart1.BorderLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            this.chart1.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
            this.chart1.BorderSkin.FrameBackColor = System.Drawing.Color.CornflowerBlue;
            this.chart1.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.CornflowerBlue;
            this.chart1.BorderSkin.PageColor = System.Drawing.SystemColors.Control;
            this.chart1.BorderSkin.SkinStyle = Dundas.Charting.WinControl.BorderSkinStyle.Emboss;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisX.MinorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisX2.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisX2.MinorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY.MinorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY2.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY2.MinorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.BackColor = System.Drawing.Color.White;
            chartArea1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            chartArea1.BorderStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
            chartArea1.CursorX.UserEnabled = true;
            chartArea1.CursorX.UserSelection = true;
            chartArea1.Name = "Default";
            chartArea1.ShadowOffset = 2;
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.BackColor = System.Drawing.Color.White;
            legend1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            legend1.Name = "Default";
            legend1.ShadowOffset = 2;
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Name = "chart1";
            this.chart1.Palette = Dundas.Charting.WinControl.ChartColorPalette.SemiTransparent;
            series1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            series1.Name = "Series1";
            series1.PaletteCustomColors = new System.Drawing.Color[0];
            series1.ShadowOffset = 2;
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(352, 268);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            title1.Name = "Title1";
            title1.Text = "Chart Title";
            this.chart1.Titles.Add(title1);
            command1.CommandType = Dundas.Charting.WinControl.ChartCommandType.LoadGroup;
            command1.Description = "从外部图表xml文件载入图表";
            command2.CommandType = Dundas.Charting.WinControl.ChartCommandType.LoadAll;
            command2.Description = "打开图表";
            command2.Text = "打开图表...";
            command1.SubCommands.Add(command2);
            command1.Text = "打开...";
            command3.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveGroup;
            command3.Description = "保存图表";
            command4.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveImage;
            command4.Description = "另存为图像文件";
            command4.Text = "另存为图像文件...";
            command5.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveAppearance;
            command5.Visible = false;
            command6.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveAll;
            command6.Description = "保存图表";
            command6.Text = "保存图表...";
            command3.SubCommands.Add(command4);
            command3.SubCommands.Add(command5);
            command3.SubCommands.Add(command6);
            command3.Text = "保存...";
            command7.CommandType = Dundas.Charting.WinControl.ChartCommandType.Copy;
            command7.Description = "复制图表";
            command7.Text = "复制图表";
            command8.CommandType = Dundas.Charting.WinControl.ChartCommandType.Paste;
            command8.Description = "粘贴";
            command8.Text = "粘贴";
            command9.CommandType = Dundas.Charting.WinControl.ChartCommandType.Print;
            command9.Description = "打印图表";
            command9.Text = "打印...";
            command10.CommandType = Dundas.Charting.WinControl.ChartCommandType.PrintPreview;
            command10.Description = "打印预览";
            command10.Text = "打印预览...";
            command11.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartGroup;
            command11.Description = "选择图表类型";
            command12.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartFastPoint;
            command12.Visible = false;
            command13.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartSpline;
            command13.Visible = false;
            command14.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStepLine;
            command14.Visible = false;
            command15.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartFastLine;
            command15.Visible = false;
            command16.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStackedBar100;
            command16.Visible = false;
            command17.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStackedColumn;
            command17.Visible = false;
            command18.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStackedColumn100;
            command18.Visible = false;
            command19.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStackedArea;
            command19.Visible = false;
            command20.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStackedArea100;
            command20.Visible = false;
            command21.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartStock;
            command21.Visible = false;
            command22.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartCandleStick;
            command22.Visible = false;
            command23.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartRange;
            command23.Visible = false;
            command24.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartSplineRange;
            command24.Visible = false;
            command25.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartRangeColumn;
            command25.Visible = false;
            command26.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartRadar;
            command26.Visible = false;
            command27.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartPolar;
            command27.Visible = false;
            command28.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartErrorBar;
            command28.Visible = false;
            command29.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartBoxPlot;
            command29.Visible = false;
            command30.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartRenko;
            command30.Visible = false;
            command31.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartThreeLineBreak;
            command31.Visible = false;
            command32.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartKagi;
            command32.Visible = false;
            command33.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartPointAndFigure;
            command33.Visible = false;
            command11.SubCommands.Add(command12);
            command11.SubCommands.Add(command13);
            command11.SubCommands.Add(command14);
            command11.SubCommands.Add(command15);
            command11.SubCommands.Add(command16);
            command11.SubCommands.Add(command17);
            command11.SubCommands.Add(command18);
            command11.SubCommands.Add(command19);
            command11.SubCommands.Add(command20);
            command11.SubCommands.Add(command21);
            command11.SubCommands.Add(command22);
            command11.SubCommands.Add(command23);
            command11.SubCommands.Add(command24);
            command11.SubCommands.Add(command25);
            command11.SubCommands.Add(command26);
            command11.SubCommands.Add(command27);
            command11.SubCommands.Add(command28);
            command11.SubCommands.Add(command29);
            command11.SubCommands.Add(command30);
            command11.SubCommands.Add(command31);
            command11.SubCommands.Add(command32);
            command11.SubCommands.Add(command33);
            command11.Text = "图表类型";
            command34.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteGroup;
            command34.Description = "选持配色方案";
            command35.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundas;
            command35.Description = "风格一(默认)";
            command35.Text = "风格一(默认)";
            command36.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasLight;
            command36.Description = "风格二";
            command36.Text = "风格二";
            command37.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasDark;
            command37.Description = "风格三";
            command37.Text = "风格三";
            command38.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasPastel;
            command38.Description = "风格四";
            command38.Text = "风格四";
            command39.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteGrayScale;
            command39.Description = "风格五";
            command39.Text = "风格五";
            command40.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteExcel;
            command40.Description = "风格六";
            command40.Text = "风格六";
            command41.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteLight;
            command41.Description = "风格七";
            command41.Text = "风格七";
            command42.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalettePastel;
            command42.Description = "风格八";
            command42.Text = "风格八";
            command43.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteEarthTones;
            command43.Description = "风格九";
            command43.Text = "风格九";
            command44.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteSemiTransparent;
            command44.Description = "风格十";
            command44.Text = "风格十";
            command45.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteBerry;
            command45.Description = "风格十一";
            command45.Text = "风格十一";
            command46.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteChocolate;
            command46.Description = "风格十二";
            command46.Text = "风格十二";
            command47.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteFire;
            command47.Description = "风格十三";
            command47.Text = "风格十三";
            command48.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteSeaGreen;
            command48.Description = "风格十四";
            command48.Text = "风格十四";
            command49.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasBlue;
            command49.Description = "风格十五";
            command49.Text = "风格十五";
            command50.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasGreen;
            command50.Description = "风格十六";
            command50.Text = "风格十六";
            command51.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasRed;
            command51.Description = "风格十七";
            command51.Text = "风格十七";
            command52.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasOrange;
            command52.Description = "风格十八";
            command52.Text = "风格十八";
            command53.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasPurple;
            command53.Description = "风格十九";
            command53.Text = "风格十九";
            command54.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasBrown;
            command54.Description = "风格二十";
            command54.Text = "风格二十";
            command55.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasGray;
            command55.Description = "风格二十一";
            command55.Text = "风格二十一";
            command56.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasYellow;
            command56.Description = "风格二十二";
            command56.Text = "风格二十二";
            command57.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteDundasTeal;
            command57.Description = "风格二十三";
            command57.Text = "风格二十三";
            command34.SubCommands.Add(command35);
            command34.SubCommands.Add(command36);
            command34.SubCommands.Add(command37);
            command34.SubCommands.Add(command38);
            command34.SubCommands.Add(command39);
            command34.SubCommands.Add(command40);
            command34.SubCommands.Add(command41);
            command34.SubCommands.Add(command42);
            command34.SubCommands.Add(command43);
            command34.SubCommands.Add(command44);
            command34.SubCommands.Add(command45);
            command34.SubCommands.Add(command46);
            command34.SubCommands.Add(command47);
            command34.SubCommands.Add(command48);
            command34.SubCommands.Add(command49);
            command34.SubCommands.Add(command50);
            command34.SubCommands.Add(command51);
            command34.SubCommands.Add(command52);
            command34.SubCommands.Add(command53);
            command34.SubCommands.Add(command54);
            command34.SubCommands.Add(command55);
            command34.SubCommands.Add(command56);
            command34.SubCommands.Add(command57);
            command34.Text = "配色方案";
            command58.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationGroup;
            command58.Description = "添加注释";
            command59.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationCallout;
            command59.Visible = false;
            command60.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationArrow;
            command60.Description = "箭头批注";
            command60.Text = "箭头批注";
            command61.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationImage;
            command61.Visible = false;
            command62.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationText;
            command62.Description = "文本批注";
            command62.Text = "文本批注";
            command63.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationRectangle;
            command63.Description = "矩形批注";
            command63.Text = "矩形批注";
            command64.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationEllipse;
            command64.Description = "椭圆批注";
            command64.Text = "椭圆批注";
            command65.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationBorder3D;
            command65.Visible = false;
            command66.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationPolygon;
            command66.Visible = false;
            command67.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationLine;
            command67.Description = "线形批注";
            command67.Text = "线形批注";
            command68.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationVerticalLine;
            command68.Visible = false;
            command69.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationHorizontalLine;
            command69.Visible = false;
            command58.SubCommands.Add(command59);
            command58.SubCommands.Add(command60);
            command58.SubCommands.Add(command61);
            command58.SubCommands.Add(command62);
            command58.SubCommands.Add(command63);
            command58.SubCommands.Add(command64);
            command58.SubCommands.Add(command65);
            command58.SubCommands.Add(command66);
            command58.SubCommands.Add(command67);
            command58.SubCommands.Add(command68);
            command58.SubCommands.Add(command69);
            command58.Text = "添加注释";
            command70.CommandType = Dundas.Charting.WinControl.ChartCommandType.Delete;
            command70.Description = "删除选择项";
            command70.Text = "删除";
            command71.CommandType = Dundas.Charting.WinControl.ChartCommandType.Properties;
            command71.Text = "属性";
            this.chart1.UI.Commands.Add(command1);
            this.chart1.UI.Commands.Add(command3);
            this.chart1.UI.Commands.Add(command7);
            this.chart1.UI.Commands.Add(command8);
            this.chart1.UI.Commands.Add(command9);
            this.chart1.UI.Commands.Add(command10);
            this.chart1.UI.Commands.Add(command11);
            this.chart1.UI.Commands.Add(command34);
            this.chart1.UI.Commands.Add(command58);
            this.chart1.UI.Commands.Add(command70);
            this.chart1.UI.Commands.Add(command71);
            this.chart1.UI.ContextMenu.Enabled = true;
            commandUIItem1.CommandName = "SaveGroup";
            commandUIItem2.CommandName = "LoadAll";
            commandUIItem3.CommandName = "Copy";
            commandUIItem4.CommandName = "Print";
            commandUIItem5.CommandName = "PrintPreview";
            commandUIItem6.CommandName = "SelectChartGroup";
            commandUIItem7.CommandName = "SelectPaletteGroup";
            commandUIItem8.CommandName = "AddAnnotationGroup";
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem1);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem2);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem3);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem4);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem5);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem6);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem7);
            this.chart1.UI.ContextMenu.Items.Add(commandUIItem8);
            this.chart1.UI.Toolbar.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            this.chart1.UI.Toolbar.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            this.chart1.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WinControl.BorderSkinStyle.Emboss;
            commandUIItem9.CommandName = "SaveImage";
            commandUIItem10.CommandName = "Copy";
            commandUIItem11.CommandName = "Print";
            commandUIItem12.CommandName = "PrintPreview";
            commandUIItem13.CommandName = "Separator";
            commandUIItem14.CommandName = "SelectChartGroup";
            commandUIItem15.CommandName = "SelectPaletteGroup";
            commandUIItem16.CommandName = "ToggleLegend";
            commandUIItem17.CommandName = "Toggle3D";
            commandUIItem18.CommandName = "Separator";
            commandUIItem19.CommandName = "AddAnnotationGroup";
            commandUIItem20.CommandName = "Separator";
            commandUIItem21.CommandName = "Properties";
            this.chart1.UI.Toolbar.Items.Add(commandUIItem9);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem10);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem11);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem12);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem13);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem14);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem15);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem16);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem17);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem18);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem19);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem20);
            this.chart1.UI.Toolbar.Items.Add(commandUIItem21);
            this.chart1.Enter += new System.EventHandler(this.chart1_Enter);
            this.chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseMove);
            this.chart1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseDown);
            this.chart1.CommandFired += new Dundas.Charting.WinControl.Chart.CommandFiredEventHandler(this.chart1_CommandFired);
            // 
            // SingleSeriesChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart1);
            this.Name = "SingleSeriesChart";
            this.Size = new System.Drawing.Size(352, 268);
            this.Load += new System.EventHandler(this.ValvariaChart_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
    #endregion
}
