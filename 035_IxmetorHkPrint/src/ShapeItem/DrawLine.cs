using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>A straight line of a template; handle 1 is its start, handle 2 its end.</summary>
    [Serializable]
    public class DrawLine : BaseShape, ISerializable
    {
        PointF startPoint, endPoint;
        Color lineColor = Color.Black;

        public DrawLine() : this(new PointF(0, 0), new PointF(10, 0)) { }

        public DrawLine(PointF startPoint, PointF endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        protected DrawLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            startPoint = (PointF)info.GetValue("StartPoint", typeof(PointF));
            endPoint = (PointF)info.GetValue("EndPoint", typeof(PointF));
            lineColor = (Color)info.GetValue("LineColor", typeof(Color));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("StartPoint", startPoint);
            info.AddValue("EndPoint", endPoint);
            info.AddValue("LineColor", lineColor);
        }

        public override string Name { get { return "直线"; } }

        public override Image IconImage { get { return GetIconImage("line.png"); } }

        [Category("外观"), DisplayName("起点")]
        public PointF StartPoint { get { return startPoint; } set { startPoint = value; } }

        [Category("外观"), DisplayName("终点")]
        public PointF EndPoint { get { return endPoint; } set { endPoint = value; } }

        [Category("外观"), DisplayName("线条颜色")]
        public Color LineColor { get { return lineColor; } set { lineColor = value; } }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = DrawSmoothingMode;
            using (Pen pen = new Pen(lineColor, LineWidth))
                g.DrawLine(pen, startPoint, endPoint);
        }

        public override int HandleCount { get { return 2; } }

        public override PointF GetHandle(int handle) { return handle == 1 ? startPoint : endPoint; }

        public override void MoveHandleTo(PointF point, int handle)
        {
            if (handle == 1) startPoint = point;
            else endPoint = point;
        }

        public override void Move(float deltaX, float deltaY)
        {
            startPoint = new PointF(startPoint.X + deltaX, startPoint.Y + deltaY);
            endPoint = new PointF(endPoint.X + deltaX, endPoint.Y + deltaY);
        }

        /// <summary>Within 1 mm (or half the line width) of the line.</summary>
        protected override bool PointInObject(PointF point)
        {
            float dx = endPoint.X - startPoint.X, dy = endPoint.Y - startPoint.Y, length = dx * dx + dy * dy;
            float t = length == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - startPoint.X) * dx + (point.Y - startPoint.Y) * dy) / length));
            float x = startPoint.X + t * dx - point.X, y = startPoint.Y + t * dy - point.Y;
            return Math.Sqrt(x * x + y * y) <= Math.Max(1, LineWidth / 2);
        }

        public override bool IntersectsWith(RectangleF rect) { return rect.Contains(startPoint) || rect.Contains(endPoint); }
    }
}
