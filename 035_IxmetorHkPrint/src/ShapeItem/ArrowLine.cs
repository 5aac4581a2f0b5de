/*
 * Draws a thin arrow between two related rectangles, along the line joining their centres and
 * clipped to each rectangle's border. Assigning BeginShape or EndShape also registers this line in
 * that shape's Childs or Parents list. Draw does nothing until both shapes are set, or when no
 * border point is found on either rectangle.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Ixmetor.Hk.Print.Scientist;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>
    /// 条码关联线
    /// </summary>
    [Serializable]
    public class ArrowLine : DrawLine, ISerializable
    {
        public ArrowLine() { }

        /// <summary>
        /// Reads only what the DrawLine base constructor reads, so BeginShape and EndShape stay
        /// null after deserialization until they are assigned again.
        /// </summary>
        public ArrowLine(SerializationInfo info, StreamingContext context)
            : base(info,context)
        {

        }

        public override string Name
        {
            get
            {
                return "关联线";
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
        }

        private RelationRectangle _beginshape;
        /// <summary>
        /// 开始图形
        /// </summary>
        public RelationRectangle BeginShape
        {
            get
            {
                return this._beginshape;
            }
            // Stores the shape, then adds this line to its Childs. A null value throws at the Add
            // after the field is already set. Reassigning leaves this line in the earlier shape's
            // Childs.
            set
            {
                this._beginshape = value;
                value.Childs.Add(this);
            }
        }

        private RelationRectangle _endshape;
        /// <summary>
        /// 目标图形
        /// </summary>
        public RelationRectangle EndShape
        {
            get
            {
                return this._endshape;
            }
            // Same pattern as BeginShape, but registers this line in the target's Parents list.
            set
            {
                this._endshape = value;
                value.Parents.Add(this);
            }
        }

        /// <summary>
        /// Finds where the centre-to-centre line crosses each rectangle's edge and draws between
        /// those two points, so the arrowhead sits on the end shape's border.
        /// </summary>
        public override void Draw(System.Drawing.Graphics g)
        {
            if (this.BeginShape == null || this.EndShape == null)
            {
                return;
            }

            RectangleF sr = this.BeginShape.Rectangle;
            RectangleF er = this.EndShape.Rectangle;

            //定义开始图形的中心点
            PointF p1 = new PointF(sr.X + sr.Width / 2, sr.Y + sr.Height / 2);
            //定义结束图形的中心点
            PointF p2 = new PointF(er.X + er.Width / 2, er.Y + er.Height / 2);
            //定义开始和结束图形中心点的连线方程
            LineEquation le = new LineEquation(p1, p2);

            // float.MaxValue in both coordinates means no border point has been found yet, and
            // every later check compares against it.
            PointF PositionOfBegin = new PointF(float.MaxValue, float.MaxValue);
            PointF PositionOfEnd = PositionOfBegin;
            PointF testp = PositionOfBegin;

            // A candidate counts as on the border when it lies inside the rectangle grown by 0.5
            // but not inside it shrunk by 0.5. For (0,0,10,10), (10,5) is accepted and the centre
            // (5,5) is rejected.
            RectangleF outrect = sr;
            outrect.Inflate(0.5f, 0.5f);
            RectangleF inrect = sr;
            inrect.Inflate(-0.5f, -0.5f);

            if (PositionOfBegin == new PointF(float.MaxValue, float.MaxValue))
            {
                // Edges are tried top, bottom, left, right, and the first accepted point wins.
                // Once a horizontal edge yields a point, the vertical edges are not tested.
                testp = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, sr.Top));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfBegin = testp;
                }
            }

            if (PositionOfBegin == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, sr.Bottom));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfBegin = testp;
                }
            }

            if (PositionOfBegin == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, sr.Left));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfBegin = testp;
                }
            }

            if (PositionOfBegin == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, sr.Right));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfBegin = testp;
                }
            }

            // The same band and edge order are reapplied to the end rectangle, reusing outrect and
            // inrect.
            outrect = er;
            outrect.Inflate(0.5f, 0.5f);
            inrect = er;
            inrect.Inflate(-0.5f, -0.5f);

            if (PositionOfEnd == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, er.Top));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfEnd = testp;
                }
            }

            if (PositionOfEnd == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(0, 1, er.Bottom));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfEnd = testp;
                }
            }

            if (PositionOfEnd == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, er.Left));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfEnd = testp;
                }
            }

            if (PositionOfEnd == new PointF(float.MaxValue, float.MaxValue))
            {
                testp = le.GetIntersectionPointOfSegment(new LineEquation(1, 0, er.Right));
                if (outrect.Contains(testp) && !(inrect.Contains(testp)))
                {
                    PositionOfEnd = testp;
                }
            }

            if (PositionOfBegin == new PointF(float.MaxValue, float.MaxValue) || PositionOfEnd == new PointF(float.MaxValue, float.MaxValue))
                return;
            // The cap size, 4 wide by 7 long, is in pen-width units and is set as the end cap, so
            // the head points at EndShape.
            AdjustableArrowCap cap = new AdjustableArrowCap(4, 7);
            Pen pen = new Pen(Color.Black,0.1f);
            try
            {
                pen.CustomEndCap = cap;
                g.DrawLine(pen, PositionOfBegin, PositionOfEnd);
            }
            finally
            {
                // The pen is released even if DrawLine throws.
                if (pen != null) ((IDisposable)pen).Dispose();
            }
        }
    }
}
