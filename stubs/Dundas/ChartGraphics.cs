// Stand-in for the outside Dundas Charting library (not the library itself), written from this project's callers.
// Draws through System.Drawing. Relative coordinates are percent of the chart's width and height; an axis value
// maps linearly onto its chart area's plot rectangle.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Dundas.Charting.WinControl
{
    public class ChartGraphics
    {
        readonly Chart chart;
        readonly SizeF size;

        internal ChartGraphics(Graphics graphics, SizeF size, Chart chart) { Graphics = graphics; this.size = size; this.chart = chart; }

        public Graphics Graphics { get; }
        public SmoothingMode SmoothingMode { get { return Graphics.SmoothingMode; } set { Graphics.SmoothingMode = value; } }
        public TextRenderingHint TextRenderingHint { get { return Graphics.TextRenderingHint; } set { Graphics.TextRenderingHint = value; } }
        public Matrix Transform { get { return Graphics.Transform; } set { Graphics.Transform = value; } }

        public double GetPositionFromAxis(string chartAreaName, AxisName axis, double axisValue)
        {
            ChartArea area = chart.ChartAreas[chartAreaName];
            Axis a = area.GetAxis(axis);
            double t = (axisValue - a.Minimum) / (a.Maximum - a.Minimum);
            if (a.Reverse) t = 1 - t;
            RectangleF r = area.plot;
            return axis == AxisName.X || axis == AxisName.X2 ? r.X + t * r.Width : r.Bottom - t * r.Height;
        }

        public PointF GetAbsolutePoint(PointF p) => new PointF(p.X * size.Width / 100, p.Y * size.Height / 100);
        public PointF GetRelativePoint(PointF p) => new PointF(p.X * 100 / size.Width, p.Y * 100 / size.Height);
        public SizeF GetRelativeSize(SizeF s) => new SizeF(s.Width * 100 / size.Width, s.Height * 100 / size.Height);
        public RectangleF GetAbsoluteRectangle(RectangleF r) =>
            new RectangleF(GetAbsolutePoint(r.Location), new SizeF(r.Width * size.Width / 100, r.Height * size.Height / 100));
        public RectangleF GetRelativeRectangle(RectangleF r) => new RectangleF(GetRelativePoint(r.Location), GetRelativeSize(r.Size));

        public void FillPath(Brush b, GraphicsPath p) => Graphics.FillPath(b, p);
        public void DrawPath(Pen p, GraphicsPath gp) => Graphics.DrawPath(p, gp);
        public void FillRectangle(Brush b, RectangleF r) => Graphics.FillRectangle(b, r);
        public void FillRectangle(Brush b, float x, float y, float w, float h) => Graphics.FillRectangle(b, x, y, w, h);
        public void DrawRectangle(Pen p, float x, float y, float w, float h) => Graphics.DrawRectangle(p, x, y, w, h);
        public void SetClip(RectangleF r) => Graphics.SetClip(r);
        public void ResetClip() => Graphics.ResetClip();
        /// <summary>
        /// Measures text on the chart's shared screen surface rather than on Graphics, so text is
        /// sized as for the screen even when this object draws to a printer or metafile, whereas
        /// the library measures with the surface it draws on.
        /// </summary>
        public SizeF MeasureString(string t, Font f) => Chart.Screen.MeasureString(t, f);
        public SizeF MeasureString(string t, Font f, SizeF layout, StringFormat fmt) => Chart.Screen.MeasureString(t, f, layout, fmt);
        public void DrawString(string t, Font f, Brush b, RectangleF r, StringFormat fmt) => Framework.Print.GdiText.DrawString(Graphics, t, f, b, r, fmt);
    }
}
