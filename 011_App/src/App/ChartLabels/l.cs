/*
 * Holds a resolver that turns stored strings into the fragments the label formatter builds its
 * formats from. Alongside it are delegate types for chart creation, element text formatting,
 * marker and text painting, and registration of hot regions and map areas. No delegate is given an
 * implementation here.
 */
namespace App.ChartLabels {

    internal static class StringLookup {
        /// <summary>
        /// Every character is lowered by 5225, walking from the last index down to the first. A
        /// character below 5225 wraps around, because the cast to char keeps only the low 16 bits.
        /// The result is interned, so equal outputs share one instance.
        /// </summary>
        internal static string Resolve(string x) {
            char[] ca = x.ToCharArray();
            // ca and cb refer to the same array, so the ca = cb assignment inside the loop changes
            // nothing.
            char[] cb = ca;
            for (int z = ca.Length; z > 0; ) {
                int y = z - 1;
                ca[y] = (char)(cb[y] - 5225);
                ca = cb;
                z = y;
            }
            return string.Intern(new string(ca));
        }
    }

    /// <summary>
    /// Builds a Chart from the given CommonElements.
    /// </summary>
    internal delegate Dundas.Charting.WinControl.Chart ChartFactory(Dundas.Charting.WinControl.CommonElements common);
    /// <summary>
    /// Each text formatter takes an element and its original text and returns the text to use.
    /// </summary>
    internal delegate string AnnotationTextFormatter(Dundas.Charting.WinControl.Annotation annotation, string strOrig);
    internal delegate string SeriesTextFormatter(Dundas.Charting.WinControl.Series series, string strOrig);
    /// <summary>
    /// Unlike the other formatters, this one also passes a raiseEvent flag through.
    /// </summary>
    internal delegate string DataPointTextFormatter(Dundas.Charting.WinControl.DataPoint dataPoint, string strOrig, bool raiseEvent);
    internal delegate string LegendItemTextFormatter(Dundas.Charting.WinControl.LegendItem legend, string strOrig);
    /// <summary>
    /// Draws one marker at a point, with its style, size, colors, optional image, shadow and
    /// anti-aliasing settings.
    /// </summary>
    internal delegate void MarkerPainter(Dundas.Charting.WinControl.ChartGraphics graph, System.Drawing.PointF point, Dundas.Charting.WinControl.MarkerStyle markerStyle, int markerSize, System.Drawing.Color markerColor, System.Drawing.Color markerBorderColor, int markerBorderSize, string markerImage, System.Drawing.Color markerImageTranspColor, int shadowOffset, System.Drawing.Color shadowColor, System.Drawing.RectangleF imageRect, bool antiAlias);
    /// <summary>
    /// Adds a clickable region for a data point from a path, either relative or absolute, or from
    /// raw coordinates.
    /// </summary>
    internal delegate void HotRegionBuilder(Dundas.Charting.WinControl.HotRegionsList list, Dundas.Charting.WinControl.ChartGraphics graph, System.Drawing.Drawing2D.GraphicsPath path, bool relativePath, float[] coord, Dundas.Charting.WinControl.DataPoint point, string seriesName, int pointIndex);
    /// <summary>
    /// Adds a rectangular map area with a tooltip, link, attributes and the selected chart element.
    /// </summary>
    internal delegate void MapAreaAdder(Dundas.Charting.WinControl.HotRegionsList list, Dundas.Charting.WinControl.ChartGraphics graph, System.Drawing.RectangleF rectArea, string toolTip, string hRef, string mapAreaAttributes, object selectedObject, Dundas.Charting.WinControl.ChartElementType type, string series);
    /// <summary>
    /// Draws label text with an angle, background, border and owning series point.
    /// </summary>
    internal delegate void TextPainter(Dundas.Charting.WinControl.ChartGraphics graph, Dundas.Charting.WinControl.CommonElements common, string text, System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.PointF position, System.Drawing.StringFormat format, int angle, System.Drawing.RectangleF backPosition, System.Drawing.Color backColor, System.Drawing.Color borderColor, int borderWidth, Dundas.Charting.WinControl.ChartDashStyle borderStyle, Dundas.Charting.WinControl.Series series, Dundas.Charting.WinControl.DataPoint point, int pointIndex);
    internal delegate void HotRegionTooltipBuilder(Dundas.Charting.WinControl.HotRegionsList list, Dundas.Charting.WinControl.ChartGraphics graph, System.Drawing.Drawing2D.GraphicsPath path, bool relativePath, string toolTip, string hRef, string mapAreaAttributes, object selectedObject, Dundas.Charting.WinControl.ChartElementType type);
}
