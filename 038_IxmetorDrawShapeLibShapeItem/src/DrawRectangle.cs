using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Ixmetor.DrawShapeLib.ShapeItem
{
    /// <summary>
    /// A box: Draw fills it with FillColor, lets OnDraw put the content inside, then outlines it with
    /// LineColor; the whole is turned by RotateDegree about its centre.
    /// </summary>
    [Serializable]
    public class DrawRectangle : BaseShape, ISerializable
    {
        RectangleF rectangle;
        Color fillColor = Color.Transparent;
        Color lineColor = Color.Black;

        public DrawRectangle() : this(0, 0, 10, 10) { }

        public DrawRectangle(float x, float y, float w, float h)
        {
            rectangle = new RectangleF(x, y, w, h);
        }

        protected DrawRectangle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            rectangle = (RectangleF)info.GetValue("Rectangle", typeof(RectangleF));
            fillColor = (Color)info.GetValue("FillColor", typeof(Color));
            lineColor = (Color)info.GetValue("LineColor", typeof(Color));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Rectangle", rectangle);
            info.AddValue("FillColor", fillColor);
            info.AddValue("LineColor", lineColor);
        }

        public override string Name { get { return "矩形"; } }

        [Category("外观"), DisplayName("位置大小")]
        public RectangleF Rectangle { get { return rectangle; } set { rectangle = value; } }

        [Category("外观"), DisplayName("填充色")]
        public Color FillColor { get { return fillColor; } set { fillColor = value; } }

        [Category("外观"), DisplayName("线条颜色")]
        public Color LineColor { get { return lineColor; } set { lineColor = value; } }

        public override void Draw(Graphics g)
        {
            RectangleF rect = GetNormalizedRectangle(rectangle);
            GraphicsState state = g.Save();
            g.SmoothingMode = DrawSmoothingMode;
            if (RotateDegree != 0)
            {
                g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                g.RotateTransform(-RotateDegree);
                g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
            }
            if (fillColor != Color.Transparent)
                using (SolidBrush brush = new SolidBrush(fillColor))
                    g.FillRectangle(brush, rect);
            OnDraw(g, rect);
            using (Pen pen = new Pen(lineColor, LineWidth))
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            g.Restore(state);
        }

        /// <summary>The content inside the box; a plain rectangle has none.</summary>
        public virtual void OnDraw(Graphics g, RectangleF rect) { }

        public override void DrawDashRect(Graphics g)
        {
            DrawDashRect(g, GetNormalizedRectangle(rectangle));
            base.DrawDashRect(g);
        }

        public override int HandleCount { get { return 8; } }

        public override PointF GetHandle(int handle) { return GetRectangleHandle(rectangle, handle); }

        public override void MoveHandleTo(PointF point, int handle) { rectangle = MoveRectangleHandle(rectangle, point, handle); }

        public override void Move(float deltaX, float deltaY) { rectangle.Offset(deltaX, deltaY); }

        protected override bool PointInObject(PointF point) { return GetNormalizedRectangle(rectangle).Contains(point); }

        public override bool IntersectsWith(RectangleF rect) { return rect.IntersectsWith(GetNormalizedRectangle(rectangle)); }
    }
}
