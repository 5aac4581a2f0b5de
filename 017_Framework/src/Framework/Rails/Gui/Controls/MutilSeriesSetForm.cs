/*
 * Lets the user edit a MutilSeriesChart's settings through two grids and a title box. The
 * chart-taking constructor copies each series and chart area into the grids, turning chart enums
 * into the Chinese texts used by the grid combo lists. OK checks the series types, then writes
 * every row back to the chart by row index, turning the texts back into enums, so grid rows must
 * stay in the order they were loaded. The three font buttons share one FontDialog and change the
 * chart at once, without waiting for OK. Cancel closes without writing any grid values.
 */
using System;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using System.Drawing;

namespace Framework.Rails.Gui.Controls
{
    public partial class MutilSeriesSetForm : Form
    {
        /// <summary>
        /// The chart being edited; set only by the chart-taking constructor and read by every
        /// handler. With the parameterless constructor it stays null, and OK then only closes the
        /// form.
        /// </summary>
        private MutilSeriesChart _chart;

        public MutilSeriesSetForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the series grid with one row per series index and the area grid with one row per
        /// chart-area index. Because AllowUserToAddRows is false, row ii maps to series or area ii
        /// for as long as the form is open, and btnOK_Click depends on that mapping.
        /// </summary>
        public MutilSeriesSetForm(MutilSeriesChart chart)
            : this()
        {
            _chart = chart;
            this.txtChartTitle.Text = chart.ChartTitle;
            DataGridViewRowCollection rows = this.dgViewSeries.Rows;

            // Starts true, so with zero series the chart-type column stays editable.
            bool isBarOrColumn = true;
            for (int ii = 0; ii < chart.SeriesCount; ii++)
            {
                string sereName = chart.GetSeriesName(ii);
                SeriesChartType chartType = chart.GetSeriesChartType(ii);
                string chartTypeText = ParseChartTypeToText(chartType);
                string drawStyle = ParseDrawStyleToCnName(chartType, chart.GetBarColumnSeriesDrawStyle(ii));
                string markerStyleText = ParseMarkerStyleToText(chart.GetSeriesMarkerStyle(ii));

                // Overwritten on every pass, so after the loop it holds the value for the last
                // series only. It is true whenever ParseChartTypeToText knew that series' type,
                // for example Line, and false for unmapped types such as Pie.
                isBarOrColumn = !string.IsNullOrEmpty(chartTypeText);
                bool enableSmartLabel = chart.GetSeriesSmartLabelStatus(ii);
                string labelStyleText = string.Empty;
                // Only the exact string "Vertical" selects the vertical text; any other value,
                // including an empty one, shows as horizontal.
                if (chart.GetBarColumnLabelStyle(ii) == "Vertical")
                {
                    labelStyleText = "垂直方向";

                }
                else
                {
                    labelStyleText = "水平方向";
                }
                int borderWidth = chart.GetSeriesBorderWidth(ii);
                // The values must follow the column order the designer gives dgViewSeries: show,
                // name, type, point label, draw style, marker, smart label, label direction,
                // border width. A different order would put values in the wrong cells and break
                // btnOK_Click's fixed column indices.
                rows.Add(new object[] {chart.GetSeriesEnabledStatus(ii),
                                       sereName, chartTypeText,
                                       chart.GetSeriesDataPointLabelShowStatus(ii),
                                       drawStyle,
                                       markerStyleText,
                                       enableSmartLabel,
                                       labelStyleText,
                                       borderWidth});

                // Column 4 holds the draw style, which is only editable for Bar and Column series.
                // Other series get a read-only cell shaded Bisque, against White for editable
                // cells.
                bool canSetDrawStyle = chartType == SeriesChartType.Bar || chartType == SeriesChartType.Column;
                this.dgViewSeries[4, ii].ReadOnly = !canSetDrawStyle;
                this.dgViewSeries[4, ii].Style.BackColor = canSetDrawStyle ? Color.White : Color.Bisque;

                
            }
            // This applies to the whole type column, using the flag left by the last series.
            this.dgViewSeries.Columns[2].ReadOnly = !isBarOrColumn;
            this.dgViewSeries.Columns[2].DefaultCellStyle.BackColor = isBarOrColumn ? Color.White : Color.Bisque;

            //chart area
            DataGridViewRowCollection areaRows = this.dgViewChartArea.Rows;
            // Each area row carries its area name and its legend name. btnOK_Click later uses both
            // as keys to address the chart, which is why columns 0 and 2 are made read-only below.
            for (int ii = 0; ii < chart.ChartAreaCount; ii++)
            {
                string areaName = chart.GetChartAreaName(ii);
                bool isVisible = chart.GetChartAreaVisible(areaName);
                string legendName = chart.GetLegendName(ii);
                bool legendStatus = chart.GetLegendEnableStatus(legendName);
                bool legendInside = chart.GetLegendDockInsideChartArea(legendName);
                // Reads the legend's docking and alignment through _chart, so _chart must already
                // be assigned at this point, as it is at the top of the constructor.
                string dockingText = GetLegendDockingText(legendName);
                bool area3DStyle = chart.GetAreaEnable3DStyle(areaName);
                bool showEndLabel = chart.GetShowXAxisEndLabelsProperty(areaName);
                string xAxisTitle = chart.GetXAxisTitle(areaName);
                string yAxisTitle = chart.GetYAxisTitle(areaName);
                bool enableXAxisScroll = chart.GetEnableXAxisAutoScrolling(areaName);
                bool enableXAxisZoom = chart.GetXAxisAutoZooming(areaName);
                bool enableYAxisScroll = chart.GetEnableYAxisAutoScrolling(areaName);
                bool enableYAxisZoom = chart.GetYAxisAutoZooming(areaName);
                areaRows.Add(new object[] { 
                            areaName,isVisible,
                            legendName,legendStatus, 
                            legendInside, dockingText,
                            area3DStyle, showEndLabel,
                            xAxisTitle, yAxisTitle,
                            enableXAxisScroll, 
                            enableXAxisZoom,
                            enableYAxisScroll,
                            enableYAxisZoom});
                // Runs once per area. The settings are the same every time, so the outcome is
                // unchanged after the first area; with zero areas they are never applied.
                this.dgViewChartArea.Columns[0].ReadOnly = true;
                this.dgViewChartArea.Columns[2].ReadOnly = true;
                this.dgViewChartArea.Columns[0].DefaultCellStyle.BackColor = Color.Bisque;
                this.dgViewChartArea.Columns[2].DefaultCellStyle.BackColor = Color.Bisque;
            }
            // Made now: Mono makes it when a combo cell's editor first opens, and the grid, rebinding, ends that edit.
            this.dgViewSeries.BindingContext = this.dgViewChartArea.BindingContext = BindingContext;
        }

        /// <summary>
        /// Joins the legend's docking side and its StringAlignment into one of the twelve combo
        /// texts. For Left and Right docking, Near, Center and Far read as top, middle and bottom;
        /// for Top and Bottom they read as left, centre and right. For example, Left with Far gives
        /// the left-bottom entry. Any docking or alignment with no case returns an empty string.
        /// </summary>
        private string GetLegendDockingText(string strLegendName)
        {
            string dockText = string.Empty;
            switch (this._chart.GetLegendsDocking(strLegendName))
            {
                case LegendDocking.Bottom:
                    switch (this._chart.GetLegendsAlignment(strLegendName))
                    {
                        case System.Drawing.StringAlignment.Center:
                            dockText = "下中";
                            break;
                        case System.Drawing.StringAlignment.Far:
                            dockText = "下右";
                            break;
                        case System.Drawing.StringAlignment.Near:
                            dockText = "下左";
                            break;
                    }
                    break;
                case LegendDocking.Left:
                    switch (this._chart.GetLegendsAlignment(strLegendName))
                    {
                        case System.Drawing.StringAlignment.Center:
                            dockText = "左中";
                            break;
                        case System.Drawing.StringAlignment.Far:
                            dockText = "左下";
                            break;
                        case System.Drawing.StringAlignment.Near:
                            dockText = "左上";
                            break;
                    }
                    break;
                case LegendDocking.Right:
                    switch (this._chart.GetLegendsAlignment(strLegendName))
                    {
                        case System.Drawing.StringAlignment.Center:
                            dockText = "右中";
                            break;
                        case System.Drawing.StringAlignment.Far:
                            dockText = "右下";
                            break;
                        case System.Drawing.StringAlignment.Near:
                            dockText = "右上";
                            break;
                    }
                    break;
                case LegendDocking.Top :
                    switch (this._chart.GetLegendsAlignment(strLegendName))
                    {
                        case System.Drawing.StringAlignment.Center:
                            dockText = "上中";
                            break;
                        case System.Drawing.StringAlignment.Far:
                            dockText = "上右";
                            break;
                        case System.Drawing.StringAlignment.Near:
                            dockText = "上左";
                            break;
                    }
                    break;
            }
            return dockText;
        }

        /// <summary>
        /// Reverses GetLegendDockingText: each known text sets the docking side first and then the
        /// alignment on the named legend. A text that matches none of the twelve, such as an empty
        /// string, leaves the legend as it was.
        /// </summary>
        private void SetLegendDocking(string strLegendName, string strDockingText)
        { 
            if(strDockingText=="下中")
            {
                this._chart.SetLegendsDocking(strLegendName,LegendDocking.Bottom);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Center);
            }

            if (strDockingText == "下右")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Bottom);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Far);
            }

            if (strDockingText == "下左")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Bottom);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Near);
            }

            if (strDockingText == "左中")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Left);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Center);
            }

            if (strDockingText == "左下")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Left);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Far);
            }

            if (strDockingText == "左上")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Left);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Near);
            }

            if (strDockingText == "右中")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Right);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Center);
            }

            if (strDockingText == "右下")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Right);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Far);
            }

            if (strDockingText == "右上")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Right);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Near);
            }

            if (strDockingText == "上中")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Top);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Center);
            }

            if (strDockingText == "上右")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Top);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Far);
            }

            if (strDockingText == "上左")
            {
                this._chart.SetLegendsDocking(strLegendName, LegendDocking.Top);
                this._chart.SetLegendsAlignment(strLegendName, StringAlignment.Near);
            }
        }

        /// <summary>
        /// Converts a draw-style name read from the chart into display text, and only for Pie, Bar
        /// and Column series. For Bar or Column, "Default" and null or empty both give the default
        /// text. An unknown name, or any other chart type, gives an empty string.
        /// </summary>
        private string ParseDrawStyleToCnName(SeriesChartType chartType, string enName)
        {
            string draw = string.Empty;
            if (chartType == SeriesChartType.Pie)
            {
                if (enName == "Default" || string.IsNullOrEmpty(enName))
                {
                    draw = "默认";

                }
                if (enName == "SoftEdge")
                {
                    draw = "凸形";

                }
                if (enName == "Concave")
                {
                    draw = "凹形";

                }
            }
            else if (chartType == SeriesChartType.Bar || chartType == SeriesChartType.Column)
            {
                if (enName == "Default" || string.IsNullOrEmpty(enName))
                {
                    draw = "默认";

                }
                if (enName == "Cylinder")
                {
                    draw = "圆柱";

                }
                if (enName == "Emboss")
                {
                    draw = "浮雕";

                }
                if (enName == "LightToDark")
                {
                    draw = "渐变";

                }
                if (enName == "Wedge")
                {
                    draw = "楔形";

                }
            }
            return draw;
        }

        /// <summary>
        /// Inverse of ParseDrawStyleToCnName. An empty or default text gives "Default" for Pie, Bar
        /// and Column. Any other chart type gives an empty string, which btnOK_Click still passes
        /// to SetBarColumnSeriesDrawStyle.
        /// </summary>
        private string ParseDrawStyleToEnName(SeriesChartType chartType, string cnName)
        {
            string draw = string.Empty;
            if (chartType == SeriesChartType.Pie)
            {
                if (cnName == "默认" || string.IsNullOrEmpty(cnName))
                {
                    draw = "Default";

                }
                if (cnName == "凸形")
                {
                    draw = "SoftEdge";

                }
                if (cnName == "凹形")
                {
                    draw = "Concave";

                }
            }
            else if (chartType == SeriesChartType.Bar || chartType==SeriesChartType.Column)
            {
                if (cnName == "默认" || string.IsNullOrEmpty(cnName))
                {
                    draw = "Default";

                }
                if (cnName == "圆柱")
                {
                    draw = "Cylinder";
                }
                if (cnName == "浮雕")
                {
                    draw = "Emboss";

                }
                if (cnName == "渐变")
                {
                    draw = "LightToDark";

                }
                if (cnName == "楔形")
                {
                    draw = "Wedge";

                }
            }
            return draw;
        }

        /// <summary>
        /// Maps the seven chart types that appear in the grid's type combo list to their texts. Any
        /// other type, such as Pie, gives an empty string, and btnOK_Click then skips saving that
        /// series' type, draw style and marker.
        /// </summary>
        private string ParseChartTypeToText(SeriesChartType chartType)
        {
            string chartTypeText = string.Empty;
            switch (chartType)
            {
                case SeriesChartType.Bar:
                    chartTypeText = "栅栏";
                    break;
                case SeriesChartType.Column:
                    chartTypeText = "圆柱";
                    break;
                case SeriesChartType.Line:
                    chartTypeText = "折线";
                    break;
                case SeriesChartType.Point:
                    chartTypeText = "点线";
                    break;
                case SeriesChartType.Spline:
                    chartTypeText = "曲线";
                    break;
                case SeriesChartType.SplineArea:
                    chartTypeText = "曲线区域";
                    break;
                case SeriesChartType.Area:
                    chartTypeText = "折线区域";
                    break;
                default :
                    chartTypeText = string.Empty;
                    break;
            }
            return chartTypeText;
        }

        /// <summary>
        /// Matches texts exactly. Any text that is not in the list falls back to Column rather than
        /// failing.
        /// </summary>
        private SeriesChartType ParseTextToChartType(string strChartTypeText)
        {

            if (strChartTypeText == "栅栏")
            {
                return SeriesChartType.Bar;
            }
            else if (strChartTypeText == "圆柱")
            {
                return SeriesChartType.Column;
            }
            else if (strChartTypeText == "折线")
            {
                return SeriesChartType.Line;
            }
            else if (strChartTypeText == "点线")
            {
                return SeriesChartType.Point;
            }
            else if (strChartTypeText == "曲线")
            {
                return SeriesChartType.Spline;
            }
            else if (strChartTypeText == "折线区域")
            {
                return SeriesChartType.Area;
            }
            else if (strChartTypeText == "曲线区域")
            {
                return SeriesChartType.SplineArea;
            }
            else
                return SeriesChartType.Column;

        }

        /// <summary>
        /// Only Circle, Diamond, Square and Triangle have their own texts. Every other marker style
        /// shows as the "none" text, so saving that row writes MarkerStyle.None back to the chart.
        /// </summary>
        private string ParseMarkerStyleToText(MarkerStyle markerStyle)
        {
            string markerText = string.Empty;
            switch (markerStyle)
            {
                case MarkerStyle.Circle:
                    markerText = "圆形";
                    break;
                case MarkerStyle.Diamond:
                    markerText = "菱形";
                    break;
                case MarkerStyle.Square:
                    markerText = "正方形";
                    break;
                case MarkerStyle.Triangle:
                    markerText = "三角形";
                    break;
                default :
                    markerText = "无";
                    break;
            }
            return markerText;
        }

        /// <summary>
        /// An unknown text maps to None, the same as the "none" text.
        /// </summary>
        private MarkerStyle ParseTextToMarkerStyle(string strMarkerStyleText)
        {

            if (strMarkerStyleText == "无")
            {
                return MarkerStyle.None;
            }
            else if (strMarkerStyleText == "圆形")
            {
                return MarkerStyle.Circle;
            }
            else if (strMarkerStyleText == "菱形")
            {
                return MarkerStyle.Diamond;
            }
            else if (strMarkerStyleText == "正方形")
            {
                return MarkerStyle.Square;
            }
            else if (strMarkerStyleText == "三角形")
            {
                return MarkerStyle.Triangle;
            }
            else
                return MarkerStyle.None;

        }

        private bool IsExistBarColumnChartType()
        {
            bool exist = false;
            for (int ii = 0; ii < _chart.SeriesCount; ii++)
            {
                SeriesChartType chartType = _chart.GetSeriesChartType(ii);
                if (chartType == SeriesChartType.Bar || chartType == SeriesChartType.Column)
                {
                    exist = true;
                }
            }
            return exist;
        }

        /// <summary>
        /// Closes without reading the grids. Font changes made through the font buttons have
        /// already been applied and stay in place.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void chkBoxShowPointLabel_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes every grid value back to the chart, then closes. Any exception is caught, shown
        /// in full, and the form still closes, so settings written before the failure stay applied.
        /// That includes a null cell value whose ToString throws and a border width that int.Parse
        /// rejects.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (_chart != null)
                {
                    // The check runs before anything is written, so a rejected type mix leaves the
                    // chart untouched and keeps the form open for correction.
                    if (!IsValidSeriesTypeSet())
                    {
                        MessageBox.Show("序列的类型设置无效！栅栏类型不能与其他类型组合，请检查！");
                        return;
                    }
                    _chart.ChartTitle = txtChartTitle.Text;
                    for (int ii = 0; ii < dgViewSeries.Rows.Count; ii++)
                    {
                        bool visible = true;
                        // Check-box cells hold bools whose ToString is "False" or "True". Only the
                        // exact text "False" counts as false; anything else counts as true.
                        string strShow = dgViewSeries[0, ii].Value.ToString();
                        if (strShow == "False")
                        {
                            visible = false;
                        }
                        else
                        {
                            visible = true;
                        }
                        bool existDataPointLabel = true;
                        string strShowDataPointLable = dgViewSeries[3, ii].Value.ToString();
                        if (strShowDataPointLable == "False")
                        {
                            existDataPointLabel = false;
                        }
                        else
                        {
                            existDataPointLabel = true;
                        }

                        string seriesName = dgViewSeries[1, ii].Value.ToString();
                        string chartTypeText = dgViewSeries[2, ii].Value.ToString();
                        string drawStyleName = dgViewSeries[4, ii].Value.ToString();
                        string markerStyleText = dgViewSeries[5, ii].Value.ToString();
                        // An empty type text means the loaded type had no mapping. In that case
                        // the type, draw style and marker are not written, so such series keep
                        // their current settings.
                        if (!string.IsNullOrEmpty(chartTypeText))
                        {
                            SeriesChartType chartType = ParseTextToChartType(chartTypeText);
                            _chart.SetSeriesChartType(seriesName, chartType);
                            // Type and marker are set by series name, while draw style and the
                            // settings below are set by row index. The index is valid because row
                            // ii was loaded from series ii.
                            _chart.SetBarColumnSeriesDrawStyle(ii, ParseDrawStyleToEnName(chartType, drawStyleName));
                            _chart.SetSeriesMarkerStyle(seriesName, ParseTextToMarkerStyle(markerStyleText));
                        }
                        _chart.SetSeriesEnabledStatus(ii, visible);
                        _chart.SetSeriesDataPointLabelShowStatus(ii, existDataPointLabel);
                        bool existSmartLabel = true;
                        string strEnableSmartLabel = dgViewSeries[6, ii].Value.ToString();
                        if (strEnableSmartLabel == "False")
                        {
                            existSmartLabel = false;
                        }
                        else
                        {
                            existSmartLabel = true;
                        }
                        _chart.SetSeriesSmartLabelStatus(ii,existSmartLabel);
                        // Turns the direction text back into "Vertical" or "Horizontal"; any text
                        // other than the vertical one gives "Horizontal".
                        _chart.SetBarColumnLabelStyle(ii, dgViewSeries[7, ii].Value.ToString() == "垂直方向" ? "Vertical" : "Horizontal");
                        // The border width is stored in the grid as an int but read back as text.
                        // A value such as "2.5" or an empty cell makes int.Parse throw, which
                        // sends control to the catch block.
                        _chart.SetSeriesBorderWidth(ii,int.Parse(dgViewSeries[8,ii].Value.ToString()));
                    }

                    //chart area
                    for (int ii = 0; ii < dgViewChartArea.Rows.Count; ii++)
                    {
                        // The area name from read-only column 0 is the key for every area-level
                        // setter in this row.
                        string areaName = dgViewChartArea[0, ii].Value.ToString();
                        bool visible = true;
                        string isVisible = dgViewChartArea[1, ii].Value.ToString();
                        if (isVisible == "False")
                        {
                            visible = false;
                        }
                        else
                        {
                            visible = true;
                        }
                        _chart.SetChartAreaVisible(areaName, visible);

                        string legendName = dgViewChartArea[2, ii].Value.ToString();
                        bool legendEnable = true;
                        string legendVisible = dgViewChartArea[3, ii].Value.ToString();
                        if (legendVisible == "False")
                        {
                            legendEnable = false;
                        }
                        else
                        {
                            legendEnable = true;
                        }
                        _chart.SetLegendEnableStatus(legendName, legendEnable);

                        //legend position
                        bool legenInside = true;
                        string insideLegend = dgViewChartArea[4, ii].Value.ToString();
                        if (insideLegend == "False")
                        {
                            legenInside = false;
                        }
                        else
                        {
                            legenInside = true;
                        }
                        _chart.SetLegendDockInsideChartArea(legendName, legenInside);

                        // An unmatched docking text leaves the legend's docking as it was (see
                        // SetLegendDocking).
                        SetLegendDocking(legendName, dgViewChartArea[5, ii].Value.ToString());

                        bool enable3D = true;
                        string isEnable3DStyle = dgViewChartArea[6, ii].Value.ToString();
                        if (isEnable3DStyle == "False")
                        {
                            enable3D = false;
                        }
                        else
                        {
                            enable3D = true;
                        }

                        _chart.SetAreaEnable3DStyle(areaName, enable3D);

                        bool showAllXAxisLabel = true;
                        string strShowAllXAxisLabels = dgViewChartArea[7, ii].Value.ToString();
                        if (strShowAllXAxisLabels == "False")
                        {
                            showAllXAxisLabel = false;
                        }
                        else
                        {
                            showAllXAxisLabel = true;
                        }
                        _chart.SetShowXAxisEndLabelsProperty(areaName, showAllXAxisLabel);

                        _chart.SetXAxisTitle(areaName, dgViewChartArea[8, ii].Value.ToString());
                        _chart.SetYAxisTitle(areaName, dgViewChartArea[9, ii].Value.ToString());

                        bool enableXAxixScroll = true;
                        string isXScroll = dgViewChartArea[10, ii].Value.ToString();
                        if (isXScroll == "False")
                        {
                            enableXAxixScroll = false;
                        }
                        else
                        {
                            enableXAxixScroll = true;
                        }
                        _chart.SetEnableXAxisAutoScrolling(areaName, enableXAxixScroll);

                        bool enableXAxixZoom = true;
                        string isXZoom = dgViewChartArea[11, ii].Value.ToString();
                        if (isXZoom == "False")
                        {
                            enableXAxixZoom = false;
                        }
                        else
                        {
                            enableXAxixZoom = true;
                        }
                        _chart.SetXAxisAutoZooming(areaName, enableXAxixZoom);

                        bool enableYAxixScroll = true;
                        string isYScroll = dgViewChartArea[12, ii].Value.ToString();
                        if (isYScroll == "False")
                        {
                            enableYAxixScroll = false;
                        }
                        else
                        {
                            enableYAxixScroll = true;
                        }
                        _chart.SetEnableYAxisAutoScrolling(areaName, enableYAxixScroll);

                        bool enableYAxixZoom = true;
                        string isYZoom = dgViewChartArea[13, ii].Value.ToString();
                        if (isYZoom == "False")
                        {
                            enableYAxixZoom = false;
                        }
                        else
                        {
                            enableYAxixZoom = true;
                        }
                        _chart.SetYAxisAutoZooming(areaName, enableYAxixZoom);
                    }
                }
                // Also runs when _chart is null, so the form simply closes.
                Close();
            }
            catch (Exception ex)
            {
                // Shows the full exception text, stack included, and then closes the form as on
                // success.
                MessageBox.Show(ex.ToString(), "示例提示");
                Close();
            }
        }

        /// <summary>
        /// Returns false when at least one row holds the text that ParseChartTypeToText gives for
        /// Bar and at least one other row holds any other text, including an empty one. For
        /// example, [Bar, Line] is rejected, while [Bar, Bar], [Line, Column] and an empty grid are
        /// accepted.
        /// </summary>
        private bool IsValidSeriesTypeSet()
        {
            bool barColumnSet = false;
            bool otherSerSet = false;

            for (int ii = 0; ii < dgViewSeries.Rows.Count; ii++)
            {
                string strChartType = dgViewSeries[2, ii].Value.ToString();

                // Only the Bar text is compared here; the Column text counts as an other type.
                if (strChartType == "栅栏")
                {
                    barColumnSet = true;
                }
                else
                {
                    otherSerSet = true;
                }
            }

            if (barColumnSet && otherSerSet)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Loads the current Y-axis title font and colour into the shared dialog so it opens on the
        /// chart's present values. Setting ShowColor each time keeps the colour picker visible no
        /// matter which button used the dialog last.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Font = this._chart.YAxisTitleFont;
            this.fontDialog1.Color = this._chart.YAxisTitleColor;
            // Any result other than Cancel applies the choice to the chart immediately. Cancelling
            // the form afterwards does not undo it.
            if (this.fontDialog1.ShowDialog() != DialogResult.Cancel)
            {
                this._chart.YAxisTitleFont = this.fontDialog1.Font;
                this._chart.YAxisTitleColor = this.fontDialog1.Color;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Font = this._chart.XAxisTitleFont;
            this.fontDialog1.Color = this._chart.XAxisTitleColor;
            if (this.fontDialog1.ShowDialog() != DialogResult.Cancel)
            {
                this._chart.XAxisTitleFont = this.fontDialog1.Font;
                this._chart.XAxisTitleColor = this.fontDialog1.Color;
            }
        }

        /// <summary>
        /// Works the same way as the axis font buttons, but for the chart title's font and colour.
        /// </summary>
        private void btnSetFont_Click(object sender, EventArgs e)
        {
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Font = this._chart.ChartTitleFont;
            this.fontDialog1.Color = this._chart.ChartTitleColor;
            if (this.fontDialog1.ShowDialog() != DialogResult.Cancel)
            {
                this._chart.ChartTitleFont = this.fontDialog1.Font;
                this._chart.ChartTitleColor = this.fontDialog1.Color;
            }
        }
    }
}
