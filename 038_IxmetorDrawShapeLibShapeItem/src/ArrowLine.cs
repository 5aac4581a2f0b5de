/*
 * Draws an arrow-headed line joining two RelationRectangle shapes, and serializes it together with
 * them. Assigning BeginShape or EndShape also records the line in that shape's Childs or Parents
 * list, so each shape can reach the lines attached to it. Draw aims from one rectangle's centre to
 * the other's and cuts that segment where it crosses each rectangle's border. It then draws in
 * pixel space, with the arrow cap at the end shape.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixmetor.DrawShapeLib.Scientist;

namespace Ixmetor.DrawShapeLib.ShapeItem
{
    [Serializable]
    public class ArrowLine : DrawLine, ISerializable
    {
        public ArrowLine()
        {
        }

        /// <summary>
        /// Reads the shapes straight into the fields rather than through the setters, so the line
        /// is not appended again to lists the shapes restore themselves.
        /// </summary>
        public ArrowLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _beginshape = (RelationRectangle)info.GetValue("BeginShape", typeof(RelationRectangle));
            _endshape = (RelationRectangle)info.GetValue("EndShape", typeof(RelationRectangle));
        }
        public override string Name
        {
            get
            {
                return "关联线";
            }
        }
        /// <summary>
        /// Writes the base line's data first, then the two shape references under the keys the
        /// deserializing constructor reads.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("BeginShape", _beginshape);
            info.AddValue("EndShape", _endshape);
        }
        private RelationRectangle _beginshape;
        public RelationRectangle BeginShape
        {
            get { return _beginshape; }
            // The field is stored before registration, so a null value is kept and then throws at
            // value.Childs; every assignment appends the line again, even for the same shape.
            set
            {
                _beginshape = value;
                value.Childs.Add(this);
            }
        }
        private RelationRectangle _endshape;
        public RelationRectangle EndShape
        {
            get { return _endshape; }
            // Mirrors BeginShape: the end shape lists this line among its Parents.
            set
            {
                _endshape = value;
                value.Parents.Add(this);
            }
        }
        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            // Nothing is drawn until both ends are set.
            if (_beginshape == null || _endshape == null) return;
            RectangleF rect1 = _beginshape.Rectangle;
            RectangleF rect2 = _endshape.Rectangle;
            // Ends start at the rectangle centres, e.g. a rectangle at (10,20) sized 40x10 gives
            // (30,25).
            PointF start = new PointF(rect1.X + rect1.Width / 2.0f, rect1.Y + rect1.Height / 2.0f);
            PointF end = new PointF(rect2.X + rect2.Width / 2.0f, rect2.Y + rect2.Height / 2.0f);
            LineEquation le = new LineEquation(start, end);
            // A point at float.MaxValue marks "no border point found yet" for each end.
            PointF infinity = new PointF(float.MaxValue, float.MaxValue);
            PointF n1 = infinity, n2 = infinity; //这是线段的两端与矩形的交点
            // The rectangle grown by 0.5 and shrunk by 0.5 form a one-unit band around its border,
            // and a candidate counts only inside that band; for a rectangle at (0,0) sized 10x10,
            // (5,0) is accepted and (5,5) is rejected.
            RectangleF r1a = rect1; r1a.Inflate(0.5f, 0.5f);
            RectangleF r1b = rect1; r1b.Inflate(-0.5f, -0.5f);
            if (n1 == infinity) //求直线与矩形区域线段的交点
            {
                // Edges are tried top, bottom, left, right; the first accepted point wins, and
                // later checks are skipped once n1 is set.
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, rect1.Top));
                if (r1a.Contains(p) && !r1b.Contains(p))
                    n1 = p;
            }
            if (n1 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, rect1.Bottom));
                if (r1a.Contains(p) && !r1b.Contains(p))
                    n1 = p;
            }
            if (n1 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, rect1.Left));
                if (r1a.Contains(p) && !r1b.Contains(p))
                    n1 = p;
            }
            if (n1 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, rect1.Right));
                if (r1a.Contains(p) && !r1b.Contains(p))
                    n1 = p;
            }
            // The same band test and edge order, applied to the end rectangle for n2.
            RectangleF r2a = rect2; r2a.Inflate(0.5f, 0.5f);
            RectangleF r2b = rect2; r2b.Inflate(-0.5f, -0.5f);
            if (n2 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, rect2.Top));
                if (r2a.Contains(p) && !r2b.Contains(p))
                    n2 = p;
            }
            if (n2 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, rect2.Bottom));
                if (r2a.Contains(p) && !r2b.Contains(p))
                    n2 = p;
            }
            if (n2 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, rect2.Left));
                if (r2a.Contains(p) && !r2b.Contains(p))
                    n2 = p;
            }
            if (n2 == infinity)
            {
                PointF p = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, rect2.Right));
                if (r2a.Contains(p) && !r2b.Contains(p))
                    n2 = p;
            }
            // If either rectangle yields no point in its band, nothing is drawn.
            if (n1 == infinity || n2 == infinity) return;
            // Arrow cap 4 wide and 7 high in pen-width units, placed at the end point so it points
            // at the end shape.
            AdjustableArrowCap arrowCap = new AdjustableArrowCap(4, 7);
            // libgdiplus leaves the page unit out of a custom cap's place: the line is drawn in pixels,
            // its ends and width carried there through the page's transform and unit.
            float mm = g.PageUnit == GraphicsUnit.Millimeter ? g.DpiX / 25.4f : 1;
            // At 96 DPI in millimetres, mm = 96 / 25.4 ≈ 3.78 pixels per millimetre; with an
            // identity transform the point (10,5) becomes about (37.8,18.9).
            PointF[] ends = { n1, n2 };
            // Graphics.Transform returns a copy, disposed here, so appending the scale leaves the
            // Graphics unchanged while mapping both ends to device pixels.
            using (Matrix m = g.Transform) { m.Scale(mm, mm, MatrixOrder.Append); m.TransformPoints(ends); }
            // Save and Restore bracket the reset transform and pixel unit, so the caller gets its
            // own transform and page unit back.
            GraphicsState state = g.Save();
            g.ResetTransform();
            g.PageUnit = GraphicsUnit.Pixel;
            // A 0.1 mm width in pixels, about 0.38 px at 96 DPI; under other page units it stays
            // 0.1.
            using (Pen pen = new Pen(Color.Black, 0.1f * mm))
            {
                pen.CustomEndCap = arrowCap;
                g.DrawLine(pen, ends[0], ends[1]);
            }
            g.Restore(state);
        }
    }
}
