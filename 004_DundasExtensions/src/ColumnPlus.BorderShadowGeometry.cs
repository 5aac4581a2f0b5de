/*
 * Computes and draws the geometry of a custom column chart type: pixel rectangles for each data
 * point, a rounded "pillar" outline, borders and drop shadows, along with colour-shifting and
 * chart-area helpers. GetPillarRectangle turns a point's X and Y values into an absolute rectangle
 * whose height is negative when the value lies below the zero baseline on a normal axis.
 * DrawBorder and DrawShadow first normalize that rectangle and clip to the plotting area computed
 * by GetChartArea. They then draw either a plain rectangle, for four DrawingStyle values, or the
 * pillar polygon from GetPillarPath, turned 180° for downward bars. Both methods clear the
 * graphics clip before returning, so any clip a caller had set is not restored.
 */
using System;
using System.Drawing;
using Dundas.Charting;
using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Dundas.Extensions
{
    public partial class ColumnPlus : IChartType
    {
        #region Borders

        /// <summary>
        /// Draws nothing unless the point has a border colour. The pen width comes from the point,
        /// and the dash style is mapped from the point's ChartDashStyle.
        /// </summary>
        private void DrawBorder(ChartGraphics graphics, RectangleF barRect, Series series, Chart chart, DataPoint point)
        {

            if (!point.BorderColor.IsEmpty)
            {
                bool flipped = false;
                // A negative height marks a bar hanging below the baseline. For example, Y 100 and
                // height -20 become Y 80 and height 20, so the rectangle spans 80 to 100 before
                // any drawing.
                if (barRect.Height < 0)
                {
                    flipped = true;
                    barRect.Height = Math.Abs(barRect.Height);
                    barRect.Y -= barRect.Height;
                }
                Pen pen = new Pen(point.BorderColor, point.BorderWidth);
                GraphicsPath path = new GraphicsPath();
                // The ChartDashStyle name is looked up as a GDI+ DashStyle member of the same
                // name. NotSet is skipped, so the pen keeps its default solid style.
                string bs = Enum.GetName(typeof(ChartDashStyle), point.BorderStyle);
                if (bs != "NotSet")
                {
                    pen.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), bs);
                }

                // Clipping to the plotting area cuts off any part of a column that extends past
                // the axis limits.
                graphics.SetClip(GetChartArea(chart.ChartAreas[series.ChartArea], graphics));

                // Only these four style names get a plain rectangle; any other DrawingStyle value,
                // including none, gets the pillar outline.
                if (series["DrawingStyle"] == "Gleam" || series["DrawingStyle"] == "Fog" || series["DrawingStyle"] == "LightSource" || series["DrawingStyle"] == "Wood")
                {
                    graphics.DrawRectangle(pen, barRect.X, barRect.Y, barRect.Width, barRect.Height);
                }
                else
                {
                    path.AddPolygon(GetPillarPath(barRect));
                    if (flipped)
                    {
                        // This Matrix maps the rectangle onto its own corners, so it starts as
                        // identity. Rotating it 180° about the centre then turns the pillar's
                        // shaped end to face down for a flipped bar.
                        Matrix myMatrix = new Matrix(barRect, new PointF[] { new PointF(barRect.X, barRect.Y), new PointF(barRect.X + barRect.Width, barRect.Y), new PointF(barRect.X, barRect.Y + barRect.Height) });
                        myMatrix.RotateAt(180, new PointF(barRect.X + barRect.Width / 2, barRect.Y + barRect.Height / 2));
                        path.Transform(myMatrix);
                        myMatrix.Dispose();
                    }
                    graphics.DrawPath(pen, path);
                }

                graphics.ResetClip();
                pen.Dispose();
                path.Dispose();
            }
        }

        #endregion

        #region Shadows

        /// <summary>
        /// The clip is set before the offset and colour check, which is why the early return below
        /// must reset it.
        /// </summary>
        private void DrawShadow(ChartGraphics graph, RectangleF pos, Series series, int index, Chart chart)
        {
            graph.SetClip(GetChartArea(chart.ChartAreas[series.ChartArea], graph));
            bool flipped = false;
            if (pos.Height < 0)
            {
                flipped = true;
                pos.Height = Math.Abs(pos.Height);
                pos.Y -= pos.Height;
            }
            RectangleF clipRect, bottomRect = RectangleF.Empty;
            GraphicsPath shadowPath = new GraphicsPath();
            // With no offset or no shadow color this resets the clip set above and returns.
            if (series.ShadowOffset == 0 || series.ShadowColor == Color.Empty)
            {
                graph.ResetClip();
                return;
            }
            // Calculate clipping region
            clipRect = GetClipRegion(pos);

            // Fill rectangle with shadow color
            SolidBrush shadowBrush;
            // A shadow colour with its own transparency is used as is. A fully opaque one is
            // replaced by the same colour at half the point colour's alpha, e.g. point alpha 255
            // gives 127.
            shadowBrush = new SolidBrush(series.ShadowColor.A != 255 ? series.ShadowColor : Color.FromArgb(series.Points[index].Color.A / 2, series.ShadowColor));

            // Upward bars shift the shadow down-right by ShadowOffset; flipped bars shift it
            // up-left. For the rectangle styles this up-left position is final.
            if (!flipped)
            {
                bottomRect.X = clipRect.X + series.ShadowOffset;
                bottomRect.Y = clipRect.Y + series.ShadowOffset;
            }
            else
            {
                bottomRect.X = clipRect.X - series.ShadowOffset;
                bottomRect.Y = clipRect.Y - series.ShadowOffset;
            }

            bottomRect.Width = clipRect.Width;
            bottomRect.Height = clipRect.Height;
            if (series["DrawingStyle"] == "Gleam" || series["DrawingStyle"] == "Fog" || series["DrawingStyle"] == "LightSource" || series["DrawingStyle"] == "Wood")
            {
                graph.FillRectangle(shadowBrush, bottomRect);
            }
            else
            {
                shadowPath.AddPolygon(GetPillarPath(bottomRect));
                if (flipped)
                {
                    // The rotation centre is the unshifted bar, not the shadow, so rotating by
                    // 180° turns the -offset shift into +offset. After rotation the pillar shadow
                    // of a flipped bar also lands down-right of the bar.
                    Matrix myMatrix = new Matrix(pos, new PointF[] { new PointF(pos.X, pos.Y), new PointF(pos.X + pos.Width, pos.Y), new PointF(pos.X, pos.Y + pos.Height) });
                    myMatrix.RotateAt(180, new PointF(pos.X + pos.Width / 2, pos.Y + pos.Height / 2));
                    shadowPath.Transform(myMatrix);
                    myMatrix.Dispose();
                }
                graph.FillPath(shadowBrush, shadowPath);
            }
            graph.ResetClip();
            // Release resources.
            shadowBrush.Dispose();
        }
        #endregion

        #region Columns and pills


        /// <summary>
        /// Builds the absolute rectangle for point number x of the given series. The series is
        /// placed in its slot among seriesColumnCount side-by-side columns, and its secondary axes
        /// are used when the series is assigned to them.
        /// </summary>
        private RectangleF GetPillarRectangle(int x, int seriesIndex, int seriesColumnCount, ChartGraphics graph, Chart chart)
        {
            AxisName xaxis;
            AxisName yaxis;
            bool flippedX = false;
            bool flippedY = false;
            if (chart.Series[seriesIndex].XAxisType == AxisType.Secondary)
                flippedX = true;
            if (chart.Series[seriesIndex].YAxisType == AxisType.Secondary)
                flippedY = true;

            xaxis = flippedX ? AxisName.X2 : AxisName.X;
            yaxis = flippedY ? AxisName.Y2 : AxisName.Y;

            float width;
            bool indexed = isIndexed(chart.Series[seriesIndex]);
            // PointWidth is a fraction of the available point spacing; 0.8 is used when the custom
            // attribute is absent.
            if (chart.Series[seriesIndex]["PointWidth"] == null)
                width = 0.8f;
            else
                width = Convert.ToSingle(chart.Series[seriesIndex]["PointWidth"], CultureInfo.InvariantCulture);

            float barW;
            double x1;

            // In indexed mode the point's position is its index plus one, so the first point sits
            // at axis value 1.
            if (indexed)
            {
                x1 = x + 1;
            }
            else
            {
                x1 = chart.Series[seriesIndex].Points[x].XValue;
            }
            // The baseline is always Y = 0. The rectangle height is the baseline pixel Y minus the
            // value pixel Y, which is negative for values below zero on a non-reversed axis.
            double y = chart.Series[seriesIndex].Points[x].YValues[0];
            double y2 = 0;

            float yV = (float)graph.GetPositionFromAxis(chart.Series[seriesIndex].ChartArea, yaxis, y);
            float xV = (float)graph.GetPositionFromAxis(chart.Series[seriesIndex].ChartArea, xaxis, x1);
            float y2V = (float)graph.GetPositionFromAxis(chart.Series[seriesIndex].ChartArea, yaxis, y2);

            // This is the series' zero-based slot among same-type series in its chart area, used
            // below to shift the column sideways.
            int seriesChartAreaNum = GetSeriesChartAreaNumber(chart, seriesIndex);



            float pixelXV, pixelX2V;
            if (indexed)
            {
                // One axis unit is measured as the distance between the positions of 0 and 1. For
                // example, 100px and 160px with width 0.8 give a 48px bar.
                pixelXV = (float)graph.GetPositionFromAxis(chart.Series[seriesIndex].ChartArea, xaxis, 0);
                pixelX2V = (float)graph.GetPositionFromAxis(chart.Series[seriesIndex].ChartArea, xaxis, 1);
            }
            else
            {
                pixelXV = 0;
                pixelX2V = 0;
            }


            PointF pos = new PointF(xV, yV);
            PointF posPixel = new PointF(pixelXV, 0);
            PointF pos2Pixel = new PointF(pixelX2V, 0);
            PointF pos2 = new PointF(0, y2V);


            pos2 = graph.GetAbsolutePoint(pos2);
            pos = graph.GetAbsolutePoint(pos);
            posPixel = graph.GetAbsolutePoint(posPixel);
            pos2Pixel = graph.GetAbsolutePoint(pos2Pixel);


            if (indexed)
            {
                barW = (pos2Pixel.X - posPixel.X) * width;
            }
            else
            {
                Type type = typeof(Series);
                // For X values, the non-public Series.GetPointWidth is called through reflection.
                // It receives the X axis (Axes index 2 when the series uses the secondary axis),
                // the axis range divided by the point count as the interval, and the width
                // fraction. Its result is treated as a relative width and converted to pixels.
                System.Reflection.MethodInfo mi = type.GetMethod("GetPointWidth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                int val = flippedX ? 2 : 0;
                // The range is taken from the chart area that the series belongs to.
                double mm = (chart.ChartAreas[chart.Series[seriesIndex].ChartArea].AxisX.Maximum - chart.ChartAreas[chart.Series[seriesIndex].ChartArea].AxisX.Minimum);
                object retVal = mi.Invoke(chart.Series[seriesIndex], new object[] { graph, chart.ChartAreas[chart.Series[seriesIndex].ChartArea].Axes[val], (mm / chart.Series[seriesIndex].Points.Count), width });

                barW = (float)(double)retVal;
                barW = graph.GetAbsolutePoint(new PointF((float)barW, 0)).X;
            }

            // ColumnOffset is added directly to the absolute X, so it is in pixels.
            float columnOffset = 0f;
            if (chart.Series[seriesIndex]["ColumnOffset"] != null)
                columnOffset = Convert.ToSingle(chart.Series[seriesIndex]["ColumnOffset"]);
            // The full bar width is split into seriesColumnCount slots starting at the bar's left
            // edge. Example: pos.X 200, barW 48, count 2: slot 0 spans 176–200 and slot 1 spans
            // 200–224, each 24 wide.
            RectangleF final_rect = new RectangleF((pos.X - (barW / 2) + barW / seriesColumnCount * seriesChartAreaNum) + columnOffset, pos.Y, barW / seriesColumnCount, (pos2.Y) - (pos.Y));
            return final_rect;
        }

        #endregion

        #region Helper Methods

        #region Drawing pill into top rectangle
        /// <summary>
        /// Returns 16 points, which AddPolygon closes back to the first. The first two points and
        /// the last two on the top side sit at fixed pixel offsets below the top that do not scale
        /// with height. Points 2 to 11 lie on the top edge at width fractions mirrored between the
        /// left and right sides. The last two points run to the bottom corners.
        /// </summary>
        private static PointF[] GetPillarPath(RectangleF rect)
        {
            PointF[] points = new PointF[16];
            float x = rect.X;
            float y = rect.Y;
            float w = rect.Width;
            float h = rect.Height;
            float px = x;
            float pw = x + w;
            float py = y + h;
            float pth = y;
            points[0] = new PointF(px, pth + 8.31f);
            points[1] = new PointF(px, pth + 2.784f);
            points[2] = new PointF(px + w * 0.1235f, pth);
            points[3] = new PointF(px + w * 0.1946f, pth);
            points[4] = new PointF(px + w * 0.2658f, pth);
            points[5] = new PointF(px + w * 0.4081f, pth);
            points[6] = new PointF(px + w * 0.5617f, pth);
            points[7] = new PointF(pw - w * 0.5617f, pth);
            points[8] = new PointF(pw - w * 0.4081f, pth);
            points[9] = new PointF(pw - w * 0.2658f, pth);
            points[10] = new PointF(pw - w * 0.1946f, pth);
            points[11] = new PointF(pw - w * 0.1235f, pth);
            points[12] = new PointF(pw, pth + 2.784f);
            points[13] = new PointF(pw, pth + 8.31f);
            points[14] = new PointF(pw, py);
            points[15] = new PointF(px, py);
            return points;
        }
        #endregion

        #region Adjusting position of drawn chart to avoid rounding errors on top edges
        /// <summary>
        /// Rounds each edge on its own instead of rounding position and size. For example, left
        /// 10.4 and right 34.6 give 10 and 35, a width of 25, so edges stay on whole pixels.
        /// </summary>
        private RectangleF GetClipRegion(RectangleF rect)
        {
            float posLeft = (float)Math.Round(rect.Left);
            float posRight = (float)Math.Round(rect.Right);
            float posTop = (float)Math.Round(rect.Top);
            float posBottom = (float)Math.Round(rect.Bottom);
            RectangleF clipRect = new RectangleF(posLeft, posTop, posRight - posLeft, posBottom - posTop);
            return clipRect;
        }
        #endregion

        #region Color methods
        /// <summary>
        /// Subtracts (500 - channel) × percent/100 from each channel and clamps at 0 only. For
        /// example, 200 at 10% gives 170. The result is opaque because FromArgb with three values
        /// drops the input alpha.
        /// </summary>
        private Color Lighter(Color color, int percent)
        {
            Color color1 = color;
            int R = (int)(color1.R - (500 - color1.R) * (percent / 100.0f));
            int G = (int)(color1.G - (500 - color1.G) * (percent / 100.0f));
            int B = (int)(color1.B - (500 - color1.B) * (percent / 100.0f));
            if (R < 0)
                R = 0;
            if (G < 0)
                G = 0;
            if (B < 0)
                B = 0;
            color1 = Color.FromArgb(R, G, B);
            return color1;
        }

        /// <summary>
        /// Adds (500 - channel) × percent/100 to each channel and clamps at 255. For example, 200
        /// at 10% gives 230. Alpha is dropped the same way as in Lighter.
        /// </summary>
        private Color Lightened(Color color, int percent)
        {
            Color color1 = color;
            int R = (int)(color1.R + (500 - color1.R) * (percent / 100.0f));
            int G = (int)(color1.G + (500 - color1.G) * (percent / 100.0f));
            int B = (int)(color1.B + (500 - color1.B) * (percent / 100.0f));

            if (R > 255)
                R = 255;
            if (G > 255)
                G = 255;
            if (B > 255)
                B = 255;

            color1 = Color.FromArgb(R, G, B);
            return color1;
        }



        /// <summary>
        /// When false, DarkenColor returns its input unchanged.
        /// </summary>
        bool EnhanceContrastOn = true;

        /// <summary>
        /// Pushes channels above the RGB average further up and all others down, each by (average +
        /// channel) × percent/100, then clamps to 0–255. Example: (200,100,0) at 10% has average
        /// 100, giving R 230, G 80, and B -10 clamped to 0.
        /// </summary>
        private Color DarkenColor(Color color, int percent)
        {
            if (!this.EnhanceContrastOn)
                return color;

            int bck = (color.R + color.G + color.B) / 3;
            int R, G, B;
            Color color1 = color;
            if (color1.R > bck)
                R = (int)(color1.R + (bck + color1.R) * (percent / 100.0f));
            else
                R = (int)(color1.R - (bck + color1.R) * (percent / 100.0f));

            if (color1.G > bck)
                G = (int)(color1.G + (bck + color1.G) * (percent / 100.0f));
            else
                G = (int)(color1.G - (bck + color1.G) * (percent / 100.0f));

            if (color1.B > bck)
                B = (int)(color1.B + (bck + color1.B) * (percent / 100.0f));
            else
                B = (int)(color1.B - (bck + color1.B) * (percent / 100.0f));

            if (R < 0)
                R = 0;
            if (G < 0)
                G = 0;
            if (B < 0)
                B = 0;
            if (R > 255)
                R = 255;
            if (G > 255)
                G = 255;
            if (B > 255)
                B = 255;
            color1 = Color.FromArgb(R, G, B);
            return color1;
        }

        #endregion

        /// <summary>
        /// Fills the out array in the order left, top, bottom, right; the graph parameter is not
        /// read.
        /// </summary>
        private void DarkerDecomposition(ChartGraphics graph, RectangleF pos, out float[] points)
        {
            points = new float[4];
            points[0] = pos.X;
            points[1] = pos.Y;
            points[2] = pos.Y + pos.Height;
            points[3] = pos.X + pos.Width;
        }
        #endregion

        #region Chartarea, series and chart calculation methods


        /// <summary>
        /// Counts series of the given chart type in ser's chart area, including ser itself if it
        /// matches.
        /// </summary>
        private int GetSeriesCount(SeriesCollection list, Series ser, String type)
        {
            int cnt = 0;
            foreach (Series series in list)
            {
                if (series.ChartType == type && series.ChartArea == ser.ChartArea)
                    cnt++;
            }
            return cnt;

        }

        /// <summary>
        /// Counts every series in the area whatever its chart type.
        /// </summary>
        public int GetSeriesCountForChartarea(ChartArea area, SeriesCollection serCol)
        {
            int cnt = 0;
            foreach (Series series in serCol)
            {
                if (series.ChartArea == area.Name)
                    cnt++;
            }
            return cnt;
        }


        /// <summary>
        /// Returns the series' zero-based position, in collection order, among series sharing its
        /// chart area and chart type. It also returns 0 when no match is found, which is the same
        /// as the first slot.
        /// </summary>
        public int GetSeriesChartAreaNumber(Chart Chart1, int seriesNumber)
        {
            string seriesName = Chart1.Series[seriesNumber].ChartArea;
            int cnt = 0;
            foreach (Series series in Chart1.Series)
            {
                if (series.ChartArea == Chart1.Series[seriesNumber].ChartArea && series.ChartType == Chart1.Series[seriesNumber].ChartType)
                {
                    if (series.Equals(Chart1.Series[seriesNumber]))
                    {
                        return cnt;
                    }
                    else
                        cnt++;
                }
            }
            return 0;
        }
        /// <summary>
        /// Converts the axis limits, or the zoomed view limits, to relative positions and then to
        /// an absolute rectangle. Each Reverse combination picks the smaller coordinate as the
        /// origin so width and height come out positive.
        /// </summary>
        public RectangleF GetChartArea(ChartArea area, ChartGraphics graph)
        {

            RectangleF rect;
            float xV, x2V, yV, y2V;
            if (area.AxisX.View.IsZoomed)
            {
                xV = (float)graph.GetPositionFromAxis(area.Name, AxisName.X, area.AxisX.View.GetViewMaximum());
                x2V = (float)graph.GetPositionFromAxis(area.Name, AxisName.X, area.AxisX.View.GetViewMinimum());
            }
            else
            {
                xV = (float)graph.GetPositionFromAxis(area.Name, AxisName.X, area.AxisX.Maximum);
                x2V = (float)graph.GetPositionFromAxis(area.Name, AxisName.X, area.AxisX.Minimum);
            }

            if (area.AxisY.View.IsZoomed)
            {
                yV = (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, area.AxisY.View.GetViewMaximum());
                y2V = (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, area.AxisY.View.GetViewMinimum());
            }
            else
            {
                yV = (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, area.AxisY.Maximum);
                y2V = (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, area.AxisY.Minimum);
            }

            if (area.AxisX.Reverse && !area.AxisY.Reverse)
                rect = graph.GetAbsoluteRectangle(new RectangleF(xV, yV, x2V - xV, y2V - yV));
            else if (area.AxisX.Reverse && area.AxisY.Reverse)
                rect = graph.GetAbsoluteRectangle(new RectangleF(xV, y2V, x2V - xV, yV - y2V));
            else if (!area.AxisX.Reverse && area.AxisY.Reverse)
                rect = graph.GetAbsoluteRectangle(new RectangleF(x2V, y2V, xV - x2V, yV - y2V));
            else
                rect = graph.GetAbsoluteRectangle(new RectangleF(x2V, yV, xV - x2V, y2V - yV));
            return rect;

        }

        /// <summary>
        /// Treats a series as indexed when every point has XValue 0, so a series with no points
        /// also counts as indexed.
        /// </summary>
        public bool isIndexed(Series ser)
        {
            foreach (DataPoint point in ser.Points)
            {
                if (point.XValue != 0)
                    return false;
            }
            return true;
        }

        #endregion
    }
}
