using System.Drawing;

namespace Ixmetor.Hk.Print
{
    /// <summary>Unit conversions of the designer and the barcodes, and the drawing the shapes share.</summary>
    public static class CommonSettings
    {
        /// <summary>Device pixels of g to millimetres, by its horizontal resolution.</summary>
        public static float PixelConvertMillimeter(Graphics g, float pixel)
        {
            return pixel * 25.4f / g.DpiX;
        }

        public static PointF PixelConvertMillimeter(Graphics g, PointF pixel)
        {
            return new PointF(pixel.X * 25.4f / g.DpiX, pixel.Y * 25.4f / g.DpiY);
        }

        /// <summary>The outline of a rectangle given in floating point units.</summary>
        public static void DrawRectangle(this Graphics g, Pen pen, RectangleF rect)
        {
            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
