/*
 * Wraps a Dundas WinForms chart in a user control that can lay out several chart areas, each with
 * its own legend and series, from a JSON description and a DataTable. DataBind(DataTable,
 * JSONObject) first rebuilds the areas and legends (AddChartArea) and then the series
 * (AddChartSeries), which refer to those areas and legends by name. The two simpler DataBind
 * overloads work on the series collection directly. Most public members read or write properties
 * of chart1 by area, legend or series name or index, and the control passes itself to a settings
 * form opened from a right-click menu command added at Load. Mouse handlers add hover
 * highlighting, tooltips and pie slice explosion, and the print, save and copy methods export the
 * rendered chart.
 */
using System;
using System.Data;
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Framework.Rails.Gui.Controls
{
    public class MutilSeriesChart : UserControl
    {
        #region 自定义属性

        private string _chartSql;

        /// <summary>
        /// The hosted chart, built in InitializeComponent with one area and one legend both named
        /// Default, one series named Series1 and one title; the members below read or write it, and
        /// those that index [0] need at least one such item to exist.
        /// </summary>
        private Dundas.Charting.WinControl.Chart chart1;

        [Description("图表的标题文本")]
        [Category("自定义属性")]
        public string ChartTitle
        {
            get
            {
                // Only the first title is exposed: with no titles the getter gives an empty string
                // and the setter below silently drops the value.
                if (chart1.Titles.Count > 0)
                {
                    return chart1.Titles[0].Text;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (chart1.Titles.Count > 0)
                {
                    chart1.Titles[0].Text = value;
                }

            }
        }

        [Category("自定义属性")]
        [Description("图表标题的字体")]
        public Font ChartTitleFont
        {
            get
            {
                // Same first-title rule as ChartTitle: null is returned when there is no title,
                // and assignments are dropped.
                if (chart1.Titles.Count > 0)
                {
                    return chart1.Titles[0].Font;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (chart1.Titles.Count > 0)
                {
                    chart1.Titles[0].Font = value;
                }
            }
        }

        [Category("自定义属性")]
        [Description("图表标题颜色")]
        public Color ChartTitleColor
        {
            get
            {
                // Black is reported when there is no title to read a color from.
                if (chart1.Titles.Count > 0)
                {
                    return chart1.Titles[0].Color;
                }
                else
                {
                    return Color.Black;
                }
            }
            set
            {
                if (chart1.Titles.Count > 0)
                {
                    chart1.Titles[0].Color = value;
                }
            }
        }

        [Description("X轴标题的字体")]
        [Category("自定义属性")]
        public Font XAxisTitleFont
        {
            get
            {
                // The getter reads only the first chart area, so it needs at least one area, and
                // it returns whatever that area's axis holds, including null.
                if (chart1.ChartAreas[0].AxisX.TitleFont != null)
                {
                    return chart1.ChartAreas[0].AxisX.TitleFont;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // The setter walks all areas but replaces only fonts that are already set; an area
                // whose X-axis title font is null keeps null.
                for (int i = 0; i < chart1.ChartAreas.Count; i++)
                {
                    if (chart1.ChartAreas[i].AxisX.TitleFont != null)
                    {
                        chart1.ChartAreas[i].AxisX.TitleFont = value;
                    }
                }
            }
        }

        [Description("X轴标题颜色")]
        [Category("自定义属性")]
        public Color XAxisTitleColor
        {
            get
            {
                // Reads area 0 only, while the setter applies the color to all areas, so the value
                // read reflects just the first area.
                return chart1.ChartAreas[0].AxisX.TitleColor;
            }
            set
            {
                for (int i = 0; i < chart1.ChartAreas.Count; i++)
                {
                    chart1.ChartAreas[i].AxisX.TitleColor = value;
                }
            }
        }

        [Category("自定义属性")]
        [Description("Y轴标题的字体")]
        public Font YAxisTitleFont
        {
            get
            {
                // Like the X-axis font getter, this looks only at area 0 and passes a null font
                // through as null.
                if (chart1.ChartAreas[0].AxisY.TitleFont != null)
                {
                    return chart1.ChartAreas[0].AxisY.TitleFont;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Same rule as the X-axis font setter: areas whose Y-axis title font is null are
                // skipped.
                for (int i = 0; i < chart1.ChartAreas.Count; i++)
                {
                    if (chart1.ChartAreas[i].AxisY.TitleFont != null)
                    {
                        chart1.ChartAreas[i].AxisY.TitleFont = value;
                    }
                }
            }
        }

        [Category("自定义属性")]
        [Description("Y轴标题颜色")]
        public Color YAxisTitleColor
        {
            get
            {
                return chart1.ChartAreas[0].AxisY.TitleColor;
            }
            set
            {
                for (int i = 0; i < chart1.ChartAreas.Count; i++)
                {
                    chart1.ChartAreas[i].AxisY.TitleColor = value;
                }
            }
        }

        [Description("Pie型图表 Label(标签显示的风格)")]
        [Category("自定义属性")]
        public string LabelShowStyle
        {
            get
            {
                // PieLabelStyle is a custom attribute of the first series; while it is unset the
                // getter reports Outside instead of null.
                if (chart1.Series[0]["PieLabelStyle"] != null)
                {
                    return chart1.Series[0]["PieLabelStyle"].ToString();
                }
                else
                {
                    return "Outside";
                }

            }
            set
            {
                // Writes to the first series whatever its chart type is, so at least one series
                // must exist; DataBind(DataTable, JSONObject) clears and recreates the series
                // collection.
                chart1.Series[0]["PieLabelStyle"] = value;
            }
        }

        [Category("自定义属性")]
        [Description("图表的SQL语句,用于读取数据库，得到生成图表所需的数据)")]
        public string ChartSql
        {
            get
            {
                return _chartSql;
            }
            set
            {
                _chartSql = value;
            }
        }
        #endregion

        #region 封装WinCharts控件的部分属性和方法

        /// <summary>
        /// 获得X轴是否显示数值范围的属性.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <returns>X轴是否显示数值范围的属性值</returns>
        public bool GetShowXAxisEndLabelsProperty(string strChartAreaName/*<区域名>*/)
        {
            // Area names are the keys given in the JSON items passed to AddChartArea, or Default
            // before any JSON binding; the area-based accessors below all look the area up by name
            // the same way.
            return chart1.ChartAreas[strChartAreaName].AxisX.LabelStyle.ShowEndLabels;
        }


        /// <summary>
        /// 设置X轴是否显示数值范围.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <param name="bIsEnable">是否显示</param>
        public void SetShowXAxisEndLabelsProperty(string strChartAreaName/*<区域名>*/,
                                      bool bIsEnable/*<是否启用>*/)
        {
            chart1.ChartAreas[strChartAreaName].AxisX.LabelStyle.ShowEndLabels = bIsEnable;
        }

        /// <summary>
        /// 获得X轴的标题文本.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <returns>X轴的标题文本</returns>
        public string GetXAxisTitle(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].AxisX.Title;
        }

        /// <summary>
        /// 设置X轴的标题文本.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <param name="strXAxisTitleText">X轴的标题文本</param>
        public void SetXAxisTitle(string strChartAreaName,
                                  string strXAxisTitleText)
        {
            chart1.ChartAreas[strChartAreaName].AxisX.Title = strXAxisTitleText;
        }

        /// <summary>
        /// 获取X轴的标题字体.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <returns>X轴的标题字体</returns>
        public Font GetXAxisTitleFont(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].AxisX.TitleFont;
        }

        /// <summary>
        /// 设置X轴的标题字体.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <param name="font">X轴的标题字体</param>
        public void SetXAxisTitleFont(string strChartAreaName,
                                      Font font)
        {
            chart1.ChartAreas[strChartAreaName].AxisX.TitleFont = font;
        }

        // Y轴属性

        /// <summary>
        /// 获取Y轴的标题文本.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <returns>Y轴的标题文本</returns>
        public string GetYAxisTitle(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].AxisY.Title;
        }


        /// <summary>
        /// 设置Y轴的标题文本.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <param name="strYAxisTitelText">Y轴的标题文本</param>
        public void SetYAxisTitle(string strChartAreaName,
                                  string strYAxisTitelText)
        {
            chart1.ChartAreas[strChartAreaName].AxisY.Title = strYAxisTitelText;
        }


        /// <summary>
        /// 获得Y轴的字体.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <returns>Y轴的字体</returns>
        public Font GetYAxisTitleFont(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].AxisY.TitleFont;
        }

        /// <summary>
        /// 设置Y轴的字体.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <param name="font">Y轴的字体</param>
        public void SetYAxisTitleFont(string strChartAreaName,
                                      Font font)
        {
            chart1.ChartAreas[strChartAreaName].AxisY.TitleFont = font;
        }

        /// <summary>
        /// 获得是否启用3D类型样式.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <returns>是否启用3D类型样式属性值</returns>
        public bool GetAreaEnable3DStyle(string strChartAreaName)
        {
            // The area is cast to ChartArea3D to reach Area3DStyle; the setter below uses the same
            // cast.
            return ((ChartArea3D)chart1.ChartAreas[strChartAreaName]).Area3DStyle.Enable3D;
        }



        /// <summary>
        /// 设置是否启用3D类型样式.
        /// </summary>
        /// <param name="strChartAreaName">数值区域名</param>
        /// <param name="bIsEnabled">是否启用</param>
        public void SetAreaEnable3DStyle(string strChartAreaName,
                                            bool bIsEnabled)
        {
            ((ChartArea3D)chart1.ChartAreas[strChartAreaName]).Area3DStyle.Enable3D = bIsEnabled;
        }


        /// <summary>
        /// 获得Legend的名称.
        /// </summary>
        /// <param name="iLegendIndex">Legend的索引[0,Legends.Count)</param>
        /// <returns>Legend的名称</returns>
        public string GetLegendName(int iLegendIndex)
        {
            // Legend names come from legendName in the JSON area entries, one legend per area,
            // once AddChartArea has run.
            return chart1.Legends[iLegendIndex].Name;
        }

        /// <summary>
        /// 获取指定Legend的Enabled属性.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <returns>指定Legend的Enabled属性</returns>
        public bool GetLegendEnableStatus(string strLegendName)
        {
            // Legends built by AddChartArea start disabled unless the entry sets EnableLegend, so
            // this reports false for them by default.
            return chart1.Legends[strLegendName].Enabled;
        }


        /// <summary>
        /// 设置指定Legend的可见性.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <param name="bIsEnable">Legend是否可见</param>
        public void SetLegendEnableStatus(string strLegendName,
                                   bool bIsEnable)
        {
            chart1.Legends[strLegendName].Enabled = bIsEnable;
        }

        /// <summary>
        /// 获得图例是否被包含在图表域内.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        public bool GetLegendDockInsideChartArea(string strLegendName)
        {
            return chart1.Legends[strLegendName].DockInsideChartArea;
        }

        /// <summary>
        /// 设置图例是否被包含在图表域内.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <param name="bIsInside">图例是否被包含在图表域内</param>
        public void SetLegendDockInsideChartArea(string strLegendName,
                                                 bool bIsInside)
        {
            chart1.Legends[strLegendName].DockInsideChartArea = bIsInside;
        }

        /// <summary>
        /// 获得Legend的Docking属性.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <returns>指定Legend的Docking属性</returns>
        public LegendDocking GetLegendsDocking(string strLegendName)
        {
            return chart1.Legends[strLegendName].Docking;
        }

        /// <summary>
        /// 设置Legend的位置.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <param name="legendDocking">Legend的位置</param>
        public void SetLegendsDocking(string strLegendName,
                                      LegendDocking legendDocking)
        {
            chart1.Legends[strLegendName].Docking = legendDocking;
        }


        /// <summary>
        /// 获得Legend的Alignment属性.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <returns>指定Legend的Alignment属性</returns>
        public StringAlignment GetLegendsAlignment(string strLegendName)
        {
            return chart1.Legends[strLegendName].Alignment;
        }

        /// <summary>
        /// 设置Legend的Alignment属性.
        /// </summary>
        /// <param name="strLegendName">Legend名称</param>
        /// <param name="strAlignment">Legend的Alignment属性</param>
        public void SetLegendsAlignment(string strLegendName,
                                         StringAlignment strAlignment)
        {
            chart1.Legends[strLegendName].Alignment = strAlignment;
        }

        /// <summary>
        /// 获得Series的数量.
        /// </summary>
        public int SeriesCount
        {
            get
            {
                return chart1.Series.Count;
            }
        }


        /// <summary>
        /// 获得图表域的数目.
        /// </summary>
        public int ChartAreaCount
        {
            get
            {
                return chart1.ChartAreas.Count;
            }
        }


        /// <summary>
        /// 获得图表域名.
        /// </summary>
        /// <param name="iChartAreaIndex">图表域索引[0,ChartAreas.Count)</param>
        /// <returns>返回图表域名</returns>
        public string GetChartAreaName(int iChartAreaIndex)
        {
            return chart1.ChartAreas[iChartAreaIndex].Name;
        }

        /// <summary>
        /// 获得图表域是否可见.
        /// </summary>
        /// <param name="strChartAreaName">图表域名</param>
        /// <returns>返回图表域是否可见</returns>
        public bool GetChartAreaVisible(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].Visible;
        }


        /// <summary>
        /// 设置图表可见性.
        /// </summary>
        /// <param name="strChartAreaName">图表名</param>
        /// <param name="bIsVisible">图表是否可见</param>
        public void SetChartAreaVisible(string strChartAreaName,
                                    bool bIsVisible)
        {
            chart1.ChartAreas[strChartAreaName].Visible = bIsVisible;
        }



        /// <summary>
        /// 获得Series名称.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>返回Series名称</returns>
        public string GetSeriesName(int iSeriesIndex)
        {
            return chart1.Series[iSeriesIndex].Name;
        }

        /// <summary>
        /// 获得Series图的类型.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>返回Series的类型</returns>
        public SeriesChartType GetSeriesChartType(int iSeriesIndex)
        {
            return chart1.Series[iSeriesIndex].Type;
        }

        /// <summary>
        /// 设置Series图的类型.
        /// </summary>
        /// <param name="strSeriesName">Series名称</param>
        /// <param name="chartType">Series的类型</param>
        public void SetSeriesChartType(string strSeriesName,
                                        SeriesChartType chartType)
        {
            chart1.Series[strSeriesName].Type = chartType;
        }

        /// <summary>
        /// 获得Series图的可见性.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>返回Series是否可见</returns>
        public bool GetSeriesEnabledStatus(int iSeriesIndex)
        {
            return chart1.Series[iSeriesIndex].Enabled;

        }

        /// <summary>
        /// 设置Series图的可见性.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <param name="bEnabled">Series是否可见</param>
        public void SetSeriesEnabledStatus(int iSeriesIndex,
                                           bool bEnabled)
        {
            chart1.Series[iSeriesIndex].Enabled = bEnabled;
        }


        /// <summary>
        /// 获得数据点标签可见性.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>数据点标签可见</returns>
        public bool GetSeriesDataPointLabelShowStatus(int iSeriesIndex)
        {
            return chart1.Series[iSeriesIndex].ShowLabelAsValue;
        }


        /// <summary>
        /// 为数据点显示指定索引点的值.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <param name="bIsShow">True - 显示值作为数据点标签; False - 不显示值</param>
        public void SetSeriesDataPointLabelShowStatus(int iSeriesIndex,
                                            bool bIsShow)
        {
            chart1.Series[iSeriesIndex].ShowLabelAsValue = bIsShow;
        }


        /// <summary>
        /// 获取Series所有数据点的SmartLabel启用状态.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>SmartLabel启用状态</returns>
        public bool GetSeriesSmartLabelStatus(int iSeriesIndex)
        {
            return chart1.Series[iSeriesIndex].SmartLabels.Enabled;
        }

        /// <summary>
        /// 设置Series所有数据点的SmartLabel启用状态.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <param name="bIsEnable">SmartLabel启用状态</param>
        public void SetSeriesSmartLabelStatus(int iSeriesIndex,
                                             bool bIsEnable)
        {
            chart1.Series[iSeriesIndex].SmartLabels.Enabled = bIsEnable;
        }



        /// <summary>
        /// 获取类型为Bar或Column的绘制类型.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>Series所有数据点的绘制类型</returns>
        public string GetBarColumnSeriesDrawStyle(int iSeriesIndex)
        {
            // Only Bar and Column series are handled here; any other type yields an empty string,
            // so set the type with SetSeriesChartType before reading or writing the drawing style.
            if (chart1.Series[iSeriesIndex].Type == SeriesChartType.Bar ||
                chart1.Series[iSeriesIndex].Type == SeriesChartType.Column
                )
            {
                return chart1.Series[iSeriesIndex].GetAttribute("DrawingStyle");
            }
            else
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// 设置Series所有数据点的绘制类型.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <param name="strDrawStyle">绘制类型</param>
        public void SetBarColumnSeriesDrawStyle(int iSeriesIndex,
                                              string strDrawStyle)
        {
            // For other chart types the assignment is skipped without any error or return value.
            if (chart1.Series[iSeriesIndex].Type == SeriesChartType.Bar ||
                chart1.Series[iSeriesIndex].Type == SeriesChartType.Column
               )
            {
                chart1.Series[iSeriesIndex]["DrawingStyle"] = strDrawStyle;
            }

        }


        /// <summary>
        /// 获取Bar或Column型图的刻度值显示样式.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>刻度值显示样式</returns>
        public string GetBarColumnLabelStyle(int iSeriesIndex)
        {
            if (chart1.Series[iSeriesIndex].Type == SeriesChartType.Bar ||
                chart1.Series[iSeriesIndex].Type == SeriesChartType.Column
                )
            {
                // An unset ColumnLabelStyle attribute is reported as Horizontal; non-Bar,
                // non-Column series give an empty string.
                if (chart1.Series[iSeriesIndex]["ColumnLabelStyle"] != null)
                {
                    return chart1.Series[iSeriesIndex]["ColumnLabelStyle"].ToString();
                }
                else
                {
                    return "Horizontal";
                }
            }
            else
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// 设置Bar或Column型图的刻度值显示样式.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <param name="strColBarLabelStyle">刻度值显示样式</param>
        public void SetBarColumnLabelStyle(int iSeriesIndex,
                                            string strColBarLabelStyle)
        {
            // As with the drawing style, the attribute is written only when the series is Bar or
            // Column.
            if (chart1.Series[iSeriesIndex].Type == SeriesChartType.Bar ||
                chart1.Series[iSeriesIndex].Type == SeriesChartType.Column
                )
            {
                chart1.Series[iSeriesIndex]["ColumnLabelStyle"] = strColBarLabelStyle;
            }

        }


        /// <summary>
        /// 获取Series的数据符号标记类型.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>数据符号标记类型</returns>
        public MarkerStyle GetSeriesMarkerStyle(int iSeriesIndex)
        {
            return chart1.Series[iSeriesIndex].MarkerStyle;
        }


        /// <summary>
        /// 设置Series的数据符号标记类型.
        /// </summary >
        /// <param name="strSeriesName">Series名称</param>
        /// <param name="markerStyle">数据符号标记类型</param>
        public void SetSeriesMarkerStyle(string strSeriesName,
                                          MarkerStyle markerStyle)
        {
            chart1.Series[strSeriesName].MarkerStyle = markerStyle;
        }

        /// <summary>
        /// 获取Series的边线宽度.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <returns>Series的边线宽度</returns>
        public int GetSeriesBorderWidth(int iSeriesIndex)
        {
            // The index and name overloads read the same BorderWidth; chart1_MouseMove uses the
            // name overload to restore a series' width on each of its points.
            return chart1.Series[iSeriesIndex].BorderWidth;
        }
        /// <summary>
        /// 获取Series的边线宽度.
        /// </summary>
        /// <param name="strSeriesName">Series的名</param>
        /// <returns>Series的边线宽度</returns>
        public int GetSeriesBorderWidth(string strSeriesName)
        {
            return chart1.Series[strSeriesName].BorderWidth;
        }

        /// <summary>
        /// 设置Series的边线宽度.
        /// </summary>
        /// <param name="iSeriesIndex">Series索引[0,Series.Count)</param>
        /// <param name="iWidth">Series的边线宽度</param>
        public void SetSeriesBorderWidth(int iSeriesIndex,
                                        int iWidth)
        {
            chart1.Series[iSeriesIndex].BorderWidth = iWidth;
        }
        /// <summary>
        /// 设置Series的边线宽度.
        /// </summary>
        /// <param name="strSeriesName">Series的名</param>
        /// <param name="iWidth">Series的边线宽度</param>
        public void SetSeriesBorderWidth(string strSeriesName,
                                        int iWidth)
        {
            chart1.Series[strSeriesName].BorderWidth = iWidth;
        }


        /// <summary>
        /// 获取是否启用X轴自动缩放显示的标志.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <returns>X轴自动缩放显示的标志</returns>
        public bool GetEnableXAxisAutoScrolling(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].CursorX.AutoScroll;
        }

        /// <summary>
        /// 设置是否启用X轴自动缩放显示的标志.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">X轴自动缩放显示的标志</param>
        public void SetEnableXAxisAutoScrolling(string strChartAreaName,
                                                bool bEnable)
        {
            chart1.ChartAreas[strChartAreaName].CursorX.AutoScroll = bEnable;
        }

        /// <summary>
        /// 获取是否启用Y轴自动缩放显示的标志.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <returns>Y轴自动缩放显示的标志</returns>
        public bool GetEnableYAxisAutoScrolling(string strChartAreaName)
        {
            return chart1.ChartAreas[strChartAreaName].CursorY.AutoScroll;
        }

        /// <summary>
        /// 设置是否启用Y轴自动缩放显示的标志.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">Y轴自动缩放显示的标志</param>
        public void SetEnableYAxisAutoScrolling(string strChartAreaName,
                                                bool bEnable)
        {
            chart1.ChartAreas[strChartAreaName].CursorY.AutoScroll = bEnable;
        }


        /// <summary>
        /// 获取X坐标轴的视图可缩放属性.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <returns>X坐标轴的视图可缩放属性</returns>
        public bool GetXAxisAutoZooming(string strChartAreaName)
        {
            // The axis is cast to AxisScale to reach its View settings, and the setter below
            // writes Zoomable through the same cast.
            return ((AxisScale)chart1.ChartAreas[strChartAreaName].AxisX).View.Zoomable;

        }

        /// <summary>
        /// 设置X坐标轴的视图可缩放属性.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">X坐标轴的视图可缩放属性</param>
        public void SetXAxisAutoZooming(string strChartAreaName,
                                        bool bEnable)
        {
            ((AxisScale)chart1.ChartAreas[strChartAreaName].AxisX).View.Zoomable = bEnable;

        }

        /// <summary>
        /// 获取Y坐标轴的视图可缩放属性.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <returns>Y坐标轴的视图可缩放属性</returns>
        public bool GetYAxisAutoZooming(string strChartAreaName)
        {
            return ((AxisScale)chart1.ChartAreas[strChartAreaName].AxisY).View.Zoomable;

        }

        /// <summary>
        /// 设置Y坐标轴的视图可缩放属性.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">Y坐标轴的视图可缩放属性</param>
        public void SetYAxisAutoZooming(string strChartAreaName,
                                        bool bEnable)
        {
            ((AxisScale)chart1.ChartAreas[strChartAreaName].AxisY).View.Zoomable = bEnable;

        }


        /// <summary>
        /// 设置是否可进行X坐标轴自动滚动.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">X坐标轴自动滚动启用标记</param>
        public void SetCursorXUserEnabled(string strChartAreaName,
                                                bool bEnable)
        {
            // AddChartArea calls this and the three cursor setters below for each new area, with
            // all four defaulting to true when the JSON entry omits them.
            chart1.ChartAreas[strChartAreaName].CursorX.UserEnabled = bEnable;
        }

        /// <summary>
        /// 设置是否可进行Y坐标轴自动滚动.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">Y坐标轴自动滚动启用标记</param>
        public void SetCursorYUserEnabled(string strChartAreaName,
                                                bool bEnable)
        {
            chart1.ChartAreas[strChartAreaName].CursorY.UserEnabled = bEnable;
        }

        /// <summary>
        /// 设置是否启用用户通过光标选择X坐标轴数值.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">启用用户通过光标选择X坐标轴数值启用标记</param>
        public void SetCursorXUserSelection(string strChartAreaName,
                                                bool bEnable)
        {
            chart1.ChartAreas[strChartAreaName].CursorX.UserSelection = bEnable;
        }


        /// <summary>
        /// 设置是否启用用户通过光标选择Y坐标轴数值.
        /// </summary>
        /// <param name="strChartAreaName">图表域名称</param>
        /// <param name="bEnable">启用用户通过光标选择Y坐标轴数值启用标记</param>
        public void SetCursorYUserSelection(string strChartAreaName,
                                                bool bEnable)
        {
            chart1.ChartAreas[strChartAreaName].CursorY.UserSelection = bEnable;
        }

        #endregion

        #region 事件代码

        /// <summary>
        /// 设置图表线和点的Symbol样式及图表数据源的边线显示宽度.
        /// </summary>
        public void SetChartProperties()
        {
            // Runs from the Load handler, so it styles only the series present at that moment;
            // series added afterwards, as AddChartSeries does, keep their own settings unless this
            // is called again.
            for (int i = 0; i < chart1.Series.Count; i++)
            {
                // Line series get circle markers and Spline series diamond markers, both with a
                // border width of 3; series of any other type are left unchanged.
                switch (chart1.Series[i].Type)
                {
                    case SeriesChartType.Line://折线图
                        chart1.Series[i].MarkerStyle = MarkerStyle.Circle;//图表线条Symbol样式 

                        chart1.Series[i].BorderWidth = 3;

                        break;
                    case SeriesChartType.Spline://曲线图
                        chart1.Series[i].MarkerStyle = MarkerStyle.Diamond;//图表线条Symbol样式

                        chart1.Series[i].BorderWidth = 3;

                        break;
                }
            }
        }
        /// <summary>
        /// 响应图表的右键事件(触发图表设定调整框)
        /// </summary>
        private void chart1_CommandFired(object sender, CommandFiredArgs e)
        {
            // 300 is the ID given to the custom command in ValvariaChart_Load, which is how this
            // handler tells it apart from the designer-built commands.
            if (e.Command.CommandID == 300)
            {
                if (this != null)
                {
                    // The settings form is given this control and shown modally, so the handler
                    // returns only after the form closes.
                    MutilSeriesSetForm set1 = new MutilSeriesSetForm(this);
                    set1.ShowDialog();
                }

            }
        }

        /// <summary>
        /// 触发图表的右键事件-chart1_CommandFired.
        /// </summary>
        private void ValvariaChart_Load(object sender, EventArgs e)
        {
            // The command is registered in UI.Commands and also placed in the context menu so it
            // appears on right-click; its ID 300 is what chart1_CommandFired matches.
            Command cmdPerson = new Command();
            cmdPerson.CommandID = 300;
            cmdPerson.Text = "图表属性";
            chart1.UI.Commands.Add(cmdPerson);
            chart1.UI.ContextMenu.Items.Add(cmdPerson);

            SetChartProperties();
        }

        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 默认构造函数.
        /// </summary>
        public MutilSeriesChart()
        {
            // Must run before anything else, because members here use chart1 and its designer-made
            // area, legend, series and title, and it also wires the Load and mouse handlers.
            InitializeComponent();
        }

        #endregion

        #region 数据映射

        /// <summary>
        /// 数据绑定，根据指定的X轴数据列进行数据绑定操作.
        /// </summary>
        /// <param name="dtChart">包含数据的DataTable对象</param>
        /// <param name="xFieldName">X轴数据列名</param>
        public void DataBind(DataTable dtChart, string xFieldName)
        {
            // The table is wrapped in a DataView, the series are cleared so the bound table alone
            // decides which series exist, and xFieldName supplies the X values.
            DataView dv = new DataView(dtChart);

            chart1.Series.Clear();

            chart1.DataBindTable(dv, xFieldName);
        }

        /// <summary>
        /// 从图表区域的Json对象里面返回Chart类型
        /// </summary>
        public SeriesChartType ParseTextToSeriesChartType(string strChartTypeText)
        {
            // Matching is exact and case-sensitive: only the seven listed names are recognised,
            // and anything else, such as line, Pie or the empty string AddChartSeries passes for a
            // missing type, falls back to Column.
            if (strChartTypeText == "Bar")
            {
                return SeriesChartType.Bar;
            }
            else if (strChartTypeText == "Column")
            {
                return SeriesChartType.Column;
            }
            else if (strChartTypeText == "Line")
            {
                return SeriesChartType.Line;
            }
            else if (strChartTypeText == "Point")
            {
                return SeriesChartType.Point;
            }
            else if (strChartTypeText == "Spline")
            {
                return SeriesChartType.Spline;
            }
            else if (strChartTypeText == "Area")
            {
                return SeriesChartType.Area;
            }
            else if (strChartTypeText == "SplineArea")
            {
                return SeriesChartType.SplineArea;
            }
            else
                return SeriesChartType.Column;
        }


        /// <summary>
        /// 数据绑定，根据指定的X，Y轴数据列进行数据绑定操作..
        /// </summary>
        /// <param name="dtChart">包含数据的DataTable对象</param>
        /// <param name="xFieldName">X轴的数据列名</param>
        /// <param name="yFieldName">Y轴的数据列名</param>
        public void DataBind(DataTable dtChart, string xFieldName, string yFieldName)
        {
            #region
            // A null or empty table skips binding entirely, leaving the first series with its
            // previous points.
            int iLength = dtChart != null ? dtChart.Rows.Count : 0;
            if (dtChart != null && iLength > 0)
            {
                string[] xArrary = new string[iLength];

                double[] yArrary = new double[iLength];

                DataPoint[] dataPts1 = new DataPoint[iLength];
                int iIndex = 0;

                // Rows are read in table order; with rows {Month: Jan, Sales: 12.5} and {Month:
                // Feb, Sales: 8} the X labels become Jan, Feb and the Y values 12.5, 8.
                foreach (DataRow dr in dtChart.Rows)
                {
                    xArrary[iIndex] = dr[xFieldName].ToString();
                    // Y values are parsed from their string form with Double.Parse under the
                    // current culture, so a DBNull cell, whose string is empty, or non-numeric
                    // text throws FormatException before anything is bound.
                    yArrary[iIndex] = Double.Parse(dr[yFieldName].ToString());
                    dataPts1[iIndex] = new DataPoint(0, yArrary[iIndex]);
                    dataPts1[iIndex].LegendText = xArrary[iIndex];
                    iIndex++;
                }
                // Only the first series receives the data, so at least one series must exist;
                // after the JSON overload that is the first series built from the first area
                // entry.
                chart1.Series[0].Points.DataBindXY(xArrary, yArrary);

                // The series font is replaced on each bind that has rows.
                chart1.Series[0].Font = new System.Drawing.Font("Trebuchet MS", 8, FontStyle.Bold);

            }
            #endregion

        }

        #endregion

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="dtChart">包含数据的DataTable对象</param>
        /// <param name="chartAreas">包含图表区域的+Json+对象</param>
        public void DataBind(DataTable dtChart, Nii.JSON.JSONObject chartAreas)
        {
            // Order matters: series name their chart area and legend, so AddChartArea must create
            // those before AddChartSeries binds the series; both clear their collections, so each
            // call replaces the whole layout.
            AddChartArea(chartAreas);

            AddChartSeries(dtChart, chartAreas);
        }


        /// <summary>
        /// Expects chartAreas to hold an items object keyed by area name, each entry carrying
        /// xFieldName, legendName and parallel arrays yFieldNames, yFieldTitles and
        /// yFieldChartType; an Area1 entry with yFieldNames [Sales, Cost], yFieldTitles [Revenue,
        /// Expense] and yFieldChartType [Line, Column] yields a Line series Revenue and a Column
        /// series Expense in Area1.
        /// </summary>
        private void AddChartSeries(DataTable dtChart, Nii.JSON.JSONObject chartAreas)
        {
            DataView dv = new DataView(dtChart);

            // All series are removed before items is checked, so a JSON object without items
            // leaves the chart with no series at all.
            chart1.Series.Clear();
           
            Nii.JSON.JSONObject items = chartAreas.optJSONObject("items");
            if (items == null) return;

            for (int i = 0; i < items.Count; i++)
            {
                // items[i] is taken as the i-th key of items, and the same key then fetches the
                // area's entry, matching the area AddChartArea created under that name.
                string areaName = items[i];

                Nii.JSON.JSONObject area = items.optJSONObject(areaName);

                // 加入图表X轴，Y轴的属性值.
                string xFieldName = area.optString("xFieldName");

                // legendName must match the legend AddChartArea made for this area so the series
                // is listed in it.
                string legendName = area.optString("legendName");

                // yFieldNames drives the inner loop, so an entry without it fails at its Count;
                // missing titles or chart types at index j fall back to empty strings.
                Nii.JSON.JSONArray yFieldNames = area.optJSONArray("yFieldNames");

                Nii.JSON.JSONArray yFieldTitles = area.optJSONArray("yFieldTitles");

                Nii.JSON.JSONArray yFieldChartType = area.optJSONArray("yFieldChartType");

                // AddChartSeries
                for (int j = 0; j < yFieldNames.Count; j++)
                {
                    Series series = new Series();

                    // The title is the series name and is used again below to find the series for
                    // binding, so titles should be distinct across all areas.
                    series.Name = yFieldTitles.optString(j, string.Empty);

                    // Places the series in the area created under the same key.
                    series.ChartArea = areaName;

                    series.Type = ParseTextToSeriesChartType(yFieldChartType.optString(j, string.Empty));

                    series.Legend = legendName;

                    // SmartLabels default to enabled and the border width to 1 when the entry
                    // leaves them out.
                    series.SmartLabels.Enabled = area.optBoolean("EnableSmartLabel", true);

                    series.BorderWidth = area.optInt("BorderWidth", 1);

                    this.chart1.Series.Add(series);

                    // X values come from the xFieldName column and Y values from the j-th
                    // yFieldNames column of the same view, one point per row.
                    this.chart1.Series[yFieldTitles.optString(j, string.Empty)].Points.DataBindXY(dv,
                                                                    xFieldName,
                                                                   dv, yFieldNames.optString(j, string.Empty));
                }
            }
        }

        /// <summary>
        /// Removes all areas and legends, including the designer's Default ones, so later
        /// name-based calls must use the JSON names, and members that index area 0 then read the
        /// first JSON area.
        /// </summary>
        private void AddChartArea(Nii.JSON.JSONObject chartAreas)
        {
            this.chart1.ChartAreas.Clear();

            this.chart1.Legends.Clear(); // 先清除所有图例

            Nii.JSON.JSONObject items = chartAreas.optJSONObject("items");
            // Without items the chart is left with no areas or legends.
            if (items == null) return;

            for (int i = 0; i < items.Count; i++)
            {
                string areaName = items[i];

                ChartArea chartArea = new ChartArea();

                // The items key becomes the area name that series and the name-based accessors
                // refer to.
                chartArea.Name = areaName;

                chartArea.Visible = true;

                this.chart1.ChartAreas.Add(chartArea);

                Nii.JSON.JSONObject area = items.optJSONObject(areaName);

                // 加入图例信息.
                string legendName = area.optString("legendName");

                // One legend per area, named by legendName; AddChartSeries points each series at
                // it by that same name.
                Legend legend = new Legend(legendName);

                // legendInside sets DockInsideChartArea here, but the LegendInsideChartArea key
                // applied further down sets the same property again and, defaulting to false,
                // decides the final value.
                legend.DockInsideChartArea = area.optBoolean("legendInside", false);

                // Docks the legend to its own area by name.
                legend.DockToChartArea = areaName;

                this.chart1.Legends.Add(legend);

                // 向图表区域加载一些默认类型属性

                SetAreaEnable3DStyle(areaName, area.optBoolean("Enable3DStyle", false));

                // The legend stays disabled unless EnableLegend is true, just as 3D stays off
                // unless Enable3DStyle is true.
                SetLegendEnableStatus(legendName, area.optBoolean("EnableLegend", false));

                SetLegendDockInsideChartArea(legendName,
                                              area.optBoolean("LegendInsideChartArea", false));

                // Axis titles default to empty strings when the entry omits them.
                SetXAxisTitle(areaName, area.optString("XAxisTitle", ""));

                SetYAxisTitle(areaName, area.optString("YAxisTitle", ""));

                // Cursor use and selection on both axes default to enabled.
                SetCursorXUserEnabled(areaName, area.optBoolean("CursorXUserEnabled", true));

                SetCursorYUserEnabled(areaName, area.optBoolean("CursorYUserEnabled", true));

                SetCursorXUserSelection(areaName,
                                              area.optBoolean("CursorXUserSelection", true));

                SetCursorYUserSelection(areaName, area.optBoolean("CursorYUserSelection", true));
            }


        }

        #region 附加方法

        /// <summary>
        /// 处理图形区域的鼠标移动事件
        /// </summary>
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            // HitTest maps the mouse position to the chart element under it; when no series is hit
            // the handler returns without changing the cursor or any point.
            HitTestResult resultCurrent = chart1.HitTest(e.X, e.Y);

            string seriesName = string.Empty;

            if (resultCurrent != null && resultCurrent.Series != null)
            {
                seriesName = resultCurrent.Series.Name;
            }
            else
            {
                return;
            }


            // All points of the hovered series are first reset to their plain look, with the
            // border width taken from the series, so the highlight never stacks: a series width of
            // 3 gives 3 after the reset and 4 on the hovered point.
            foreach (DataPoint point in chart1.Series[seriesName].Points)
            {
                point.BackGradientEndColor = Color.Black;

                point.BackHatchStyle = ChartHatchStyle.None;

                point.BorderWidth = GetSeriesBorderWidth(seriesName);
            }


            // Only a hit on a point or its label with a valid index highlights; any other part of
            // the series restores the default cursor.
            if ((resultCurrent.ChartElementType == ChartElementType.DataPoint ||
                resultCurrent.ChartElementType == ChartElementType.DataPointLabel)
                 && resultCurrent.PointIndex >= 0)
            {
                this.Cursor = Cursors.Hand;

                DataPoint point = chart1.Series[seriesName].Points[resultCurrent.PointIndex];

                // Pie slices show the #PERCENT keyword, other chart types the point's axis label,
                // the series name and #VAL; the chart expands these keywords when it draws the
                // tooltip.
                if (chart1.Series[seriesName].Type == SeriesChartType.Pie)
                {
                    //饼状图显示提示信息控制
                    chart1.Series[seriesName].Points[resultCurrent.PointIndex].ToolTip = "占比: #PERCENT";
                }
                else
                {
                    chart1.Series[seriesName].Points[resultCurrent.PointIndex].ToolTip =
                 chart1.Series[seriesName].Points[resultCurrent.PointIndex].AxisLabel + ": " +
                 seriesName + ": #VAL";
                }

                point.BackGradientEndColor = Color.White;

                point.BackHatchStyle = ChartHatchStyle.Percent50;

                // Adds one to the width just restored from the series, making the hovered point
                // stand out.
                point.BorderWidth = point.BorderWidth + 1;

            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 处理图表区域的鼠标按下事件
        /// </summary>
        private void chart1_MouseDown(object sender, MouseEventArgs e)
        {
            //当图表为饼状图，且鼠标点击时，饼状图出现分离效果
            if (chart1.Series[0].Type == SeriesChartType.Pie)
            {
                // Only the first series is tested for the Pie type, and only its points take part
                // in exploding.
                HitTestResult resultCurrent = chart1.HitTest(e.X, e.Y);

                // A click outside any point gives a negative index and changes nothing.
                if (resultCurrent.PointIndex < 0)
                { return; }

                // The clicked point's attribute text is compared with the fixed string before all
                // points are cleared; on a match the click only collapses the pie and returns.
                bool boolExpanded = (chart1.Series[0].Points[resultCurrent.PointIndex].CustomAttributes == "Exploded=true");


                // Clearing the CustomAttributes of all points first leaves at most one slice
                // exploded at a time.
                foreach (DataPoint pt in chart1.Series[0].Points)
                {
                    pt.CustomAttributes = "";
                }

                if (boolExpanded)
                { return; }

                // A click on a slice or on its label explodes that slice; other element types
                // leave all slices collapsed.
                if (resultCurrent.ChartElementType == ChartElementType.DataPoint)
                {
                    DataPoint ptDataPoint = chart1.Series[0].Points[resultCurrent.PointIndex];

                    ptDataPoint.CustomAttributes = "Exploded = true";
                }

                if (resultCurrent.ChartElementType == ChartElementType.DataPointLabel)
                {
                    DataPoint ptDataPoint = chart1.Series[0].Points[resultCurrent.PointIndex];

                    ptDataPoint.CustomAttributes = "Exploded = true";

                }


            }


        }

        #endregion
        #region 内部方法

        /// <summary>
        /// 自动调整坐标轴的范围大小.
        /// </summary>
        /// <param name="dMaxVal">Y轴最大值</param>
        /// <param name="dMinVal">Y轴最小值</param>
        private void AutoSetAxisScale(double dMaxVal,
                                      double dMinVal)
        {
            chart1.ChartAreas[0].AxisY.Maximum = dMaxVal;

            chart1.ChartAreas[0].AxisY.Minimum = dMinVal;
        }
        #endregion
        #region 图表打印、保存、复制方法
        /// <summary>
        /// 图表打印方法。
        /// </summary>
        public void Print()
        {
            // Printing goes through the chart's own printing manager, which PrintPreview below
            // also uses.
            chart1.Printing.Print(true);
        }

        public void PrintPreview()
        {
            chart1.Printing.PrintPreview();
        }

        /// <summary>
        /// 图表保存方法。
        /// </summary>
        public void SaveAsImage()
        {
            SaveFileDialog savefile = new SaveFileDialog();

            // The filter lists seven formats; FilterIndex is 1-based, so 2 preselects the JPEG
            // entry.
            savefile.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|SVG (*.svg)|*.svg|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";

            savefile.FilterIndex = 2;

            savefile.RestoreDirectory = true;

            if (savefile.ShowDialog() == DialogResult.OK)
            {
                ChartImageFormat imgFormat = ChartImageFormat.Bmp;

                // The format comes from the file name's ending, tested case-sensitively in the
                // order shown; a name matching none of them, such as chart.PNG, is saved with the
                // Bmp default.
                if (savefile.FileName.EndsWith("bmp"))
                {
                    imgFormat = ChartImageFormat.Bmp;
                }
                else if (savefile.FileName.EndsWith("jpg"))
                {
                    imgFormat = ChartImageFormat.Jpeg;
                }
                else if (savefile.FileName.EndsWith("emf"))
                {
                    imgFormat = ChartImageFormat.Emf;
                }
                else if (savefile.FileName.EndsWith("gif"))
                {
                    imgFormat = ChartImageFormat.Gif;
                }
                else if (savefile.FileName.EndsWith("png"))
                {
                    imgFormat = ChartImageFormat.Png;
                }
                else if (savefile.FileName.EndsWith("tif"))
                {
                    imgFormat = ChartImageFormat.Tiff;
                }
                else if (savefile.FileName.EndsWith("svg"))
                {
                    imgFormat = ChartImageFormat.Svg;
                }

                // The chart is rendered directly to the chosen file in the picked format.
                chart1.SaveAsImage(savefile.FileName, imgFormat);
            }

        }


        /// <summary>
        /// 图表复制方法。
        /// </summary>
        public void Copy()
        {
            // The chart is rendered to an in-memory BMP, loaded into a Bitmap and placed on the
            // clipboard, so the copy is a picture of the chart as currently drawn.
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();

            chart1.SaveAsImage(memStream, System.Drawing.Imaging.ImageFormat.Bmp);

            Bitmap bitMap = new Bitmap(memStream);

            Clipboard.SetDataObject(bitMap);
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            // Follows the standard dispose pattern: components are released only on an explicit
            // Dispose, and chart1, as a child control, is disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 -- 不要使用代码编辑器修改
        /// 此方法的内容。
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
            Dundas.Charting.WinControl.Command command72 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command73 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command74 = new Dundas.Charting.WinControl.Command();
            Dundas.Charting.WinControl.Command command75 = new Dundas.Charting.WinControl.Command();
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
            this.chart1.Palette = Dundas.Charting.WinControl.ChartColorPalette.BrightPastel;
            series1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            series1.Name = "Series1";
            series1.PaletteCustomColors = new System.Drawing.Color[0];
            series1.ShadowOffset = 2;
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(352, 268);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            title1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Chart Title";
            this.chart1.Titles.Add(title1);
            command1.CommandType = Dundas.Charting.WinControl.ChartCommandType.OpenMenu;
            command1.Description = "从外部图表xml文件载入图表";
            command2.CommandType = Dundas.Charting.WinControl.ChartCommandType.Load;
            command2.Description = "打开图表";
            command2.Text = "打开图表...";
            command1.SubCommands.Add(command2);
            command1.Text = "打开...";
            command3.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveMenu;
            command3.Description = "保存图表";
            command4.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveImage;
            command4.Description = "另存为图像文件";
            command4.Text = "另存为图像文件...";
            command5.CommandType = Dundas.Charting.WinControl.ChartCommandType.SaveXml;
            command5.Visible = false;
            command6.CommandType = Dundas.Charting.WinControl.ChartCommandType.Save;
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
            command11.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectChartType;
            command11.Description = "选择图表类型";
            command12.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectBubble;
            command12.Visible = false;
            command13.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectCandlestick;
            command13.Visible = false;
            command14.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectColumn;
            command14.Visible = false;
            command15.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectDoughnut;
            command15.Visible = false;
            command16.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectError;
            command16.Visible = false;
            command17.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectFunnel;
            command17.Visible = false;
            command18.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectLine;
            command18.Visible = false;
            command19.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectNumericIndicator;
            command19.Visible = false;
            command20.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPie;
            command20.Visible = false;
            command21.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPoint;
            command21.Visible = false;
            command22.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPyramid;
            command22.Visible = false;
            command23.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectRadar;
            command23.Visible = false;
            command24.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectRotatedColumn;
            command24.Visible = false;
            command25.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectRotatedPoint;
            command25.Visible = false;
            command26.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectSpline;
            command26.Visible = false;
            command27.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectSplineArea;
            command27.Visible = false;
            command28.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectSplineRange;
            command28.Visible = false;
            command29.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStackedArea;
            command29.Visible = false;
            command30.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStackedArea100;
            command30.Visible = false;
            command31.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStackedBar;
            command31.Visible = false;
            command32.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStackedBar100;
            command32.Visible = false;
            command33.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStackedColumn;
            command33.Visible = false;
            command34.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStackedColumn100;
            command34.Visible = false;
            command35.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStepArea;
            command35.Visible = false;
            command36.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStepLine;
            command36.Visible = false;
            command37.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectStock;
            command37.Visible = false;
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
            command11.SubCommands.Add(command34);
            command11.SubCommands.Add(command35);
            command11.SubCommands.Add(command36);
            command11.SubCommands.Add(command37);
            command11.Text = "图表类型";
            command38.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPaletteMenu;
            command38.Description = "选持配色方案";
            command39.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette1;
            command39.Description = "风格一(默认)";
            command39.Text = "风格一(默认)";
            command40.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette2;
            command40.Description = "风格二";
            command40.Text = "风格二";
            command41.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette3;
            command41.Description = "风格三";
            command41.Text = "风格三";
            command42.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette4;
            command42.Description = "风格四";
            command42.Text = "风格四";
            command43.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette5;
            command43.Description = "风格五";
            command43.Text = "风格五";
            command44.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette6;
            command44.Description = "风格六";
            command44.Text = "风格六";
            command45.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette7;
            command45.Description = "风格七";
            command45.Text = "风格七";
            command46.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette8;
            command46.Description = "风格八";
            command46.Text = "风格八";
            command47.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette9;
            command47.Description = "风格九";
            command47.Text = "风格九";
            command48.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette10;
            command48.Description = "风格十";
            command48.Text = "风格十";
            command49.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette11;
            command49.Description = "风格十一";
            command49.Text = "风格十一";
            command50.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette12;
            command50.Description = "风格十二";
            command50.Text = "风格十二";
            command51.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette13;
            command51.Description = "风格十三";
            command51.Text = "风格十三";
            command52.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette14;
            command52.Description = "风格十四";
            command52.Text = "风格十四";
            command53.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette15;
            command53.Description = "风格十五";
            command53.Text = "风格十五";
            command54.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette16;
            command54.Description = "风格十六";
            command54.Text = "风格十六";
            command55.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette17;
            command55.Description = "风格十七";
            command55.Text = "风格十七";
            command56.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette18;
            command56.Description = "风格十八";
            command56.Text = "风格十八";
            command57.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette19;
            command57.Description = "风格十九";
            command57.Text = "风格十九";
            command58.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette20;
            command58.Description = "风格二十";
            command58.Text = "风格二十";
            command59.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette21;
            command59.Description = "风格二十一";
            command59.Text = "风格二十一";
            command60.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette22;
            command60.Description = "风格二十二";
            command60.Text = "风格二十二";
            command61.CommandType = Dundas.Charting.WinControl.ChartCommandType.SelectPalette23;
            command61.Description = "风格二十三";
            command61.Text = "风格二十三";
            command38.SubCommands.Add(command39);
            command38.SubCommands.Add(command40);
            command38.SubCommands.Add(command41);
            command38.SubCommands.Add(command42);
            command38.SubCommands.Add(command43);
            command38.SubCommands.Add(command44);
            command38.SubCommands.Add(command45);
            command38.SubCommands.Add(command46);
            command38.SubCommands.Add(command47);
            command38.SubCommands.Add(command48);
            command38.SubCommands.Add(command49);
            command38.SubCommands.Add(command50);
            command38.SubCommands.Add(command51);
            command38.SubCommands.Add(command52);
            command38.SubCommands.Add(command53);
            command38.SubCommands.Add(command54);
            command38.SubCommands.Add(command55);
            command38.SubCommands.Add(command56);
            command38.SubCommands.Add(command57);
            command38.SubCommands.Add(command58);
            command38.SubCommands.Add(command59);
            command38.SubCommands.Add(command60);
            command38.SubCommands.Add(command61);
            command38.Text = "配色方案";
            command62.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationMenu;
            command62.Description = "添加注释";
            command63.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationArbitrary;
            command63.Visible = false;
            command64.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationArrow;
            command64.Description = "箭头批注";
            command64.Text = "箭头批注";
            command65.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationCallout;
            command65.Visible = false;
            command66.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationLabel;
            command66.Description = "文本批注";
            command66.Text = "文本批注";
            command67.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationRectangle;
            command67.Description = "矩形批注";
            command67.Text = "矩形批注";
            command68.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationEllipse;
            command68.Description = "椭圆批注";
            command68.Text = "椭圆批注";
            command69.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationSymbol;
            command69.Visible = false;
            command70.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationImage;
            command70.Visible = false;
            command71.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationLine;
            command71.Description = "线形批注";
            command71.Text = "线形批注";
            command72.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationPolyLine;
            command72.Visible = false;
            command73.CommandType = Dundas.Charting.WinControl.ChartCommandType.AddAnnotationPolygon;
            command73.Visible = false;
            command62.SubCommands.Add(command63);
            command62.SubCommands.Add(command64);
            command62.SubCommands.Add(command65);
            command62.SubCommands.Add(command66);
            command62.SubCommands.Add(command67);
            command62.SubCommands.Add(command68);
            command62.SubCommands.Add(command69);
            command62.SubCommands.Add(command70);
            command62.SubCommands.Add(command71);
            command62.SubCommands.Add(command72);
            command62.SubCommands.Add(command73);
            command62.Text = "添加注释";
            command74.CommandType = Dundas.Charting.WinControl.ChartCommandType.Delete;
            command74.Description = "删除选择项";
            command74.Text = "删除";
            command75.CommandType = Dundas.Charting.WinControl.ChartCommandType.Properties;
            command75.Text = "属性";
            this.chart1.UI.Commands.Add(command1);
            this.chart1.UI.Commands.Add(command3);
            this.chart1.UI.Commands.Add(command7);
            this.chart1.UI.Commands.Add(command8);
            this.chart1.UI.Commands.Add(command9);
            this.chart1.UI.Commands.Add(command10);
            this.chart1.UI.Commands.Add(command11);
            this.chart1.UI.Commands.Add(command38);
            this.chart1.UI.Commands.Add(command62);
            this.chart1.UI.Commands.Add(command74);
            this.chart1.UI.Commands.Add(command75);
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
            this.chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseMove);
            this.chart1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseDown);
            this.chart1.CommandFired += new Dundas.Charting.WinControl.Chart.CommandFiredEventHandler(this.chart1_CommandFired);
            // 
            // MutilSeriesChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart1);
            this.Name = "MutilSeriesChart";
            this.Size = new System.Drawing.Size(352, 268);
            this.Load += new System.EventHandler(this.ValvariaChart_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
