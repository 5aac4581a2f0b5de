using System;
using System.Drawing;

namespace Ixmetor.DrawShapeLib.Scientist
{
    /// <summary>
    /// The line a·x + b·y = c: either the segment between two points, or an endless line given by
    /// a, b and c ((0, 1, y) is the horizontal line at y, (1, 0, x) the vertical one at x).
    /// </summary>
    public class LineEquation
    {
        readonly float a, b, c;
        readonly bool segment;
        readonly PointF start, end;

        public LineEquation(PointF start, PointF end)
        {
            a = end.Y - start.Y;
            b = start.X - end.X;
            c = a * start.X + b * start.Y;
            this.start = start;
            this.end = end;
            segment = true;
        }

        public LineEquation(float a, float b, float c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>
        /// Where the two lines cross, when that point lies on both (a segment ends at its points);
        /// otherwise (float.MaxValue, float.MaxValue).
        /// </summary>
        public PointF GetIntersectionPointOfSegment(LineEquation other)
        {
            PointF none = new PointF(float.MaxValue, float.MaxValue);
            float d = a * other.b - other.a * b;
            if (d == 0) return none;
            PointF p = new PointF((c * other.b - other.c * b) / d, (a * other.c - other.a * c) / d);
            return Contains(p) && other.Contains(p) ? p : none;
        }

        bool Contains(PointF p)
        {
            const float e = 0.001f;
            return !segment || p.X >= Math.Min(start.X, end.X) - e && p.X <= Math.Max(start.X, end.X) + e
                && p.Y >= Math.Min(start.Y, end.Y) - e && p.Y <= Math.Max(start.Y, end.Y) + e;
        }
    }
}
