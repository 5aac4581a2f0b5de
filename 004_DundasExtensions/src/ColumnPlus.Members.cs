using System;
using System.Drawing;
using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;

namespace Dundas.Extensions
{
    // The members ColumnPlus's Paint and its painters call under names no piece holds. Most are in the
    // pieces under another name with the same shape, and forward to it; the rest are written here.
    public partial class ColumnPlus : IChartType
    {
        // Bar geometry, hit-test coordinates and the column outline of ColumnPlus.BorderShadowGeometry.cs.
        RectangleF GetBarRect(int point, int series, int columns, ChartGraphics g, Chart c) => GetPillarRectangle(point, series, columns, g, c);
        int GetSeriesByChartType(SeriesCollection list, Series s, string type) => GetSeriesCount(list, s, type);
        void SaveCoordinantsCustom(ChartGraphics g, RectangleF r, out float[] coords) => DarkerDecomposition(g, r, out coords);
        static PointF[] GenerateColumn(RectangleF r) => GetPillarPath(r);

        // Paint's steps around the bar: ColumnPlus.BorderShadowGeometry.cs's shadow (under the bar) and
        // border (over it), which read the series' DrawingStyle to choose a rectangle or the column outline.
        void SaveCoordinants(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawShadow(g, r, s, i, c);
        void DrawDataPointLabel(ChartGraphics g, RectangleF r, Series s, Chart c, DataPoint p) => DrawBorder(g, r, s, c, p);

        // The style painters: the pieces hold them in the order of ChartExDrawingStyle
        // (ColumnPlus.ComicBookStyle1.cs and ColumnPlus.ComicBookStyle2.cs the two sketched comic-book bars,
        // ColumnPlus.GradientStyles.cs Default … Fog, ColumnPlus.SnowStyle.cs Snow, ColumnPlus.WoodStyle.cs Wood,
        // ColumnPlus.GlazedBarberRacingStyles.cs Glazed, Barber, Racing), and ColumnPlus.TestStyle.cs's random
        // gradients are the "Test" style that the enum leaves out.
        void DrawComicBookBar_Style1(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => FillPyramid(g, r, s, i, c);
        void DrawDefaultBar(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnWWpretty(g, r, s, i, c);
        void DrawGleam(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnGradient1(g, r, s, i, c);
        void DrawChapeau(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnGradient2(g, r, s, i, c);
        void DrawGemstone(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnRounded3D(g, r, s, i, c);
        void DrawPolished(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnRounded3DC4(g, r, s, i, c);
        void DrawLightSource(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnC4(g, r, s, i, c);
        void DrawFog(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawColumnDiagonalGradient(g, r, s, i, c);
        void DrawSnow(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawNewPath(g, r, s, i, c);
        void DrawWood(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => drawBar(g, r, s, i, c);
        void DrawGlazed(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawMarkerLeft(g, r, s, i, c);
        void DrawBarber(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawMarkerRight(g, r, s, i, c);
        void DrawRacing(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => DrawMarkerCenter(g, r, s, i, c);
        void DrawTest(ChartGraphics g, RectangleF r, Series s, int i, Chart c) => Paint(g, r, s, i, c);

        // The Edged style's hexagon: the column with both top corners cut off by 15 % of its width, the
        // inset DrawEdged gives the inner face, so the outer one shows as a bevel around it.
        static PointF[] Poly3DTop(RectangleF r)
        {
            float e = Math.Min(r.Width * 0.15f, r.Height);
            return new[] { new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top + e), new PointF(r.Left + e, r.Top),
                new PointF(r.Right - e, r.Top), new PointF(r.Right, r.Top + e), new PointF(r.Right, r.Bottom) };
        }

        // Colours. ColumnPlus.BorderShadowGeometry.cs's Lightened raises the channels, Lighter lowers them
        // (Edged's darker bevel); the rest move a colour by a percentage toward white, black, its grey or a
        // new alpha, keeping its alpha.
        Color LightenColor(Color c, int percent) => Lightened(c, percent);
        Color GetColor(Color c, int percent) => Lighter(c, percent);
        Color GetColorWithAlpha(Color c, int alpha) => Color.FromArgb(Math.Max(0, Math.Min(255, alpha)), c);
        Color ChangeBrightness(Color c, int percent) => percent >= 0 ? Toward(c, Color.White, percent) : Toward(c, Color.Black, -percent);
        Color AdjustBrightness(Color c, int percent) => ChangeBrightness(c, percent);
        Color GetDarkenOrLightenColor(Color c, int percent) => ChangeBrightness(c, c.GetBrightness() > 0.5f ? -percent : percent);
        Color GetChanged(Color c, int percent) => GetDarkenOrLightenColor(c, percent);

        Color GetColorBlackWhiteTransform(Color c, int percent)
        {
            int grey = (int)(c.R * 0.299 + c.G * 0.587 + c.B * 0.114);
            return Toward(c, Color.FromArgb(grey, grey, grey), percent);
        }

        static Color Toward(Color c, Color to, int percent)
        {
            int p = Math.Max(0, Math.Min(100, percent));
            return Color.FromArgb(c.A, c.R + (to.R - c.R) * p / 100, c.G + (to.G - c.G) * p / 100, c.B + (to.B - c.B) * p / 100);
        }
    }
}
