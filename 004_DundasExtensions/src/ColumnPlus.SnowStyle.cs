/*
 * Paints one data point of a column chart as an irregular hand-drawn column in three stacked
 * layers, and stretches each layer onto the point's rectangle. First the outer contour is filled
 * with a vertical gradient based on the point's color. Next, the band between that contour and a
 * jagged inner outline is filled with the point's gradient end color. Last, every outline is
 * stroked with the point's border color. Each layer is a fresh GraphicsPath whose own bounds are
 * mapped onto rect, and the layers line up because each one contains the same outer contour. Later
 * layers paint over earlier ones, so the three steps must run in this order.
 */
using System.Drawing;

using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using Dundas.ChartTypes;

namespace Dundas.Extensions
{
	public partial class ColumnPlus : IChartType
	{
        /// <summary>
        /// Draws the shape for the point at pointIndex of series into rect, which is the box the
        /// shape is stretched to fill. pointIndex must address an existing point of series, because
        /// that point's Color, BackGradientEndColor and BorderColor drive the three layers.
        /// </summary>
        private void DrawNewPath(ChartGraphics graph, RectangleF rect, Series series, int pointIndex, Chart chart)
        {
            // The coordinates that follow are in the shape's own design space, about 1 to 42
            // across and 1 to 289 down. Only their proportions matter, because each path is
            // rescaled to rect after it is built.
            System.Drawing.Drawing2D.GraphicsPath testPath = new System.Drawing.Drawing2D.GraphicsPath();

            testPath.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            // The outer contour is filled under the nonzero winding rule, the same rule the two
            // later paths set.
            testPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;

            #region Outer Path
            // A single closed figure traces the outline. It goes up the right side from about y
            // 260 to the top, left along the top edge, down the left side, right along the bottom
            // and back to the start. Each Bezier begins at the previous segment's end point, so
            // the figure stays continuous.
            testPath.StartFigure();

            // Along the whole right edge x stays between about 40.6 and 41.8, with small wobbles
            // instead of a straight line; the hand-drawn look comes entirely from these values.
            testPath.AddBezier(new PointF(41.596F, 260.532F), new PointF(39.8986F, 257.345F), new PointF(41.828F, 248.117F), new PointF(41.8227F, 244.467F));
            testPath.AddBezier(new PointF(41.8227F, 244.467F), new PointF(41.8093F, 235.607F), new PointF(41.9266F, 226.741F), new PointF(41.5653F, 217.885F));
            testPath.AddBezier(new PointF(41.5653F, 217.885F), new PointF(41.5306F, 215.975F), new PointF(41.128F, 197.915F), new PointF(41.56F, 197.723F));
            testPath.AddBezier(new PointF(41.56F, 197.723F), new PointF(43.672F, 196.784F), new PointF(41.236F, 171.556F), new PointF(41.2266F, 169.2F));
            testPath.AddBezier(new PointF(41.2266F, 169.2F), new PointF(41.1947F, 160.865F), new PointF(40.048F, 150.541F), new PointF(40.852F, 142.085F));
            testPath.AddBezier(new PointF(40.852F, 142.085F), new PointF(41.0693F, 142.304F), new PointF(42.2213F, 110.024F), new PointF(40.6813F, 93.5853F));
            testPath.AddBezier(new PointF(40.6813F, 93.5853F), new PointF(41.3053F, 87.1107F), new PointF(40.3907F, 80.8813F), new PointF(40.7893F, 74.4533F));
            testPath.AddBezier(new PointF(40.7893F, 74.4533F), new PointF(41.1667F, 68.3667F), new PointF(39.976F, 60.7227F), new PointF(41.1173F, 54.8427F));
            testPath.AddBezier(new PointF(41.1173F, 54.8427F), new PointF(40.7613F, 52.172F), new PointF(40.3147F, 14.9413F), new PointF(40.624F, 14.9773F));
            // The top-right corner bends from about x 40.6 at y 15 over to the top edge near y
            // 0.94. The top edge, near y 1, sets the top of the bounds.
            testPath.AddBezier(new PointF(40.624F, 14.9773F), new PointF(42.58F, 1.70401F), new PointF(39.3267F, 1.12268F), new PointF(34.7293F, 0.942657F));
            testPath.AddBezier(new PointF(34.7293F, 0.942657F), new PointF(30.0186F, 0.680023F), new PointF(14.8133F, 1.56934F), new PointF(13.556F, 1.57333F));
            // Two straight segments finish the top edge and cut off the top-left corner. They run
            // from x 13.556 to x 2 at a constant y of 1.57333, then diagonally down to (0.666667,
            // 3.35068).
            testPath.AddLine(new PointF(13.556F, 1.57333F), new PointF(2F, 1.57333F));
            testPath.AddLine(new PointF(2F, 1.57333F), new PointF(0.666667F, 3.35068F));
            testPath.AddBezier(new PointF(0.666667F, 3.35068F), new PointF(0.666667F, 3.35068F), new PointF(1.14266F, 7.12668F), new PointF(0.975993F, 8.79333F));
            testPath.AddBezier(new PointF(0.975993F, 8.79333F), new PointF(0.809326F, 10.46F), new PointF(1.52799F, 11.2973F), new PointF(1.84399F, 14.2853F));
            testPath.AddBezier(new PointF(1.84399F, 14.2853F), new PointF(2.20801F, 17.7387F), new PointF(2.89201F, 29.0707F), new PointF(2.44531F, 34.9067F));
            testPath.AddBezier(new PointF(2.44531F, 34.9067F), new PointF(1.98531F, 40.912F), new PointF(0.966675F, 62.1893F), new PointF(0.966675F, 62.1893F));
            testPath.AddBezier(new PointF(0.966675F, 62.1893F), new PointF(1.06531F, 76.432F), new PointF(1.25464F, 90.6747F), new PointF(1.53866F, 104.913F));
            testPath.AddBezier(new PointF(1.53866F, 104.913F), new PointF(1.62797F, 109.38F), new PointF(0.693319F, 115.404F), new PointF(1.00264F, 119.205F));
            testPath.AddBezier(new PointF(1.00264F, 119.205F), new PointF(1.00533F, 119.811F), new PointF(1.97599F, 122.7F), new PointF(2.07332F, 121.201F));
            testPath.AddBezier(new PointF(2.07332F, 121.201F), new PointF(2.08F, 148.2F), new PointF(1.89864F, 174.323F), new PointF(1.9093F, 201.913F));
            testPath.AddBezier(new PointF(1.9093F, 201.913F), new PointF(1.91467F, 220.12F), new PointF(2.12533F, 238.315F), new PointF(2.36397F, 256.519F));
            // This is the bottom-left corner: the left edge ends near y 287.4 and the bottom edge
            // starts at (5.5013, 289.459).
            testPath.AddBezier(new PointF(2.36397F, 256.519F), new PointF(2.48665F, 265.873F), new PointF(2.10799F, 287.747F), new PointF(2.44531F, 287.389F));
            testPath.AddBezier(new PointF(2.44531F, 287.389F), new PointF(2.64266F, 287.512F), new PointF(5.23466F, 289.191F), new PointF(5.5013F, 289.459F));
            // The bottom edge runs right at y about 289.5. That is the largest y of the outline,
            // so it sets the bottom of the bounds.
            testPath.AddBezier(new PointF(5.5013F, 289.459F), new PointF(8.80664F, 287.34F), new PointF(14.3147F, 289.573F), new PointF(18.432F, 289.467F));
            testPath.AddBezier(new PointF(18.432F, 289.467F), new PointF(23.9853F, 289.323F), new PointF(33.8826F, 287.633F), new PointF(38.6213F, 289.457F));
            testPath.AddBezier(new PointF(38.6213F, 289.457F), new PointF(39.3267F, 288.751F), new PointF(39.9173F, 289.339F), new PointF(40.6373F, 289.039F));
            testPath.AddBezier(new PointF(40.6373F, 289.039F), new PointF(42.7107F, 288.176F), new PointF(40.8013F, 282.324F), new PointF(41.192F, 280.315F));
            testPath.AddBezier(new PointF(41.192F, 280.315F), new PointF(43.0186F, 281.707F), new PointF(41.536F, 276.604F), new PointF(41.5213F, 274.212F));
            testPath.AddBezier(new PointF(41.5213F, 274.212F), new PointF(41.492F, 269.789F), new PointF(42.3147F, 264.911F), new PointF(41.596F, 260.532F));
            // CloseFigure joins the last point back to the first. Here they already coincide at
            // (41.596, 260.532), so the closing segment has zero length.
            testPath.CloseFigure();

            // get bounds from path
            RectangleF bounds = testPath.GetBounds();

            // create transformation matrix
            PointF[] destPoints = new PointF[] { rect.Location, new PointF(rect.Left + rect.Width, rect.Top), new PointF(rect.Left, rect.Top + rect.Height) };
            // A Matrix built from a rectangle and three points maps the bounds' upper-left,
            // upper-right and lower-left corners onto rect's upper-left, upper-right and
            // lower-left corners, giving a scale plus an offset. Width and height scale
            // separately. With bounds about 42 by 289 and a rect of 21 by 144.5, one design unit
            // becomes half a unit both ways. A rect of 42 by 144.5 keeps full width but halves the
            // height, so the shape stretches to whatever proportions rect has.
            System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix(bounds, destPoints);

            // transform path
            testPath.Transform(transform);
            // The matrix is only needed by the Transform call, which rewrites the path's points in
            // place, so it can be released right away.
            transform.Dispose();

            // paint
            System.Drawing.Drawing2D.LinearGradientBrush backgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(testPath.GetBounds(), series.Points[pointIndex].Color, GetChanged(series.Points[pointIndex].Color, 30), 90f);
            // Painted first, this gradient fill is the base layer that the next two layers draw
            // over.
            graph.FillPath(backgroundBrush, testPath);
            #endregion

            #region First Path
            // The second layer is made of five closed figures that are filled together, so how
            // they overlap and which way each runs decide what gets painted.
            testPath = new System.Drawing.Drawing2D.GraphicsPath();

            // Winding is what lets the inner outline leave a hole. The outer contour runs
            // counter-clockwise on screen: up the right side, then left across the top. The inner
            // figure runs the other way: down the right side, left along the bottom, up the left
            // and right across its jagged top. Inside the inner figure the two cancel to zero and
            // stay unpainted, so only the space between the two outlines is filled.
            testPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            #region Draw First Path
            // StartFigure begins a separate figure, so each sub-outline below closes on itself and
            // is not joined to the previous one by a connecting line.
            testPath.StartFigure();

            // This is a tiny closed sliver, under one unit wide, at the spot (17.052, 287.101)
            // where the inner figure's bottom edge passes.
            testPath.AddBezier(new PointF(17.052F, 287.101F), new PointF(17.3173F, 287.129F), new PointF(17.5853F, 287.151F), new PointF(17.8493F, 287.187F));
            testPath.AddBezier(new PointF(17.8493F, 287.187F), new PointF(17.612F, 287.069F), new PointF(17.328F, 287.065F), new PointF(17.052F, 287.101F));
            testPath.CloseFigure();

            testPath.StartFigure();

            // The inner outline starts on its right side at about (38.7, 206) and runs downward,
            // about three units inside the outer right edge.
            testPath.AddBezier(new PointF(38.664F, 206.215F), new PointF(38.5946F, 207.947F), new PointF(38.8573F, 216.632F), new PointF(38.5053F, 214.484F));
            testPath.AddBezier(new PointF(38.5053F, 214.484F), new PointF(38.336F, 216.036F), new PointF(39.1346F, 216.939F), new PointF(38.784F, 218.704F));
            testPath.AddBezier(new PointF(38.784F, 218.704F), new PointF(37.7546F, 214.933F), new PointF(38.98F, 223.692F), new PointF(39.26F, 222.887F));
            testPath.AddBezier(new PointF(39.26F, 222.887F), new PointF(39.2587F, 222.853F), new PointF(38.904F, 226.589F), new PointF(39.148F, 224.74F));
            testPath.AddBezier(new PointF(39.148F, 224.74F), new PointF(40.0333F, 230.22F), new PointF(38.804F, 243.271F), new PointF(38.8573F, 242.683F));
            testPath.AddBezier(new PointF(38.8573F, 242.683F), new PointF(35.5173F, 246.193F), new PointF(38.9266F, 262.996F), new PointF(39.12F, 262.789F));
            testPath.AddBezier(new PointF(39.12F, 262.789F), new PointF(39.1773F, 262.361F), new PointF(39.2467F, 269.201F), new PointF(39.1093F, 269.007F));
            testPath.AddBezier(new PointF(39.1093F, 269.007F), new PointF(38.9453F, 268.493F), new PointF(39.1373F, 273.248F), new PointF(39.4266F, 275.591F));
            testPath.AddBezier(new PointF(39.4266F, 275.591F), new PointF(39.1866F, 276.913F), new PointF(38.9547F, 283.128F), new PointF(38.612F, 281.105F));
            testPath.AddBezier(new PointF(38.612F, 281.105F), new PointF(38.38F, 284.105F), new PointF(40.6773F, 287.249F), new PointF(36.652F, 286.809F));
            testPath.AddBezier(new PointF(36.652F, 286.809F), new PointF(34.4547F, 287.752F), new PointF(30.7707F, 287.083F), new PointF(30.008F, 287.036F));
            testPath.AddBezier(new PointF(30.008F, 287.036F), new PointF(27.8066F, 286.904F), new PointF(21.9293F, 287.207F), new PointF(21.776F, 287.187F));
            testPath.AddBezier(new PointF(21.776F, 287.187F), new PointF(19.1253F, 286.645F), new PointF(18.1053F, 287.547F), new PointF(16.0373F, 287.565F));
            testPath.AddBezier(new PointF(16.0373F, 287.565F), new PointF(16.2053F, 287.345F), new PointF(16.62F, 287.159F), new PointF(17.052F, 287.101F));
            // From here the inner bottom edge continues left to about x 5, running about two units
            // above the outer bottom at y 289.5.
            testPath.AddBezier(new PointF(17.052F, 287.101F), new PointF(13.4506F, 286.723F), new PointF(9.67598F, 287.047F), new PointF(5.08797F, 287.187F));
            testPath.AddBezier(new PointF(5.08797F, 287.187F), new PointF(4.42399F, 286.532F), new PointF(5.17997F, 280.927F), new PointF(5.20667F, 281.203F));
            testPath.AddBezier(new PointF(5.20667F, 281.203F), new PointF(6.52132F, 274.117F), new PointF(6.804F, 265.179F), new PointF(4.76131F, 259.849F));
            testPath.AddBezier(new PointF(4.76131F, 259.849F), new PointF(4.80131F, 259.553F), new PointF(4.35734F, 254.885F), new PointF(4.56531F, 255.097F));
            testPath.AddBezier(new PointF(4.56531F, 255.097F), new PointF(7.54F, 252.827F), new PointF(3.54399F, 232.501F), new PointF(3.49467F, 232.905F));
            testPath.AddBezier(new PointF(3.49467F, 232.905F), new PointF(3.61466F, 232.387F), new PointF(3.73466F, 231.869F), new PointF(3.856F, 231.351F));
            testPath.AddBezier(new PointF(3.856F, 231.351F), new PointF(3.92131F, 234.073F), new PointF(4.24931F, 201.069F), new PointF(4.22131F, 201.38F));
            testPath.AddBezier(new PointF(4.22131F, 201.38F), new PointF(4.356F, 199.675F), new PointF(4.012F, 198.245F), new PointF(4.10933F, 198.487F));
            testPath.AddBezier(new PointF(4.10933F, 198.487F), new PointF(3.02401F, 191.125F), new PointF(4.32133F, 188.303F), new PointF(3.9613F, 180.543F));
            testPath.AddBezier(new PointF(3.9613F, 180.543F), new PointF(3.62797F, 173.395F), new PointF(4.34932F, 165.955F), new PointF(4.25997F, 158.708F));
            testPath.AddBezier(new PointF(4.25997F, 158.708F), new PointF(4.20801F, 154.392F), new PointF(4.63066F, 147.097F), new PointF(4.65466F, 147.032F));
            // The inner left side climbs from about y 287 to y 15 at x between roughly 3.5 and 5,
            // about two units inside the outer left edge.
            testPath.AddBezier(new PointF(4.65466F, 147.032F), new PointF(5.60132F, 146.893F), new PointF(3.75997F, 96.0053F), new PointF(3.82397F, 96.1373F));
            testPath.AddBezier(new PointF(3.82397F, 96.1373F), new PointF(3.69198F, 95.0733F), new PointF(2.804F, 77.1853F), new PointF(3.44267F, 77.12F));
            testPath.AddBezier(new PointF(3.44267F, 77.12F), new PointF(4F, 64.4866F), new PointF(2.82267F, 49.9947F), new PointF(3.83065F, 35.876F));
            testPath.AddBezier(new PointF(3.83065F, 35.876F), new PointF(4.18266F, 30.948F), new PointF(3.04134F, 20.2867F), new PointF(3.72534F, 15.3694F));
            // This curve starts the inner top edge. Unlike the other sides it zigzags between
            // about y 30 and y 62 on its way right to about x 38. The gap between it and the outer
            // top near y 1 is the widest part of the band this layer fills.
            testPath.AddBezier(new PointF(3.72534F, 15.3694F), new PointF(11.06F, 16.1947F), new PointF(4.92F, 44.32F), new PointF(7.83464F, 49.916F));
            testPath.AddBezier(new PointF(7.83464F, 49.916F), new PointF(8.86397F, 47.4454F), new PointF(19.1427F, 20.2907F), new PointF(16.5173F, 36.0467F));
            testPath.AddBezier(new PointF(16.5173F, 36.0467F), new PointF(14.652F, 47.2307F), new PointF(19.8947F, 30.3493F), new PointF(20.308F, 30.112F));
            testPath.AddBezier(new PointF(20.308F, 30.112F), new PointF(27.2627F, 26.1387F), new PointF(15.8706F, 50.6827F), new PointF(20.08F, 50.5867F));
            testPath.AddBezier(new PointF(20.08F, 50.5867F), new PointF(29.8387F, 34.1306F), new PointF(21.1333F, 61.9707F), new PointF(22.9506F, 61.9707F));
            testPath.AddBezier(new PointF(22.9506F, 61.9707F), new PointF(24.2893F, 62.0667F), new PointF(29.5133F, 42.8493F), new PointF(30.6986F, 41.0187F));
            testPath.AddBezier(new PointF(30.6986F, 41.0187F), new PointF(34.0467F, 35.8533F), new PointF(27.6053F, 48.648F), new PointF(31.56F, 49.4387F));
            testPath.AddBezier(new PointF(31.56F, 49.4387F), new PointF(32.4213F, 49.6107F), new PointF(35.2227F, 38.7747F), new PointF(38.216F, 42.832F));
            // Back on the right side, the outline turns downward and heads to its start point at
            // (38.664, 206.215).
            testPath.AddBezier(new PointF(38.216F, 42.832F), new PointF(38.0107F, 44.8587F), new PointF(38.1613F, 48.072F), new PointF(37.992F, 47.4813F));
            testPath.AddBezier(new PointF(37.992F, 47.4813F), new PointF(38.432F, 48.7894F), new PointF(38.6453F, 50.8267F), new PointF(38.6013F, 50.3747F));
            testPath.AddBezier(new PointF(38.6013F, 50.3747F), new PointF(39.1507F, 49.9947F), new PointF(39.4213F, 62.772F), new PointF(39.4013F, 62.836F));
            testPath.AddBezier(new PointF(39.4013F, 62.836F), new PointF(39.2213F, 61.7053F), new PointF(37.7693F, 78.008F), new PointF(38.092F, 80.0387F));
            testPath.AddBezier(new PointF(38.092F, 80.0387F), new PointF(37.9947F, 79.444F), new PointF(38.016F, 84.596F), new PointF(38.1253F, 85.0587F));
            testPath.AddBezier(new PointF(38.1253F, 85.0587F), new PointF(38.8747F, 88.2133F), new PointF(38.92F, 100.356F), new PointF(38.2853F, 100.075F));
            testPath.AddBezier(new PointF(38.2853F, 100.075F), new PointF(38.1387F, 99.6133F), new PointF(38.412F, 106.901F), new PointF(38.596F, 105.383F));
            testPath.AddBezier(new PointF(38.596F, 105.383F), new PointF(38.7453F, 106.796F), new PointF(38.9906F, 136.443F), new PointF(38.0453F, 146.555F));
            testPath.AddBezier(new PointF(38.0453F, 146.555F), new PointF(37.4253F, 152.675F), new PointF(38.3493F, 169.188F), new PointF(38.8986F, 169.016F));
            testPath.AddBezier(new PointF(38.8986F, 169.016F), new PointF(37.9733F, 168.348F), new PointF(40.2F, 196.415F), new PointF(39.292F, 197.979F));
            // This segment ends exactly on the figure's start point, so CloseFigure adds no
            // visible segment.
            testPath.AddBezier(new PointF(39.292F, 197.979F), new PointF(37.9693F, 200.248F), new PointF(38.6147F, 204.123F), new PointF(38.664F, 206.215F));
            testPath.CloseFigure();

            // Each small figure is kept separate so it does not connect to the large inner
            // outline.
            testPath.StartFigure();

            // This is another sliver, about one unit long, just inside the outer bottom edge near
            // x 14.
            testPath.AddBezier(new PointF(13.7266F, 288.1F), new PointF(13.9867F, 288.084F), new PointF(14.3013F, 288.065F), new PointF(14.6427F, 288.043F));
            testPath.AddBezier(new PointF(14.6427F, 288.043F), new PointF(14.2973F, 288.089F), new PointF(13.968F, 288.119F), new PointF(13.7266F, 288.1F));
            testPath.CloseFigure();

            // The outer contour is repeated point for point. Without it nothing would surround the
            // inner figure and the fill would not form a band. It also makes this path's bounds
            // equal the first path's bounds, because every other figure lies inside the contour's
            // extent.
            testPath.StartFigure();

            // Any edit to these outer points must be repeated in all three layers. Otherwise the
            // bounds differ, each layer scales differently onto rect, and the fills and outlines
            // no longer line up.
            testPath.AddBezier(new PointF(41.596F, 260.532F), new PointF(39.8986F, 257.345F), new PointF(41.828F, 248.117F), new PointF(41.8227F, 244.467F));
            testPath.AddBezier(new PointF(41.8227F, 244.467F), new PointF(41.8093F, 235.607F), new PointF(41.9266F, 226.741F), new PointF(41.5653F, 217.885F));
            testPath.AddBezier(new PointF(41.5653F, 217.885F), new PointF(41.5306F, 215.975F), new PointF(41.128F, 197.915F), new PointF(41.56F, 197.723F));
            testPath.AddBezier(new PointF(41.56F, 197.723F), new PointF(43.672F, 196.784F), new PointF(41.236F, 171.556F), new PointF(41.2266F, 169.2F));
            testPath.AddBezier(new PointF(41.2266F, 169.2F), new PointF(41.1947F, 160.865F), new PointF(40.048F, 150.541F), new PointF(40.852F, 142.085F));
            testPath.AddBezier(new PointF(40.852F, 142.085F), new PointF(41.0693F, 142.304F), new PointF(42.2213F, 110.024F), new PointF(40.6813F, 93.5853F));
            testPath.AddBezier(new PointF(40.6813F, 93.5853F), new PointF(41.3053F, 87.1107F), new PointF(40.3907F, 80.8813F), new PointF(40.7893F, 74.4533F));
            testPath.AddBezier(new PointF(40.7893F, 74.4533F), new PointF(41.1667F, 68.3667F), new PointF(39.976F, 60.7227F), new PointF(41.1173F, 54.8427F));
            testPath.AddBezier(new PointF(41.1173F, 54.8427F), new PointF(40.7613F, 52.172F), new PointF(40.3147F, 14.9413F), new PointF(40.624F, 14.9773F));
            testPath.AddBezier(new PointF(40.624F, 14.9773F), new PointF(42.58F, 1.70401F), new PointF(39.3267F, 1.12268F), new PointF(34.7293F, 0.942657F));
            testPath.AddBezier(new PointF(34.7293F, 0.942657F), new PointF(30.0186F, 0.680023F), new PointF(14.8133F, 1.56934F), new PointF(13.556F, 1.57333F));
            testPath.AddLine(new PointF(13.556F, 1.57333F), new PointF(2F, 1.57333F));
            testPath.AddLine(new PointF(2F, 1.57333F), new PointF(0.666667F, 3.35068F));
            testPath.AddBezier(new PointF(0.666667F, 3.35068F), new PointF(0.666667F, 3.35068F), new PointF(1.14266F, 7.12668F), new PointF(0.975993F, 8.79333F));
            testPath.AddBezier(new PointF(0.975993F, 8.79333F), new PointF(0.809326F, 10.46F), new PointF(1.52799F, 11.2973F), new PointF(1.84399F, 14.2853F));
            testPath.AddBezier(new PointF(1.84399F, 14.2853F), new PointF(2.20801F, 17.7387F), new PointF(2.89201F, 29.0707F), new PointF(2.44531F, 34.9067F));
            testPath.AddBezier(new PointF(2.44531F, 34.9067F), new PointF(1.98531F, 40.912F), new PointF(0.966675F, 62.1893F), new PointF(0.966675F, 62.1893F));
            testPath.AddBezier(new PointF(0.966675F, 62.1893F), new PointF(1.06531F, 76.432F), new PointF(1.25464F, 90.6747F), new PointF(1.53866F, 104.913F));
            testPath.AddBezier(new PointF(1.53866F, 104.913F), new PointF(1.62797F, 109.38F), new PointF(0.693319F, 115.404F), new PointF(1.00264F, 119.205F));
            testPath.AddBezier(new PointF(1.00264F, 119.205F), new PointF(1.00533F, 119.811F), new PointF(1.97599F, 122.7F), new PointF(2.07332F, 121.201F));
            testPath.AddBezier(new PointF(2.07332F, 121.201F), new PointF(2.08F, 148.2F), new PointF(1.89864F, 174.323F), new PointF(1.9093F, 201.913F));
            testPath.AddBezier(new PointF(1.9093F, 201.913F), new PointF(1.91467F, 220.12F), new PointF(2.12533F, 238.315F), new PointF(2.36397F, 256.519F));
            testPath.AddBezier(new PointF(2.36397F, 256.519F), new PointF(2.48665F, 265.873F), new PointF(2.10799F, 287.747F), new PointF(2.44531F, 287.389F));
            testPath.AddBezier(new PointF(2.44531F, 287.389F), new PointF(2.64266F, 287.512F), new PointF(5.23466F, 289.191F), new PointF(5.5013F, 289.459F));
            testPath.AddBezier(new PointF(5.5013F, 289.459F), new PointF(8.80664F, 287.34F), new PointF(14.3147F, 289.573F), new PointF(18.432F, 289.467F));
            testPath.AddBezier(new PointF(18.432F, 289.467F), new PointF(23.9853F, 289.323F), new PointF(33.8826F, 287.633F), new PointF(38.6213F, 289.457F));
            testPath.AddBezier(new PointF(38.6213F, 289.457F), new PointF(39.3267F, 288.751F), new PointF(39.9173F, 289.339F), new PointF(40.6373F, 289.039F));
            testPath.AddBezier(new PointF(40.6373F, 289.039F), new PointF(42.7107F, 288.176F), new PointF(40.8013F, 282.324F), new PointF(41.192F, 280.315F));
            testPath.AddBezier(new PointF(41.192F, 280.315F), new PointF(43.0186F, 281.707F), new PointF(41.536F, 276.604F), new PointF(41.5213F, 274.212F));
            testPath.AddBezier(new PointF(41.5213F, 274.212F), new PointF(41.492F, 269.789F), new PointF(42.3147F, 264.911F), new PointF(41.596F, 260.532F));
            testPath.CloseFigure();

            testPath.StartFigure();

            // This is a small loop on the outer right edge at (41.1173, 54.8427), the point where
            // two outer segments meet.
            testPath.AddBezier(new PointF(41.1173F, 54.8427F), new PointF(41.1267F, 54.9067F), new PointF(41.1387F, 54.96F), new PointF(41.1427F, 55.036F));
            testPath.AddBezier(new PointF(41.1427F, 55.036F), new PointF(41.264F, 54.5707F), new PointF(41.2213F, 54.5827F), new PointF(41.1173F, 54.8427F));
            testPath.CloseFigure();

            // get bounds from path
            bounds = testPath.GetBounds();

            // create transformation matrix
            destPoints = new PointF[] { rect.Location, new PointF(rect.Left + rect.Width, rect.Top), new PointF(rect.Left, rect.Top + rect.Height) };
            // This uses the same corner mapping as the first layer. It lands on the same pixels
            // only because these bounds equal the first path's bounds.
            transform = new System.Drawing.Drawing2D.Matrix(bounds, destPoints);

            // transform path
            testPath.Transform(transform);
            // The transformed path keeps its own points, so the matrix can be released now, as in
            // the first layer.
            transform.Dispose();

            // paint
            #endregion
            System.Drawing.Color tempLinearFillColor = series.Points[pointIndex].BackGradientEndColor;
            // The comparison matches only the unset Color.Empty value, which falls back to white.
            // An explicitly set color, even one with zero alpha, is used as is.
            if (series.Points[pointIndex].BackGradientEndColor == Color.Empty)
                tempLinearFillColor = Color.White;

            // A solid brush is used here, so the whole band gets one flat color with no gradient.
            System.Drawing.SolidBrush fillBrush = new System.Drawing.SolidBrush(tempLinearFillColor);
            // This fill paints over the gradient, so inside the band the gradient shows through
            // only when the fill color's alpha is below 255.
            graph.FillPath(fillBrush, testPath);
            #endregion

            #region Second Path
            // The third layer repeats the second layer's figures exactly. It is stroked instead of
            // filled, so every figure, slivers included, gets an outline.
            testPath = new System.Drawing.Drawing2D.GraphicsPath();

            // Fill mode has no effect on DrawPath; it matters only if this path is filled.
            testPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            #region Draw Second Path
            // These figures must stay identical to the second layer's figures, or the strokes will
            // drift off the edges of the fills.
            testPath.StartFigure();

            testPath.AddBezier(new PointF(17.052F, 287.101F), new PointF(17.3173F, 287.129F), new PointF(17.5853F, 287.151F), new PointF(17.8493F, 287.187F));
            testPath.AddBezier(new PointF(17.8493F, 287.187F), new PointF(17.612F, 287.069F), new PointF(17.328F, 287.065F), new PointF(17.052F, 287.101F));
            testPath.CloseFigure();

            testPath.StartFigure();

            testPath.AddBezier(new PointF(38.664F, 206.215F), new PointF(38.5946F, 207.947F), new PointF(38.8573F, 216.632F), new PointF(38.5053F, 214.484F));
            testPath.AddBezier(new PointF(38.5053F, 214.484F), new PointF(38.336F, 216.036F), new PointF(39.1346F, 216.939F), new PointF(38.784F, 218.704F));
            testPath.AddBezier(new PointF(38.784F, 218.704F), new PointF(37.7546F, 214.933F), new PointF(38.98F, 223.692F), new PointF(39.26F, 222.887F));
            testPath.AddBezier(new PointF(39.26F, 222.887F), new PointF(39.2587F, 222.853F), new PointF(38.904F, 226.589F), new PointF(39.148F, 224.74F));
            testPath.AddBezier(new PointF(39.148F, 224.74F), new PointF(40.0333F, 230.22F), new PointF(38.804F, 243.271F), new PointF(38.8573F, 242.683F));
            testPath.AddBezier(new PointF(38.8573F, 242.683F), new PointF(35.5173F, 246.193F), new PointF(38.9266F, 262.996F), new PointF(39.12F, 262.789F));
            testPath.AddBezier(new PointF(39.12F, 262.789F), new PointF(39.1773F, 262.361F), new PointF(39.2467F, 269.201F), new PointF(39.1093F, 269.007F));
            testPath.AddBezier(new PointF(39.1093F, 269.007F), new PointF(38.9453F, 268.493F), new PointF(39.1373F, 273.248F), new PointF(39.4266F, 275.591F));
            testPath.AddBezier(new PointF(39.4266F, 275.591F), new PointF(39.1866F, 276.913F), new PointF(38.9547F, 283.128F), new PointF(38.612F, 281.105F));
            testPath.AddBezier(new PointF(38.612F, 281.105F), new PointF(38.38F, 284.105F), new PointF(40.6773F, 287.249F), new PointF(36.652F, 286.809F));
            testPath.AddBezier(new PointF(36.652F, 286.809F), new PointF(34.4547F, 287.752F), new PointF(30.7707F, 287.083F), new PointF(30.008F, 287.036F));
            testPath.AddBezier(new PointF(30.008F, 287.036F), new PointF(27.8066F, 286.904F), new PointF(21.9293F, 287.207F), new PointF(21.776F, 287.187F));
            testPath.AddBezier(new PointF(21.776F, 287.187F), new PointF(19.1253F, 286.645F), new PointF(18.1053F, 287.547F), new PointF(16.0373F, 287.565F));
            testPath.AddBezier(new PointF(16.0373F, 287.565F), new PointF(16.2053F, 287.345F), new PointF(16.62F, 287.159F), new PointF(17.052F, 287.101F));
            testPath.AddBezier(new PointF(17.052F, 287.101F), new PointF(13.4506F, 286.723F), new PointF(9.67598F, 287.047F), new PointF(5.08797F, 287.187F));
            testPath.AddBezier(new PointF(5.08797F, 287.187F), new PointF(4.42399F, 286.532F), new PointF(5.17997F, 280.927F), new PointF(5.20667F, 281.203F));
            testPath.AddBezier(new PointF(5.20667F, 281.203F), new PointF(6.52132F, 274.117F), new PointF(6.804F, 265.179F), new PointF(4.76131F, 259.849F));
            testPath.AddBezier(new PointF(4.76131F, 259.849F), new PointF(4.80131F, 259.553F), new PointF(4.35734F, 254.885F), new PointF(4.56531F, 255.097F));
            testPath.AddBezier(new PointF(4.56531F, 255.097F), new PointF(7.54F, 252.827F), new PointF(3.54399F, 232.501F), new PointF(3.49467F, 232.905F));
            testPath.AddBezier(new PointF(3.49467F, 232.905F), new PointF(3.61466F, 232.387F), new PointF(3.73466F, 231.869F), new PointF(3.856F, 231.351F));
            testPath.AddBezier(new PointF(3.856F, 231.351F), new PointF(3.92131F, 234.073F), new PointF(4.24931F, 201.069F), new PointF(4.22131F, 201.38F));
            testPath.AddBezier(new PointF(4.22131F, 201.38F), new PointF(4.356F, 199.675F), new PointF(4.012F, 198.245F), new PointF(4.10933F, 198.487F));
            testPath.AddBezier(new PointF(4.10933F, 198.487F), new PointF(3.02401F, 191.125F), new PointF(4.32133F, 188.303F), new PointF(3.9613F, 180.543F));
            testPath.AddBezier(new PointF(3.9613F, 180.543F), new PointF(3.62797F, 173.395F), new PointF(4.34932F, 165.955F), new PointF(4.25997F, 158.708F));
            testPath.AddBezier(new PointF(4.25997F, 158.708F), new PointF(4.20801F, 154.392F), new PointF(4.63066F, 147.097F), new PointF(4.65466F, 147.032F));
            testPath.AddBezier(new PointF(4.65466F, 147.032F), new PointF(5.60132F, 146.893F), new PointF(3.75997F, 96.0053F), new PointF(3.82397F, 96.1373F));
            testPath.AddBezier(new PointF(3.82397F, 96.1373F), new PointF(3.69198F, 95.0733F), new PointF(2.804F, 77.1853F), new PointF(3.44267F, 77.12F));
            testPath.AddBezier(new PointF(3.44267F, 77.12F), new PointF(4F, 64.4866F), new PointF(2.82267F, 49.9947F), new PointF(3.83065F, 35.876F));
            testPath.AddBezier(new PointF(3.83065F, 35.876F), new PointF(4.18266F, 30.948F), new PointF(3.04134F, 20.2867F), new PointF(3.72534F, 15.3694F));
            testPath.AddBezier(new PointF(3.72534F, 15.3694F), new PointF(11.06F, 16.1947F), new PointF(4.92F, 44.32F), new PointF(7.83464F, 49.916F));
            testPath.AddBezier(new PointF(7.83464F, 49.916F), new PointF(8.86397F, 47.4454F), new PointF(19.1427F, 20.2907F), new PointF(16.5173F, 36.0467F));
            testPath.AddBezier(new PointF(16.5173F, 36.0467F), new PointF(14.652F, 47.2307F), new PointF(19.8947F, 30.3493F), new PointF(20.308F, 30.112F));
            testPath.AddBezier(new PointF(20.308F, 30.112F), new PointF(27.2627F, 26.1387F), new PointF(15.8706F, 50.6827F), new PointF(20.08F, 50.5867F));
            testPath.AddBezier(new PointF(20.08F, 50.5867F), new PointF(29.8387F, 34.1306F), new PointF(21.1333F, 61.9707F), new PointF(22.9506F, 61.9707F));
            testPath.AddBezier(new PointF(22.9506F, 61.9707F), new PointF(24.2893F, 62.0667F), new PointF(29.5133F, 42.8493F), new PointF(30.6986F, 41.0187F));
            testPath.AddBezier(new PointF(30.6986F, 41.0187F), new PointF(34.0467F, 35.8533F), new PointF(27.6053F, 48.648F), new PointF(31.56F, 49.4387F));
            testPath.AddBezier(new PointF(31.56F, 49.4387F), new PointF(32.4213F, 49.6107F), new PointF(35.2227F, 38.7747F), new PointF(38.216F, 42.832F));
            testPath.AddBezier(new PointF(38.216F, 42.832F), new PointF(38.0107F, 44.8587F), new PointF(38.1613F, 48.072F), new PointF(37.992F, 47.4813F));
            testPath.AddBezier(new PointF(37.992F, 47.4813F), new PointF(38.432F, 48.7894F), new PointF(38.6453F, 50.8267F), new PointF(38.6013F, 50.3747F));
            testPath.AddBezier(new PointF(38.6013F, 50.3747F), new PointF(39.1507F, 49.9947F), new PointF(39.4213F, 62.772F), new PointF(39.4013F, 62.836F));
            testPath.AddBezier(new PointF(39.4013F, 62.836F), new PointF(39.2213F, 61.7053F), new PointF(37.7693F, 78.008F), new PointF(38.092F, 80.0387F));
            testPath.AddBezier(new PointF(38.092F, 80.0387F), new PointF(37.9947F, 79.444F), new PointF(38.016F, 84.596F), new PointF(38.1253F, 85.0587F));
            testPath.AddBezier(new PointF(38.1253F, 85.0587F), new PointF(38.8747F, 88.2133F), new PointF(38.92F, 100.356F), new PointF(38.2853F, 100.075F));
            testPath.AddBezier(new PointF(38.2853F, 100.075F), new PointF(38.1387F, 99.6133F), new PointF(38.412F, 106.901F), new PointF(38.596F, 105.383F));
            testPath.AddBezier(new PointF(38.596F, 105.383F), new PointF(38.7453F, 106.796F), new PointF(38.9906F, 136.443F), new PointF(38.0453F, 146.555F));
            testPath.AddBezier(new PointF(38.0453F, 146.555F), new PointF(37.4253F, 152.675F), new PointF(38.3493F, 169.188F), new PointF(38.8986F, 169.016F));
            testPath.AddBezier(new PointF(38.8986F, 169.016F), new PointF(37.9733F, 168.348F), new PointF(40.2F, 196.415F), new PointF(39.292F, 197.979F));
            testPath.AddBezier(new PointF(39.292F, 197.979F), new PointF(37.9693F, 200.248F), new PointF(38.6147F, 204.123F), new PointF(38.664F, 206.215F));
            testPath.CloseFigure();

            testPath.StartFigure();

            testPath.AddBezier(new PointF(13.7266F, 288.1F), new PointF(13.9867F, 288.084F), new PointF(14.3013F, 288.065F), new PointF(14.6427F, 288.043F));
            testPath.AddBezier(new PointF(14.6427F, 288.043F), new PointF(14.2973F, 288.089F), new PointF(13.968F, 288.119F), new PointF(13.7266F, 288.1F));
            testPath.CloseFigure();

            testPath.StartFigure();

            // As in the second layer, this copy of the outer contour fixes the bounds so the
            // outlines scale the same way as both fills.
            testPath.AddBezier(new PointF(41.596F, 260.532F), new PointF(39.8986F, 257.345F), new PointF(41.828F, 248.117F), new PointF(41.8227F, 244.467F));
            testPath.AddBezier(new PointF(41.8227F, 244.467F), new PointF(41.8093F, 235.607F), new PointF(41.9266F, 226.741F), new PointF(41.5653F, 217.885F));
            testPath.AddBezier(new PointF(41.5653F, 217.885F), new PointF(41.5306F, 215.975F), new PointF(41.128F, 197.915F), new PointF(41.56F, 197.723F));
            testPath.AddBezier(new PointF(41.56F, 197.723F), new PointF(43.672F, 196.784F), new PointF(41.236F, 171.556F), new PointF(41.2266F, 169.2F));
            testPath.AddBezier(new PointF(41.2266F, 169.2F), new PointF(41.1947F, 160.865F), new PointF(40.048F, 150.541F), new PointF(40.852F, 142.085F));
            testPath.AddBezier(new PointF(40.852F, 142.085F), new PointF(41.0693F, 142.304F), new PointF(42.2213F, 110.024F), new PointF(40.6813F, 93.5853F));
            testPath.AddBezier(new PointF(40.6813F, 93.5853F), new PointF(41.3053F, 87.1107F), new PointF(40.3907F, 80.8813F), new PointF(40.7893F, 74.4533F));
            testPath.AddBezier(new PointF(40.7893F, 74.4533F), new PointF(41.1667F, 68.3667F), new PointF(39.976F, 60.7227F), new PointF(41.1173F, 54.8427F));
            testPath.AddBezier(new PointF(41.1173F, 54.8427F), new PointF(40.7613F, 52.172F), new PointF(40.3147F, 14.9413F), new PointF(40.624F, 14.9773F));
            testPath.AddBezier(new PointF(40.624F, 14.9773F), new PointF(42.58F, 1.70401F), new PointF(39.3267F, 1.12268F), new PointF(34.7293F, 0.942657F));
            testPath.AddBezier(new PointF(34.7293F, 0.942657F), new PointF(30.0186F, 0.680023F), new PointF(14.8133F, 1.56934F), new PointF(13.556F, 1.57333F));
            testPath.AddLine(new PointF(13.556F, 1.57333F), new PointF(2F, 1.57333F));
            testPath.AddLine(new PointF(2F, 1.57333F), new PointF(0.666667F, 3.35068F));
            testPath.AddBezier(new PointF(0.666667F, 3.35068F), new PointF(0.666667F, 3.35068F), new PointF(1.14266F, 7.12668F), new PointF(0.975993F, 8.79333F));
            testPath.AddBezier(new PointF(0.975993F, 8.79333F), new PointF(0.809326F, 10.46F), new PointF(1.52799F, 11.2973F), new PointF(1.84399F, 14.2853F));
            testPath.AddBezier(new PointF(1.84399F, 14.2853F), new PointF(2.20801F, 17.7387F), new PointF(2.89201F, 29.0707F), new PointF(2.44531F, 34.9067F));
            testPath.AddBezier(new PointF(2.44531F, 34.9067F), new PointF(1.98531F, 40.912F), new PointF(0.966675F, 62.1893F), new PointF(0.966675F, 62.1893F));
            testPath.AddBezier(new PointF(0.966675F, 62.1893F), new PointF(1.06531F, 76.432F), new PointF(1.25464F, 90.6747F), new PointF(1.53866F, 104.913F));
            testPath.AddBezier(new PointF(1.53866F, 104.913F), new PointF(1.62797F, 109.38F), new PointF(0.693319F, 115.404F), new PointF(1.00264F, 119.205F));
            testPath.AddBezier(new PointF(1.00264F, 119.205F), new PointF(1.00533F, 119.811F), new PointF(1.97599F, 122.7F), new PointF(2.07332F, 121.201F));
            testPath.AddBezier(new PointF(2.07332F, 121.201F), new PointF(2.08F, 148.2F), new PointF(1.89864F, 174.323F), new PointF(1.9093F, 201.913F));
            testPath.AddBezier(new PointF(1.9093F, 201.913F), new PointF(1.91467F, 220.12F), new PointF(2.12533F, 238.315F), new PointF(2.36397F, 256.519F));
            testPath.AddBezier(new PointF(2.36397F, 256.519F), new PointF(2.48665F, 265.873F), new PointF(2.10799F, 287.747F), new PointF(2.44531F, 287.389F));
            testPath.AddBezier(new PointF(2.44531F, 287.389F), new PointF(2.64266F, 287.512F), new PointF(5.23466F, 289.191F), new PointF(5.5013F, 289.459F));
            testPath.AddBezier(new PointF(5.5013F, 289.459F), new PointF(8.80664F, 287.34F), new PointF(14.3147F, 289.573F), new PointF(18.432F, 289.467F));
            testPath.AddBezier(new PointF(18.432F, 289.467F), new PointF(23.9853F, 289.323F), new PointF(33.8826F, 287.633F), new PointF(38.6213F, 289.457F));
            testPath.AddBezier(new PointF(38.6213F, 289.457F), new PointF(39.3267F, 288.751F), new PointF(39.9173F, 289.339F), new PointF(40.6373F, 289.039F));
            testPath.AddBezier(new PointF(40.6373F, 289.039F), new PointF(42.7107F, 288.176F), new PointF(40.8013F, 282.324F), new PointF(41.192F, 280.315F));
            testPath.AddBezier(new PointF(41.192F, 280.315F), new PointF(43.0186F, 281.707F), new PointF(41.536F, 276.604F), new PointF(41.5213F, 274.212F));
            testPath.AddBezier(new PointF(41.5213F, 274.212F), new PointF(41.492F, 269.789F), new PointF(42.3147F, 264.911F), new PointF(41.596F, 260.532F));
            testPath.CloseFigure();

            testPath.StartFigure();

            testPath.AddBezier(new PointF(41.1173F, 54.8427F), new PointF(41.1267F, 54.9067F), new PointF(41.1387F, 54.96F), new PointF(41.1427F, 55.036F));
            testPath.AddBezier(new PointF(41.1427F, 55.036F), new PointF(41.264F, 54.5707F), new PointF(41.2213F, 54.5827F), new PointF(41.1173F, 54.8427F));
            testPath.CloseFigure();

            // get bounds from path
            bounds = testPath.GetBounds();

            // create transformation matrix
            destPoints = new PointF[] { rect.Location, new PointF(rect.Left + rect.Width, rect.Top), new PointF(rect.Left, rect.Top + rect.Height) };
            // This mapping is identical again, so the outlines fall exactly on the edges of the
            // two fills.
            transform = new System.Drawing.Drawing2D.Matrix(bounds, destPoints);

            // transform path
            testPath.Transform(transform);
            transform.Dispose();

            // paint
            #endregion
            System.Drawing.Color tempBorderColor = series.Points[pointIndex].BorderColor;
            

            // An unset border color becomes Transparent, so the draw call still runs but leaves no
            // visible line. Any set color, including one with zero alpha, is used directly.
            if (series.Points[pointIndex].BorderColor == Color.Empty)
            {
                tempBorderColor = Color.Transparent;
            }


            // The pen has the default width of one unit. It strokes the already transformed path,
            // so its thickness does not scale with rect.
            System.Drawing.Pen objectPen = new System.Drawing.Pen(tempBorderColor);
            // This is stroked last so the lines sit on top of both fills. It draws the outer
            // contour, the inner outline with its jagged top and the small slivers.
            graph.DrawPath(objectPen, testPath);
            #endregion

            // The two brushes and the pen are released only after all three layers are painted.
            // None of them is used after its own layer's draw call.
            backgroundBrush.Dispose();
            fillBrush.Dispose();
            objectPen.Dispose();
        }
	}
}
