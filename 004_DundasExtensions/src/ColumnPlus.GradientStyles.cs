/*
 * Gives ColumnPlus several alternative ways to paint one data point's column into a given
 * rectangle, each with its own mix of GDI+ linear and path gradient brushes. Each routine first
 * turns a negative-height rectangle into the same box with a positive height, then reads the
 * point's Color and BackGradientEndColor and derives shades from them through the shared helpers
 * LightenColor, DarkenColor and GetDarkenOrLightenColor. Most routines fill a polygon from
 * GenerateColumn, and several rotate that path 180 degrees about the box center when the height
 * was negative, so downward columns appear turned over. The light-source and diagonal styles size
 * their gradient to the whole chart area from GetChartArea and clip it to the column. Wherever a
 * clip is set, it is reset right after the fill it limits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;

namespace Dundas.Extensions
{
    public partial class ColumnPlus : IChartType
    {
        // Methods

        // WorldWide
        private void DrawColumnWWpretty(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            // Records whether the rectangle arrived with a negative height, so the column path can
            // be rotated later; the box is normalized first because the path and the brush are
            // both built from a positive-height rectangle.
            bool reflected = false;
            // A negative height is turned into the same box with a positive height: Y=50 and
            // Height=-20 become Height=20 and Y=30, so the box covers 30 to 50.
            if (relativeRect.Height < 0.0f)
            {
                reflected = true;
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;
            }

            Color dataPointColor = series.Points[seriesPointIndex].Color;
            // An empty end color falls back to the point color, which sends the code into the
            // equal-colors branch below.
            Color dataPointColorGrad = series.Points[seriesPointIndex].BackGradientEndColor.IsEmpty ?
                    dataPointColor :
                    series.Points[seriesPointIndex].BackGradientEndColor;

            // RectangleF is a struct, so rectangle is an independent copy of the already
            // normalized box.
            RectangleF rectangle = relativeRect;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            // The painted shape is the polygon GenerateColumn returns for this box; the brush
            // below is sized to the same box, so its gradient spans the whole column.
            graphicsPath.AddPolygon(GenerateColumn(rectangle));

            System.Drawing.Drawing2D.LinearGradientBrush brush;

            // Color equality compares the whole Color value and not only ARGB, so a named color
            // and a FromArgb color with the same channels count as different and take the else
            // branch.
            if (dataPointColor.Equals(dataPointColorGrad))
            { // gradient between data point color and tinted (white) color
                // With a single color, the column shades horizontally, from the point color at the
                // left edge to LightenColor of it with 20 at the right edge.
                brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, dataPointColor, LightenColor(dataPointColorGrad, 20), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            }
            else
            { // gradient between data point color and end gradient color
                // With two distinct colors, the gradient runs vertically, with the point color at
                // the top of the box and the end color at the bottom.
                brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, dataPointColor, dataPointColorGrad, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            }

            // flip rotate 180 degrees with a reflected point
            if ( reflected )
            {
                // destPoints are the box's own upper-left, upper-right and lower-left corners, so
                // the Matrix built from orig and these points maps the box onto itself, and the
                // only effective change is the rotation added next.
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                System.Drawing.Drawing2D.Matrix mat = new System.Drawing.Drawing2D.Matrix(orig, destPoints);
                // Rotating 180 degrees about the box center keeps the path within the same bounds
                // but turns it upside down and mirrors it left to right; for X=10, Y=30, W=20,
                // H=20 the pivot is (20, 40).
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                // Only the path is transformed, and the brush keeps its unrotated gradient, so the
                // color direction does not flip with the shape.
                graphicsPath.Transform(mat);
                mat.Dispose();
            }

            chartGraph.FillPath(brush, graphicsPath);

            // Brush and path hold native GDI+ resources, so both are disposed once the single fill
            // is done.
            brush.Dispose();
            graphicsPath.Dispose();
        }
        
        //Gradient1
        private void DrawColumnGradient1(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            // The height is normalized as in the other routines, but no reflected flag is kept and
            // no path is rotated; the halves and the top cap are laid out in the normalized box.
            if (relativeRect.Height < 0.0f)
            {
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;

                // Flip System.Drawing matrix
                chartGraph.Transform.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
            }

            // Get columns rectangles
            RectangleF rectLeft = new RectangleF(relativeRect.X, relativeRect.Y, relativeRect.Width / 2 + 1, relativeRect.Height);
            // The left half is W/2 + 1 wide while the right half starts at exactly W/2, so the two
            // fills overlap by one unit; for W=40 the left half covers 0 to 21 and the right half
            // 20 to 40, measured from X.
            RectangleF rectRight = new RectangleF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y, relativeRect.Width / 2, relativeRect.Height);

            // Calculate colors
            Color seriesColor = series.Points[seriesPointIndex].Color;
            // A set end color becomes the left-half shade as it is; an empty one makes the code
            // derive a shade from the point color below.
            Color seriesGradColor = series.Points[seriesPointIndex].BackGradientEndColor;
            Color leftColor = seriesColor;

            // Check if second color exists
            if (seriesGradColor.IsEmpty)
            {
                // The channel sum ranges from 0 to 765. Above 400 the color is passed to
                // DarkenColor with 100: (200, 180, 100) sums to 480 and takes this branch, while
                // (50, 100, 150) sums to 300 and goes to LightenColor with 50.
                if (leftColor.R + leftColor.G + leftColor.B > 400)
                {
                    leftColor = DarkenColor(leftColor, 100);
                }
                else
                {
                    leftColor = LightenColor(seriesColor, 50);
                    // If LightenColor hands back the same ARGB value, the left half would match
                    // the right, so DarkenColor with 50 supplies a visibly different shade
                    // instead.
                    if (leftColor.ToArgb() == seriesColor.ToArgb())
                    {
                        leftColor = DarkenColor(leftColor, 50);
                    }
                }
            }
            else
            {
                leftColor = seriesGradColor;
            }

            // Create left/right column gradient
            System.Drawing.Drawing2D.LinearGradientBrush brushLeft = new System.Drawing.Drawing2D.LinearGradientBrush(rectLeft, leftColor, seriesColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            // Both ends of the right brush are the point color, so the right half is a flat fill.
            System.Drawing.Drawing2D.LinearGradientBrush brushRight = new System.Drawing.Drawing2D.LinearGradientBrush(rectRight, seriesColor, seriesColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

            // Draw columns
            chartGraph.FillRectangle(brushLeft, rectLeft);
            // The right half is painted after the left, so within the one-unit overlap the flat
            // right fill lies on top.
            chartGraph.FillRectangle(brushRight, rectRight);

            // Draw top circle 
            RectangleF relativeRectTop = new RectangleF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y, relativeRect.Width, relativeRect.Height);

            // relativeRectTop starts at the column's center and is a full width wide, so its
            // ellipse spans X + W/2 to X + 3W/2, and only its left half falls over the column.
            GraphicsPath pathTop = new GraphicsPath();
            // A start angle of 90 and a sweep of 180 trace that left half, from the ellipse's
            // bottom through its left edge to its top, so the arc stays within X + W/2 to X + W.
            pathTop.AddArc(relativeRectTop, 90, 180);
            // The path gradient brush treats the open arc as a closed half-ellipse and uses it as
            // the region it shades.
            PathGradientBrush brushTop = new PathGradientBrush(pathTop);
            brushTop.CenterColor = leftColor;
            brushTop.SurroundColors = new Color[] { seriesColor };
            // The center point (X + W, Y + H/2) is the ellipse center and lies on the straight
            // right side of the half-ellipse, so the leftColor peak sits at the column's right
            // edge and fades to the point color toward the curve.
            brushTop.CenterPoint = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y + relativeRect.Height / 2);
            chartGraph.FillPath(brushTop, pathTop);

            brushTop.Dispose();
            pathTop.Dispose();

            brushLeft.Dispose();
            brushRight.Dispose();
        }
        
        //Gradient2
        private void DrawColumnGradient2(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            // The flag drives the rotation of each of the three layers drawn below.
            bool reflected = false;
            if (relativeRect.Height < 0.0f)
            {
                reflected = true;
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;
            }

            // dataPointColor is the end color when set and the point color otherwise; it only
            // tints the top cap, while the body and the strip use the point color.
            Color dataPointColor = series.Points[seriesPointIndex].BackGradientEndColor;
            if (series.Points[seriesPointIndex].BackGradientEndColor.IsEmpty)
            {
                dataPointColor = series.Points[seriesPointIndex].Color;
            }
            Color seriesColor = series.Points[seriesPointIndex].Color;

            // The body brush runs left to right (angle 0) across the normalized box, from
            // DarkenColor of the point color with 20 to LightenColor with 35; it is created before
            // any rotation and is never rotated itself.
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, DarkenColor(seriesColor, 20), LightenColor(seriesColor, 35), 0.0F);
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddPolygon(GenerateColumn(relativeRect));

            // flip rotate 180 degrees with a reflected point
            if (reflected)
            {
                // Same self-mapping matrix followed by a 180-degree turn about the column center
                // as in the other routines, applied here to the body path.
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                System.Drawing.Drawing2D.Matrix mat = new System.Drawing.Drawing2D.Matrix(orig, destPoints);
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                graphicsPath.Transform(mat);
                mat.Dispose();
            }

            // Inequality compares the whole Color value, so only the named Transparent color skips
            // the body; a FromArgb color with zero alpha still reaches the fill call.
            if (series.Points[seriesPointIndex].Color != Color.Transparent)
            {
                chartGraph.FillPath(brush, graphicsPath);
            }

            System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
            // The strip is fixed at 15 units below the top and 3 units tall, whatever the box
            // height; with Y=30 it covers 45 to 48, and in a column shorter than 18 units it
            // reaches past the bottom edge.
            graphicsPath2.AddRectangle(new RectangleF(relativeRect.X, relativeRect.Y + 15, relativeRect.Width, 3));
            // The strip's brush is built on the strip's own rectangle and runs left to right from
            // the point color to GetDarkenOrLightenColor of it with 40.
            System.Drawing.Drawing2D.LinearGradientBrush brush3 = new System.Drawing.Drawing2D.LinearGradientBrush(new RectangleF(relativeRect.X, relativeRect.Y + 15, relativeRect.Width, 3), seriesColor, GetDarkenOrLightenColor(seriesColor, 40), 0.0F);

            // flip rotate 180 with a reflected point
            if (reflected)
            {
                // The strip pivots about the full column's center, not its own, so when reflected
                // it lands between 18 and 15 units above the column's bottom edge.
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                Matrix mat = new Matrix(orig, destPoints);
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                graphicsPath2.Transform(mat);
                mat.Dispose();
            }

            if (series.Points[seriesPointIndex].Color != Color.Transparent)
            {
                chartGraph.FillPath(brush3, graphicsPath2);
            }

            // The cap is the top 15 units of the column, shaped by GenerateColumn for that shorter
            // box, with a top-to-bottom gradient (angle 90) from dataPointColor to LightenColor of
            // it with 20.
            RectangleF relativeRect3 = new RectangleF(relativeRect.X, relativeRect.Y, relativeRect.Width, 15);
            System.Drawing.Drawing2D.GraphicsPath graphicsPath3 = new GraphicsPath();
            graphicsPath3.AddPolygon(GenerateColumn(relativeRect3));
            System.Drawing.Drawing2D.LinearGradientBrush brush4 = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect3, dataPointColor, LightenColor(dataPointColor, 20), 90);
            // flip 180 with a reflected point
            if (reflected)
            {
                // The cap also rotates about the full column's center, so a reflected cap occupies
                // the bottom 15 units.
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                Matrix mat = new Matrix(orig, destPoints);
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                graphicsPath3.Transform(mat);
                mat.Dispose();
            }

            // This layer is gated on the end color rather than on the point color, so a point
            // whose BackGradientEndColor is Transparent gets no cap, even with an opaque body.
            if (series.Points[seriesPointIndex].BackGradientEndColor != Color.Transparent)
            {
                chartGraph.FillPath(brush4, graphicsPath3);
            }

            brush4.Dispose();
            graphicsPath2.Dispose();
            brush3.Dispose();
            brush.Dispose();
            graphicsPath.Dispose();
        }
        
        //Rounded
        private void DrawColumnRounded3D(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            // The height is normalized and the flip is remembered; the rotated path still occupies
            // the same bounds, so the clip bands cut from the normalized box below still cover it.
            bool reflected = false;
            if (relativeRect.Height < 0.0f)
            {
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;
                reflected = true;
            }

            Color seriesColor = series.Points[seriesPointIndex].Color;
            // A single path from GenerateColumn is filled three times, each time under a different
            // clip and with a different brush.
            PointF[] points = GenerateColumn(relativeRect);
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(points);

            // Flip Rotatge 180 deg.
            if (reflected)
            {
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                System.Drawing.Drawing2D.Matrix mat = new Matrix(orig, destPoints);
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                graphicsPath.Transform(mat);
                mat.Dispose();
            }

            // The three brushes serve three vertical bands of the column; their colors depend on
            // the point color's brightness and saturation.
            System.Drawing.Drawing2D.LinearGradientBrush brushLeft;
            System.Drawing.Drawing2D.LinearGradientBrush brushRight;
            System.Drawing.Drawing2D.LinearGradientBrush brushFull;

            Color psc = series.Points[seriesPointIndex].Color;
            // GetBrightness gives HSL lightness from 0 to 1; above 0.69 the left brush starts from
            // LightenColor 40 then DarkenColor 10, while darker colors use LightenColor 25 then
            // DarkenColor 15.
            if (psc.GetBrightness() > 0.69)
            {
                brushLeft = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, DarkenColor(LightenColor(seriesColor, 40), 10), seriesColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                Color sc = series.Points[seriesPointIndex].Color;
                // For light colors, saturation above 0.3 (also on a 0 to 1 scale) gives a right
                // band fading to LightenColor 40 and a final band ending at
                // GetDarkenOrLightenColor 20; grayer colors get a right band running from
                // LightenColor 10 back to the point color and a final shade of 50.
                if (sc.GetSaturation() > 0.3)
                {
                    brushRight = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, seriesColor, LightenColor(seriesColor, 40), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    brushFull = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, seriesColor, GetDarkenOrLightenColor(seriesColor, 20), LinearGradientMode.Vertical);
                }
                else
                {
                    brushRight = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, LightenColor(seriesColor, 10), seriesColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    brushFull = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, seriesColor, GetDarkenOrLightenColor(seriesColor, 50), LinearGradientMode.Vertical);
                }
            }
            else
            {
                brushLeft = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, DarkenColor(LightenColor(seriesColor, 25), 15), seriesColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                // For darker colors the saturated case matches the light one except that the final
                // shade amount is 10; in the gray case the vertical brush runs from
                // GetDarkenOrLightenColor 50 at the top down to the point color.
                if (series.Points[seriesPointIndex].Color.GetSaturation() > 0.3)
                {
                    brushRight = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, seriesColor, LightenColor(seriesColor, 40), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    brushFull = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, seriesColor, GetDarkenOrLightenColor(seriesColor, 10), LinearGradientMode.Vertical);
                }
                else
                {
                    brushFull = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, GetDarkenOrLightenColor(seriesColor, 50), seriesColor, LinearGradientMode.Vertical);
                    brushRight = new System.Drawing.Drawing2D.LinearGradientBrush(relativeRect, seriesColor, LightenColor(seriesColor, 10), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                }
            }

            // set clipping
            chartGraph.SetClip(RectangleF.Intersect(GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph), new RectangleF(relativeRect.X, relativeRect.Y, relativeRect.Width * 0.30f, relativeRect.Height)));
            // left gradient
            chartGraph.FillPath(brushLeft, graphicsPath);
            // Each clip is a band intersected with the chart area from GetChartArea, so no fill
            // leaves the plotting area; ResetClip after each fill keeps later drawing from staying
            // confined to that band.
            chartGraph.ResetClip();

            // set clipping 
            chartGraph.SetClip(RectangleF.Intersect(GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph), new RectangleF(relativeRect.X + relativeRect.Width * 0.30f, relativeRect.Y, relativeRect.Width * 0.7f, relativeRect.Height)));
            // right gradient
            chartGraph.FillPath(brushRight, graphicsPath);
            // The middle band starts at 30 percent and is 70 percent wide, so it reaches the right
            // edge; for X=0 and W=100 it covers 30 to 100.
            chartGraph.ResetClip();

            // set clipping
            chartGraph.SetClip(RectangleF.Intersect(GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph), new RectangleF(relativeRect.X + relativeRect.Width * 0.70f, relativeRect.Y, relativeRect.Width, relativeRect.Height)));
            // The last band starts at 70 percent and is a full width wide, so after the chart-area
            // intersection it covers 70 to 100 for W=100; being painted last, brushFull covers the
            // right 30 percent over the middle band's fill.
            chartGraph.FillPath(brushFull, graphicsPath);
            chartGraph.ResetClip();

            graphicsPath.Dispose();

            brushFull.Dispose();
            brushRight.Dispose();
            brushLeft.Dispose();
        }
        
        //Rounded
        private void DrawColumnRounded3DC4(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            bool reflected = false;
            if (relativeRect.Height < 0.0f)
            {
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;
                reflected = true;
            }

            // Back Color and Color
            Color dataPointColor = series.Points[seriesPointIndex].BackGradientEndColor;
            // An empty end color becomes white, which is then the highlight's center color.
            if (series.Points[seriesPointIndex].BackGradientEndColor == Color.Empty)
            {
                dataPointColor = Color.White;
            }
            Color seriesColor = series.Points[seriesPointIndex].Color;

            RectangleF rectangle = relativeRect;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddPolygon(GenerateColumn(rectangle));

            // The body brush runs top to bottom (angle 90), from LightenColor of the point color
            // with 5 to the point color itself.
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, LightenColor(seriesColor, 5), seriesColor, 90f);

            // flip 180 with a reflected point
            if (reflected)
            {
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                Matrix mat = new Matrix(orig, destPoints);
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                graphicsPath.Transform(mat);
                mat.Dispose();
            }

            if (series.Points[seriesPointIndex].Color != Color.Transparent)
            {
                chartGraph.FillPath(brush, graphicsPath);
            }

            System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
            // Each highlight vertex is the box's top-left corner plus one unit plus a constant
            // offset, so the outline keeps the same size whatever the column's width or height,
            // reaching about 60 units right and 125 units down from the corner.
            PointF[] points = new PointF[] 
			{
				new PointF(rectangle.X + 1f, rectangle.Y + 1f + 124.813f),
				new PointF(rectangle.X + 1f, rectangle.Y + 1f + 124.813f),
				new PointF(rectangle.X + 1f, rectangle.Y + 1f + 8.31f),
				new PointF(rectangle.X + 1f, rectangle.Y + 1f + 2.784f),
				new PointF(rectangle.X + 1f + 1.7357f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 2.7357f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 3.7357f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 5.7357f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 7.8956f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 7.8956f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 14.0555f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 60.035f, rectangle.Y + 1f + 0f),
				new PointF(rectangle.X + 1f + 60.035f, rectangle.Y + 1f + 0.091f),
				new PointF(rectangle.X + 1f + 13.126f, rectangle.Y + 1f + 2.657f),
				new PointF(rectangle.X + 1f + 10.464f, rectangle.Y + 1f + 4.34f),
				new PointF(rectangle.X + 1f + 8.671f, rectangle.Y + 1f + 8.186f),
				new PointF(rectangle.X + 1f + 4.209f, rectangle.Y + 1f + 15.062f),
				new PointF(rectangle.X + 1f + 3.209f, rectangle.Y + 1f + 18.062f),
				new PointF(rectangle.X + 1f, rectangle.Y + 1f + 124.813f)
			};
            graphicsPath2.AddPolygon(points);

            // flip 180 with a reflected point
            if (reflected)
            {
                // Like the body, the highlight rotates about the column center, so a reflected
                // highlight begins at the bottom-right corner.
                System.Drawing.RectangleF orig = relativeRect;
                System.Drawing.PointF[] destPoints = new PointF[3];
                destPoints[0] = new PointF(relativeRect.X, relativeRect.Y);
                destPoints[1] = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y);
                destPoints[2] = new PointF(relativeRect.X, relativeRect.Y + relativeRect.Height);

                Matrix mat = new Matrix(orig, destPoints);
                mat.RotateAt(180.0f, new PointF(relativeRect.X + relativeRect.Width / 2, relativeRect.Y + relativeRect.Height / 2));
                graphicsPath2.Transform(mat);
                mat.Dispose();
            }



            // The path gradient uses the highlight polygon as its boundary; its center color is
            // the end color or white, and its edge color matches the body brush's lighter start.
            System.Drawing.Drawing2D.PathGradientBrush pathGradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(graphicsPath2);
            pathGradientBrush.CenterColor = dataPointColor;
            pathGradientBrush.SurroundColors = new Color[] { LightenColor(seriesColor, 5) };
            // When reflected, the center point moves to the box's bottom-right corner, which is
            // where the top-left corner lands under the 180-degree turn.
            if (reflected)
            {
                pathGradientBrush.CenterPoint = new PointF(relativeRect.X + relativeRect.Width, relativeRect.Y + relativeRect.Height);
            }
            else
            {
                pathGradientBrush.CenterPoint = new PointF(relativeRect.X, relativeRect.Y);
            }

            // use Sigma gradient brush style
            pathGradientBrush.SetSigmaBellShape(0.5f);

            // Draw highlight
            if (series.Points[seriesPointIndex].Color != Color.Transparent)
            {
                // The clip keeps the highlight on the side it starts from: the left 75 percent
                // when upright, and from 25 percent rightward when reflected; for X=0 and W=100
                // the reflected band is 25 to 115 before the chart-area intersection trims it.
                if (reflected)
                {
                    // Set clip as intersection between column part and chart area.
                    chartGraph.SetClip(RectangleF.Intersect(new RectangleF(rectangle.X + rectangle.Width * 0.25f, rectangle.Y, rectangle.Width * 0.9f, rectangle.Height), GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph)));

                    chartGraph.FillPath(pathGradientBrush, graphicsPath2);
                    chartGraph.ResetClip();
                }
                else
                {
                    // Set clip as intersection between column part and chart area.
                    chartGraph.SetClip(RectangleF.Intersect(new RectangleF(rectangle.X, rectangle.Y, rectangle.Width * 0.75f, rectangle.Height), GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph)));

                    chartGraph.FillPath(pathGradientBrush, graphicsPath2);
                    chartGraph.ResetClip();
                }
            }

            graphicsPath.Dispose();
            graphicsPath2.Dispose();
            pathGradientBrush.Dispose();

            brush.Dispose();
        }
		
		//Gradient
        private void DrawColumnC4(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            // The height is normalized, but nothing is rotated, since the fill is one area-wide
            // gradient clipped to the box.
            if (relativeRect.Height < 0.0f)
            {
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;
            }

            // Calculate Colors
            Color dataPointColor = series.Points[seriesPointIndex].Color;
            // An empty end color becomes white, the color shown at the light source.
            Color dataPointBackColor = series.Points[seriesPointIndex].BackGradientEndColor;
            if (dataPointBackColor.IsEmpty)
            {
                dataPointBackColor = Color.White;
            }

            // Get light source position
            double lightSourcePositionX = 0;
            double lightSourcePositionY = 0;
            if (series.Points[seriesPointIndex]["LightSourcePositionY"] != null)
            {
                lightSourcePositionY = Convert.ToDouble(series.Points[seriesPointIndex]["LightSourcePositionY"]);
            }
            if (series.Points[seriesPointIndex]["LightSourcePositionX"] != null)
            {
                lightSourcePositionX = Convert.ToDouble(series.Points[seriesPointIndex]["LightSourcePositionX"]);
            }

            // Get Chart Area.
            RectangleF chartArea = GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph);
            // The gradient's boundary is the whole chart area rather than the column, so each
            // column shows only its own slice of one area-wide falloff around the light source.
            System.Drawing.Drawing2D.GraphicsPath chartAreaPath = new System.Drawing.Drawing2D.GraphicsPath();
            chartAreaPath.AddRectangle(chartArea);

            // Create path surrounding gradient
            System.Drawing.Drawing2D.PathGradientBrush brush = new PathGradientBrush(chartAreaPath);

            // Calculate center point to be the intersection between Light Source
            lightSourcePositionY = chartGraph.GetPositionFromAxis(
                chart.ChartAreas[series.ChartArea].Name,
                AxisName.Y,
                lightSourcePositionY);
            // GetPositionFromAxis turns the axis values into relative chart positions, which
            // GetAbsolutePoint then converts to the absolute point used as the brush center.
            lightSourcePositionX = chartGraph.GetPositionFromAxis(
                chart.ChartAreas[series.ChartArea].Name,
                AxisName.X,
                lightSourcePositionX);
            PointF centerPoint = new PointF((float)lightSourcePositionX, (float)lightSourcePositionY);

            // Convert the relative location point to absolute 
            centerPoint = chartGraph.GetAbsolutePoint(centerPoint);

            // Modify center point of path gredient
            brush.CenterPoint = centerPoint;

            // Set center color
            brush.CenterColor = dataPointBackColor;

            // Set outside color
            brush.SurroundColors = new Color[] { Color.FromArgb(255, dataPointColor.R, dataPointColor.G, dataPointColor.B) };

            // Draw chart area
            chartGraph.SetClip(relativeRect);
            // The chart-area path is filled, but the clip to the column box limits painting to the
            // column.
            chartGraph.FillPath(brush, chartAreaPath);
            chartGraph.ResetClip();

            // Show light source
            bool showLightSource = false;
            // ShowLightSource is optional; when it is present and converts to true, a 2 by 2 black
            // rectangle is drawn at the computed center to mark where the light sits.
            if (series.Points[seriesPointIndex]["ShowLightSource"] != null)
            {
                showLightSource = Convert.ToBoolean(series.Points[seriesPointIndex]["ShowLightSource"]);
            }

            if (showLightSource)
            {
                chartGraph.DrawRectangle(Pens.Black,
                    centerPoint.X, centerPoint.Y, 2f, 2f);
            }

            brush.Dispose();
            chartAreaPath.Dispose();
        }

        //Diagonal gradient
        private void DrawColumnDiagonalGradient(ChartGraphics chartGraph, RectangleF relativeRect, Series series, int seriesPointIndex, Chart chart)
        {
            // The height is normalized without a flip, because both fills are sized from the chart
            // area and clipped to the box.
            if (relativeRect.Height < 0.0f)
            {
                relativeRect.Height = Math.Abs(relativeRect.Height);
                relativeRect.Y -= relativeRect.Height;
            }

            // An empty end color becomes white, the color at the chart area's top-left end of the
            // diagonal.
            Color dataPointBackColor = series.Points[seriesPointIndex].BackGradientEndColor;
            if (series.Points[seriesPointIndex].BackGradientEndColor.IsEmpty)
            {
                dataPointBackColor = Color.White;
            }
            Color dataPointColor = series.Points[seriesPointIndex].Color;

            System.Drawing.Drawing2D.GraphicsPath columnPath = new System.Drawing.Drawing2D.GraphicsPath();
            columnPath.AddPolygon(GenerateColumn(relativeRect));

            // Diagonal gradient across the chart area
            RectangleF chartArea = GetChartArea(chart.ChartAreas[series.ChartArea], chartGraph);
            // ForwardDiagonal runs from the chart area's top-left corner (end color or white) to
            // its bottom-right corner (point color), so a column's shade depends on where it sits
            // in the area.
            System.Drawing.Drawing2D.LinearGradientBrush diagonalBrush = new System.Drawing.Drawing2D.LinearGradientBrush(chartArea, dataPointBackColor, dataPointColor, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
            // With gamma correction on, the brush blends its two colors in gamma-corrected space.
            diagonalBrush.GammaCorrection = true;

            chartGraph.SetClip(relativeRect);
            // The full area rectangle is filled, but the clip limits it to the column box, so this
            // base layer is a plain rectangle and not the GenerateColumn shape.
            chartGraph.FillRectangle(diagonalBrush, chartArea);
            chartGraph.ResetClip();

            // Semi-transparent highlight from the top left corner of the chart area
            System.Drawing.Drawing2D.GraphicsPath chartAreaPath = new System.Drawing.Drawing2D.GraphicsPath();
            chartAreaPath.AddRectangle(chartArea);
            System.Drawing.Drawing2D.PathGradientBrush highlightBrush = new System.Drawing.Drawing2D.PathGradientBrush(chartAreaPath);
            // The highlight centers on the chart area's top-left corner, fading from white at
            // alpha 100 to the point color at alpha 100 toward the area's edge, so it tints the
            // base without hiding it.
            highlightBrush.CenterPoint = new PointF(chartArea.X, chartArea.Y);
            highlightBrush.CenterColor = Color.FromArgb(100, 255, 255, 255);
            highlightBrush.SurroundColors = new Color[] { Color.FromArgb(100, dataPointColor.R, dataPointColor.G, dataPointColor.B) };

            chartGraph.SetClip(relativeRect);
            // The GenerateColumn polygon is the shape filled here, still clipped to the column
            // box, so the highlight follows the column outline over the rectangular base.
            chartGraph.FillPath(highlightBrush, columnPath);
            chartGraph.ResetClip();

            highlightBrush.Dispose();
            columnPath.Dispose();
            chartAreaPath.Dispose();
            diagonalBrush.Dispose();
        }
    }
}
