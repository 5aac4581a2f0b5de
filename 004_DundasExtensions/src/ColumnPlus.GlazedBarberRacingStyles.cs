/*
 * Draws three styles of column marker for one data point. Each method builds GraphicsPath outlines
 * from fixed design-space coordinates. It maps them onto the point's rectangle with an affine
 * Matrix built from three target corners, then fills them with brushes derived from the point's
 * Color and BackGradientEndColor. In every style a rounded-top body is stretched over the whole
 * rectangle and an overlay is filled afterwards so it shows on top: a fixed 50 or 55 unit band in
 * DrawMarkerLeft and DrawMarkerCenter, and a stripe set sized from the series maximum and clipped
 * to the column in DrawMarkerRight. Each method disposes every path, matrix and brush it creates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using Dundas.Extensions;

namespace Dundas.Extensions
{
    /// <summary>
    /// Summary description for ColumnPlus.
    /// </summary>
    public partial class ColumnPlus : IChartType
    {
        #region IChartType Members

        /// <summary>
        /// Draws the body with a horizontal gradient, then a translucent highlight band over the
        /// top 50 units of the column; the chart argument is not read here.
        /// </summary>
        private void DrawMarkerLeft(Dundas.Charting.WinControl.ChartGraphics graph, RectangleF pointRect, Series series, int pointIndex, Chart chart)
        {
           
            // Body outline in design coordinates spanning x 113.908 to 185.056 and y 417.67 to
            // 653.53; only its bounds matter once it is mapped onto pointRect.
            GraphicsPath path5 = new GraphicsPath(FillMode.Alternate);
            path5.FillMode = FillMode.Winding;
            path5.StartFigure();
            // Every control point lies on y 417.67, so this Bezier is the straight top edge
            // between the two rounded corners.
            path5.AddBezier(new PointF(121.803f, 417.67f), new PointF(127.963f, 417.67f), new PointF(170.73f, 417.67f), new PointF(177.352f, 417.67f));
            path5.AddBezier(new PointF(177.352f, 417.67f), new PointF(183.973f, 417.67f), new PointF(185.056f, 421.672f), new PointF(185.056f, 426.789f));
            path5.AddLine(new PointF(185.056f, 426.789f), new PointF(185.056f, 653.53f));
            path5.AddLine(new PointF(185.056f, 653.53f), new PointF(113.908f, 653.53f));
            path5.AddLine(new PointF(113.908f, 653.53f), new PointF(113.908f, 425.98f));
            path5.AddBezier(new PointF(113.908f, 425.98f), new PointF(113.908f, 420.454f), new PointF(115.643f, 417.67f), new PointF(121.803f, 417.67f));
            path5.CloseFigure();
           
            // Highlight outline inside the top of the body; its lower edge curves from y 441.769
            // on the right down to 475.182 on the left, so the band is deeper at the left.
            GraphicsPath path2 = new GraphicsPath(FillMode.Alternate);
            path2.FillMode = FillMode.Winding;
            path2.StartFigure();
            path2.AddBezier(new PointF(123.188f, 421.175f), new PointF(128.79f, 421.175f), new PointF(169.712f, 421.175f), new PointF(175.733f, 421.175f));
            path2.AddBezier(new PointF(175.733f, 421.175f), new PointF(181.754f, 421.175f), new PointF(181.724f, 423.983f), new PointF(181.724f, 428.96f));
            path2.AddLine(new PointF(181.724f, 428.96f), new PointF(181.723f, 441.769f));
            path2.AddBezier(new PointF(181.723f, 441.769f), new PointF(158.582f, 443.081f), new PointF(137.616f, 447.512f), new PointF(117.022f, 475.182f));
            path2.AddBezier(new PointF(117.022f, 475.182f), new PointF(117.022f, 464.067f), new PointF(117.023f, 443.842f), new PointF(117.023f, 428.173f));
            path2.AddBezier(new PointF(117.023f, 428.173f), new PointF(117.023f, 422.798f), new PointF(117.587f, 421.175f), new PointF(123.188f, 421.175f));
            path2.CloseFigure();

            // Matrix(rect, points) maps the rect's top-left, top-right and bottom-left corners to
            // the three points, scaling the path to fill pointRect. For pointRect (100, 40, 30,
            // 200), x 185.056 maps to 130 and y 653.53 maps to 240.
            RectangleF graphPathRect5 = path5.GetBounds();
            Matrix matrix = new Matrix(graphPathRect5, new PointF[] { new PointF(pointRect.X, pointRect.Y),
					    new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
					    new PointF(pointRect.X, pointRect.Y + pointRect.Height) });
            path5.Transform(matrix);
            matrix.Dispose();

            Color backGround;
            // The highlight keeps the column's width but gets a fixed 50 unit height: downward
            // from pointRect.Y when Height is positive, otherwise mirrored to extend 50 units
            // above pointRect.Y.
            if (pointRect.Height > 0f)
            {
                RectangleF graphPathRect2 = path2.GetBounds();
                matrix = new Matrix(graphPathRect2, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y + 50.0f) });
            }
            else
            {
                // Define transformation to set 3D effect on the shadow 
                RectangleF graphPathRect2 = path2.GetBounds();
                matrix = new Matrix(graphPathRect2, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y - 50.0f) });
            }
            path2.Transform(matrix);
            matrix.Dispose();
            // The highlight color is BackGradientEndColor when set; for Color.Empty it falls back
            // to ChangeBrightness of the point Color with 20.
            backGround = ((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor;
            if (((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor == Color.Empty)
            {
                backGround = ChangeBrightness(((DataPointAttributes)series.Points[pointIndex]).Color, 20);
            }

            LinearGradientBrush brush2, brush ;
            // The 90 degree gradient runs from alpha 150 at the top of the transformed highlight
            // bounds to alpha 0 at the bottom, whichever way the shape was mirrored.
            brush2 = new LinearGradientBrush(path2.GetBounds(), Color.FromArgb(150, backGround), Color.FromArgb(0, backGround), 90.0f);
             // The body gradient runs left to right, from the point Color to
             // GetColorBlackWhiteTransform of it with 25, over the transformed body bounds.
             brush = new LinearGradientBrush(path5.GetBounds(), ((DataPointAttributes)series.Points[pointIndex]).Color,
                                            GetColorBlackWhiteTransform(((DataPointAttributes)series.Points[pointIndex]).Color, 25), 0.0f);
            // The body is filled first so the translucent highlight blends over it.
            graph.FillPath(brush, path5);
            graph.FillPath(brush2, path2);
            brush.Dispose();
            brush2.Dispose();
            path2.Dispose();
            path5.Dispose();
        }

        /// <summary>
        /// Draws the body and then a set of diagonal stripes over it, with both the stripe scale
        /// and the clip taken from the chart area.
        /// </summary>
        private void DrawMarkerRight(Dundas.Charting.WinControl.ChartGraphics graph, RectangleF pointRect, Series series, int pointIndex, Chart chart)
        {
            // Stripe figures in design coordinates within x 715.017 to 785.982 and y 416.849 to
            // 652.71. They are separate figures, so each closes on its own and fills as its own
            // polygon.
            GraphicsPath path0 = new GraphicsPath(FillMode.Alternate);
           
            // Triangle in the top-left corner, cut by the first diagonal.
            path0.StartFigure();
            path0.AddBezier(new PointF(722.912f, 416.849f), new PointF(716.753f, 416.849f), new PointF(715.017f, 419.633f), new PointF(715.017f, 425.159f));
            path0.AddLine(new PointF(715.017f, 425.159f), new PointF(715.017f, 440.386f));
            path0.AddLine(new PointF(715.017f, 440.386f), new PointF(738.554f, 416.849f));
            path0.AddLine(new PointF(738.554f, 416.849f), new PointF(722.912f, 416.849f));
            path0.CloseFigure();
            path0.StartFigure();
            path0.AddLine(new PointF(778.461f, 416.849f), new PointF(759.099f, 416.849f));
            path0.AddLine(new PointF(759.099f, 416.849f), new PointF(715.017f, 460.55f));
            path0.AddLine(new PointF(715.017f, 460.55f), new PointF(715.017f, 482.728f));
            path0.AddLine(new PointF(715.017f, 482.728f), new PointF(780.71f, 417.035f));
            path0.AddBezier(new PointF(780.71f, 417.035f), new PointF(780.042f, 416.913f), new PointF(779.296f, 416.849f), new PointF(778.461f, 416.849f));
            path0.CloseFigure();
            path0.StartFigure();
            // Small triangle in the bottom-right corner, where the last stripe leaves the column.
            path0.AddLine(new PointF(785.982f, 652.71f), new PointF(774.831f, 652.71f));
            path0.AddLine(new PointF(774.831f, 652.71f), new PointF(785.982f, 641.656f));
            path0.AddLine(new PointF(785.982f, 641.656f), new PointF(785.982f, 652.71f));
            path0.CloseFigure();
            path0.StartFigure();
            path0.AddLine(new PointF(785.982f, 516.029f), new PointF(715.017f, 586.38f));
            path0.AddLine(new PointF(715.017f, 586.38f), new PointF(715.017f, 608.559f));
            path0.AddLine(new PointF(715.017f, 608.559f), new PointF(785.982f, 537.593f));
            path0.AddLine(new PointF(785.982f, 537.593f), new PointF(785.982f, 516.029f));
            path0.CloseFigure();
            path0.StartFigure();
            path0.AddLine(new PointF(785.982f, 431.142f), new PointF(715.017f, 501.493f));
            path0.AddLine(new PointF(715.017f, 501.493f), new PointF(715.017f, 523.671f));
            path0.AddLine(new PointF(715.017f, 523.671f), new PointF(785.982f, 452.706f));
            path0.AddLine(new PointF(785.982f, 452.706f), new PointF(785.982f, 431.142f));
            path0.CloseFigure();
            path0.StartFigure();
            path0.AddLine(new PointF(785.982f, 599.314f), new PointF(732.12f, 652.71f));
            path0.AddLine(new PointF(732.12f, 652.71f), new PointF(754.151f, 652.71f));
            path0.AddLine(new PointF(754.151f, 652.71f), new PointF(785.982f, 620.878f));
            path0.AddLine(new PointF(785.982f, 620.878f), new PointF(785.982f, 599.314f));
            path0.CloseFigure();
            path0.StartFigure();
            path0.AddLine(new PointF(785.982f, 558.371f), new PointF(715.017f, 628.722f));
            path0.AddLine(new PointF(715.017f, 628.722f), new PointF(715.017f, 650.9f));
            path0.AddLine(new PointF(715.017f, 650.9f), new PointF(785.982f, 579.935f));
            path0.AddLine(new PointF(785.982f, 579.935f), new PointF(785.982f, 558.371f));
            path0.CloseFigure();
            path0.StartFigure();
            path0.AddLine(new PointF(785.982f, 473.483f), new PointF(715.017f, 543.835f));
            path0.AddLine(new PointF(715.017f, 543.835f), new PointF(715.017f, 566.013f));
            path0.AddLine(new PointF(715.017f, 566.013f), new PointF(785.982f, 495.047f));
            path0.AddLine(new PointF(785.982f, 495.047f), new PointF(785.982f, 473.483f));
            path0.CloseFigure();

          
            // Body outline with the same rounded-top shape as the other styles, filled beneath the
            // stripes.
            GraphicsPath path1 = new GraphicsPath(FillMode.Alternate);
            path1.FillMode = FillMode.Winding;
            path1.StartFigure();
            path1.AddBezier(new PointF(723.151f, 416.849f), new PointF(729.311f, 416.849f), new PointF(772.078f, 416.849f), new PointF(778.699f, 416.849f));
            path1.AddBezier(new PointF(778.699f, 416.849f), new PointF(785.321f, 416.849f), new PointF(786.404f, 420.852f), new PointF(786.404f, 425.969f));
            path1.AddLine(new PointF(786.404f, 425.969f), new PointF(786.404f, 652.71f));
            path1.AddLine(new PointF(786.404f, 652.71f), new PointF(715.255f, 652.71f));
            path1.AddLine(new PointF(715.255f, 652.71f), new PointF(715.255f, 425.159f));
            path1.AddBezier(new PointF(715.255f, 425.159f), new PointF(715.255f, 419.633f), new PointF(716.991f, 416.849f), new PointF(723.151f, 416.849f));
            path1.CloseFigure();

            Matrix matrix;
            float tempYval;
            // Both branches compute the same value: the Y-axis position of the largest Y value in
            // the series, so every point's stripes share one scale.
            if (pointRect.Height > 0)
            {
                tempYval = (float)(graph.GetPositionFromAxis(chart.ChartAreas[series.ChartArea].Name, AxisName.Y, series.Points.FindMaxValue("Y").YValues[0]));
            }
            else
            {
                tempYval = (float)(graph.GetPositionFromAxis(chart.ChartAreas[series.ChartArea].Name, AxisName.Y, series.Points.FindMaxValue("Y").YValues[0]));
            }

            float tempXval;
            // Despite its name, this is the Y-axis position of the value 0, not an X position.
            tempXval = (float)(graph.GetPositionFromAxis(chart.ChartAreas[series.ChartArea].Name, AxisName.Y, 0));


            PointF pa;

            // The two axis positions are packed into one point so GetAbsolutePoint converts both.
            // pa.X - pa.Y then gives the stripe pattern's height, which is independent of this
            // point's own height.
            pa = graph.GetAbsolutePoint(new PointF(tempXval, tempYval));

            // With a positive height the stripes start 2 units below the top and are inset 1 unit
            // on each side. Their height is pa.X - pa.Y, so they can run past the column's bottom
            // and are cut by the clip below.
            if (pointRect.Height > 0)
            {
                RectangleF graphPathRect1 = path0.GetBounds();
                //the 1 and -1 values below are needed so that the neck base region is not exactly dependent on the pointRect
                matrix = new Matrix(graphPathRect1, new PointF[] { new PointF(pointRect.X+1, pointRect.Y+2),
														 new PointF(pointRect.X-1 + pointRect.Width, pointRect.Y+2), 
														 new PointF(pointRect.X+1, pointRect.Y+ pa.X - pa.Y) });
            }
            else
            {
                // A negative-height rectangle is normalized in place. For Y 200 and Height -50 it
                // becomes Y 150 and Height 50. The later body mapping, clip and brushes use this
                // adjusted rectangle because pointRect is a local copy of the struct.
                if (pointRect.Height < 0)
                {
                    pointRect.Height = System.Math.Abs(pointRect.Height);
                    pointRect.Y = pointRect.Y - pointRect.Height;

                }
                RectangleF graphPathRect1 = path0.GetBounds();
                matrix = new Matrix(graphPathRect1, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y + pa.X - pa.Y) });
            }
            path0.Transform(matrix);
            matrix.Dispose();

            // The body always fills pointRect exactly, after any normalization above.
            RectangleF graphPathRect = path1.GetBounds();
            matrix = new Matrix(graphPathRect, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y + pointRect.Height) });
            path1.Transform(matrix);
            matrix.Dispose();

            // Clip the rendered marker so it does not appear outside of the chart area
            graph.SetClip(RectangleF.Intersect(pointRect, GetChartArea(chart.ChartAreas[series.ChartArea], graph)));

            // Palette colors are applied before the point Color is read, so a series colored by
            // the palette yields its assigned color in the brushes below.
            chart.ApplyPaletteColors();


            LinearGradientBrush brush;
            LinearGradientBrush brush1;
            
            // Stripe gradient: with no BackGradientEndColor it goes from the point Color to
            // ChangeBrightness of it with 10; otherwise from BackGradientEndColor to
            // ChangeBrightness of that color with 20. Both run top to bottom over pointRect.
            if (((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor == Color.Empty)
            {
                brush = new LinearGradientBrush(pointRect, ((DataPointAttributes)series.Points[pointIndex]).Color,
                                                ChangeBrightness(((DataPointAttributes)series.Points[pointIndex]).Color
                                                , 10), 90.0f);

            }
            else
            {
                brush = new LinearGradientBrush(pointRect, ((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor,
                                                ChangeBrightness(((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor
                                                , 20), 90.0f);
            }

            // Body gradient from GetColorBlackWhiteTransform of the point Color with 30 to
            // ChangeBrightness of it with 15, vertical over pointRect.
            brush1 = new LinearGradientBrush(pointRect, GetColorBlackWhiteTransform(((DataPointAttributes)series.Points[pointIndex]).Color, 30),
                                            ChangeBrightness(((DataPointAttributes)series.Points[pointIndex]).Color
                                                             , 15), 90.0f);

            // The body goes down first so the stripes, clipped to the column and chart area, are
            // painted over it.
            graph.FillPath(brush1, path1);
            graph.FillPath(brush, path0);
            path1.Dispose();
            path0.Dispose();
            brush.Dispose();
            brush1.Dispose();
        }

        /// <summary>
        /// Draws a solid body and then a translucent diagonal gloss band over the top 55 units of
        /// the column; the chart argument is not read here.
        /// </summary>
        private void DrawMarkerCenter(Dundas.Charting.WinControl.ChartGraphics graph, RectangleF pointRect, Series series, int pointIndex, Chart chart)
        {
            // Body outline with the same rounded-top shape, spanning x 452.877 to 524.025 and y
            // 416.888 to 652.749 before mapping.
            GraphicsPath path2 = new GraphicsPath(FillMode.Alternate);
            path2.FillMode = FillMode.Winding;

            path2.StartFigure();
            path2.AddBezier(new PointF(460.772f, 416.888f), new PointF(466.932f, 416.888f), new PointF(509.699f, 416.888f), new PointF(516.321f, 416.888f));
            path2.AddBezier(new PointF(516.321f, 416.888f), new PointF(522.942f, 416.888f), new PointF(524.025f, 420.891f), new PointF(524.025f, 426.008f));
            path2.AddLine(new PointF(524.025f, 426.008f), new PointF(524.025f, 652.749f));
            path2.AddLine(new PointF(524.025f, 652.749f), new PointF(452.877f, 652.749f));
            path2.AddLine(new PointF(452.877f, 652.749f), new PointF(452.877f, 425.198f));
            path2.AddBezier(new PointF(452.877f, 425.198f), new PointF(452.877f, 419.673f), new PointF(454.612f, 416.888f), new PointF(460.772f, 416.888f));
            path2.CloseFigure();

            // Two gloss figures: a thin diagonal bar and a wider wedge along the top. Their bounds
            // (x 282.927 to 354.075, y about 418.5 to 473.4) are stretched to the column's width.
            GraphicsPath path5 = new GraphicsPath(FillMode.Alternate);
            path5.StartFigure();
            // Short curve at the top-right end of the thin bar, rounding it into the body's
            // corner.
            path5.AddBezier(new PointF(354.075f, 427.643f), new PointF(354.075f, 426.383f), new PointF(354.009f, 425.19f), new PointF(353.811f, 424.108f));
            path5.AddLine(new PointF(353.811f, 424.108f), new PointF(282.927f, 463.226f));
            path5.AddLine(new PointF(282.927f, 463.226f), new PointF(282.927f, 473.381f));
            path5.AddLine(new PointF(282.927f, 473.381f), new PointF(354.075f, 432.925f));
            path5.AddLine(new PointF(354.075f, 432.925f), new PointF(354.075f, 427.643f));
            path5.CloseFigure();
            path5.StartFigure();
            path5.AddLine(new PointF(348.62f, 418.524f), new PointF(313.033f, 418.524f));
            path5.AddLine(new PointF(313.033f, 418.524f), new PointF(282.927f, 435.583f));
            path5.AddLine(new PointF(282.927f, 435.583f), new PointF(282.927f, 456.678f));
            path5.AddLine(new PointF(282.927f, 456.678f), new PointF(348.62f, 418.524f));
            path5.CloseFigure();


            Matrix matrix;
            RectangleF graphPathRect5, graphPathRect2;
            // The gloss gets a fixed 55 unit height: downward from pointRect.Y when Height is
            // positive, otherwise mirrored to extend 55 units above it.
            if (pointRect.Height > 0f)
            {
                graphPathRect5 = path5.GetBounds();
                matrix = new Matrix(graphPathRect5, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y + 55.0f) });
            }
            else
            {
                graphPathRect2 = path5.GetBounds();
                matrix = new Matrix(graphPathRect2, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y - 55.0f) });
            }
            path5.Transform(matrix);
            matrix.Dispose();
            // The body fills the whole of pointRect, as in the other styles.
            RectangleF graphPathRect0 = path2.GetBounds();
            matrix = new Matrix(graphPathRect0, new PointF[] { new PointF(pointRect.X, pointRect.Y),
														 new PointF(pointRect.X + pointRect.Width, pointRect.Y), 
														 new PointF(pointRect.X, pointRect.Y + pointRect.Height) });
            path2.Transform(matrix);
            matrix.Dispose();



            Color backGround;
            // The gloss color is BackGradientEndColor when set; for Color.Empty it falls back to
            // AdjustBrightness of the point Color with 15.
            backGround = ((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor;
            if (((DataPointAttributes)series.Points[pointIndex]).BackGradientEndColor == Color.Empty)
            {
                backGround = AdjustBrightness(((DataPointAttributes)series.Points[pointIndex]).Color, 15);
            }

            // Gloss gradient from alpha 200 at the top of its transformed bounds to alpha 0 at the
            // bottom, so it fades out within the 55 unit band.
            LinearGradientBrush brush2 = new LinearGradientBrush(path5.GetBounds(), Color.FromArgb(200, backGround), Color.FromArgb(0, backGround), 90.0f);
            // Unlike the other styles, the body is a flat fill of the point Color with no
            // gradient.
            SolidBrush brush = new SolidBrush(((DataPointAttributes)series.Points[pointIndex]).Color);
            // The body is filled first so the gloss blends over it.
            graph.FillPath(brush, path2);
            graph.FillPath(brush2, path5);
            brush2.Dispose();
            path5.Dispose();
            path2.Dispose();
            brush.Dispose();

        }


        #endregion

    }


}
