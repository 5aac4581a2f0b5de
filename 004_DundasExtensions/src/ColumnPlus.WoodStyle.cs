/*
 * Paints one column as a gradient rectangle with a fixed decorative pattern on top, and is the
 * method ColumnPlus.Members.cs reaches through DrawWood. drawBar builds a GraphicsPath of many
 * figures in its own design space and measures that space with GetBounds. An affine Matrix built
 * from three corner targets then rewrites the path's points onto the column rectangle pos. It
 * fills pos with a horizontal LinearGradientBrush that runs from DarkenColor's result for the
 * point's Color to that Color. It then fills the transformed path over it in one solid colour: the
 * point's BackGradientEndColor, or BurlyWood when that is unset. The method keeps no state between
 * calls and disposes each path, matrix and brush it creates before returning, including on the
 * early exit for a path whose transformed bounds are empty.
 */
using System;

using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using System.Drawing;
using System.Drawing.Drawing2D;

//default namespace -- replace as appropriate
namespace Dundas.Extensions
{
    /// <summary>
    /// Example: Column Chart extended with x and y values displayed at the top of the bars
    /// </summary>
    public partial class ColumnPlus: IChartType
    {
        /// <summary>
        /// Draws custom shape for chart type
        /// </summary>
        /// <param name="graph">ChartGraphics object used to draw</param>
        /// <param name="pos">Position of shape</param>
        /// <param name="series">Series associated with this chart type</param>
        /// <param name="pointIndex">Index of point on series</param>
        /// <param name="chart">Chart this corresponds to</param>
        private void drawBar(ChartGraphics graph, RectangleF pos, Series series, int pointIndex, Chart chart)
        {
            // Builds a decorative outline in a fixed design space about 34 units wide and 291
            // tall, stretches it onto pos, then paints a gradient rectangle with the pattern on
            // top. pointIndex must be a valid index into series.Points, which is read several
            // times below.
            Matrix m;

            // The path holds a GDI+ handle, so it is disposed at both exits below: the early
            // return for empty bounds and the end of the method.
            GraphicsPath gp = new GraphicsPath(FillMode.Alternate);
            // Winding is the mode the path has when it is filled. Under it a point is painted when
            // the signed count of outlines around it is nonzero. A figure drawn in the same
            // direction as an enclosing one adds to it, while one drawn the opposite way can
            // cancel it and leave a hole. Reversing a figure's point order, or switching to
            // Alternate, can change which parts of the pattern are filled.
            gp.FillMode = FillMode.Winding;

            // This figure is left open, as are the next four and one further down. FillPath closes
            // each open figure with a straight line from its last point back to its first. Here
            // that line runs along x = 32.6667 from y 1.368 back to 63.729, and the next three
            // figures also close along x = 32.6667. Moving either end point off that line changes
            // the closing edge.
            gp.StartFigure();
            // Coordinates in this figure and every one below are design units within about 0 to 34
            // across and 0 to 291 down. Only their position relative to rBound matters once the
            // path is transformed.
            gp.AddBezier(new PointF(32.6667f, 63.7293f), new PointF(32.448f, 63.2413f), new PointF(32.2467f, 62.78f), new PointF(32.092f, 62.368f));
            // Every segment of this figure starts on the end point of the one before, here
            // (32.092, 62.368), so GraphicsPath adds no connecting line between them; a start
            // point that drifted off would get a short straight joiner.
            gp.AddBezier(new PointF(32.092f, 62.368f), new PointF(31f, 59.4667f), new PointF(29.8227f, 57.3093f), new PointF(29.6653f, 54.1467f));
            // Its second control point and end share x = 29.6733, and so does the next segment's
            // first control point, so the outline arrives and leaves vertically and the join at y
            // 37.97 has no corner.
            gp.AddBezier(new PointF(29.6653f, 54.1467f), new PointF(29.4f, 48.7867f), new PointF(29.6733f, 43.3373f), new PointF(29.6733f, 37.9667f));
            // Carries the outline from y 37.97 up to (21.9587, 7.436), moving it away from the
            // right side toward the middle of the top.
            gp.AddBezier(new PointF(29.6733f, 37.9667f), new PointF(29.6733f, 28f), new PointF(29.4227f, 14.9626f), new PointF(21.9587f, 7.436f));
            // Ends at (10.9174, 4.77466), about a third of the way across, with control points
            // between y 2.9 and 5, so the curve stays close to the top line.
            gp.AddBezier(new PointF(21.9587f, 7.436f), new PointF(19.496f, 4.95334f), new PointF(14.0973f, 2.87866f), new PointF(10.9174f, 4.77466f));
            // With the next curve, brings the outline to x = 1.33333, the line that the long
            // left-side straight runs of the first five figures all follow.
            gp.AddBezier(new PointF(10.9174f, 4.77466f), new PointF(7.53467f, 6.79065f), new PointF(5.17867f, 9.34399f), new PointF(3.12268f, 12.644f));
            // Its end (1.33333, 16.4533) sits on that line, so the AddLine that follows runs
            // exactly vertical.
            gp.AddBezier(new PointF(3.12268f, 12.644f), new PointF(2.24801f, 14.0467f), new PointF(1.69735f, 15.2654f), new PointF(1.33333f, 16.4533f));
            // Runs straight up the left line to this figure's top line at y 1.36801; x 1.33333
            // leaves a 1.33-unit margin inside the frame's left edge at 0, matching the right line
            // at 32.6667 against the frame's edge at 34.
            gp.AddLine(new PointF(1.33333f, 16.4533f), new PointF(1.33333f, 1.36801f));
            // Follows the top line y = 1.36801 across to x 25.884, just below the frame's top at y
            // 0.036; the line is picked up again at x 28.0254 by the AddLine that ends the figure.
            gp.AddLine(new PointF(1.33333f, 1.36801f), new PointF(25.884f, 1.36801f));
            // A tiny step of about 0.36 units down; at the 0.344 vertical scale of the 20 by 100
            // example it spans about 0.12 chart units.
            gp.AddBezier(new PointF(25.884f, 1.36801f), new PointF(25.8867f, 1.48801f), new PointF(25.8853f, 1.60934f), new PointF(25.892f, 1.72934f));
            // Moves right at y about 1.7 to 1.8, starting the small curls that occupy x 25.9 to
            // 31.2 and y 1.3 to 18.7 in the top-right corner.
            gp.AddBezier(new PointF(25.892f, 1.72934f), new PointF(26.3787f, 1.62668f), new PointF(27.0827f, 1.90936f), new PointF(27.5693f, 1.80536f));
            // Dips to (28.5013, 5.20932), and the next segment rises again to y 4.504, making a
            // small notch in the outline.
            gp.AddBezier(new PointF(27.5693f, 1.80536f), new PointF(27.384f, 3.02936f), new PointF(27.5894f, 4.35999f), new PointF(28.5013f, 5.20932f));
            gp.AddBezier(new PointF(28.5013f, 5.20932f), new PointF(28.6173f, 5.01733f), new PointF(28.72f, 4.68268f), new PointF(28.8613f, 4.504f));
            // Reaches y 13.74 and the next segment returns to y 8.03, so these two curves form a
            // narrow downward spike about 1.5 units wide.
            gp.AddBezier(new PointF(28.8613f, 4.504f), new PointF(29.8947f, 7.37335f), new PointF(28.8973f, 10.8013f), new PointF(29.592f, 13.7386f));
            gp.AddBezier(new PointF(29.592f, 13.7386f), new PointF(30.3893f, 12.032f), new PointF(29.7454f, 9.84933f), new PointF(30.324f, 8.02667f));
            // Descends to y 18.7333, the lowest point of these curls; the next segment climbs back
            // to y 6.517.
            gp.AddBezier(new PointF(30.324f, 8.02667f), new PointF(31.1733f, 11.336f), new PointF(30.6453f, 15.3253f), new PointF(31.2013f, 18.7333f));
            // Its first control point, (33.388, 15.6507), lies right of the x = 32.6667 line but
            // inside the frame's width of 34, and a Bézier curve stays within the hull of its
            // control points, so it cannot leave the frame.
            gp.AddBezier(new PointF(31.2013f, 18.7333f), new PointF(33.388f, 15.6507f), new PointF(30.8654f, 9.91064f), new PointF(30.8053f, 6.51733f));
            // Turns back left to (28.8427, 3.23203); with the next two curves it forms a hook
            // before the outline returns to the top line.
            gp.AddBezier(new PointF(30.8053f, 6.51733f), new PointF(29.9227f, 6.38934f), new PointF(28.572f, 4.35736f), new PointF(28.8427f, 3.23203f));
            gp.AddBezier(new PointF(28.8427f, 3.23203f), new PointF(29.3134f, 1.27466f), new PointF(30.5387f, 3.03601f), new PointF(30.3187f, 4.39069f));
            // Its first control point (32.404, 2.17465) is again right of x 32.6667 yet inside 34;
            // the curve ends back on the top line at x 28.0254.
            gp.AddBezier(new PointF(30.3187f, 4.39069f), new PointF(32.404f, 2.17465f), new PointF(29.1467f, 2.30798f), new PointF(28.0254f, 1.36801f));
            // Completes the top line to the right line, leaving it broken only between x 25.884
            // and 28.0254, where the curls attach.
            gp.AddLine(new PointF(28.0254f, 1.36801f), new PointF(32.6667f, 1.36801f));

            // StartFigure without CloseFigure leaves the first figure open; beginning a new figure
            // keeps GraphicsPath from drawing a connecting line from (32.6667, 1.36801) to this
            // figure's start.
            gp.StartFigure();
            // Starts and ends on x = 32.6667, so the fill closes it with a straight edge from y
            // 68.41 back to 90.32.
            gp.AddBezier(new PointF(32.6667f, 90.3227f), new PointF(30.98f, 87.584f), new PointF(28.3947f, 84.9813f), new PointF(27.8347f, 82.152f));
            // This figure's y range, about 5.6 to 90.3, overlaps the first figure's 1.4 to 63.7,
            // so in the overlap the directions of the two outlines decide the winding count.
            gp.AddBezier(new PointF(27.8347f, 82.152f), new PointF(26.7267f, 76.5387f), new PointF(28.028f, 70.4947f), new PointF(26.952f, 64.8547f));
            // Ends at (22.3173, 49.3454); from here the outline wanders left and upward toward the
            // middle of the design.
            gp.AddBezier(new PointF(26.952f, 64.8547f), new PointF(26.024f, 59.9853f), new PointF(25.2587f, 53.5147f), new PointF(22.3173f, 49.3454f));
            gp.AddBezier(new PointF(22.3173f, 49.3454f), new PointF(20.864f, 47.2853f), new PointF(18.908f, 45.568f), new PointF(17.604f, 43.2547f));
            gp.AddBezier(new PointF(17.604f, 43.2547f), new PointF(16.3427f, 41.016f), new PointF(16.0387f, 38.2774f), new PointF(14.8893f, 35.8947f));
            gp.AddBezier(new PointF(14.8893f, 35.8947f), new PointF(12.4653f, 30.8586f), new PointF(10.1414f, 33.956f), new PointF(8.5f, 37.664f));
            gp.AddBezier(new PointF(8.5f, 37.664f), new PointF(6.85335f, 41.38f), new PointF(7.16268f, 45.0147f), new PointF(5.02669f, 48.264f));
            // Its end (1.33333, 54.3053) is on the left line, so the AddLine after it runs exactly
            // vertical, up to y 28.44.
            gp.AddBezier(new PointF(5.02669f, 48.264f), new PointF(3.78003f, 50.1574f), new PointF(2.35734f, 52.1693f), new PointF(1.33333f, 54.3053f));
            gp.AddLine(new PointF(1.33333f, 54.3053f), new PointF(1.33333f, 28.4413f));
            gp.AddBezier(new PointF(1.33333f, 28.4413f), new PointF(1.99866f, 25.556f), new PointF(2.64136f, 22.6627f), new PointF(3.18933f, 19.704f));
            gp.AddBezier(new PointF(3.18933f, 19.704f), new PointF(4.11601f, 14.6974f), new PointF(6.88269f, 7.03601f), new PointF(12.148f, 5.62134f));
            // Its first control point (26.0453, 1.888) reaches close to the top line, so this long
            // curve sweeps from (12.148, 5.621) across to (29.2413, 32.712).
            gp.AddBezier(new PointF(12.148f, 5.62134f), new PointF(26.0453f, 1.888f), new PointF(28.7533f, 23.756f), new PointF(29.2413f, 32.712f));
            gp.AddBezier(new PointF(29.2413f, 32.712f), new PointF(29.4373f, 36.3067f), new PointF(28.7094f, 39.444f), new PointF(28.1947f, 42.9547f));
            gp.AddBezier(new PointF(28.1947f, 42.9547f), new PointF(27.668f, 46.5414f), new PointF(28.0427f, 49.6013f), new PointF(28.2013f, 53.1853f));
            gp.AddBezier(new PointF(28.2013f, 53.1853f), new PointF(28.368f, 56.932f), new PointF(28.4133f, 59.56f), new PointF(30.04f, 62.944f));
            // Ends on the right line at y 68.41; the two closing edges on that line, 1.37 to 63.73
            // for the first figure and 68.41 to 90.32 for this one, do not overlap.
            gp.AddBezier(new PointF(30.04f, 62.944f), new PointF(30.6107f, 64.1293f), new PointF(31.4187f, 67.0587f), new PointF(32.6667f, 68.4107f));

            // Also open; its closing edge on fill runs along x = 32.6667 from y 93.93 back to
            // 135.08.
            gp.StartFigure();
            // The right line is edged in pieces by closing edges, 1.37–63.73, 68.41–90.32, this
            // figure's 93.93–135.08 and the fourth figure's 138.71–166.46, leaving gaps of about
            // 4.7, 3.6, 3.6 and, up to the straight run at 170.72, 4.3 units.
            gp.AddBezier(new PointF(32.6667f, 135.08f), new PointF(32.2307f, 134.196f), new PointF(31.8134f, 133.389f), new PointF(31.7147f, 132.972f));
            gp.AddBezier(new PointF(31.7147f, 132.972f), new PointF(30.4747f, 127.684f), new PointF(31.4933f, 122.056f), new PointF(30.1947f, 116.787f));
            gp.AddBezier(new PointF(30.1947f, 116.787f), new PointF(28.8347f, 111.26f), new PointF(29.3267f, 105.715f), new PointF(28.5614f, 100.04f));
            gp.AddBezier(new PointF(28.5614f, 100.04f), new PointF(27.788f, 94.3013f), new PointF(25.02f, 90.0773f), new PointF(22.6947f, 84.956f));
            // Ends at (13.2054, 70.6147); the next segment's control points near y 65 and 74 turn
            // the outline back down at x 5 to 7.
            gp.AddBezier(new PointF(22.6947f, 84.956f), new PointF(20.4987f, 80.1227f), new PointF(17.4427f, 74f), new PointF(13.2054f, 70.6147f));
            gp.AddBezier(new PointF(13.2054f, 70.6147f), new PointF(6.66268f, 65.3853f), new PointF(7.10266f, 73.808f), new PointF(5.63603f, 77.7907f));
            gp.AddBezier(new PointF(5.63603f, 77.7907f), new PointF(4.41602f, 81.1054f), new PointF(3.55066f, 84.0093f), new PointF(2.60669f, 87.3747f));
            // Its end sits on the left line at y 99.208, so the AddLine runs straight up it to
            // 61.352.
            gp.AddBezier(new PointF(2.60669f, 87.3747f), new PointF(2.30534f, 88.4494f), new PointF(1.84668f, 94.9933f), new PointF(1.33333f, 99.208f));
            gp.AddLine(new PointF(1.33333f, 99.208f), new PointF(1.33333f, 61.352f));
            gp.AddBezier(new PointF(1.33333f, 61.352f), new PointF(1.77734f, 58.5893f), new PointF(2.22534f, 55.8507f), new PointF(3.71867f, 53.2427f));
            gp.AddBezier(new PointF(3.71867f, 53.2427f), new PointF(5.25069f, 50.568f), new PointF(7.10799f, 48.3373f), new PointF(7.91069f, 45.2853f));
            gp.AddBezier(new PointF(7.91069f, 45.2853f), new PointF(8.50936f, 43.008f), new PointF(8.60669f, 40.196f), new PointF(9.74133f, 38.0173f));
            // Reaches the top of this figure near y 35 at (12.244, 35.2307) before the outline
            // turns back down and right.
            gp.AddBezier(new PointF(9.74133f, 38.0173f), new PointF(10.2734f, 37f), new PointF(11.0667f, 35.5853f), new PointF(12.244f, 35.2307f));
            gp.AddBezier(new PointF(12.244f, 35.2307f), new PointF(14.7187f, 34.4867f), new PointF(13.824f, 36.5493f), new PointF(14.448f, 38.5467f));
            // Runs down and right from (14.448, 38.5467) to (19.4413, 46.4747), starting the
            // return toward the right line.
            gp.AddBezier(new PointF(14.448f, 38.5467f), new PointF(15.3667f, 41.4867f), new PointF(17.7693f, 43.9707f), new PointF(19.4413f, 46.4747f));
            gp.AddBezier(new PointF(19.4413f, 46.4747f), new PointF(23.1893f, 52.0867f), new PointF(24.9054f, 59.2187f), new PointF(25.5533f, 65.884f));
            gp.AddBezier(new PointF(25.5533f, 65.884f), new PointF(26.1187f, 71.6893f), new PointF(25.432f, 77.5907f), new PointF(26.1373f, 83.272f));
            gp.AddBezier(new PointF(26.1373f, 83.272f), new PointF(26.512f, 86.3147f), new PointF(27.6387f, 87.76f), new PointF(29.6814f, 89.9573f));
            gp.AddBezier(new PointF(29.6814f, 89.9573f), new PointF(30.7907f, 91.152f), new PointF(31.7307f, 92.5573f), new PointF(32.6667f, 93.9333f));

            // Open figure closed on fill along x = 32.6667 from y 138.71 back to 166.46. Its many
            // points run down both sides of the design, so a change here affects a long stretch of
            // the pattern.
            gp.StartFigure();
            gp.AddBezier(new PointF(32.6667f, 166.459f), new PointF(31.472f, 162.975f), new PointF(29.5614f, 158.944f), new PointF(29.0933f, 157.392f));
            gp.AddBezier(new PointF(29.0933f, 157.392f), new PointF(28.2854f, 154.708f), new PointF(28.2027f, 152.003f), new PointF(28.2027f, 149.148f));
            gp.AddBezier(new PointF(28.2027f, 149.148f), new PointF(28.2027f, 145.625f), new PointF(27.9467f, 144.303f), new PointF(26.388f, 141.556f));
            // A short curve ending at (25.6347, 141.089), the point where the small figure built
            // further down attaches; the next curve leaves from the same point.
            gp.AddBezier(new PointF(26.388f, 141.556f), new PointF(26.0614f, 141.503f), new PointF(25.8293f, 141.321f), new PointF(25.6347f, 141.089f));
            // Leaves the shared point downward to (26.144, 145.925).
            gp.AddBezier(new PointF(25.6347f, 141.089f), new PointF(25.976f, 142.459f), new PointF(26.144f, 143.885f), new PointF(26.144f, 145.925f));
            gp.AddBezier(new PointF(26.144f, 145.925f), new PointF(26.144f, 148.947f), new PointF(26.0774f, 151.825f), new PointF(26.6653f, 154.737f));
            gp.AddBezier(new PointF(26.6653f, 154.737f), new PointF(27.28f, 157.775f), new PointF(28.1653f, 160.104f), new PointF(29.46f, 162.981f));
            // Reaches the right line at y 170.723, where the long straight run begins; the 4.26
            // units of that line between 166.46 and 170.72 carry no edge.
            gp.AddBezier(new PointF(29.46f, 162.981f), new PointF(30.504f, 165.303f), new PointF(31.196f, 168.755f), new PointF(32.6667f, 170.723f));
            // Straight run down x = 32.6667 from y 170.7 to 250.5, the same vertical line on which
            // the open figures above begin and end.
            gp.AddLine(new PointF(32.6667f, 170.723f), new PointF(32.6667f, 250.451f));
            // Leaves the right line at y 250.451 and, with the next two curves, makes a small
            // inward notch about one unit deep before rejoining it at 253.952.
            gp.AddBezier(new PointF(32.6667f, 250.451f), new PointF(31.8333f, 252.441f), new PointF(31.884f, 255.393f), new PointF(31.6307f, 257.645f));
            // Travels back up from y 257.645 to 256.529, the turning point of the notch.
            gp.AddBezier(new PointF(31.6307f, 257.645f), new PointF(31.6814f, 257.267f), new PointF(31.72f, 256.877f), new PointF(31.7987f, 256.529f));
            gp.AddBezier(new PointF(31.7987f, 256.529f), new PointF(32.0293f, 255.5f), new PointF(32.3507f, 254.701f), new PointF(32.6667f, 253.952f));
            // Resumes the right line from y 253.95 down to the design's bottom line at 289.368,
            // the same y on which the fifth figure starts and ends.
            gp.AddLine(new PointF(32.6667f, 253.952f), new PointF(32.6667f, 289.368f));
            // Runs left along y 289.368 to x 18.744, 1.33 units above the frame's bottom at
            // 290.701.
            gp.AddLine(new PointF(32.6667f, 289.368f), new PointF(18.744f, 289.368f));
            gp.AddBezier(new PointF(18.744f, 289.368f), new PointF(21.856f, 286.863f), new PointF(23.5094f, 283.007f), new PointF(24.452f, 278.945f));
            // Its first control point (26.236, 271.256) lies above both ends and pulls the curve
            // upward between (24.452, 278.945) and (29.664, 272.48).
            gp.AddBezier(new PointF(24.452f, 278.945f), new PointF(26.236f, 271.256f), new PointF(28.316f, 274.891f), new PointF(29.664f, 272.48f));
            gp.AddBezier(new PointF(29.664f, 272.48f), new PointF(31.2454f, 269.652f), new PointF(30.896f, 267.403f), new PointF(31.2094f, 264.184f));
            gp.AddBezier(new PointF(31.2094f, 264.184f), new PointF(31.3747f, 262.495f), new PointF(31.34f, 260.399f), new PointF(31.5133f, 258.489f));
            // A tiny hook of about 0.6 units ending at (31.3813, 259.112), turning the outline
            // back down and to the left.
            gp.AddBezier(new PointF(31.5133f, 258.489f), new PointF(31.4747f, 258.708f), new PointF(31.4307f, 258.919f), new PointF(31.3813f, 259.112f));
            gp.AddBezier(new PointF(31.3813f, 259.112f), new PointF(31.176f, 259.889f), new PointF(30.4653f, 260.316f), new PointF(30.2614f, 261.303f));
            gp.AddBezier(new PointF(30.2614f, 261.303f), new PointF(30.0533f, 262.32f), new PointF(30.4307f, 263.455f), new PointF(30.2773f, 264.48f));
            gp.AddBezier(new PointF(30.2773f, 264.48f), new PointF(30.0254f, 266.165f), new PointF(29.5227f, 268.844f), new PointF(28.7987f, 270.361f));
            gp.AddBezier(new PointF(28.7987f, 270.361f), new PointF(27.8573f, 272.332f), new PointF(25.7094f, 273.115f), new PointF(24.3787f, 274.703f));
            gp.AddBezier(new PointF(24.3787f, 274.703f), new PointF(22.876f, 276.496f), new PointF(23.2493f, 277.551f), new PointF(22.908f, 279.755f));
            // Ends at (15.016, 288.839), about 0.53 units above the bottom line.
            gp.AddBezier(new PointF(22.908f, 279.755f), new PointF(21.6507f, 287.885f), new PointF(18.272f, 289.548f), new PointF(15.016f, 288.839f));
            gp.AddBezier(new PointF(15.016f, 288.839f), new PointF(13.032f, 285.955f), new PointF(9.76001f, 292.16f), new PointF(10.2587f, 280.36f));
            gp.AddBezier(new PointF(10.2587f, 280.36f), new PointF(10.4333f, 276.205f), new PointF(9.61601f, 272.899f), new PointF(7.092f, 269.401f));
            // Ends on the left line at y 259.197, where the longest straight run of that line
            // begins.
            gp.AddBezier(new PointF(7.092f, 269.401f), new PointF(4.79199f, 266.212f), new PointF(2.77201f, 262.824f), new PointF(1.33333f, 259.197f));
            // Runs 78.1 units up the left line, from y 259.197 to 181.091, the longest straight
            // edge any figure puts on that line.
            gp.AddLine(new PointF(1.33333f, 259.197f), new PointF(1.33333f, 181.091f));
            // A short step of about 0.39 units right and 0.13 down, off the left line to (1.72668,
            // 181.221), from which the curves continue.
            gp.AddLine(new PointF(1.33333f, 181.091f), new PointF(1.72668f, 181.221f));
            gp.AddBezier(new PointF(1.72668f, 181.221f), new PointF(1.50802f, 178.023f), new PointF(3.11869f, 172.5f), new PointF(4.09469f, 169.455f));
            gp.AddBezier(new PointF(4.09469f, 169.455f), new PointF(5.30802f, 165.675f), new PointF(5.97734f, 161.732f), new PointF(7.24268f, 157.98f));
            // Ends at (10.5667, 146.223); its control points keep the outline moving up and right
            // toward the local top at (14.0387, 136.847).
            gp.AddBezier(new PointF(7.24268f, 157.98f), new PointF(8.50667f, 154.229f), new PointF(9.87333f, 150.233f), new PointF(10.5667f, 146.223f));
            // Ends at that local top, (14.0387, 136.847), before the next curve heads back down.
            gp.AddBezier(new PointF(10.5667f, 146.223f), new PointF(10.972f, 143.875f), new PointF(10.9013f, 137.147f), new PointF(14.0387f, 136.847f));
            gp.AddBezier(new PointF(14.0387f, 136.847f), new PointF(14.1534f, 139.197f), new PointF(13.7147f, 141.825f), new PointF(14.076f, 144.155f));
            gp.AddBezier(new PointF(14.076f, 144.155f), new PointF(14.568f, 147.337f), new PointF(16.804f, 149.321f), new PointF(18.436f, 151.9f));
            gp.AddBezier(new PointF(18.436f, 151.9f), new PointF(20.9133f, 155.813f), new PointF(23.2413f, 161.545f), new PointF(24.9733f, 165.916f));
            // A straight diagonal from (24.9733, 165.916) to (30.916, 194.96), about 29 units down
            // and 6 across.
            gp.AddLine(new PointF(24.9733f, 165.916f), new PointF(30.916f, 194.96f));
            // Climbs back from (30.916, 194.96); its control points keep it between x 29.9 and
            // 32.1, near the right line.
            gp.AddBezier(new PointF(30.916f, 194.96f), new PointF(32.072f, 190.628f), new PointF(31.1667f, 186.141f), new PointF(29.8867f, 182.032f));
            gp.AddBezier(new PointF(29.8867f, 182.032f), new PointF(28.96f, 179.06f), new PointF(28.3293f, 172.416f), new PointF(27.532f, 169.381f));
            gp.AddBezier(new PointF(27.532f, 169.381f), new PointF(26.808f, 166.623f), new PointF(26.196f, 163.639f), new PointF(25.0533f, 161.224f));
            gp.AddBezier(new PointF(25.0533f, 161.224f), new PointF(22.548f, 155.932f), new PointF(18.0787f, 151.777f), new PointF(15.628f, 146.421f));
            gp.AddBezier(new PointF(15.628f, 146.421f), new PointF(14.5333f, 144.029f), new PointF(14.6707f, 141.887f), new PointF(14.6707f, 139.168f));
            gp.AddBezier(new PointF(14.6707f, 139.168f), new PointF(14.6707f, 136.855f), new PointF(15.6973f, 132.017f), new PointF(12.5387f, 133.189f));
            gp.AddBezier(new PointF(12.5387f, 133.189f), new PointF(8.83199f, 134.564f), new PointF(9.276f, 141.384f), new PointF(9.08134f, 144.449f));
            gp.AddBezier(new PointF(9.08134f, 144.449f), new PointF(8.81466f, 148.637f), new PointF(7.644f, 152.591f), new PointF(6.66268f, 156.577f));
            gp.AddBezier(new PointF(6.66268f, 156.577f), new PointF(5.08f, 163f), new PointF(2.41866f, 168.989f), new PointF(1.33333f, 175.429f));
            // A 36.7-unit run up the left line; with the run from 259.197 to 181.091 below it, the
            // left line is edged everywhere from 138.7 to 259.2 except 175.43 to 181.09.
            gp.AddLine(new PointF(1.33333f, 175.429f), new PointF(1.33333f, 138.696f));
            gp.AddBezier(new PointF(1.33333f, 138.696f), new PointF(1.59066f, 137.424f), new PointF(1.84668f, 136.151f), new PointF(2.02136f, 134.813f));
            gp.AddBezier(new PointF(2.02136f, 134.813f), new PointF(2.28003f, 132.829f), new PointF(1.71602f, 129.891f), new PointF(2.37467f, 128.033f));
            // Ends at (5.47201, 122.687), about 4.1 units in from the left line.
            gp.AddBezier(new PointF(2.37467f, 128.033f), new PointF(2.98934f, 126.299f), new PointF(4.71733f, 124.407f), new PointF(5.47201f, 122.687f));
            gp.AddBezier(new PointF(5.47201f, 122.687f), new PointF(6.368f, 120.641f), new PointF(7.17069f, 118.703f), new PointF(8.25602f, 116.817f));
            gp.AddBezier(new PointF(8.25602f, 116.817f), new PointF(9.54268f, 114.579f), new PointF(12.236f, 106.157f), new PointF(14.6267f, 105.956f));
            gp.AddBezier(new PointF(14.6267f, 105.956f), new PointF(14.1853f, 108.031f), new PointF(18.184f, 109.024f), new PointF(19.5894f, 110.903f));
            gp.AddBezier(new PointF(19.5894f, 110.903f), new PointF(21.4547f, 113.395f), new PointF(22.704f, 116.571f), new PointF(23.2027f, 119.672f));
            gp.AddBezier(new PointF(23.2027f, 119.672f), new PointF(24.0614f, 125f), new PointF(22.1573f, 131.731f), new PointF(24.144f, 136.801f));
            // Ends at (25.0774, 139.267), the second point the small figure further down shares
            // with this outline.
            gp.AddBezier(new PointF(24.144f, 136.801f), new PointF(24.5067f, 137.728f), new PointF(24.8147f, 138.521f), new PointF(25.0774f, 139.267f));
            // Leaves the shared point with control points near y 135.7 and 129, ending at
            // (25.1893, 126.653).
            gp.AddBezier(new PointF(25.0774f, 139.267f), new PointF(24.8613f, 135.703f), new PointF(26.8213f, 129.048f), new PointF(25.1893f, 126.653f));
            // Its second control point (24.728, 132.173) pulls the curve back down, so it ends at
            // (25.048, 132.365), about 5.7 units below its start.
            gp.AddBezier(new PointF(25.1893f, 126.653f), new PointF(25.3973f, 126.811f), new PointF(24.728f, 132.173f), new PointF(25.048f, 132.365f));
            // Its first control point (22.7267, 130.728) sends the curve left before it climbs to
            // (24.3787, 119.147).
            gp.AddBezier(new PointF(25.048f, 132.365f), new PointF(22.7267f, 130.728f), new PointF(24.4027f, 121.797f), new PointF(24.3787f, 119.147f));
            gp.AddBezier(new PointF(24.3787f, 119.147f), new PointF(24.344f, 115.372f), new PointF(23.5094f, 114.401f), new PointF(21.496f, 111.485f));
            // Ends at (16.076, 104.073); from here the outline heads left and down to the left
            // line at y 127.021.
            gp.AddBezier(new PointF(21.496f, 111.485f), new PointF(19.9427f, 109.235f), new PointF(18.4373f, 105.48f), new PointF(16.076f, 104.073f));
            gp.AddBezier(new PointF(16.076f, 104.073f), new PointF(13.14f, 102.323f), new PointF(12.1107f, 105.056f), new PointF(10.6253f, 107.691f));
            gp.AddBezier(new PointF(10.6253f, 107.691f), new PointF(8.052f, 112.256f), new PointF(6.53601f, 117.667f), new PointF(3.70536f, 122.319f));
            gp.AddBezier(new PointF(3.70536f, 122.319f), new PointF(2.62134f, 124.1f), new PointF(1.81466f, 125.417f), new PointF(1.33333f, 127.021f));
            // Between y 127.02 and 138.70 the left line carries no edge, because the curves in
            // between leave it and come back.
            gp.AddLine(new PointF(1.33333f, 127.021f), new PointF(1.33333f, 105.735f));
            // From here the outline climbs for four curves to (8.71468, 75.0134), the highest end
            // point of any segment in this figure.
            gp.AddBezier(new PointF(1.33333f, 105.735f), new PointF(1.84135f, 103.737f), new PointF(2.35201f, 101.757f), new PointF(2.908f, 99.724f));
            gp.AddBezier(new PointF(2.908f, 99.724f), new PointF(3.72803f, 96.7293f), new PointF(4.15068f, 93.7013f), new PointF(4.59334f, 90.6907f));
            // Ends at (5.54936, 81.7627), about 4.2 units in from the left line.
            gp.AddBezier(new PointF(4.59334f, 90.6907f), new PointF(5.02002f, 87.784f), new PointF(4.55066f, 84.5613f), new PointF(5.54936f, 81.7627f));
            gp.AddBezier(new PointF(5.54936f, 81.7627f), new PointF(6.04936f, 80.3653f), new PointF(8.40535f, 76.4187f), new PointF(8.71468f, 75.0134f));
            // Its first control point (10.8587, 65.2853) is almost 10 units above its start, so
            // the curve bulges upward before coming down to (17.0214, 77.7333).
            gp.AddBezier(new PointF(8.71468f, 75.0134f), new PointF(10.8587f, 65.2853f), new PointF(15.1107f, 76.344f), new PointF(17.0214f, 77.7333f));
            gp.AddBezier(new PointF(17.0214f, 77.7333f), new PointF(19.8627f, 79.8f), new PointF(20.292f, 82.7267f), new PointF(21.1573f, 85.904f));
            gp.AddBezier(new PointF(21.1573f, 85.904f), new PointF(22.176f, 89.6387f), new PointF(24.8307f, 92.5173f), new PointF(26.1787f, 96.076f));
            gp.AddBezier(new PointF(26.1787f, 96.076f), new PointF(28.084f, 101.111f), new PointF(26.4707f, 107.66f), new PointF(27.8347f, 112.963f));
            gp.AddBezier(new PointF(27.8347f, 112.963f), new PointF(29.3467f, 118.827f), new PointF(28.8267f, 125.012f), new PointF(29.6573f, 130.995f));
            // Ends 3.63 units below the third figure's start at 135.08, leaving that stretch of
            // the right line without an edge.
            gp.AddBezier(new PointF(29.6573f, 130.995f), new PointF(29.86f, 132.449f), new PointF(30.9387f, 137.953f), new PointF(32.6667f, 138.711f));

            // Both ends of this open figure lie on y = 289.368, so the closing edge added on fill
            // runs horizontally from x 11.2067 back to 1.33333.
            gp.StartFigure();
            // Climbs the left line from the bottom line at y 289.368 to 263.781; the fourth
            // figure's run ends at 259.197, so 4.58 units of the left line between them carry no
            // edge.
            gp.AddLine(new PointF(1.33333f, 289.368f), new PointF(1.33333f, 263.781f));
            gp.AddBezier(new PointF(1.33333f, 263.781f), new PointF(2.05599f, 264.865f), new PointF(2.80802f, 265.92f), new PointF(3.49202f, 266.891f));
            gp.AddBezier(new PointF(3.49202f, 266.891f), new PointF(4.908f, 268.901f), new PointF(7.53601f, 271.025f), new PointF(8.196f, 273.297f));
            gp.AddBezier(new PointF(8.196f, 273.297f), new PointF(8.88533f, 275.667f), new PointF(8.20402f, 279.353f), new PointF(8.19735f, 281.828f));
            // Ends on the bottom line at x 11.2067; the fourth figure's bottom line starts at x
            // 18.744, so between 11.21 and 18.74 the bottom line has no straight edge.
            gp.AddBezier(new PointF(8.19735f, 281.828f), new PointF(8.19067f, 284.375f), new PointF(9.34802f, 287.48f), new PointF(11.2067f, 289.368f));

            // This open four-sided outline spans the whole design space, 0 to 34 across and about
            // 0.036 to 290.7 down, so it is the outermost figure. Removing or shrinking it changes
            // rBound and with it the scaling of every other figure. Its top edge is not added
            // here; filling closes it with a straight line from (34, 0.036) back to the start.
            gp.StartFigure();
            gp.AddLine(new PointF(0f, 0.0360107f), new PointF(0f, 290.701f));
            // The frame's bottom edge is split at x 0.666667 into two collinear lines; the extra
            // point changes no shape.
            gp.AddLine(new PointF(0f, 290.701f), new PointF(0.666667f, 290.701f));
            gp.AddLine(new PointF(0.666667f, 290.701f), new PointF(34f, 290.701f));
            // The right edge runs back up to y 0.036, so the frame goes down the left, across the
            // bottom and up the right before its closing edge runs along the top.
            gp.AddLine(new PointF(34f, 290.701f), new PointF(34f, 0.0360107f));

            // The first of the figures closed with CloseFigure spans about x 5.8 to 27.3 and y 211
            // to 264 in the lower part of the design.
            gp.StartFigure();
            gp.AddBezier(new PointF(20.2507f, 256.532f), new PointF(15.292f, 262.277f), new PointF(12.0094f, 254.839f), new PointF(11.1333f, 249.703f));
            gp.AddBezier(new PointF(11.1333f, 249.703f), new PointF(10.528f, 246.16f), new PointF(8.29333f, 243.963f), new PointF(7.54533f, 240.641f));
            gp.AddBezier(new PointF(7.54533f, 240.641f), new PointF(6.89201f, 237.739f), new PointF(7.316f, 234.259f), new PointF(7.316f, 231.24f));
            gp.AddBezier(new PointF(7.316f, 231.24f), new PointF(7.316f, 225.636f), new PointF(9.10669f, 216.279f), new PointF(6.72668f, 211.228f));
            // A straight line of about 3 units from (6.72668, 211.228), the top of this figure,
            // down to (6.43335, 214.171).
            gp.AddLine(new PointF(6.72668f, 211.228f), new PointF(6.43335f, 214.171f));
            gp.AddBezier(new PointF(6.43335f, 214.171f), new PointF(6.29468f, 214.501f), new PointF(6.19466f, 214.839f), new PointF(6.11068f, 215.179f));
            gp.AddBezier(new PointF(6.11068f, 215.179f), new PointF(5.02669f, 218.917f), new PointF(5.84534f, 223.96f), new PointF(5.84534f, 227.696f));
            gp.AddBezier(new PointF(5.84534f, 227.696f), new PointF(5.84534f, 232.269f), new PointF(5.83736f, 236.552f), new PointF(6.73466f, 240.939f));
            gp.AddBezier(new PointF(6.73466f, 240.939f), new PointF(7.58134f, 245.075f), new PointF(10.1893f, 248.161f), new PointF(11.4574f, 252.127f));
            gp.AddBezier(new PointF(11.4574f, 252.127f), new PointF(12.64f, 255.823f), new PointF(12.3813f, 260.388f), new PointF(14.1333f, 263.844f));
            // Its start (14.1333, 263.844) is the lowest end point of this figure; from there the
            // curve rises to the right.
            gp.AddBezier(new PointF(14.1333f, 263.844f), new PointF(17.2f, 264.101f), new PointF(22.1707f, 256.071f), new PointF(23.7987f, 253.82f));
            gp.AddBezier(new PointF(23.7987f, 253.82f), new PointF(27.0147f, 249.371f), new PointF(26.7493f, 245.48f), new PointF(26.732f, 240.059f));
            gp.AddBezier(new PointF(26.732f, 240.059f), new PointF(26.7253f, 238.239f), new PointF(26.9854f, 236.499f), new PointF(27.3187f, 234.776f));
            gp.AddBezier(new PointF(27.3187f, 234.776f), new PointF(26.5067f, 237.039f), new PointF(25.4187f, 238.623f), new PointF(25.2614f, 241.529f));
            gp.AddBezier(new PointF(25.2614f, 241.529f), new PointF(24.9347f, 247.511f), new PointF(23.548f, 251.291f), new PointF(20.2507f, 256.532f));
            // The last curve of this figure already ends on its start point, which is true of
            // every figure this method ends with CloseFigure. The call therefore adds no visible
            // edge; it only marks the outline as closed.
            gp.CloseFigure();

            // Its points (27.3187, 234.776) and (27.876, 232.043) also occur in the figure just
            // before it and the one just after it, so the three pieces meet exactly. Keep the
            // shared coordinates identical when editing any of them.
            gp.StartFigure();
            // This sliver is about 0.56 units wide and 2.7 tall; in the 20 by 100 example it maps
            // to roughly 0.33 by 0.94 chart units.
            gp.AddBezier(new PointF(27.6134f, 233.88f), new PointF(27.7734f, 233.333f), new PointF(27.8493f, 232.707f), new PointF(27.876f, 232.043f));
            gp.AddBezier(new PointF(27.876f, 232.043f), new PointF(27.684f, 232.956f), new PointF(27.4933f, 233.865f), new PointF(27.3187f, 234.776f));
            gp.AddBezier(new PointF(27.3187f, 234.776f), new PointF(27.42f, 234.488f), new PointF(27.5227f, 234.195f), new PointF(27.6134f, 233.88f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (27.6147, 226.232) and reaches the shared point (27.876, 232.043); the
            // next curve leaves that point.
            gp.AddBezier(new PointF(27.6147f, 226.232f), new PointF(27.6147f, 227.88f), new PointF(27.956f, 230.125f), new PointF(27.876f, 232.043f));
            gp.AddBezier(new PointF(27.876f, 232.043f), new PointF(28.3507f, 229.792f), new PointF(28.7933f, 227.513f), new PointF(28.7907f, 225.061f));
            // Its control points reach x 30.0733, and the curve ends at (28.512, 209.193), the top
            // of this narrow figure.
            gp.AddBezier(new PointF(28.7907f, 225.061f), new PointF(28.7867f, 220.479f), new PointF(30.0733f, 213.412f), new PointF(28.512f, 209.193f));
            // Its second control point shares x = 27.6147 with the start, as does the first
            // control point of the figure's opening curve, so the outline closes vertically
            // without a corner.
            gp.AddBezier(new PointF(28.512f, 209.193f), new PointF(26.004f, 210.863f), new PointF(27.6147f, 223.119f), new PointF(27.6147f, 226.232f));
            gp.CloseFigure();

            // (4.172, 149.304) is shared with the next figure, so both must change together to
            // keep the join.
            gp.StartFigure();
            // About 0.27 units wide and 1.65 tall, between x 4.17 and 4.44 and y 149.15 and
            // 150.81.
            gp.AddBezier(new PointF(4.172f, 149.304f), new PointF(4.24402f, 149.804f), new PointF(4.34668f, 150.293f), new PointF(4.43868f, 150.805f));
            gp.AddBezier(new PointF(4.43868f, 150.805f), new PointF(4.47868f, 150.256f), new PointF(4.396f, 149.685f), new PointF(4.37203f, 149.153f));
            gp.AddBezier(new PointF(4.37203f, 149.153f), new PointF(4.33333f, 149.193f), new PointF(4.26135f, 149.245f), new PointF(4.172f, 149.304f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (3.18933, 144.136) and ends at (1.776, 148.527), 0.44 units right of the
            // left line.
            gp.AddBezier(new PointF(3.18933f, 144.136f), new PointF(2.24536f, 145.445f), new PointF(3.16134f, 147.377f), new PointF(1.776f, 148.527f));
            // A straight line from (1.776, 148.527) back to the right to (3.24801, 147.937).
            gp.AddLine(new PointF(1.776f, 148.527f), new PointF(3.24801f, 147.937f));
            gp.AddBezier(new PointF(3.24801f, 147.937f), new PointF(3.17733f, 148.597f), new PointF(3.23735f, 149.325f), new PointF(3.30534f, 149.973f));
            gp.AddBezier(new PointF(3.30534f, 149.973f), new PointF(3.48535f, 149.727f), new PointF(3.90666f, 149.479f), new PointF(4.172f, 149.304f));
            // Leaves the shared point (4.172, 149.304) upward to (4.08533, 147.987).
            gp.AddBezier(new PointF(4.172f, 149.304f), new PointF(4.11068f, 148.879f), new PointF(4.07068f, 148.448f), new PointF(4.08533f, 147.987f));
            gp.AddBezier(new PointF(4.08533f, 147.987f), new PointF(2.74801f, 147.321f), new PointF(3.30269f, 145.623f), new PointF(3.18933f, 144.136f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (29.6294, 244.495) and runs down and left; two curves later the figure
            // reaches its lowest end point, (15.6333, 273.563).
            gp.AddBezier(new PointF(29.6294f, 244.495f), new PointF(28.78f, 244.924f), new PointF(28.4454f, 245.315f), new PointF(28.3467f, 245.816f));
            gp.AddBezier(new PointF(28.3467f, 245.816f), new PointF(26.5067f, 249.064f), new PointF(27.572f, 256.336f), new PointF(26.1347f, 259.331f));
            gp.AddBezier(new PointF(26.1347f, 259.331f), new PointF(23.7387f, 264.325f), new PointF(20.088f, 270.077f), new PointF(15.6333f, 273.563f));
            gp.AddBezier(new PointF(15.6333f, 273.563f), new PointF(13.9893f, 271.48f), new PointF(10.8733f, 267.744f), new PointF(10.0293f, 265.292f));
            gp.AddBezier(new PointF(10.0293f, 265.292f), new PointF(9.46533f, 263.648f), new PointF(10.3427f, 261.685f), new PointF(9.59469f, 260.137f));
            gp.AddBezier(new PointF(9.59469f, 260.137f), new PointF(8.96667f, 258.836f), new PointF(7.09603f, 258.159f), new PointF(6.49068f, 256.777f));
            gp.AddBezier(new PointF(6.49068f, 256.777f), new PointF(5.08533f, 253.567f), new PointF(6.97469f, 249.68f), new PointF(5.03467f, 246.457f));
            // Ends at (1.97201, 240.139), the point where the open two-curve figure further down
            // attaches; the next curve leaves from it.
            gp.AddBezier(new PointF(5.03467f, 246.457f), new PointF(3.44002f, 243.807f), new PointF(2.41203f, 242.431f), new PointF(1.97201f, 240.139f));
            gp.AddBezier(new PointF(1.97201f, 240.139f), new PointF(1.96134f, 242.867f), new PointF(3.12f, 246.076f), new PointF(3.78536f, 248.591f));
            gp.AddBezier(new PointF(3.78536f, 248.591f), new PointF(4.5387f, 251.432f), new PointF(4.85734f, 254.617f), new PointF(5.75732f, 257.335f));
            gp.AddBezier(new PointF(5.75732f, 257.335f), new PointF(6.80269f, 260.487f), new PointF(8.5f, 262.992f), new PointF(9.44133f, 266.175f));
            gp.AddBezier(new PointF(9.44133f, 266.175f), new PointF(10.1093f, 268.439f), new PointF(11.7533f, 271.645f), new PointF(13.4707f, 273.309f));
            gp.AddBezier(new PointF(13.4707f, 273.309f), new PointF(16.1187f, 275.875f), new PointF(17.2507f, 274.257f), new PointF(19.084f, 271.837f));
            gp.AddBezier(new PointF(19.084f, 271.837f), new PointF(21.144f, 269.119f), new PointF(23.1947f, 266.313f), new PointF(25.2013f, 263.587f));
            gp.AddBezier(new PointF(25.2013f, 263.587f), new PointF(28.632f, 258.924f), new PointF(29.9227f, 253.187f), new PointF(29.6733f, 247.413f));
            // Rejoins the start (29.6294, 244.495), staying between x about 29.6 and 29.7.
            gp.AddBezier(new PointF(29.6733f, 247.413f), new PointF(29.632f, 246.441f), new PointF(29.6787f, 245.455f), new PointF(29.6294f, 244.495f));
            gp.CloseFigure();

            gp.StartFigure();
            // A small closed figure, about 1.2 by 9 units, near the bottom right at x 27.9 to 29.1
            // and y 278.4 to 287.4.
            gp.AddBezier(new PointF(29.1053f, 284.685f), new PointF(29.056f, 282.589f), new PointF(29.084f, 280.487f), new PointF(29.084f, 278.389f));
            gp.AddBezier(new PointF(29.084f, 278.389f), new PointF(29.132f, 280.171f), new PointF(28.6853f, 281.796f), new PointF(27.908f, 283.303f));
            // A vertical line along x 27.908 from y 283.303 up to 282.125, a 1.18-unit straight
            // edge among the curves.
            gp.AddLine(new PointF(27.908f, 283.303f), new PointF(27.908f, 282.125f));
            // Ends at (28.2667, 287.397), the lowest point of this figure.
            gp.AddBezier(new PointF(27.908f, 282.125f), new PointF(27.908f, 283.876f), new PointF(27.6373f, 285.783f), new PointF(28.2667f, 287.397f));
            gp.AddBezier(new PointF(28.2667f, 287.397f), new PointF(29.0867f, 286.479f), new PointF(28.236f, 285.487f), new PointF(28.5533f, 284.212f));
            gp.AddBezier(new PointF(28.5533f, 284.212f), new PointF(28.6627f, 284.283f), new PointF(29.0307f, 284.653f), new PointF(29.1053f, 284.685f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (17.9133, 173.3); its first control point (12.76, 165.715) lies above the
            // start before the curve comes down the left side to (11.728, 186.613).
            gp.AddBezier(new PointF(17.9133f, 173.3f), new PointF(12.76f, 165.715f), new PointF(11.728f, 183.824f), new PointF(11.728f, 186.613f));
            gp.AddBezier(new PointF(11.728f, 186.613f), new PointF(11.728f, 195.484f), new PointF(10.836f, 204.172f), new PointF(10.8467f, 213.009f));
            gp.AddBezier(new PointF(10.8467f, 213.009f), new PointF(10.852f, 217.655f), new PointF(9.71733f, 222.035f), new PointF(9.95736f, 226.676f));
            gp.AddBezier(new PointF(9.95736f, 226.676f), new PointF(10.2f, 231.381f), new PointF(9.99866f, 237.779f), new PointF(12.0733f, 242.079f));
            // Ends at (18.1333, 237.687) after bending up from the bottom of this figure at
            // (12.0733, 242.079).
            gp.AddBezier(new PointF(12.0733f, 242.079f), new PointF(14.2734f, 241.751f), new PointF(15.6107f, 237.495f), new PointF(18.1333f, 237.687f));
            gp.AddBezier(new PointF(18.1333f, 237.687f), new PointF(20.2867f, 237.849f), new PointF(18.504f, 242.275f), new PointF(21.496f, 241.256f));
            // Ends at (25.2614, 227.639), on the right side of this figure's outer edge.
            gp.AddBezier(new PointF(21.496f, 241.256f), new PointF(24.876f, 240.104f), new PointF(25.2614f, 230.499f), new PointF(25.2614f, 227.639f));
            gp.AddBezier(new PointF(25.2614f, 227.639f), new PointF(25.2614f, 223.128f), new PointF(25.704f, 218.368f), new PointF(25.2587f, 213.883f));
            gp.AddBezier(new PointF(25.2587f, 213.883f), new PointF(24.9387f, 210.635f), new PointF(23.9827f, 210.591f), new PointF(21.9547f, 208.581f));
            gp.AddBezier(new PointF(21.9547f, 208.581f), new PointF(20.5587f, 207.199f), new PointF(20.3014f, 205.201f), new PointF(19.092f, 203.832f));
            // From its end, (20.5254, 210.052), the outline turns and runs a second edge close
            // inside the first, for example at x 24.09 against 25.26 on the right and 12.01
            // against 12.07 at the lower left.
            gp.AddBezier(new PointF(19.092f, 203.832f), new PointF(18.0173f, 204.808f), new PointF(19.668f, 208.836f), new PointF(20.5254f, 210.052f));
            gp.AddBezier(new PointF(20.5254f, 210.052f), new PointF(22.7133f, 213.164f), new PointF(24.0333f, 212.161f), new PointF(24.084f, 216.596f));
            gp.AddBezier(new PointF(24.084f, 216.596f), new PointF(24.1507f, 222.383f), new PointF(24.8787f, 228.955f), new PointF(24.0907f, 234.684f));
            gp.AddBezier(new PointF(24.0907f, 234.684f), new PointF(23.9253f, 235.885f), new PointF(23.7387f, 238.244f), new PointF(22.0347f, 238.305f));
            gp.AddBezier(new PointF(22.0347f, 238.305f), new PointF(20.972f, 238.344f), new PointF(20.7987f, 236.701f), new PointF(19.6787f, 236.228f));
            gp.AddBezier(new PointF(19.6787f, 236.228f), new PointF(16.5467f, 234.901f), new PointF(14.372f, 241.969f), new PointF(12.0147f, 238.691f));
            gp.AddBezier(new PointF(12.0147f, 238.691f), new PointF(9.80534f, 235.62f), new PointF(10.5973f, 222.904f), new PointF(11.004f, 219.029f));
            gp.AddBezier(new PointF(11.004f, 219.029f), new PointF(12.1733f, 207.879f), new PointF(12.324f, 201.965f), new PointF(12.3254f, 190.661f));
            gp.AddBezier(new PointF(12.3254f, 190.661f), new PointF(12.3267f, 188.096f), new PointF(12.4454f, 172.847f), new PointF(15.696f, 173.324f));
            gp.AddBezier(new PointF(15.696f, 173.324f), new PointF(17.512f, 173.591f), new PointF(20.944f, 183.28f), new PointF(21.444f, 184.745f));
            gp.AddBezier(new PointF(21.444f, 184.745f), new PointF(23.0187f, 189.365f), new PointF(21.1694f, 195.081f), new PointF(22.6653f, 199.717f));
            gp.AddBezier(new PointF(22.6653f, 199.717f), new PointF(24.7173f, 199.705f), new PointF(24.184f, 191.479f), new PointF(22.6134f, 190.341f));
            // A short straight line from (22.6134, 190.341) to (23.7907, 189.459) before the last
            // curve returns to the start.
            gp.AddLine(new PointF(22.6134f, 190.341f), new PointF(23.7907f, 189.459f));
            gp.AddBezier(new PointF(23.7907f, 189.459f), new PointF(24.0507f, 184.219f), new PointF(20.7707f, 177.505f), new PointF(17.9133f, 173.3f));
            gp.CloseFigure();

            // This small figure reuses the points (25.6347, 141.089) and (25.0774, 139.267), which
            // also appear in the long figure above where its outline turns. Editing either
            // coordinate in one place without the other opens a gap or an overlap at that join.
            gp.StartFigure();
            gp.AddBezier(new PointF(25.6347f, 141.089f), new PointF(25.4827f, 140.488f), new PointF(25.2973f, 139.893f), new PointF(25.0774f, 139.267f));
            gp.AddBezier(new PointF(25.0774f, 139.267f), new PointF(25.1253f, 140.064f), new PointF(25.2987f, 140.689f), new PointF(25.6347f, 141.089f));
            gp.CloseFigure();

            // Open two-curve figure that meets an earlier figure at (1.97201, 240.139). Filling
            // closes it with a straight line back to (1.72668, 237.117).
            gp.StartFigure();
            gp.AddBezier(new PointF(1.72668f, 237.117f), new PointF(1.72534f, 238.324f), new PointF(1.80933f, 239.292f), new PointF(1.97201f, 240.139f));
            // The closing line added on fill runs about 2.1 units from (2.02136, 239.176) back up
            // to the start.
            gp.AddBezier(new PointF(1.97201f, 240.139f), new PointF(1.97335f, 239.811f), new PointF(1.98267f, 239.487f), new PointF(2.02136f, 239.176f));

            // A closed figure between about x 14.8 and 18.2 and y 212.1 and 230.3, within the
            // vertical span, 173.3 to 242.1, of the figure that starts at (17.9133, 173.3).
            gp.StartFigure();
            gp.AddBezier(new PointF(18.1973f, 219.553f), new PointF(18.0693f, 220.397f), new PointF(17.8374f, 221.141f), new PointF(17.604f, 221.956f));
            gp.AddBezier(new PointF(17.604f, 221.956f), new PointF(17.6294f, 218.697f), new PointF(17.756f, 215.365f), new PointF(17.552f, 212.127f));
            // Ends at (14.8387, 219.772), the leftmost end point of this figure.
            gp.AddBezier(new PointF(17.552f, 212.127f), new PointF(16.132f, 213.787f), new PointF(15.408f, 217.324f), new PointF(14.8387f, 219.772f));
            gp.AddBezier(new PointF(14.8387f, 219.772f), new PointF(15.076f, 219.091f), new PointF(15.504f, 218.501f), new PointF(16.088f, 218.096f));
            gp.AddBezier(new PointF(16.088f, 218.096f), new PointF(15.9813f, 219.411f), new PointF(15.2173f, 220.936f), new PointF(15.464f, 222.092f));
            gp.AddBezier(new PointF(15.464f, 222.092f), new PointF(16.1147f, 221.231f), new PointF(16.4574f, 220.217f), new PointF(16.4347f, 219.169f));
            // A straight line of about 0.66 units from (16.4347, 219.169) to (17.0227, 218.875).
            gp.AddLine(new PointF(16.4347f, 219.169f), new PointF(17.0227f, 218.875f));
            gp.AddBezier(new PointF(17.0227f, 218.875f), new PointF(17.0307f, 220.243f), new PointF(17.3187f, 222.192f), new PointF(17.368f, 223.599f));
            gp.AddBezier(new PointF(17.368f, 223.599f), new PointF(16.88f, 225.769f), new PointF(16.3973f, 229.119f), new PointF(17.5453f, 230.324f));
            gp.AddBezier(new PointF(17.5453f, 230.324f), new PointF(18.1213f, 228.979f), new PointF(17.8707f, 227.436f), new PointF(17.9493f, 225.979f));
            // Its first control point (19.8427, 225.707) swings the curve right before it returns
            // to the start (18.1973, 219.553).
            gp.AddBezier(new PointF(17.9493f, 225.979f), new PointF(19.8427f, 225.707f), new PointF(18.212f, 221.411f), new PointF(18.1973f, 219.553f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (5.61735, 206.663) and climbs the left side to (7.90401, 190.423); the
            // figure spans about y 158 to 207.
            gp.AddBezier(new PointF(5.61735f, 206.663f), new PointF(8.30269f, 202.22f), new PointF(7.90401f, 195.603f), new PointF(7.90401f, 190.423f));
            gp.AddBezier(new PointF(7.90401f, 190.423f), new PointF(7.90401f, 184.267f), new PointF(5.58667f, 182.501f), new PointF(6.66667f, 176.548f));
            // Ends at (10.9133, 162.98), near the top of this figure.
            gp.AddBezier(new PointF(6.66667f, 176.548f), new PointF(7.15601f, 173.844f), new PointF(9.74133f, 165.425f), new PointF(10.9133f, 162.98f));
            gp.AddBezier(new PointF(10.9133f, 162.98f), new PointF(12.9933f, 158.64f), new PointF(14.7187f, 161.391f), new PointF(16.1253f, 164.447f));
            gp.AddBezier(new PointF(16.1253f, 164.447f), new PointF(18.5707f, 169.759f), new PointF(23.0133f, 173.725f), new PointF(24.968f, 179.147f));
            gp.AddBezier(new PointF(24.968f, 179.147f), new PointF(26.968f, 184.699f), new PointF(26.4387f, 191.408f), new PointF(26.4387f, 197.403f));
            // A vertical line along x 26.4387 from y 197.403 to 203.285, the lowest point on this
            // figure's right side.
            gp.AddLine(new PointF(26.4387f, 197.403f), new PointF(26.4387f, 203.285f));
            // Turns back up at once, so the right side is a narrow strip between x about 26.4 and
            // 27.0 up to (27.0267, 186.876).
            gp.AddBezier(new PointF(26.4387f, 203.285f), new PointF(28.548f, 199.471f), new PointF(27.0267f, 191.371f), new PointF(27.0267f, 186.876f));
            gp.AddBezier(new PointF(27.0267f, 186.876f), new PointF(27.0267f, 180.515f), new PointF(26.184f, 174.181f), new PointF(21.8093f, 169.24f));
            gp.AddBezier(new PointF(21.8093f, 169.24f), new PointF(19.4613f, 166.587f), new PointF(17.4333f, 166.336f), new PointF(16.2227f, 162.981f));
            gp.AddBezier(new PointF(16.2227f, 162.981f), new PointF(15.316f, 160.476f), new PointF(15.652f, 157.616f), new PointF(12.3973f, 158.34f));
            // Ends at (9.37467, 164.763) as the outline comes back down the left side.
            gp.AddBezier(new PointF(12.3973f, 158.34f), new PointF(8.93469f, 159.112f), new PointF(9.75867f, 162.101f), new PointF(9.37467f, 164.763f));
            gp.AddBezier(new PointF(9.37467f, 164.763f), new PointF(8.95601f, 167.671f), new PointF(6.7627f, 169.499f), new PointF(6.13867f, 172.38f));
            gp.AddBezier(new PointF(6.13867f, 172.38f), new PointF(4.94401f, 177.905f), new PointF(7.11869f, 190.161f), new PointF(7.11869f, 195.868f));
            gp.AddBezier(new PointF(7.11869f, 195.868f), new PointF(7.11869f, 201.071f), new PointF(4.95467f, 201.704f), new PointF(5.61735f, 206.663f));
            gp.CloseFigure();

            gp.StartFigure();
            // A small closed figure of about 2.9 by 13 units, from x 7.6 to 10.5 and y 86.5 to
            // 99.65.
            gp.AddBezier(new PointF(8.54936f, 88.816f), new PointF(8.46269f, 88.0267f), new PointF(7.93599f, 87.3133f), new PointF(7.84534f, 86.5227f));
            gp.AddBezier(new PointF(7.84534f, 86.5227f), new PointF(7.11202f, 87.2f), new PointF(7.17334f, 88.428f), new PointF(7.60933f, 89.4333f));
            // A short straight line from (7.60933, 89.4333) to (8.196, 88.2573).
            gp.AddLine(new PointF(7.60933f, 89.4333f), new PointF(8.196f, 88.2573f));
            // Runs down to (8.78666, 99.6493), the lowest point; the next curve climbs back to y
            // 89.456.
            gp.AddBezier(new PointF(8.196f, 88.2573f), new PointF(8.196f, 92.2293f), new PointF(8.78133f, 95.536f), new PointF(8.78666f, 99.6493f));
            gp.AddBezier(new PointF(8.78666f, 99.6493f), new PointF(9.51335f, 96.3827f), new PointF(9.22266f, 92.936f), new PointF(9.42533f, 89.456f));
            gp.AddBezier(new PointF(9.42533f, 89.456f), new PointF(9.70801f, 89.6413f), new PointF(10.304f, 89.8507f), new PointF(10.4987f, 89.984f));
            gp.AddBezier(new PointF(10.4987f, 89.984f), new PointF(10.9467f, 88.252f), new PointF(9.64266f, 87.8267f), new PointF(8.54936f, 88.816f));
            gp.CloseFigure();

            // This figure and the next share (4.20935, 38.8733). The next one also shares
            // (4.50936, 36.624) with the figure that starts at (5.30534, 34.3987), so these
            // coordinates must change together.
            gp.StartFigure();
            // A two-curve sliver about 0.45 by 1.34 units; both curves join the same two points,
            // (4.20935, 38.8733) and (3.7627, 40.216), by slightly different paths.
            gp.AddBezier(new PointF(4.20935f, 38.8733f), new PointF(4.02934f, 39.3493f), new PointF(3.84534f, 39.8174f), new PointF(3.7627f, 40.216f));
            gp.AddBezier(new PointF(3.7627f, 40.216f), new PointF(4.02934f, 39.8507f), new PointF(4.14535f, 39.376f), new PointF(4.20935f, 38.8733f));
            gp.CloseFigure();

            gp.StartFigure();
            // The same two-curve form, about 0.3 by 2.25 units, between (4.50936, 36.624) and
            // (4.20935, 38.8733).
            gp.AddBezier(new PointF(4.50936f, 36.624f), new PointF(4.28402f, 37.224f), new PointF(4.30933f, 38.0813f), new PointF(4.20935f, 38.8733f));
            gp.AddBezier(new PointF(4.20935f, 38.8733f), new PointF(4.53202f, 38.02f), new PointF(4.83468f, 37.148f), new PointF(4.50936f, 36.624f));
            gp.CloseFigure();

            // Its point (14.9507, 50.236) also lies on the larger figure that starts at (18.5587,
            // 65.516), which joins the two.
            gp.StartFigure();
            gp.AddBezier(new PointF(14.9627f, 51.924f), new PointF(14.9627f, 51.364f), new PointF(14.9574f, 50.8f), new PointF(14.9507f, 50.236f));
            gp.AddBezier(new PointF(14.9507f, 50.236f), new PointF(14.896f, 50.812f), new PointF(14.8413f, 51.4214f), new PointF(14.9627f, 51.924f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (5.30534, 34.3987) and reaches the shared point (4.50936, 36.624) at the
            // end of its fourth curve.
            gp.AddBezier(new PointF(5.30534f, 34.3987f), new PointF(5.276f, 33.9987f), new PointF(5.04403f, 33.7f), new PointF(4.94535f, 33.3333f));
            gp.AddBezier(new PointF(4.94535f, 33.3333f), new PointF(5.00802f, 33.764f), new PointF(4.86003f, 34.2667f), new PointF(4.91602f, 34.6653f));
            gp.AddBezier(new PointF(4.91602f, 34.6653f), new PointF(3.94267f, 35.016f), new PointF(3.68136f, 35.5227f), new PointF(3.22668f, 36.136f));
            gp.AddBezier(new PointF(3.22668f, 36.136f), new PointF(3.93868f, 36.1387f), new PointF(4.32267f, 36.3267f), new PointF(4.50936f, 36.624f));
            gp.AddBezier(new PointF(4.50936f, 36.624f), new PointF(4.72135f, 36.06f), new PointF(4.34802f, 36.0667f), new PointF(5.33069f, 36.236f));
            // A straight line of about 2.7 units from (5.33069, 36.236) up and to the right to
            // (6.80668, 33.9827).
            gp.AddLine(new PointF(5.33069f, 36.236f), new PointF(6.80668f, 33.9827f));
            // Ends at (6.94002, 40.0027), the lowest point of this figure.
            gp.AddBezier(new PointF(6.80668f, 33.9827f), new PointF(6.80668f, 35.4347f), new PointF(6.57869f, 38.7147f), new PointF(6.94002f, 40.0027f));
            gp.AddBezier(new PointF(6.94002f, 40.0027f), new PointF(8.19869f, 38.1107f), new PointF(7.41602f, 34.8667f), new PointF(7.24801f, 32.6773f));
            // Returns to the start (5.30534, 34.3987) from (7.24801, 32.6773), the figure's top.
            gp.AddBezier(new PointF(7.24801f, 32.6773f), new PointF(6.83468f, 33.392f), new PointF(6.00936f, 33.868f), new PointF(5.30534f, 34.3987f));
            gp.CloseFigure();

            gp.StartFigure();
            // A tiny figure near the top left, about 0.3 units wide and 2.9 tall; it opens with a
            // straight line from (2.90133, 6.47467) to (3.196, 7.35602).
            gp.AddLine(new PointF(2.90133f, 6.47467f), new PointF(3.196f, 7.35602f));
            gp.AddBezier(new PointF(3.196f, 7.35602f), new PointF(3.30135f, 6.41467f), new PointF(3.20935f, 5.36401f), new PointF(3.13066f, 4.43735f));
            gp.AddBezier(new PointF(3.13066f, 4.43735f), new PointF(2.87602f, 4.94f), new PointF(2.88802f, 5.72131f), new PointF(2.90133f, 6.47467f));
            gp.CloseFigure();

            gp.StartFigure();
            // Starts at (18.5587, 65.516); this figure spans about y 44 to 75 and x 15 to 19.6.
            gp.AddBezier(new PointF(18.5587f, 65.516f), new PointF(18.4547f, 64.1093f), new PointF(18.492f, 62.6293f), new PointF(18.4933f, 61.192f));
            gp.AddBezier(new PointF(18.4933f, 61.192f), new PointF(18.496f, 59.2693f), new PointF(17.796f, 57.928f), new PointF(17.5894f, 56.484f));
            gp.AddBezier(new PointF(17.5894f, 56.484f), new PointF(17.252f, 54.1227f), new PointF(18.8387f, 48.74f), new PointF(16.7854f, 47.3933f));
            gp.AddBezier(new PointF(16.7854f, 47.3933f), new PointF(16.588f, 47.6253f), new PointF(16.6747f, 47.7774f), new PointF(16.4427f, 47.996f));
            gp.AddBezier(new PointF(16.4427f, 47.996f), new PointF(15.5147f, 46.908f), new PointF(15.7627f, 45.2067f), new PointF(15.0214f, 44.1454f));
            // Reaches (14.9507, 50.236), the point the small figure before it also uses, and the
            // next curve leaves from there.
            gp.AddBezier(new PointF(15.0214f, 44.1454f), new PointF(14.8907f, 46.1547f), new PointF(14.928f, 48.2013f), new PointF(14.9507f, 50.236f));
            gp.AddBezier(new PointF(14.9507f, 50.236f), new PointF(14.976f, 49.9693f), new PointF(15f, 49.7067f), new PointF(15.0067f, 49.4693f));
            gp.AddBezier(new PointF(15.0067f, 49.4693f), new PointF(16.424f, 49.0867f), new PointF(17.3333f, 49.6747f), new PointF(17.0227f, 51.1893f));
            // Two AddLine calls along x 17.0227, from y 51.1893 to 52.072 and on to 63.2507, make
            // one 12.06-unit straight edge; the extra point changes no shape.
            gp.AddLine(new PointF(17.0227f, 51.1893f), new PointF(17.0227f, 52.072f));
            gp.AddLine(new PointF(17.0227f, 52.072f), new PointF(17.0227f, 63.2507f));
            // Turns back up from (17.0227, 63.2507) to (17.3813, 59.156), doubling the outline
            // back beside the straight edge.
            gp.AddBezier(new PointF(17.0227f, 63.2507f), new PointF(17.028f, 61.86f), new PointF(17.08f, 60.5f), new PointF(17.3813f, 59.156f));
            gp.AddBezier(new PointF(17.3813f, 59.156f), new PointF(18.3613f, 62.2587f), new PointF(17.1907f, 66.5173f), new PointF(18.428f, 69.7f));
            gp.AddBezier(new PointF(18.428f, 69.7f), new PointF(18.4547f, 69.0654f), new PointF(18.512f, 68.408f), new PointF(18.4933f, 67.7533f));
            // Reaches (19.604, 74.8627), the lowest point of this figure.
            gp.AddBezier(new PointF(18.4933f, 67.7533f), new PointF(18.512f, 70.148f), new PointF(18.3973f, 72.7187f), new PointF(19.604f, 74.8627f));
            gp.AddBezier(new PointF(19.604f, 74.8627f), new PointF(20.796f, 71.7547f), new PointF(19.3293f, 66.08f), new PointF(19.3907f, 62.4573f));
            // Returns to the start (18.5587, 65.516) from (19.3907, 62.4573).
            gp.AddBezier(new PointF(19.3907f, 62.4573f), new PointF(18.992f, 63.4387f), new PointF(18.7973f, 64.5453f), new PointF(18.5587f, 65.516f));
            gp.CloseFigure();

            gp.StartFigure();
            // A small figure near the bottom left, about x 2.6 to 4.6 and y 272.2 to 285.9.
            gp.AddBezier(new PointF(3.77734f, 275.497f), new PointF(3.81734f, 274.329f), new PointF(3.86133f, 273.173f), new PointF(3.49736f, 272.152f));
            gp.AddBezier(new PointF(3.49736f, 272.152f), new PointF(2.05599f, 273.411f), new PointF(3.04268f, 278.031f), new PointF(2.60799f, 280.065f));
            // A straight line from (2.60799, 280.065) up and to the right to (4.07869, 275.947).
            gp.AddLine(new PointF(2.60799f, 280.065f), new PointF(4.07869f, 275.947f));
            // Runs down to (4.13733, 285.868), the lowest point of this figure.
            gp.AddBezier(new PointF(4.07869f, 275.947f), new PointF(4.07869f, 279.237f), new PointF(3.91736f, 282.6f), new PointF(4.13733f, 285.868f));
            gp.AddBezier(new PointF(4.13733f, 285.868f), new PointF(5.69336f, 283.62f), new PointF(4.776f, 277.292f), new PointF(4.61466f, 274.516f));
            gp.AddBezier(new PointF(4.61466f, 274.516f), new PointF(4.38269f, 274.804f), new PointF(4.06799f, 274.827f), new PointF(3.77734f, 275.497f));
            gp.CloseFigure();

            gp.StartFigure();
            // A figure at about x 15.3 to 17.3 and y 12.1 to 28.1, near the top of the design.
            gp.AddBezier(new PointF(16.192f, 18.2027f), new PointF(16.084f, 16.3373f), new PointF(16.6694f, 13.4853f), new PointF(15.6174f, 12.0867f));
            gp.AddBezier(new PointF(15.6174f, 12.0867f), new PointF(15.3307f, 13.6467f), new PointF(15.2693f, 15.0974f), new PointF(15.2573f, 16.7707f));
            // A straight line from (15.2573, 16.7707) down to (16.1333, 19.1387).
            gp.AddLine(new PointF(15.2573f, 16.7707f), new PointF(16.1333f, 19.1387f));
            gp.AddBezier(new PointF(16.1333f, 19.1387f), new PointF(16.1333f, 20.6733f), new PointF(15.2067f, 20.764f), new PointF(15.3173f, 22.2707f));
            gp.AddBezier(new PointF(15.3173f, 22.2707f), new PointF(15.5707f, 21.7014f), new PointF(16.8374f, 19.6533f), new PointF(17.0653f, 19.0613f));
            gp.AddBezier(new PointF(17.0653f, 19.0613f), new PointF(17.636f, 21.3773f), new PointF(16.3333f, 25.712f), new PointF(16.4933f, 28.0893f));
            // Climbs from (16.4933, 28.0893), the lowest point, back to (17.2573, 17.684).
            gp.AddBezier(new PointF(16.4933f, 28.0893f), new PointF(18.0453f, 25.2813f), new PointF(17.4613f, 20.8133f), new PointF(17.2573f, 17.684f));
            gp.AddBezier(new PointF(17.2573f, 17.684f), new PointF(16.9627f, 17.9147f), new PointF(16.4147f, 18.056f), new PointF(16.192f, 18.2027f));
            gp.CloseFigure();

            gp.StartFigure();
            // A figure about 0.8 by 5.3 units: a straight line from (19.376, 30.3027) to (19.6707,
            // 31.7733) followed by three curves.
            gp.AddLine(new PointF(19.376f, 30.3027f), new PointF(19.6707f, 31.7733f));
            // Runs down to (20.0293, 35.5747), the lowest point of this figure.
            gp.AddBezier(new PointF(19.6707f, 31.7733f), new PointF(20.084f, 32.7413f), new PointF(19.9333f, 34.308f), new PointF(20.0293f, 35.5747f));
            gp.AddBezier(new PointF(20.0293f, 35.5747f), new PointF(20.46f, 34.2187f), new PointF(20.3014f, 31.9853f), new PointF(20.2147f, 30.3467f));
            gp.AddBezier(new PointF(20.2147f, 30.3467f), new PointF(19.92f, 30.2707f), new PointF(19.6694f, 30.3467f), new PointF(19.376f, 30.3027f));
            // This is the last figure, so the GetBounds call that follows measures every figure,
            // frame included.
            gp.CloseFigure();

            // Taken in design units before the transform; the matrix maps this rectangle onto pos.
            RectangleF rBound = gp.GetBounds();
            // These points are read from pos before the negative-height adjustment further down.
            // For a column with negative height the lower-left target therefore sits above the
            // upper-left one, and the pattern is mirrored vertically while still covering the same
            // vertical span as the adjusted rectangle. Changing the order of the three points
            // would mirror or skew the pattern in the same way.
            PointF[] destPoints = { new PointF(pos.X, pos.Y),
                                    new PointF(pos.X + pos.Width, pos.Y),
                                    new PointF(pos.X, pos.Y + pos.Height)};
            // The three destination points are the targets for rBound's upper-left, upper-right
            // and lower-left corners, so the matrix scales each axis on its own and the pattern's
            // aspect ratio is not kept. Example: with rBound about 34 wide and 290.7 tall and pos
            // 20 by 100, x is scaled by about 0.588 and y by about 0.344, and the design point (0,
            // 0.036) lands on (pos.X, pos.Y).
            m = new Matrix(rBound, destPoints);
            // Transform rewrites the path's points in place. From here on gp is in chart
            // coordinates, and later GetBounds calls see the column rectangle rather than the
            // design space.
            gp.Transform(m);
            // The transform is already baked into the path's points, so the matrix can be released
            // at once.
            m.Dispose();
            
            //back gradient
            Color c = series.Points[pointIndex].BackGradientEndColor;
            // Color equality also compares the name and known-colour state. Only an unset colour
            // equal to Color.Empty switches to BurlyWood; an explicitly set transparent or black
            // colour is kept.
            if (series.Points[pointIndex].BackGradientEndColor == Color.Empty) { c = Color.BurlyWood; }
            // The gradient rectangle is the path's bounds after the transform, in chart
            // coordinates matching the column, so the colour runs across its full width. An angle
            // of 0 makes the gradient horizontal. The left edge gets the colour DarkenColor
            // returns for the point's colour and 25, and the right edge gets the point's colour
            // itself. Bounds of zero width or zero height make the LinearGradientBrush constructor
            // throw, so a column with zero width or height draws nothing and returns here.
            RectangleF gBounds = gp.GetBounds();
            // The path is released before returning; no brush exists yet, so there is nothing else
            // to dispose.
            if (gBounds.Width == 0 || gBounds.Height == 0) { gp.Dispose(); return; }
            // Both ends of the gradient come from the point's Color, one through DarkenColor, so
            // the gradient does not depend on c.
            LinearGradientBrush gb = new LinearGradientBrush(gBounds, DarkenColor(series.Points[pointIndex].Color, 25), series.Points[pointIndex].Color, 0f);

            // c is the point's BackGradientEndColor, or BurlyWood when unset, so that setting
            // recolours only the pattern and not the gradient behind it.
            SolidBrush sb = new SolidBrush(c);
            // Turns a column with negative height into an equivalent one with positive height
            // before the rectangle is filled. Example: Y = 200 with Height = -50 becomes Y = 150
            // with Height = 50, covering the same span from 150 to 200. Only the height is
            // adjusted; the width is used as given.
            if (pos.Height < 0)
            {
                // pos is a RectangleF value parameter, so this change stays inside the method;
                // destPoints and gBounds were already taken before it.
                pos.Height = Math.Abs(pos.Height);
                // Runs after Height has been made positive; in the other order, Y = 200 with
                // Height = -50 would become Y = 250 and move the rectangle below the column's
                // span.
                pos.Y -= pos.Height;
            }
            // The rectangle is filled first so the pattern is painted over the gradient. Swapping
            // the two calls would cover the pattern.
            graph.FillRectangle(gb, pos);
            // FillPath closes every open figure and applies the path's Winding mode. The brush is
            // a single flat colour, so the pattern carries no gradient of its own.
            graph.FillPath(sb, gp);

            // The brushes and the path hold GDI+ handles, released here once both fills have used
            // them.
            gb.Dispose();
            // The solid brush for the pattern, released once FillPath has used it.
            sb.Dispose();
            // The path was rewritten in place by Transform and is released last; the matrix was
            // disposed right after that call.
            gp.Dispose();

        }
    }
}
