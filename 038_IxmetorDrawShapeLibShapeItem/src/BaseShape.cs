using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Ixmetor.DrawShapeLib.ShapeItem
{
    /// <summary>
    /// A shape on a PrnFormatDesigner page. All geometry is in millimetres of the page. Handles are
    /// numbered from 1; HitTest gives a handle number, 0 for the body or -1 for a miss.
    /// </summary>
    [Serializable]
    public abstract class BaseShape : ISerializable
    {
        const float HandleSize = 1.2f;
        float lineWidth = 0.2f;
        float rotateDegree;
        SmoothingMode smoothingMode = SmoothingMode.AntiAlias;

        protected BaseShape() { }

        protected BaseShape(SerializationInfo info, StreamingContext context)
        {
            lineWidth = info.GetSingle("LineWidth");
            rotateDegree = info.GetSingle("RotateDegree");
            smoothingMode = (SmoothingMode)info.GetValue("DrawSmoothingMode", typeof(SmoothingMode));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("LineWidth", lineWidth);
            info.AddValue("RotateDegree", rotateDegree);
            info.AddValue("DrawSmoothingMode", smoothingMode);
        }

        [Browsable(false)]
        public virtual string Name { get { return GetType().Name; } }

        [Category("外观"), DisplayName("线宽"), Description("线条宽度,单位毫米")]
        public float LineWidth { get { return lineWidth; } set { lineWidth = value; } }

        [Category("外观"), DisplayName("旋转角度"), Description("绕中心逆时针旋转的角度")]
        public float RotateDegree { get { return rotateDegree; } set { rotateDegree = value; } }

        [Category("外观"), DisplayName("平滑模式")]
        public SmoothingMode DrawSmoothingMode { get { return smoothingMode; } set { smoothingMode = value; } }

        [Browsable(false)]
        public bool Selected { get; set; }

        [Browsable(false)]
        public virtual int HandleCount { get { return 0; } }

        public virtual PointF GetHandle(int handle) { return PointF.Empty; }

        public abstract void Draw(Graphics g);

        /// <summary>Marks the shape as selected: its handles, as small squares.</summary>
        public virtual void DrawDashRect(Graphics g)
        {
            using (Pen pen = new Pen(Color.Black, 0))
                for (int i = 1; i <= HandleCount; i++)
                {
                    PointF p = GetHandle(i);
                    g.FillRectangle(Brushes.White, p.X - HandleSize / 2, p.Y - HandleSize / 2, HandleSize, HandleSize);
                    g.DrawRectangle(pen, p.X - HandleSize / 2, p.Y - HandleSize / 2, HandleSize, HandleSize);
                }
        }

        public void DrawDashRect(Graphics g, RectangleF rect)
        {
            using (Pen pen = new Pen(Color.Gray, 0))
            {
                pen.DashStyle = DashStyle.Dash;
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        /// <summary>Handles count only on a selected shape.</summary>
        public virtual int HitTest(PointF point)
        {
            for (int i = 1; Selected && i <= HandleCount; i++)
            {
                PointF p = GetHandle(i);
                if (Math.Abs(p.X - point.X) <= HandleSize && Math.Abs(p.Y - point.Y) <= HandleSize)
                    return i;
            }
            return PointInObject(point) ? 0 : -1;
        }

        protected virtual bool PointInObject(PointF point) { return false; }

        public virtual bool IntersectsWith(RectangleF rectangle) { return false; }

        public virtual void Move(float deltaX, float deltaY) { }

        public virtual void MoveHandleTo(PointF point, int handle) { }

        public virtual void OnDoubleClick(object sender, EventArgs e) { }

        /// <summary>Handles 1 to 8 of a rectangle, row by row: 1 top left, 2 top middle, 3 top right,
        /// 4 middle left, 5 middle right, 6 bottom left, 7 bottom middle, 8 bottom right.</summary>
        protected static PointF GetRectangleHandle(RectangleF r, int handle)
        {
            float[] xs = { r.Left, r.Left + r.Width / 2, r.Right };
            float[] ys = { r.Top, r.Top + r.Height / 2, r.Bottom };
            int i = handle - 1;
            return new PointF(xs[new[] { 0, 1, 2, 0, 2, 0, 1, 2 }[i]], ys[new[] { 0, 0, 0, 1, 1, 2, 2, 2 }[i]]);
        }

        protected static RectangleF MoveRectangleHandle(RectangleF r, PointF p, int handle)
        {
            float left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom;
            if (handle == 1 || handle == 4 || handle == 6) left = p.X;
            if (handle == 3 || handle == 5 || handle == 8) right = p.X;
            if (handle <= 3) top = p.Y;
            if (handle >= 6) bottom = p.Y;
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        /// <summary>The same rectangle with a positive width and height.</summary>
        public static RectangleF GetNormalizedRectangle(RectangleF r)
        {
            return RectangleF.FromLTRB(Math.Min(r.Left, r.Right), Math.Min(r.Top, r.Bottom), Math.Max(r.Left, r.Right), Math.Max(r.Top, r.Bottom));
        }
    }
}
