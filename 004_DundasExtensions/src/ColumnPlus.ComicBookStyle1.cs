/*
 * Draws one chart data point as a sketched shape inside the rectangle the chart gives it.
 * FillPyramid builds two GDI+ paths in a fixed drawing space: a closed outline made of chained
 * cubic Bezier segments, and a box made of lines and two curves. It turns a negative-height
 * rectangle into a positive one, then stretches each path onto that rectangle with its own affine
 * matrix, giving the box a small slant and inset. The box is filled first with a horizontal
 * gradient based on the point's Color. The outline is then filled on top with a solid colour from
 * the point's BackGradientEndColor, or black.
 */
using System;
using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using System.Drawing;
using Dundas.Charting.WinControl.Formulas;

namespace Dundas.Extensions
{
    public partial class ColumnPlus : IChartType
    {

        #region Private FillPyramid Function

        /// <summary>
        /// Draws the point at pointIndex of series into position on graph, so pointIndex must
        /// address an existing point of series. The shape data is fixed, so only position and the
        /// point's Color and BackGradientEndColor change the result. The steps run in order: build
        /// both paths in drawing space, make position's height positive, map each path onto
        /// position, fill the box, then fill the outline. Because of that order, the outline paints
        /// over the box wherever the two overlap.
        /// </summary>
        private void FillPyramid(ChartGraphics graph, RectangleF position, Series series, int pointIndex, Chart chart)
        {
            // Create the sketched outline path
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);
            // Winding fills every region the outline winds around, including places where its
            // back-and-forth strokes lie over or cross one another. Under Alternate, areas crossed
            // an even number of times would come out as unfilled gaps in the sketch.
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            // Every segment up to CloseFigure belongs to this one figure, so the many pieces below
            // are filled together as a single shape rather than as separate closed pieces.
            path.StartFigure();

            // Each AddBezier takes a start point, two control points and an end point. Every
            // segment here starts exactly where the previous one ended: this one ends at (430.103,
            // 469.997) and the next begins there, so GDI+ adds no joining line. If a start point
            // were changed to differ from the previous end point, a straight connecting line would
            // be inserted into the figure. The raw values are only a drawing space, because the
            // transform below maps the path's bounds onto position.
            path.AddBezier(new PointF(429.784f, 485.485f), new PointF(429.783f, 480.509f), new PointF(429.108f, 474.836f), new PointF(430.103f, 469.997f));
            path.AddBezier(new PointF(430.103f, 469.997f), new PointF(429.253f, 471.574f), new PointF(429.741f, 462.025f), new PointF(429.409f, 461.378f));
            path.AddBezier(new PointF(429.409f, 461.378f), new PointF(428.967f, 453.138f), new PointF(429.931f, 444.674f), new PointF(429.972f, 436.365f));
            path.AddBezier(new PointF(429.972f, 436.365f), new PointF(430.02f, 426.177f), new PointF(429.94f, 415.988f), new PointF(429.949f, 405.802f));
            // Within this first run x stays near 429 to 431 while y falls from about 485 to about
            // 386. Because smaller y is higher on screen, the outline starts by climbing one side
            // of the shape.
            path.AddBezier(new PointF(429.949f, 405.802f), new PointF(429.955f, 401.165f), new PointF(431.392f, 390.35f), new PointF(429.609f, 385.889f));
            // This segment spans less than one unit. Tiny pieces like it add small kinks that make
            // the edge look uneven and sketched, while keeping the chain of shared end points
            // intact.
            path.AddBezier(new PointF(429.609f, 385.889f), new PointF(429.815f, 386.402f), new PointF(430.015f, 386.92f), new PointF(430.212f, 387.438f));
            // From here the segments head left with y staying between about 376 and 391, the
            // smallest y values in the path. After the mapping, those values land along
            // position.Y, the top of the rectangle.
            path.AddBezier(new PointF(430.212f, 387.438f), new PointF(428.78f, 383.692f), new PointF(428.187f, 377.938f), new PointF(424.824f, 378.254f));
            path.AddBezier(new PointF(424.824f, 378.254f), new PointF(418.947f, 378.804f), new PointF(409.017f, 376.812f), new PointF(404.689f, 382.534f));
            path.AddBezier(new PointF(404.689f, 382.534f), new PointF(404.829f, 382.626f), new PointF(401.652f, 380.098f), new PointF(401.508f, 381.817f));
            path.AddBezier(new PointF(401.508f, 381.817f), new PointF(401.005f, 381.398f), new PointF(398.941f, 382.025f), new PointF(398.997f, 382.033f));
            path.AddBezier(new PointF(398.997f, 382.033f), new PointF(398.752f, 382f), new PointF(398.145f, 379.642f), new PointF(396.759f, 379.897f));
            path.AddBezier(new PointF(396.759f, 379.897f), new PointF(395.299f, 380.164f), new PointF(393.835f, 380.522f), new PointF(392.365f, 380.67f));
            path.AddBezier(new PointF(392.365f, 380.67f), new PointF(392.211f, 380.686f), new PointF(389.547f, 380.836f), new PointF(389.561f, 380.798f));
            // The outline turns down here. x stays close to 386 to 389 while y grows to just above
            // 600, among the largest values in the path, so this run reaches the bottom of
            // position after the mapping.
            path.AddBezier(new PointF(389.561f, 380.798f), new PointF(388.659f, 383.118f), new PointF(387.303f, 389.3f), new PointF(387.213f, 390.896f));
            path.AddBezier(new PointF(387.213f, 390.896f), new PointF(387.273f, 391.05f), new PointF(387.645f, 394.458f), new PointF(387.468f, 395.316f));
            // This short segment backtracks slightly upward before the long downward run
            // continues. Such reversals are part of the sketched look and change the filled area
            // very little.
            path.AddBezier(new PointF(387.468f, 395.316f), new PointF(387.308f, 394.95f), new PointF(387.219f, 394.554f), new PointF(387.196f, 394.125f));
            path.AddBezier(new PointF(387.196f, 394.125f), new PointF(386.333f, 404.512f), new PointF(386.863f, 416.046f), new PointF(386.825f, 425.805f));
            path.AddBezier(new PointF(386.825f, 425.805f), new PointF(386.883f, 433.429f), new PointF(386.76f, 441.057f), new PointF(386.916f, 448.68f));
            path.AddBezier(new PointF(386.916f, 448.68f), new PointF(386.968f, 451.146f), new PointF(385.96f, 471.972f), new PointF(387.003f, 472.394f));
            path.AddBezier(new PointF(387.003f, 472.394f), new PointF(387.659f, 472.662f), new PointF(386.492f, 496.57f), new PointF(387.293f, 498.436f));
            path.AddBezier(new PointF(387.293f, 498.436f), new PointF(388.387f, 500.98f), new PointF(387.18f, 508.737f), new PointF(387.008f, 511.618f));
            path.AddBezier(new PointF(387.008f, 511.618f), new PointF(387.117f, 513.752f), new PointF(387.177f, 515.482f), new PointF(387.147f, 517.612f));
            path.AddBezier(new PointF(387.147f, 517.612f), new PointF(387.101f, 520.748f), new PointF(388.111f, 523.252f), new PointF(387.811f, 526.241f));
            // This is another sub-unit backtrack. If a segment like this is deleted, the next
            // segment's start point must be set to the deleted segment's start point, or the chain
            // breaks and GDI+ bridges the gap with a straight line.
            path.AddBezier(new PointF(387.811f, 526.241f), new PointF(387.593f, 526.033f), new PointF(387.376f, 525.826f), new PointF(387.159f, 525.621f));
            path.AddBezier(new PointF(387.159f, 525.621f), new PointF(387.735f, 534.448f), new PointF(387.125f, 543.758f), new PointF(387.399f, 552.256f));
            path.AddBezier(new PointF(387.399f, 552.256f), new PointF(387.583f, 557.956f), new PointF(387.401f, 563.68f), new PointF(387.757f, 569.374f));
            path.AddBezier(new PointF(387.757f, 569.374f), new PointF(388.049f, 574.046f), new PointF(387.333f, 578.62f), new PointF(388.091f, 583.273f));
            path.AddBezier(new PointF(388.091f, 583.273f), new PointF(389.472f, 591.753f), new PointF(386.637f, 599.21f), new PointF(389.801f, 607.412f));
            // Near the bottom, the segments wander between y about 594 and 607. x moves right to
            // about 420 and then back left to about 392 over the following lines, giving a jagged
            // bottom edge.
            path.AddBezier(new PointF(389.801f, 607.412f), new PointF(389.105f, 605.606f), new PointF(392.84f, 607.316f), new PointF(391.609f, 605.086f));
            path.AddBezier(new PointF(391.609f, 605.086f), new PointF(392.075f, 604.904f), new PointF(391.909f, 606.5f), new PointF(392.387f, 605.606f));
            path.AddBezier(new PointF(392.387f, 605.606f), new PointF(392.236f, 606.01f), new PointF(392.088f, 606.418f), new PointF(391.939f, 606.822f));
            // Segments like this one span several units in x with almost no change in y. They make
            // up the longer, nearly level stretches of the jagged bottom edge.
            path.AddBezier(new PointF(391.939f, 606.822f), new PointF(394.728f, 607.149f), new PointF(397.811f, 606.449f), new PointF(400.424f, 606.486f));
            path.AddBezier(new PointF(400.424f, 606.486f), new PointF(401.68f, 606.505f), new PointF(405.548f, 607.101f), new PointF(406.276f, 605.044f));
            path.AddBezier(new PointF(406.276f, 605.044f), new PointF(407.113f, 607.606f), new PointF(410.612f, 605.857f), new PointF(412.049f, 604.961f));
            path.AddBezier(new PointF(412.049f, 604.961f), new PointF(412.064f, 605.241f), new PointF(412.077f, 605.521f), new PointF(412.091f, 605.802f));
            path.AddBezier(new PointF(412.091f, 605.802f), new PointF(413.3f, 604.974f), new PointF(412.885f, 602.041f), new PointF(414.555f, 603.674f));
            path.AddBezier(new PointF(414.555f, 603.674f), new PointF(413.908f, 604.318f), new PointF(413.436f, 605.152f), new PointF(413.14f, 606.189f));
            path.AddBezier(new PointF(413.14f, 606.189f), new PointF(413.784f, 606.44f), new PointF(416.979f, 605.54f), new PointF(417.024f, 604.556f));
            path.AddBezier(new PointF(417.024f, 604.556f), new PointF(417.188f, 604.922f), new PointF(417.211f, 605.306f), new PointF(417.096f, 605.708f));
            path.AddBezier(new PointF(417.096f, 605.708f), new PointF(417.953f, 605.672f), new PointF(418.895f, 604.661f), new PointF(418.728f, 602.95f));
            path.AddBezier(new PointF(418.728f, 602.95f), new PointF(418.563f, 603.298f), new PointF(418.335f, 603.444f), new PointF(418.041f, 603.382f));
            path.AddBezier(new PointF(418.041f, 603.382f), new PointF(418.608f, 600.229f), new PointF(419.38f, 604.136f), new PointF(419.312f, 604.934f));
            path.AddBezier(new PointF(419.312f, 604.934f), new PointF(419.843f, 604.322f), new PointF(420.448f, 603.55f), new PointF(420.857f, 602.805f));
            path.AddBezier(new PointF(420.857f, 602.805f), new PointF(420.307f, 603.344f), new PointF(420.053f, 603.104f), new PointF(420.097f, 602.09f));
            path.AddBezier(new PointF(420.097f, 602.09f), new PointF(419.887f, 602.27f), new PointF(419.677f, 602.456f), new PointF(419.467f, 602.637f));
            path.AddBezier(new PointF(419.467f, 602.637f), new PointF(419.165f, 601.273f), new PointF(417.772f, 601.07f), new PointF(416.604f, 601.853f));
            path.AddBezier(new PointF(416.604f, 601.853f), new PointF(416.741f, 602.164f), new PointF(416.879f, 602.477f), new PointF(417.016f, 602.789f));
            path.AddBezier(new PointF(417.016f, 602.789f), new PointF(415.197f, 602.924f), new PointF(415.568f, 602.761f), new PointF(414.72f, 602.07f));
            path.AddBezier(new PointF(414.72f, 602.07f), new PointF(414.819f, 601.542f), new PointF(414.917f, 601.016f), new PointF(415.016f, 600.486f));
            path.AddBezier(new PointF(415.016f, 600.486f), new PointF(414.783f, 602.212f), new PointF(412.671f, 601.705f), new PointF(412.667f, 601.234f));
            path.AddBezier(new PointF(412.667f, 601.234f), new PointF(412.867f, 601.609f), new PointF(412.844f, 601.934f), new PointF(412.595f, 602.212f));
            path.AddBezier(new PointF(412.595f, 602.212f), new PointF(412.288f, 601.464f), new PointF(412.049f, 600.674f), new PointF(411.881f, 599.844f));
            path.AddBezier(new PointF(411.881f, 599.844f), new PointF(410.685f, 599.902f), new PointF(409.291f, 601.138f), new PointF(408.164f, 599.87f));
            path.AddBezier(new PointF(408.164f, 599.87f), new PointF(405.707f, 600.668f), new PointF(405.199f, 602.404f), new PointF(404.735f, 598.825f));
            path.AddBezier(new PointF(404.735f, 598.825f), new PointF(404.497f, 600.741f), new PointF(401.545f, 599.705f), new PointF(400.336f, 600.013f));
            path.AddBezier(new PointF(400.336f, 600.013f), new PointF(400.768f, 599.578f), new PointF(400.824f, 599.041f), new PointF(400.503f, 598.404f));
            path.AddBezier(new PointF(400.503f, 598.404f), new PointF(399.843f, 599.485f), new PointF(399.009f, 599.91f), new PointF(398f, 599.681f));
            path.AddBezier(new PointF(398f, 599.681f), new PointF(398.008f, 600.129f), new PointF(398.671f, 602.594f), new PointF(397.603f, 602.262f));
            path.AddBezier(new PointF(397.603f, 602.262f), new PointF(397.348f, 600.365f), new PointF(395.933f, 599.15f), new PointF(397.668f, 598.8f));
            path.AddBezier(new PointF(397.668f, 598.8f), new PointF(397.791f, 598.776f), new PointF(399.061f, 595.146f), new PointF(400.088f, 597.46f));
            path.AddBezier(new PointF(400.088f, 597.46f), new PointF(400.988f, 595.828f), new PointF(397.213f, 595.37f), new PointF(397.565f, 597.708f));
            path.AddBezier(new PointF(397.565f, 597.708f), new PointF(397.713f, 598.685f), new PointF(395.788f, 598.852f), new PointF(396.311f, 596.849f));
            path.AddBezier(new PointF(396.311f, 596.849f), new PointF(395.76f, 596.789f), new PointF(395.235f, 596.922f), new PointF(394.735f, 597.256f));
            path.AddBezier(new PointF(394.735f, 597.256f), new PointF(394.535f, 595.226f), new PointF(395.812f, 597.172f), new PointF(396.096f, 595.854f));
            path.AddBezier(new PointF(396.096f, 595.854f), new PointF(395.929f, 595.398f), new PointF(395.26f, 596.037f), new PointF(394.205f, 595.556f));
            path.AddBezier(new PointF(394.205f, 595.556f), new PointF(394.249f, 595.325f), new PointF(394.293f, 595.094f), new PointF(394.339f, 594.864f));
            path.AddBezier(new PointF(394.339f, 594.864f), new PointF(392.84f, 596.898f), new PointF(395.271f, 596.652f), new PointF(392.903f, 597.574f));
            path.AddBezier(new PointF(392.903f, 597.574f), new PointF(392.727f, 598.198f), new PointF(393.892f, 598.412f), new PointF(393.147f, 599.278f));
            path.AddBezier(new PointF(393.147f, 599.278f), new PointF(392.009f, 600.602f), new PointF(391.928f, 598.972f), new PointF(392.165f, 597.781f));
            // The path now climbs with x near 390 to 393, a few units to the right of the downward
            // run drawn earlier. It continues up to y about 389 at the following lines.
            path.AddBezier(new PointF(392.165f, 597.781f), new PointF(392.395f, 597.986f), new PointF(392.577f, 590.002f), new PointF(392.716f, 590.541f));
            path.AddBezier(new PointF(392.716f, 590.541f), new PointF(392.215f, 588.781f), new PointF(391.955f, 578.62f), new PointF(392.448f, 577.445f));
            path.AddBezier(new PointF(392.448f, 577.445f), new PointF(392.261f, 577.73f), new PointF(391.751f, 576.253f), new PointF(391.763f, 574.652f));
            path.AddBezier(new PointF(391.763f, 574.652f), new PointF(392.477f, 572.554f), new PointF(391.411f, 571.318f), new PointF(391.875f, 568.942f));
            path.AddBezier(new PointF(391.875f, 568.942f), new PointF(392.228f, 569.601f), new PointF(392.459f, 569.485f), new PointF(392.571f, 568.596f));
            path.AddBezier(new PointF(392.571f, 568.596f), new PointF(392.171f, 569.404f), new PointF(391.024f, 566.504f), new PointF(391.617f, 566.044f));
            path.AddBezier(new PointF(391.617f, 566.044f), new PointF(391.916f, 565.812f), new PointF(392.257f, 567.362f), new PointF(392.603f, 566.805f));
            path.AddBezier(new PointF(392.603f, 566.805f), new PointF(392.587f, 565.666f), new PointF(392.485f, 564.545f), new PointF(392.299f, 563.44f));
            path.AddBezier(new PointF(392.299f, 563.44f), new PointF(392.091f, 565.316f), new PointF(391.649f, 559.041f), new PointF(391.399f, 561.005f));
            path.AddBezier(new PointF(391.399f, 561.005f), new PointF(391.251f, 559.669f), new PointF(391.225f, 558.329f), new PointF(391.321f, 556.985f));
            path.AddBezier(new PointF(391.321f, 556.985f), new PointF(391.547f, 556.652f), new PointF(389.997f, 553.488f), new PointF(390.06f, 553.589f));
            path.AddBezier(new PointF(390.06f, 553.589f), new PointF(390.329f, 554.01f), new PointF(390.052f, 551.716f), new PointF(390.549f, 551.917f));
            path.AddBezier(new PointF(390.549f, 551.917f), new PointF(391.232f, 552.198f), new PointF(390.984f, 554.144f), new PointF(391.611f, 554.509f));
            path.AddBezier(new PointF(391.611f, 554.509f), new PointF(392.113f, 554.8f), new PointF(392.088f, 553.428f), new PointF(392.361f, 553.076f));
            path.AddBezier(new PointF(392.361f, 553.076f), new PointF(391.645f, 552.562f), new PointF(392.459f, 550.477f), new PointF(392.137f, 549.772f));
            path.AddBezier(new PointF(392.137f, 549.772f), new PointF(392.028f, 550.037f), new PointF(391.237f, 548.141f), new PointF(391.431f, 546.464f));
            path.AddBezier(new PointF(391.431f, 546.464f), new PointF(391.731f, 547.756f), new PointF(391.949f, 545.974f), new PointF(392.189f, 546.498f));
            // Long segments with nearly constant x, such as this one, alternate with many tiny
            // jogs. The jogs keep the climbing edge from looking ruled straight.
            path.AddBezier(new PointF(392.189f, 546.498f), new PointF(393.253f, 539.661f), new PointF(391.171f, 529.904f), new PointF(391.951f, 522.008f));
            path.AddBezier(new PointF(391.951f, 522.008f), new PointF(391.909f, 522.385f), new PointF(391.949f, 515.668f), new PointF(391.859f, 514.337f));
            path.AddBezier(new PointF(391.859f, 514.337f), new PointF(392.235f, 512.528f), new PointF(391.427f, 508.265f), new PointF(391.577f, 507.526f));
            path.AddBezier(new PointF(391.577f, 507.526f), new PointF(392.088f, 505.065f), new PointF(391.871f, 502.012f), new PointF(391.704f, 499.505f));
            path.AddBezier(new PointF(391.704f, 499.505f), new PointF(391.753f, 500.246f), new PointF(391.551f, 500.657f), new PointF(391.096f, 500.733f));
            path.AddBezier(new PointF(391.096f, 500.733f), new PointF(390.337f, 500.213f), new PointF(391.26f, 497.637f), new PointF(391.44f, 499.158f));
            path.AddBezier(new PointF(391.44f, 499.158f), new PointF(392.467f, 494.05f), new PointF(391.451f, 488.274f), new PointF(391.632f, 483.229f));
            path.AddBezier(new PointF(391.632f, 483.229f), new PointF(391.715f, 480.957f), new PointF(391.765f, 477.46f), new PointF(391.091f, 476.186f));
            path.AddBezier(new PointF(391.091f, 476.186f), new PointF(389.764f, 473.682f), new PointF(391.34f, 473.737f), new PointF(391.627f, 471.996f));
            path.AddBezier(new PointF(391.627f, 471.996f), new PointF(390.755f, 468.614f), new PointF(391.74f, 465.648f), new PointF(391.617f, 462.394f));
            path.AddBezier(new PointF(391.617f, 462.394f), new PointF(390.771f, 461.48f), new PointF(391.041f, 455.061f), new PointF(391.491f, 457.668f));
            path.AddBezier(new PointF(391.491f, 457.668f), new PointF(391.676f, 456.045f), new PointF(390.797f, 455.646f), new PointF(391.212f, 453.672f));
            path.AddBezier(new PointF(391.212f, 453.672f), new PointF(391.199f, 453.624f), new PointF(392.032f, 455.726f), new PointF(392.091f, 455.332f));
            path.AddBezier(new PointF(392.091f, 455.332f), new PointF(392.345f, 453.62f), new PointF(392.009f, 448.98f), new PointF(391.569f, 447.442f));
            path.AddBezier(new PointF(391.569f, 447.442f), new PointF(391.564f, 448.281f), new PointF(391.008f, 448.972f), new PointF(390.733f, 449.708f));
            path.AddBezier(new PointF(390.733f, 449.708f), new PointF(390.624f, 448.932f), new PointF(391.268f, 446.05f), new PointF(390.508f, 446.396f));
            path.AddBezier(new PointF(390.508f, 446.396f), new PointF(391.279f, 446.045f), new PointF(390.775f, 443.658f), new PointF(390.663f, 441.709f));
            path.AddBezier(new PointF(390.663f, 441.709f), new PointF(392.743f, 441.414f), new PointF(390.457f, 433.161f), new PointF(390.735f, 431.001f));
            path.AddBezier(new PointF(390.735f, 431.001f), new PointF(391.097f, 431.888f), new PointF(391.193f, 431.48f), new PointF(391.2f, 430.838f));
            path.AddBezier(new PointF(391.2f, 430.838f), new PointF(391.767f, 429.642f), new PointF(391.379f, 420.77f), new PointF(391.428f, 419.302f));
            path.AddBezier(new PointF(391.428f, 419.302f), new PointF(391.503f, 417.082f), new PointF(390.719f, 413.528f), new PointF(391.457f, 411.322f));
            path.AddBezier(new PointF(391.457f, 411.322f), new PointF(391.264f, 411.522f), new PointF(391.068f, 411.718f), new PointF(390.875f, 411.916f));
            path.AddBezier(new PointF(390.875f, 411.916f), new PointF(390.887f, 411.84f), new PointF(390.669f, 405.734f), new PointF(390.885f, 406.024f));
            path.AddBezier(new PointF(390.885f, 406.024f), new PointF(391.048f, 406.501f), new PointF(391.157f, 406.998f), new PointF(391.216f, 407.52f));
            path.AddBezier(new PointF(391.216f, 407.52f), new PointF(391.816f, 405.754f), new PointF(391.337f, 401.666f), new PointF(390.827f, 400.8f));
            path.AddBezier(new PointF(390.827f, 400.8f), new PointF(390.211f, 399.753f), new PointF(390.875f, 397.78f), new PointF(391.072f, 396.674f));
            path.AddBezier(new PointF(391.072f, 396.674f), new PointF(391.169f, 396.138f), new PointF(390.903f, 391.889f), new PointF(391.384f, 394.566f));
            path.AddBezier(new PointF(391.384f, 394.566f), new PointF(391.463f, 393.47f), new PointF(391.431f, 392.382f), new PointF(391.288f, 391.3f));
            // At the top of the climb, the path heads right with y near 389 to 392 until about x
            // 405, where the diagonal strokes begin.
            path.AddBezier(new PointF(391.288f, 391.3f), new PointF(392.453f, 390.853f), new PointF(392.331f, 389.538f), new PointF(393.419f, 389.297f));
            path.AddBezier(new PointF(393.419f, 389.297f), new PointF(393.233f, 393.798f), new PointF(395.079f, 389.757f), new PointF(396.471f, 389.5f));
            path.AddBezier(new PointF(396.471f, 389.5f), new PointF(396.739f, 389.465f), new PointF(396.549f, 392.404f), new PointF(397.728f, 390.404f));
            path.AddBezier(new PointF(397.728f, 390.404f), new PointF(397.817f, 390.844f), new PointF(398.579f, 390.564f), new PointF(398.729f, 392.077f));
            path.AddBezier(new PointF(398.729f, 392.077f), new PointF(399.277f, 391.844f), new PointF(399.669f, 391.362f), new PointF(399.904f, 390.637f));
            path.AddBezier(new PointF(399.904f, 390.637f), new PointF(401.132f, 391.422f), new PointF(402.888f, 390.969f), new PointF(404.068f, 390.236f));
            path.AddBezier(new PointF(404.068f, 390.236f), new PointF(403.603f, 390.842f), new PointF(404.919f, 389.62f), new PointF(405.308f, 390.065f));
            // From here to the right-side climb, the path zigzags. Each run goes diagonally
            // down-left and then back up-right, between x about 398 and 428, while the turning
            // points step down the shape from y about 390 to about 600. Clusters of tiny segments
            // at each turn form small hooks at the stroke ends.
            path.AddBezier(new PointF(405.308f, 390.065f), new PointF(403.601f, 395.934f), new PointF(400.245f, 401.112f), new PointF(399.501f, 407.513f));
            path.AddBezier(new PointF(399.501f, 407.513f), new PointF(399.656f, 406.861f), new PointF(399.811f, 406.209f), new PointF(399.967f, 405.557f));
            path.AddBezier(new PointF(399.967f, 405.557f), new PointF(400.123f, 405.054f), new PointF(399.495f, 409.336f), new PointF(399.461f, 408.05f));
            path.AddBezier(new PointF(399.461f, 408.05f), new PointF(399.173f, 409.666f), new PointF(398.728f, 411.248f), new PointF(398.728f, 413.092f));
            path.AddBezier(new PointF(398.728f, 413.092f), new PointF(398.801f, 413.061f), new PointF(398.851f, 413.021f), new PointF(398.908f, 412.985f));
            path.AddBezier(new PointF(398.908f, 412.985f), new PointF(398.871f, 413.094f), new PointF(398.817f, 413.178f), new PointF(398.675f, 413.324f));
            path.AddBezier(new PointF(398.675f, 413.324f), new PointF(399.432f, 414.04f), new PointF(400.149f, 410.798f), new PointF(400.217f, 410.237f));
            path.AddBezier(new PointF(400.217f, 410.237f), new PointF(400.289f, 410.201f), new PointF(400.752f, 409.29f), new PointF(401.465f, 407.868f));
            path.AddBezier(new PointF(401.465f, 407.868f), new PointF(401.416f, 407.858f), new PointF(401.363f, 407.834f), new PointF(401.305f, 407.796f));
            path.AddBezier(new PointF(401.305f, 407.796f), new PointF(401.331f, 407.52f), new PointF(401.455f, 407.397f), new PointF(401.631f, 407.538f));
            // This is one of the up-right diagonals. It ends near the top edge at (412.263,
            // 388.894) before the next short hooks and the following down-left run.
            path.AddBezier(new PointF(401.631f, 407.538f), new PointF(403.961f, 402.89f), new PointF(408.692f, 393.429f), new PointF(412.263f, 388.894f));
            path.AddBezier(new PointF(412.263f, 388.894f), new PointF(411.747f, 391.217f), new PointF(413.429f, 389.798f), new PointF(413.788f, 388.83f));
            path.AddBezier(new PointF(413.788f, 388.83f), new PointF(413.569f, 388.818f), new PointF(413.451f, 388.976f), new PointF(413.436f, 389.297f));
            path.AddBezier(new PointF(413.436f, 389.297f), new PointF(412.705f, 388.078f), new PointF(414.843f, 387.57f), new PointF(415.556f, 387.482f));
            // This is a long down-left diagonal, from (415.556, 387.482) to (402.004, 423.298).
            // Its control points pull the stroke, so it is not a straight line between those ends.
            path.AddBezier(new PointF(415.556f, 387.482f), new PointF(413.797f, 388.692f), new PointF(402.74f, 419.477f), new PointF(402.004f, 423.298f));
            path.AddBezier(new PointF(402.004f, 423.298f), new PointF(401.984f, 423.366f), new PointF(402.971f, 419.758f), new PointF(403.003f, 420.249f));
            path.AddBezier(new PointF(403.003f, 420.249f), new PointF(403.211f, 423.538f), new PointF(400.835f, 427.712f), new PointF(400.276f, 431.533f));
            path.AddBezier(new PointF(400.276f, 431.533f), new PointF(400.368f, 431.218f), new PointF(401.103f, 429.944f), new PointF(401.088f, 429.977f));
            path.AddBezier(new PointF(401.088f, 429.977f), new PointF(400.881f, 431.176f), new PointF(400.416f, 431.434f), new PointF(400.179f, 431.888f));
            path.AddBezier(new PointF(400.179f, 431.888f), new PointF(401.223f, 432.228f), new PointF(402.464f, 427.176f), new PointF(402.781f, 426.205f));
            path.AddBezier(new PointF(402.781f, 426.205f), new PointF(402.777f, 426.205f), new PointF(402.677f, 426.633f), new PointF(402.689f, 426.722f));
            path.AddBezier(new PointF(402.689f, 426.722f), new PointF(403.341f, 425.101f), new PointF(404.024f, 423.473f), new PointF(404.713f, 421.837f));
            path.AddBezier(new PointF(404.713f, 421.837f), new PointF(404.621f, 422.01f), new PointF(404.495f, 422.058f), new PointF(404.357f, 422.053f));
            path.AddBezier(new PointF(404.357f, 422.053f), new PointF(404.425f, 421.66f), new PointF(404.607f, 421.382f), new PointF(404.831f, 421.357f));
            path.AddBezier(new PointF(404.831f, 421.357f), new PointF(404.821f, 421.493f), new PointF(404.8f, 421.598f), new PointF(404.777f, 421.689f));
            path.AddBezier(new PointF(404.777f, 421.689f), new PointF(406.005f, 418.773f), new PointF(407.26f, 415.838f), new PointF(408.456f, 412.87f));
            path.AddBezier(new PointF(408.456f, 412.87f), new PointF(410.615f, 407.514f), new PointF(413.036f, 402.252f), new PointF(415.367f, 397.041f));
            // The up-right diagonals reach further right as the zigzag proceeds. This one ends at
            // x 419.756, and later ones end at about x 426.
            path.AddBezier(new PointF(415.367f, 397.041f), new PointF(416.953f, 393.493f), new PointF(419.175f, 390.777f), new PointF(419.756f, 386.493f));
            path.AddBezier(new PointF(419.756f, 386.493f), new PointF(419.963f, 387.085f), new PointF(419.972f, 387.684f), new PointF(419.783f, 388.29f));
            path.AddBezier(new PointF(419.783f, 388.29f), new PointF(421.548f, 387.985f), new PointF(422.08f, 385.316f), new PointF(424.072f, 384.98f));
            path.AddBezier(new PointF(424.072f, 384.98f), new PointF(424.333f, 386.116f), new PointF(423.249f, 387.79f), new PointF(424.812f, 388.293f));
            path.AddBezier(new PointF(424.812f, 388.293f), new PointF(424.432f, 389.137f), new PointF(423.964f, 389.872f), new PointF(423.405f, 390.494f));
            path.AddBezier(new PointF(423.405f, 390.494f), new PointF(423.952f, 389.816f), new PointF(422.005f, 393.55f), new PointF(421.267f, 394.388f));
            path.AddBezier(new PointF(421.267f, 394.388f), new PointF(419.42f, 396.474f), new PointF(418.251f, 401.417f), new PointF(417.133f, 404.328f));
            path.AddBezier(new PointF(417.133f, 404.328f), new PointF(413.619f, 413.482f), new PointF(409.252f, 422.762f), new PointF(407.028f, 432.7f));
            path.AddBezier(new PointF(407.028f, 432.7f), new PointF(407.019f, 432.728f), new PointF(408.215f, 428.834f), new PointF(408.227f, 429.269f));
            path.AddBezier(new PointF(408.227f, 429.269f), new PointF(408.324f, 432.99f), new PointF(405.592f, 437.646f), new PointF(404.84f, 441.826f));
            path.AddBezier(new PointF(404.84f, 441.826f), new PointF(404.975f, 441.398f), new PointF(405.744f, 440.112f), new PointF(405.776f, 440.04f));
            path.AddBezier(new PointF(405.776f, 440.04f), new PointF(405.519f, 441.289f), new PointF(405.028f, 441.726f), new PointF(404.721f, 442.228f));
            path.AddBezier(new PointF(404.721f, 442.228f), new PointF(405.923f, 442.458f), new PointF(407.339f, 436.941f), new PointF(407.748f, 435.729f));
            path.AddBezier(new PointF(407.748f, 435.729f), new PointF(407.687f, 435.913f), new PointF(407.647f, 436.105f), new PointF(407.629f, 436.305f));
            path.AddBezier(new PointF(407.629f, 436.305f), new PointF(409.088f, 432.749f), new PointF(410.749f, 429.382f), new PointF(412.268f, 425.71f));
            // As the zigzag moves down the shape, the up-right runs end at around x 426, close to
            // the right-side climb. The down-left runs end between about x 404 and 421.
            path.AddBezier(new PointF(412.268f, 425.71f), new PointF(416.555f, 415.349f), new PointF(422.239f, 405.706f), new PointF(426.192f, 395.208f));
            path.AddBezier(new PointF(426.192f, 395.208f), new PointF(426.241f, 397.65f), new PointF(427.153f, 408.654f), new PointF(425.252f, 409.34f));
            path.AddBezier(new PointF(425.252f, 409.34f), new PointF(422.883f, 410.025f), new PointF(422.161f, 416.216f), new PointF(420.896f, 418.553f));
            path.AddBezier(new PointF(420.896f, 418.553f), new PointF(416.479f, 426.728f), new PointF(412.419f, 438.464f), new PointF(410.241f, 448.19f));
            path.AddBezier(new PointF(410.241f, 448.19f), new PointF(410.232f, 448.218f), new PointF(411.427f, 444.325f), new PointF(411.439f, 444.761f));
            path.AddBezier(new PointF(411.439f, 444.761f), new PointF(411.536f, 448.481f), new PointF(408.24f, 457.214f), new PointF(407.933f, 457.716f));
            path.AddBezier(new PointF(407.933f, 457.716f), new PointF(409.129f, 457.957f), new PointF(410.553f, 452.425f), new PointF(410.961f, 451.218f));
            path.AddBezier(new PointF(410.961f, 451.218f), new PointF(410.9f, 451.404f), new PointF(410.86f, 451.593f), new PointF(410.843f, 451.793f));
            path.AddBezier(new PointF(410.843f, 451.793f), new PointF(415.616f, 440.157f), new PointF(420.677f, 427.76f), new PointF(426.311f, 416.702f));
            path.AddBezier(new PointF(426.311f, 416.702f), new PointF(426.431f, 418.556f), new PointF(426.328f, 420.54f), new PointF(426.772f, 422.328f));
            path.AddBezier(new PointF(426.772f, 422.328f), new PointF(426.731f, 422.384f), new PointF(426.065f, 421.709f), new PointF(426.561f, 424.032f));
            path.AddBezier(new PointF(426.561f, 424.032f), new PointF(426.811f, 425.196f), new PointF(426.295f, 425.604f), new PointF(426.324f, 426.477f));
            path.AddBezier(new PointF(426.324f, 426.477f), new PointF(427.373f, 429.908f), new PointF(424.812f, 433.961f), new PointF(423.629f, 436.768f));
            path.AddBezier(new PointF(423.629f, 436.768f), new PointF(419.723f, 444.349f), new PointF(416.084f, 454.79f), new PointF(414.095f, 463.677f));
            path.AddBezier(new PointF(414.095f, 463.677f), new PointF(414.087f, 463.708f), new PointF(415.281f, 459.816f), new PointF(415.293f, 460.248f));
            path.AddBezier(new PointF(415.293f, 460.248f), new PointF(415.391f, 463.973f), new PointF(412.659f, 468.621f), new PointF(411.907f, 472.808f));
            path.AddBezier(new PointF(411.907f, 472.808f), new PointF(412.041f, 472.377f), new PointF(412.811f, 471.093f), new PointF(412.843f, 471.017f));
            path.AddBezier(new PointF(412.843f, 471.017f), new PointF(412.588f, 472.269f), new PointF(412.095f, 472.706f), new PointF(411.788f, 473.208f));
            path.AddBezier(new PointF(411.788f, 473.208f), new PointF(412.988f, 473.436f), new PointF(414.407f, 467.92f), new PointF(414.815f, 466.708f));
            path.AddBezier(new PointF(414.815f, 466.708f), new PointF(414.753f, 466.89f), new PointF(414.713f, 467.084f), new PointF(414.697f, 467.284f));
            path.AddBezier(new PointF(414.697f, 467.284f), new PointF(415.436f, 465.478f), new PointF(416.145f, 464.004f), new PointF(416.937f, 462.236f));
            path.AddBezier(new PointF(416.937f, 462.236f), new PointF(418.899f, 457.849f), new PointF(420.66f, 453.308f), new PointF(422.583f, 448.892f));
            path.AddBezier(new PointF(422.583f, 448.892f), new PointF(423.853f, 446.018f), new PointF(425.867f, 443.242f), new PointF(426.216f, 439.789f));
            path.AddBezier(new PointF(426.216f, 439.789f), new PointF(426.215f, 443.45f), new PointF(426.229f, 447.11f), new PointF(426.292f, 450.766f));
            path.AddBezier(new PointF(426.292f, 450.766f), new PointF(426.363f, 454.962f), new PointF(424.176f, 458.478f), new PointF(422.851f, 462.261f));
            path.AddBezier(new PointF(422.851f, 462.261f), new PointF(420.808f, 468.094f), new PointF(418.263f, 474.088f), new PointF(416.879f, 480.27f));
            path.AddBezier(new PointF(416.879f, 480.27f), new PointF(416.869f, 480.298f), new PointF(418.065f, 476.413f), new PointF(418.077f, 476.84f));
            path.AddBezier(new PointF(418.077f, 476.84f), new PointF(418.175f, 480.562f), new PointF(415.443f, 485.217f), new PointF(414.691f, 489.398f));
            path.AddBezier(new PointF(414.691f, 489.398f), new PointF(414.827f, 488.968f), new PointF(415.592f, 487.686f), new PointF(415.627f, 487.61f));
            path.AddBezier(new PointF(415.627f, 487.61f), new PointF(415.371f, 488.862f), new PointF(414.879f, 489.298f), new PointF(414.572f, 489.798f));
            path.AddBezier(new PointF(414.572f, 489.798f), new PointF(415.768f, 490.04f), new PointF(417.192f, 484.508f), new PointF(417.599f, 483.301f));
            path.AddBezier(new PointF(417.599f, 483.301f), new PointF(417.537f, 483.485f), new PointF(417.497f, 483.677f), new PointF(417.48f, 483.876f));
            path.AddBezier(new PointF(417.48f, 483.876f), new PointF(420.199f, 477.25f), new PointF(423.137f, 470.338f), new PointF(426.145f, 463.786f));
            path.AddBezier(new PointF(426.145f, 463.786f), new PointF(426.225f, 467.604f), new PointF(425.059f, 473.31f), new PointF(426.119f, 476.998f));
            path.AddBezier(new PointF(426.119f, 476.998f), new PointF(426.039f, 484.101f), new PointF(421.12f, 492.174f), new PointF(419.448f, 499.63f));
            path.AddBezier(new PointF(419.448f, 499.63f), new PointF(419.44f, 499.656f), new PointF(420.636f, 495.773f), new PointF(420.645f, 496.201f));
            path.AddBezier(new PointF(420.645f, 496.201f), new PointF(420.745f, 499.925f), new PointF(418.012f, 504.578f), new PointF(417.259f, 508.761f));
            path.AddBezier(new PointF(417.259f, 508.761f), new PointF(417.393f, 508.34f), new PointF(418.165f, 507.042f), new PointF(418.197f, 506.972f));
            path.AddBezier(new PointF(418.197f, 506.972f), new PointF(417.94f, 508.224f), new PointF(417.448f, 508.658f), new PointF(417.141f, 509.161f));
            path.AddBezier(new PointF(417.141f, 509.161f), new PointF(418.343f, 509.393f), new PointF(419.757f, 503.874f), new PointF(420.169f, 502.664f));
            path.AddBezier(new PointF(420.169f, 502.664f), new PointF(420.107f, 502.846f), new PointF(420.068f, 503.037f), new PointF(420.049f, 503.236f));
            path.AddBezier(new PointF(420.049f, 503.236f), new PointF(422.016f, 498.446f), new PointF(424.256f, 493.688f), new PointF(426.283f, 488.768f));
            // Lower in the zigzag, the runs get steeper. This one starts and ends at about x 425
            // to 426 while covering about 17 units of y.
            path.AddBezier(new PointF(426.283f, 488.768f), new PointF(426.429f, 494.944f), new PointF(427.056f, 500.285f), new PointF(424.968f, 505.829f));
            path.AddBezier(new PointF(424.968f, 505.829f), new PointF(423.443f, 509.882f), new PointF(417.943f, 523.241f), new PointF(417.191f, 527.424f));
            path.AddBezier(new PointF(417.191f, 527.424f), new PointF(417.327f, 526.993f), new PointF(419.449f, 526.406f), new PointF(419.48f, 526.332f));
            path.AddBezier(new PointF(419.48f, 526.332f), new PointF(419.224f, 527.584f), new PointF(418.733f, 528.021f), new PointF(418.425f, 528.521f));
            path.AddBezier(new PointF(418.425f, 528.521f), new PointF(419.628f, 528.752f), new PointF(425.036f, 514.297f), new PointF(426.813f, 509.961f));
            path.AddBezier(new PointF(426.813f, 509.961f), new PointF(427.023f, 513.901f), new PointF(427.641f, 519.241f), new PointF(426.976f, 522.609f));
            path.AddBezier(new PointF(426.976f, 522.609f), new PointF(428.029f, 525.581f), new PointF(424.2f, 531.429f), new PointF(423.517f, 534.485f));
            path.AddBezier(new PointF(423.517f, 534.485f), new PointF(423.508f, 534.512f), new PointF(421.517f, 543.509f), new PointF(421.209f, 544.01f));
            path.AddBezier(new PointF(421.209f, 544.01f), new PointF(422.407f, 544.253f), new PointF(425.36f, 534.292f), new PointF(427.128f, 534.109f));
            path.AddBezier(new PointF(427.128f, 534.109f), new PointF(426.656f, 540.649f), new PointF(426.387f, 546.065f), new PointF(425.016f, 552.181f));
            path.AddBezier(new PointF(425.016f, 552.181f), new PointF(425.008f, 552.208f), new PointF(426.203f, 548.322f), new PointF(426.213f, 548.752f));
            path.AddBezier(new PointF(426.213f, 548.752f), new PointF(426.312f, 552.474f), new PointF(423.58f, 557.129f), new PointF(422.827f, 561.312f));
            path.AddBezier(new PointF(422.827f, 561.312f), new PointF(422.961f, 560.89f), new PointF(423.733f, 559.594f), new PointF(423.764f, 559.522f));
            path.AddBezier(new PointF(423.764f, 559.522f), new PointF(423.508f, 560.773f), new PointF(423.016f, 561.208f), new PointF(422.708f, 561.71f));
            path.AddBezier(new PointF(422.708f, 561.71f), new PointF(423.911f, 561.942f), new PointF(426.181f, 554.093f), new PointF(426.485f, 553.554f));
            path.AddBezier(new PointF(426.485f, 553.554f), new PointF(426.6f, 558.636f), new PointF(426.617f, 562.692f), new PointF(426.701f, 567.594f));
            path.AddBezier(new PointF(426.701f, 567.594f), new PointF(426.744f, 570.078f), new PointF(427.056f, 573.492f), new PointF(426.552f, 575.873f));
            path.AddBezier(new PointF(426.552f, 575.873f), new PointF(426.151f, 577.772f), new PointF(425.3f, 578.917f), new PointF(426.637f, 577.29f));
            path.AddBezier(new PointF(426.637f, 577.29f), new PointF(426.635f, 578.258f), new PointF(426.187f, 578.461f), new PointF(425.937f, 578.838f));
            path.AddBezier(new PointF(425.937f, 578.838f), new PointF(426.045f, 578.769f), new PointF(426.544f, 578.556f), new PointF(426.631f, 578.426f));
            // This segment spans about 21 units of y with x near 426, almost a straight vertical
            // piece just inside the right-side climb.
            path.AddBezier(new PointF(426.631f, 578.426f), new PointF(426.627f, 581.898f), new PointF(425.771f, 592.873f), new PointF(426.543f, 599.977f));
            path.AddBezier(new PointF(426.543f, 599.977f), new PointF(426.676f, 601.204f), new PointF(420.953f, 597.825f), new PointF(422.549f, 603.88f));
            path.AddBezier(new PointF(422.549f, 603.88f), new PointF(423.691f, 596.552f), new PointF(428.069f, 605.873f), new PointF(428.861f, 606.21f));
            // The last segments climb with x near 428 to 431 from the bottom back up to (429.784,
            // 485.485). That point is the exact start of the first segment, so the figure ends
            // where it began.
            path.AddBezier(new PointF(428.861f, 606.21f), new PointF(428.276f, 589.928f), new PointF(428.773f, 573.436f), new PointF(429.556f, 557.18f));
            path.AddBezier(new PointF(429.556f, 557.18f), new PointF(430.003f, 547.917f), new PointF(429.479f, 538.388f), new PointF(429.616f, 529.082f));
            path.AddBezier(new PointF(429.616f, 529.082f), new PointF(429.791f, 517.306f), new PointF(430.22f, 505.538f), new PointF(430.123f, 493.758f));
            path.AddBezier(new PointF(430.123f, 493.758f), new PointF(430.271f, 492.081f), new PointF(430.233f, 489.208f), new PointF(429.741f, 487.941f));
            path.AddBezier(new PointF(429.741f, 487.941f), new PointF(429.381f, 487.016f), new PointF(429.659f, 482.956f), new PointF(429.784f, 485.485f));
            // The last end point already equals the first start point, so the closing segment that
            // CloseFigure implies has zero length and adds no visible edge.
            path.CloseFigure();


            // The box is a second, independent path. It is mapped using its own bounds below, so
            // its coordinates only need to be consistent with each other, not with the outline's.
            System.Drawing.Drawing2D.GraphicsPath boxBolt = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
            // The box figure is never closed. FillPath treats an open figure as closed, so the
            // box's left side is the implied straight edge from the last point (390, 604) back to
            // the first point (391, 384.5).
            boxBolt.StartFigure();
            // Each AddLine and AddBezier here starts where the previous element ended, so the box
            // edge is one connected chain. It runs right along the top, down the right side, and
            // back left along the bottom, which is clockwise on screen.
            boxBolt.AddLine(new PointF(391, 384.5f), new PointF(400, 385));

            // Line from Top Left of Box to the Right
            boxBolt.AddLine(new PointF(400, 385), new PointF(404.5f, 385));
            // The top edge is not level: y goes from 385 to 383 and then to 382. Smaller y is
            // higher on screen, so the top rises slightly toward the right.
            boxBolt.AddLine(new PointF(404.5f, 385), new PointF(410.5f, 383));
            // The first control point equals the start point, so this curve leaves (410.5, 383)
            // heading toward (418.5, 382) and eases into (420, 382). The next curve does the
            // reverse, with its second control point equal to its end point.
            boxBolt.AddBezier(new PointF(410.5f, 383), new PointF(410.5f, 383), new PointF(418.5f, 382), new PointF(420f, 382));
            boxBolt.AddBezier(new PointF(420, 382), new PointF(421.5f, 382), new PointF(424.5f, 382), new PointF(424.5f, 382));
            // The top-right corner is cut with two short lines, (424.5, 382) to (426.5, 383.5) to
            // (427.5, 389), instead of a right angle. The right side then drops straight to y
            // 602.5.
            boxBolt.AddLine(new PointF(424.5f, 382), new PointF(426.5f, 383.5f));
            boxBolt.AddLine(new PointF(426.5f, 383.5f), new PointF(427.5f, 389));
            // Straight down to the bottom of the box
            boxBolt.AddLine(new PointF(427.5f, 389), new PointF(427.5f, 602.5f));

            // Along the bottom of the box back to the left
            boxBolt.AddLine(new PointF(427.5f, 602.5f), new PointF(390, 604));

            // Swap height if negative
            if (position.Height < 0)
            {
                // RectangleF is a struct passed by value, so these changes affect only this
                // method's copy. Height must be made positive before Y is moved. For example, with
                // Y 200 and Height -50, Height becomes 50 and Y becomes 150, covering y 150 to 200
                // as before. Moving Y first would subtract -50 and give 250, shifting the shape
                // down by the full height.
                position.Height = Math.Abs(position.Height);
                position.Y = position.Y - position.Height;
            }

            // Map the path onto the point's rectangle
            RectangleF bounds = path.GetBounds();
            // One variable holds the outline's matrix and later the box's matrix. Each matrix is
            // disposed right after its Transform call and before the variable is reassigned.
            System.Drawing.Drawing2D.Matrix matrix;
            // Matrix(RectangleF, PointF[]) builds the affine transform that sends the rectangle's
            // upper-left, upper-right and lower-left corners to the three array entries, in that
            // order. The array must hold exactly three points.
            PointF[] points = new PointF[3];
            points[0] = new PointF(position.X, position.Y);
            points[1] = new PointF(position.X + position.Width, position.Y);
            points[2] = new PointF(position.X, position.Y + position.Height);
            // The outline's bounds go to position's top-left, top-right and bottom-left corners,
            // so x and y are scaled separately with no shear and the shape fills position exactly.
            // For example, if the bounds were 44 wide and position 22 wide, each x offset from the
            // bounds' left edge would be halved and added to position.X.
            matrix = new System.Drawing.Drawing2D.Matrix(bounds, points);
            // Transform rewrites the path's points in place. From here on the path is in chart
            // coordinates and the drawing-space values are no longer available.
            path.Transform(matrix);
            matrix.Dispose();

            // Map the box onto the point's rectangle
            RectangleF boxBoltBounds = boxBolt.GetBounds();
            PointF[] pointsBox = new PointF[3];
            // The box targets are offset from position's corners. The top-left goes 4 units below
            // position.Y, and the top-right goes 2 units left of the right edge but at position.Y.
            // The fourth corner follows as points[1] + points[2] - points[0], which is (X + Width
            // - 2, Y + Height - 4). The box is therefore a parallelogram whose top and bottom rise
            // 4 units from left to right, with its right side 2 units inside position.
            pointsBox[0] = new PointF(position.X, position.Y + 4);
            pointsBox[1] = new PointF(position.X - 2 + position.Width, position.Y);
            pointsBox[2] = new PointF(position.X, position.Y + position.Height);
            matrix = new System.Drawing.Drawing2D.Matrix(boxBoltBounds, pointsBox);
            // As with the outline, the box's points are replaced by chart coordinates. The brush
            // below therefore measures the box after this change.
            boxBolt.Transform(matrix);
            matrix.Dispose();


            // Fill the box
            if (series.Points[pointIndex].Color != Color.Transparent)
            {
                // The gradient rectangle is read from the already transformed box, so the colour
                // change spans the box's on-screen width. An angle of 0 runs the gradient left to
                // right. It starts at the point's Color and ends at the colour GetColorWithAlpha
                // returns for that Color and 100. When the point's Color equals Color.Transparent,
                // this block is skipped and only the outline is drawn.
                System.Drawing.Drawing2D.LinearGradientBrush boxHighlightBrush = new System.Drawing.Drawing2D.LinearGradientBrush(boxBolt.GetBounds(), series.Points[pointIndex].Color, GetColorWithAlpha(series.Points[pointIndex].Color, 100), 0f);
                // The box is filled before the outline, so the outline's later fill covers the box
                // wherever the two overlap.
                graph.FillPath(boxHighlightBrush, boxBolt);
                // The brush holds a GDI+ resource and is disposed immediately after its single
                // use.
                boxHighlightBrush.Dispose();
            }

            // The outline uses a solid brush, not a gradient. Its colour is chosen from the
            // point's BackGradientEndColor just below.
            System.Drawing.SolidBrush pyramidBrush;

            // The point's Color styles the box and its BackGradientEndColor styles the outline, so
            // the two can be set separately. When BackGradientEndColor equals Color.Empty, the
            // outline falls back to black.
            if (series.Points[pointIndex].BackGradientEndColor != Color.Empty)
            {
                // The brush is created here and disposed after the fill below, whichever branch
                // chose its colour.
                pyramidBrush = new System.Drawing.SolidBrush(series.Points[pointIndex].BackGradientEndColor);
            }
            else
            {
                // Black is used whenever no gradient end colour is set, so the outline is still
                // visible even when the box is transparent.
                pyramidBrush = new System.Drawing.SolidBrush(Color.Black);
            }

            // The outline is filled with the Winding mode set at the start, so its overlapping
            // strokes come out solid. Being filled last, it sits on top of the box.
            graph.FillPath(pyramidBrush, path);
            pyramidBrush.Dispose();

            // Clean up graphics paths
            boxBolt.Dispose();
            // Both paths are disposed only after both fills, because each is used until its
            // FillPath call. The matrices and brushes were already released where they were last
            // used.
            path.Dispose();
        }
        #endregion
    }
}
