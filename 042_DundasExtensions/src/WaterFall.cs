namespace Dundas.Extensions
{
    using System;
    using System.Text.RegularExpressions;
    using System.Collections;
    using System.Reflection;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;    
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using Dundas.Charting.WinControl;
    using Dundas.Charting.WinControl.ChartTypes;
    using Dundas.Charting.Utilities;        
       
#if CUSTOMATTRIBUTES_COPY // built once, from 031 CustomAttributesHelper.cs
    public class CustomAttributes
    {
        Chart chartObj;
        Series sObj = null;

        // default constructor
        public CustomAttributes()
        {           
        }

        public CustomAttributes(Chart chartObj, Series selectedSeries)
        {
            this.chartObj = chartObj;
            this.sObj = selectedSeries;            
        }
    }
#endif

    public class WaterFallChartTypeCustomAttributes : CustomAttributes
    {
        Chart chartObj;
        Series selectedSeries;                     

        // Heatmap style enumeration
        public enum HeatMapLayoutStyle
        {
            Horizontal,
            Vertical,
            Rectangular
        }           

        public WaterFallChartTypeCustomAttributes(Chart chartObj, Series selectedSeries)
        {
            this.chartObj = chartObj;
            this.selectedSeries = selectedSeries;
            SetDefaults(selectedSeries);            
        }

        static private void SetDefaults(Series series)
        {               
        }

        [Category("Custom Attributes")]
        [Description("Automatically determine the axis scale")]
        [TypeConverter(typeof(bool))]
        public bool SeriesScale
        {
           get
            {
               // Convert.ToBoolean accepts "True" or "true" in any case and returns false when the
               // attribute is unset. Any other text throws FormatException.
               return Convert.ToBoolean(selectedSeries["SeriesScale"]);
           }
           set
            {
               selectedSeries["SeriesScale"] = value.ToString();
           }
        }

        [TypeConverter(typeof(bool))]
        [Category("Custom Attributes")]
        [Description("Allows the series to automatically determine the axis scale")]
        public Color UpColor
        {
            get
            {
                int AValue;
                int RValue;
                int GValue;
                int BValue;

                // A string with format [250, 240, 243, 255] (A, R, G, B) is passed into the UpColor property
                // The value is stored in the series attribute under the "UpColor" key
                // To gather the colors from the string, we use the following regular expression to detect only the numbers
                Regex SplitRegex = new Regex(@"(\d*), (\d*), (\d*), (\d*)");
                // The value must be "A, R, G, B" with a comma and one space between parts, as the
                // setter writes it. No match throws ArgumentOutOfRangeException, an empty group
                // throws FormatException, and a part above 255 makes FromArgb throw.
                MatchCollection SplitCollection = SplitRegex.Matches(selectedSeries["UpColor"]);

                AValue = Convert.ToInt32(SplitCollection[0].Groups[1].Value);
                RValue = Convert.ToInt32(SplitCollection[0].Groups[2].Value);
                GValue = Convert.ToInt32(SplitCollection[0].Groups[3].Value);
                BValue = Convert.ToInt32(SplitCollection[0].Groups[4].Value);

                return Color.FromArgb(AValue, RValue, GValue, BValue);
            }
            set
            {
                selectedSeries["UpColor"] = value.A + ", " + value.R + ", " + value.G + ", " + value.B;
            }
        }

        [Description("Gets or sets the color of a datapoint that has gone down")]
        [Category("Custom Attributes")]
        [TypeConverter(typeof(Color))]
        public Color DownColor
        {
            get
            {
                int AValue;
                int RValue;
                int GValue;
                int BValue;

                // A string with format [250, 240, 243, 255] (A, R, G, B) is passed into the DownColor property
                // The value is stored in the series attribute under the "DownColor" key
                // To gather the colors from the string, we use the following regular expression to detect only the numbers
                Regex SplitRegex = new Regex(@"(\d*), (\d*), (\d*), (\d*)");
                // The same format and failure rules as UpColor apply.
                MatchCollection SplitCollection = SplitRegex.Matches(selectedSeries["DownColor"]);

                AValue = Convert.ToInt32(SplitCollection[0].Groups[1].Value);
                RValue = Convert.ToInt32(SplitCollection[0].Groups[2].Value);
                GValue = Convert.ToInt32(SplitCollection[0].Groups[3].Value);
                BValue = Convert.ToInt32(SplitCollection[0].Groups[4].Value);

                return Color.FromArgb(AValue, RValue, GValue, BValue);
            }
            set
            {
                selectedSeries["DownColor"] = value.A + ", " + value.R + ", " + value.G + ", " + value.B;
            }
        }
    }

    // This class is the new Waterfall custom chart type
    public class WaterFallChartType : IChartType
    {
        #region Implements IChartType Members

        public bool ApplyPaletteColorsToPoints { get { return false; } }
        public bool CircularChartArea { get { return false; } }
        public bool DataPointsInLegend { get { return false; } }
        public bool ExtraYValuesConnectedToYAxis { get { return false; } }
        public bool HundredPercent { get { return false; } }
        public bool HundredPercentSupportNegative { get { return false; } }
        public bool RequireAxes { get { return true; } }
        public bool SecondYScale { get { return false; } }
        public int YValuesPerPoint { get { return 1; } }
        public bool SideBySideSeries { get { return false; } }
        public bool Stacked { get { return true; } }
        public bool StackSign { get { return false; } }
        public bool SupportLogarithmicAxes { get { return false; } }
        public bool SupportStackedGroups { get { return false; } }
        public bool SwitchValueAxes { get { return false; } }
        public bool ZeroCrossing { get { return false; } }

        /// <summary>
        /// Paint matches series.ChartType against this exact string.
        /// </summary>
        public string Name { get { return "WaterFall"; } }       

        private string chartAreaName;
        private string selectedSeries;

        public Image GetImage(ChartTypeRegistry registry)
        {
            return null;
        }

        /// <summary>
        /// Scales the Y axis from the running totals of the series and returns the marker legend image style
        /// </summary>
        public LegendImageStyle GetLegendImageStyle(Series series)
        {            
            Chart chart = new Chart();

            // Using reflection to gain access to a chart object
            try
            {
                Type SeriesType = typeof(Series);
                // "chart" is a non-public field of Series. If it is absent, GetField returns null
                // and GetValue throws, which falls through to taking the first non-public field
                // holding a Chart.
                FieldInfo field = SeriesType.GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic);
                chart = (Chart)field.GetValue(series);
            }
            catch
            {
                Type SeriesType = typeof(Series);
                FieldInfo[] fields = SeriesType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (FieldInfo f in fields)
                {
                    if (f.GetValue(series) is Chart)
                    {
                        chart = (Chart)f.GetValue(series);
                        break;
                    }
                }
            }
                        
            double initialValue = 0;
            double maxValue = double.MinValue;
            double minValue = Double.MaxValue;
            
            // Scaling uses running totals, not raw values. Values 10, -4, 6 give totals 10, 6, 12,
            // so the max is 12 and the min is 6.
            foreach (DataPoint dataPoint in series.Points)
            {                
                initialValue = dataPoint.YValues[0] + initialValue;
                maxValue = (maxValue < initialValue) ? initialValue : maxValue;
                minValue = (minValue < initialValue) ? minValue : initialValue;                
            }      
         
            // These are checks incase no attributes are created or this is the first run                                   
            series["SeriesScale"] = (series["SeriesScale"] == null) ? "true" : series["SeriesScale"];            
            
            // An unset "SeriesScale" was just stored as "true", so scaling is on by default. Each
            // limit gets 10% headroom: a max of 12 becomes Round(13.2) = 13, and a min of -20
            // becomes -22.
            if (Convert.ToBoolean(series["SeriesScale"]))
            {
                // Creating the chart axis scales
                double chartMaximumAxis = Math.Round(maxValue + (maxValue * .10f));
                double chartMinimumAxis = Math.Round(minValue - Math.Abs(minValue * .10f));

                int MultiplyAmount = 1;
                int RoundValue = 1;

                //10% buffer in case the dataPoints hit the end of the chart (Positive axis)
                while (RoundValue < 100000000)
                {
                    // This is true at the first power of ten larger than the value's magnitude.
                    // For 1234, 1234 % 1000 is 234 but 1234 % 10000 is 1234, giving 10000.
                    if (chartMaximumAxis % RoundValue == chartMaximumAxis)
                    {
                        MultiplyAmount = RoundValue;
                        break;
                    }
                    RoundValue = RoundValue * 10;
                }
                // The maximum is rounded to steps of a hundredth of that power. With 1234 and
                // 10000, Round(1.234, 1) * 1000 gives 1200. MultiplyAmount / 10 is integer
                // division.
                chart.ChartAreas[0].AxisY.Maximum = Math.Round(chartMaximumAxis / (MultiplyAmount / 10), 1) * (MultiplyAmount / 10);

                //10% buffer in case the dataPoints hit the end of the chart (Negative axis)
                MultiplyAmount = 1;
                RoundValue = 1;
                while (RoundValue < 100000000)
                {
                    if (chartMinimumAxis % RoundValue == chartMinimumAxis)
                    {
                        MultiplyAmount = RoundValue;
                        break;
                    }
                    RoundValue = RoundValue * 10;
                }
                // The axis starts at zero unless some running total is negative.
                chart.ChartAreas[0].AxisY.Minimum = (minValue < 0) ? chartMinimumAxis : 0;

                chartAreaName = series.ChartArea;
                selectedSeries = series.Name; 
            }
            return LegendImageStyle.Marker;            
        }
     
        /// <summary>
        /// This returns the point's own value. Running totals are applied only while painting.
        /// </summary>
        public double GetYValue(CommonElements common, ChartArea area, Series series, DataPoint point, int pointIndex, int yValueIndex)
        {           
            // Method is required to abstract from the interface IChartType, though it currently does not
            // perform any function.  This is required as the newly created chart type is inserted 
            // into an ArrayList of type IChartType in the ChartTypeRegistery class   
                       
            return point.YValues[yValueIndex];
        }

        public void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
        {
            RectangleF rc = new RectangleF();

            Chart chartObj = CustomChartTypeHelper.GetChart(common);
            graph.SmoothingMode = SmoothingMode.None;
 
            // Checking to see if the series have Up and Down colors, if not set them to default colors
            int seriesIndex = -1;
            foreach (Series series in chartObj.Series)
            {
                seriesIndex++;
                // The defaults are written back into the series' attributes and stay there. This
                // loop covers every series in the chart, not only seriesToDraw.
                if (series["UpColor"] == null)
                {
                    series["UpColor"] = "250, 255, 255, 255";
                }
                if (series["DownColor"] == null)
                {
                    series["DownColor"] = "250, 000, 000, 000";
                }                                                            

                // Clip to the area we are drawing in so things can't get outside of the chart area
                graph.SetClip(GetChartArea(chartObj.ChartAreas[series.ChartArea], graph));

                // Only series whose type equals Name are drawn. Positions are computed with the
                // index of the series being drawn.
                if (series.ChartType == "WaterFall")
                {
                    rc = new RectangleF();
                    for (int PointIndex = 0; PointIndex < series.Points.Count; PointIndex++)
                    {

                        // Getting back the rectangle positions of the XValue and the YValue combined and translating from relative coordinates to absolute                   
                        rc = GetRectPositions(PointIndex, seriesIndex, graph, chartObj, rc);

                        // This checks for an empty rectangle and necessary to delcare a concrete height for a Rectangle
                        if (rc.Height == 0)
                        {
                            // A zero-height bar is given one unit so it still shows and keeps a
                            // hot region.
                            rc.Height = 1;
                        }

                        // These methods are to draw the data points and to apply shadows, borders, legend creation, and tooltips.
                        PaintShadow(graph, rc, series);                                               
                        // Order matters. The shadow goes first so the bar covers all but its
                        // offset edge, the border goes over the fill, and labels and markers go on
                        // top.
                        PaintDataPoints(graph, rc, series, PointIndex);                        
                        PaintBorder(graph, rc, series);
                        PaintToolTipsAndShadows(graph, common, rc, series, PointIndex, chartObj, area);                                             
                    }
                }
            }
            graph.ResetClip();
        }

        public void AddSmartLabelMarkerPositions(CommonElements common, ChartArea area, Series series, ArrayList list)
        {
            
        }

        private void PaintBorder(ChartGraphics graph, RectangleF rc, Series series)
        {          
            if (series.BorderStyle != ChartDashStyle.NotSet)
            {
                if (!series.BorderColor.IsEmpty)
                {
                    Pen p = new Pen(series.BorderColor, series.BorderWidth);
                    GraphicsPath pt = new GraphicsPath();

                    string BorderEnum = Enum.GetName(typeof(ChartDashStyle), series.BorderStyle);
                    // The dash style is mapped by enum name. A ChartDashStyle name with no
                    // DashStyle counterpart makes Enum.Parse throw ArgumentException.
                    p.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), BorderEnum);

                    graph.DrawRectangle(p, rc.X, rc.Y, rc.Width, rc.Height);
                    p.Dispose();
                    pt.Dispose();
                }
            }
        }

        private void PaintDataPoints(ChartGraphics graph, RectangleF rc, Series series, int PointIndex)
        {                        
            SolidBrush sb = new SolidBrush(series.Color);

            // Colors passed in through strings to CustomAttributes are parsed and converted into Colors to contain the A, R, G and B values 
            SolidBrush UpColor = new SolidBrush(ColorConverter(series["UpColor"]));                       
            SolidBrush DownColor = new SolidBrush(ColorConverter(series["DownColor"]));

            // This makes sure that the first and last datapoints are visualized different then the rest
            if (PointIndex == 0 || PointIndex == series.Points.Count - 1)
            {
                graph.FillRectangle(sb, rc.X, rc.Y, rc.Width, rc.Height);                               
            }
            else
            {                                  
                // A value of zero counts as a fall.
                if (series.Points[PointIndex].YValues[0] > 0)
                {
                    graph.FillRectangle(UpColor, rc.X, rc.Y, rc.Width, rc.Height);
                }
                else
                {
                    graph.FillRectangle(DownColor, rc.X, rc.Y, rc.Width, rc.Height);
                }                
            }            
            sb.Dispose();
            UpColor.Dispose();
            DownColor.Dispose();
        }

        private void PaintShadow(ChartGraphics graph, RectangleF rc, Series series)
        {
            if (series.ShadowOffset == 0 || series.ShadowColor == Color.Empty)
            {
                return;
            }

            // An opaque ShadowColor is given half the series colour's alpha, so alpha 255 gives
            // 127. A translucent ShadowColor is used as it is.
            RectangleF rcErrorBar = RectangleF.Empty;

            // To allow the drawing of both barShadow and border, the value of rc must be normalized and lost a morsel on the right side, because
            // Next column's Shadow would draw in the middle of previous column, hide the right outline of previous column.
            rc = NormalizeRectangle(rc);

            // Adding shadows
            SolidBrush sh = new SolidBrush(series.ShadowColor.A != 255 ? series.ShadowColor : Color.FromArgb(series.Color.A / 2, series.ShadowColor));
            // The offset is in pixels because rc is absolute here.
            rcErrorBar.X = rc.X + series.ShadowOffset;
            rcErrorBar.Y = rc.Y + series.ShadowOffset;
            rcErrorBar.Width = rc.Width;
            rcErrorBar.Height = rc.Height;
            graph.FillRectangle(sh, rcErrorBar);                                               
            sh.Dispose();
        }

        private void PaintToolTipsAndShadows(ChartGraphics graph, CommonElements common, RectangleF rc, Series series, int PointIndex, Chart chartObj, ChartArea area)
        {
            float[] drawColumn;

            // Utilizing the private method getGraphicsPathArea to keep track of the hotspot for the tooltip
            GetGraphicsPathArea(graph, rc, out drawColumn);

            // checking to see where the point is in relation to the chart area to determine if data labels are drawn above / below the point
                        
            PointF closeArea = graph.GetRelativePoint(new PointF(rc.X + rc.Width / 2, rc.Y));

            // Adding the column region to the global hotregion collection
            GraphicsPath GP = new GraphicsPath();
            GP.AddRectangle(rc);

            CustomChartTypeHelper.AddHotRegion(common.HotRegionsList, graph, GP, false, drawColumn, series.Points[PointIndex], series.Name, series.Points.IndexOf(series.Points[PointIndex]));

            CustomChartTypeHelper.DrawLabels(chartObj, area, graph, common, closeArea, series.Points[PointIndex].MarkerSize, series.Points[PointIndex], series, PointIndex, 0, 0);         
            // closeArea is relative, so rc is converted before its height is added. The marker
            // goes at the top for a rise and at the bottom for a fall, the end that meets the new
            // running total.
            rc = graph.GetRelativeRectangle(rc);                        
            closeArea.Y = (series.Points[PointIndex].YValues[0] > 0) ? closeArea.Y : closeArea.Y + (float)rc.Height;           

            CustomChartTypeHelper.DrawMarkerRel(graph, closeArea, series.Points[PointIndex].MarkerStyle, series.Points[PointIndex].MarkerSize, series.Points[PointIndex].MarkerColor,
                series.Points[PointIndex].MarkerBorderColor, series.Points[PointIndex].MarkerBorderWidth, series.Points[PointIndex].MarkerImage, series.Points[PointIndex].MarkerImageTranspColor, series.ShadowOffset, series.ShadowColor, new RectangleF(closeArea.X, closeArea.Y,
                series.Points[PointIndex].MarkerSize, series.Points[PointIndex].MarkerSize));            
        }        
        
        private Color ColorConverter(string colorString)
        {
            int AValue;
            int RValue;
            int GValue;
            int BValue;

            // A string with format [250, 240, 243, 255] (A, R, G, B) is passed into the Color string
            // To gather the colors from the string, we use the following regular expression to detect only the numbers
            Regex SplitRegex = new Regex(@"(\d*), (\d*), (\d*), (\d*)");
            // The same "A, R, G, B" format and failure rules as the UpColor property apply; Paint
            // writes defaults first so the attributes exist.
            MatchCollection SplitCollection = SplitRegex.Matches(colorString);

            AValue = Convert.ToInt32(SplitCollection[0].Groups[1].Value);
            RValue = Convert.ToInt32(SplitCollection[0].Groups[2].Value);
            GValue = Convert.ToInt32(SplitCollection[0].Groups[3].Value);
            BValue = Convert.ToInt32(SplitCollection[0].Groups[4].Value);

            return Color.FromArgb(AValue, RValue, GValue, BValue);
        }
       
        private RectangleF NormalizeRectangle(RectangleF rc)
        {
            // Edges are rounded rather than the width, so neighbouring bars meet on the same
            // pixel. X 10.4 with width 20.3 gives left 10, right 31 and width 21.
            float Left = (float)System.Math.Round(rc.Left);
            float Right = (float)System.Math.Round(rc.Right);
            float Top = (float)System.Math.Round(rc.Top);
            float Bottom = (float)System.Math.Round(rc.Bottom);

            return new RectangleF(Left, Top, Right - Left, Bottom - Top);
        }

        /// <summary>
        /// Builds one bar in absolute pixels. rc is the previous bar as returned by the prior call
        /// (empty for the first point), so points must be processed in index order. Each call also
        /// stores this point's running total as "TotalValue" for the next call to read.
        /// </summary>
        private RectangleF GetRectPositions(int index, int seriesIndex, ChartGraphics graph, Chart chartObj, RectangleF rc)
        {
            rc = graph.GetRelativeRectangle(rc);                                  

            float newXValue;
            float newYValue = 0;
            float tempXCalculation;
            float tempYCalculation;

            // "PointWidth" defaults to 0.8 and is parsed in the invariant culture.
            float barWidth = (chartObj.Series[seriesIndex]["PointWidth"] == null) ? 0.8f : Convert.ToSingle(chartObj.Series[seriesIndex]["PointWidth"], System.Globalization.CultureInfo.InvariantCulture);
            bool AccetpedSeries = CheckValidSeries(chartObj.Series[seriesIndex]);
                 
            double NewIndex;
            // When every X value is zero, or there are no points, bars sit at 1, 2, 3… on the X
            // axis. Otherwise each bar sits at its point's X value.
            if (AccetpedSeries == true)
            {
                NewIndex = index + 1;
            }
            else
            {
                try
                {
                    NewIndex = chartObj.Series[seriesIndex].Points[index].XValue;
                }
                catch
                {
                    // If reading the X value throws, the spacing of the two previous points is
                    // extended, so X values 2 and 5 give 8.
                    NewIndex = chartObj.Series[seriesIndex].Points[index - 1].XValue + (chartObj.Series[seriesIndex].Points[index - 1].XValue - chartObj.Series[seriesIndex].Points[index - 2].XValue);
                }
            }

            // Passes in index and returns XPixel pos           
            newXValue = (float)graph.GetPositionFromAxis(chartObj.ChartAreas[chartObj.Series[seriesIndex].ChartArea].Name, AxisName.X, NewIndex);

            // Determining the position on the YAxis to start placing the rectangle
            if (rc == new RectangleF())
            {                
                if (index == chartObj.Series[seriesIndex].Points.Count - 1 && index > 1)
                {
                    newYValue = (float)graph.GetPositionFromAxis(chartObj.ChartAreas[chartObj.Series[seriesIndex].ChartArea].Name, AxisName.Y, Convert.ToDouble(chartObj.Series[seriesIndex].Points[index-2]["TotalValue"]) + chartObj.Series[seriesIndex].Points[index-1].YValues[0]);
                }
                else
                {
                    newYValue = (float)graph.GetPositionFromAxis(chartObj.ChartAreas[chartObj.Series[seriesIndex].ChartArea].Name, AxisName.Y, chartObj.Series[seriesIndex].Points[index].YValues[0]);
                }
            }
            else
            {
                // Relative Y grows downward. The running total sits at the previous bar's top when
                // that point rose and at its bottom when it fell. The second bar starts at the
                // first bar's top, or at its bottom when the first value is negative.
                if (index == 1)
                {
                    newYValue = (chartObj.Series[seriesIndex].Points[0].YValues[0] < 0) ? rc.Y + rc.Height : rc.Y;
                }
                else
                {
                    if (chartObj.Series[seriesIndex].Points[index - 1].YValues[0] > 0)
                    {
                        newYValue = rc.Y;
                    }
                    else
                    {
                        newYValue = rc.Y + rc.Height;
                    }
                }                
            }

            // Method call used to figure out the width of the rectangle 
            Type SeriesType = typeof(Series);
            // GetPointPosition is a non-public Series method reached by reflection. Its double
            // result is used as the bar width in relative units, and it is always invoked on
            // Series[0].
            MethodInfo gppInfo = SeriesType.GetMethod("GetPointPosition", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] param = { graph, chartObj.ChartAreas[chartObj.Series[seriesIndex].ChartArea].AxisX, 1, barWidth };
            object newXValueInvoke = gppInfo.Invoke(chartObj.Series[0], param);
            tempYCalculation = (float)(double)newXValueInvoke;

            // Determining the height of the rectangle
            if (rc == new RectangleF() || index == chartObj.Series[seriesIndex].Points.Count - 1)
            {          
                // The first and last bars run from zero. The last bar therefore shows the total
                // reached before it, not its own value.
                tempXCalculation = (float)graph.GetPositionFromAxis(chartObj.ChartAreas[chartObj.Series[seriesIndex].ChartArea].Name, AxisName.Y, 0);
                tempXCalculation = tempXCalculation - newYValue;
                if (tempXCalculation < 0)
                {
                    newYValue = newYValue + tempXCalculation;
                }
            }
            else
            {
           
                // This is the offset from the start edge to the new running total: negative for a
                // rise, positive for a fall. With a total of 50 at y 40 and a value of +10, the
                // new total of 60 lands at y 32, which gives -8.
                tempXCalculation = (float)graph.GetPositionFromAxis(chartObj.ChartAreas[chartObj.Series[seriesIndex].ChartArea].Name, AxisName.Y, Convert.ToSingle(chartObj.Series[seriesIndex].Points[index - 1]["TotalValue"]) + chartObj.Series[seriesIndex].Points[index].YValues[0]);
                tempXCalculation = tempXCalculation - newYValue;

                // This value is used to keep track of the previous DataPoint. 
                if (chartObj.Series[seriesIndex].Points[index].YValues[0] > 0)
                {
                    // For a rise the top moves up to the new total (40 + -8 = 32), and the height
                    // is the absolute offset (8).
                    newYValue = newYValue + tempXCalculation;
                }
            }                            

            // Adding a tooltip value to the chart that contains the total (use for custom axis scaling) and individual values of each point
            if (index != chartObj.Series[seriesIndex].Points.Count - 1)
            {
                // The last point gets no "TotalValue", because no later call reads one.
                if (index == 0)
                {
                    chartObj.Series[seriesIndex].Points[index]["TotalValue"] = chartObj.Series[seriesIndex].Points[index].YValues[0].ToString();
                }
                else
                {
                    if (index != chartObj.Series[seriesIndex].Points.Count)
                    {
                        // The previous running total is read back from its string through
                        // Convert.ToSingle.
                        chartObj.Series[seriesIndex].Points[index]["TotalValue"] = (Convert.ToSingle(chartObj.Series[seriesIndex].Points[index - 1]["TotalValue"]) + chartObj.Series[seriesIndex].Points[index].YValues[0]).ToString();
                    }                                                     
                }                
            }

            RectangleF newRect = new RectangleF(newXValue, newYValue, tempYCalculation, Math.Abs(tempXCalculation));
            newRect = graph.GetAbsoluteRectangle(newRect);            
            // Shifting left by half the width centres the bar on its X position.
            newRect.X = newRect.X - newRect.Width / 2;
            return newRect;
        }

        private bool CheckValidSeries(Series series)
        {
            foreach(DataPoint point in series.Points)
            {
                if (point.XValue != 0)
                {
                    return false;
                }
            }
            return true;
        }

        void GetGraphicsPathArea(ChartGraphics graph, RectangleF rc, out float[] drawColumn)
        {
            // Returns the bounds of a given rectangle            
            {
                // The order is left, top, bottom, right.
                drawColumn = new float[4];
                drawColumn[0] = rc.X;
                drawColumn[1] = rc.Y;
                drawColumn[2] = rc.Y + rc.Height;
                drawColumn[3] = rc.X + rc.Width;
            }            
        }

        public RectangleF GetChartArea(ChartArea area, ChartGraphics graph)
        {
            // Top comes from AxisY.Maximum because Y grows downward. The result is the area
            // between the axis limits, in pixels.
            float Right = (float)graph.GetPositionFromAxis(area.Name, AxisName.X, area.AxisX.Maximum);
            float Left = (float)graph.GetPositionFromAxis(area.Name, AxisName.X, area.AxisX.Minimum);
            float Top = (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, area.AxisY.Maximum);
            float Bottom = (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, area.AxisY.Minimum);

            return graph.GetAbsoluteRectangle(new RectangleF(Left, Top, Right - Left, Bottom - Top));
        }
        #endregion
    }
}
