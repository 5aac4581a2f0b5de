using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>A template shape that fills a rectangle.</summary>
    [Serializable]
    public abstract class DrawObject : BaseShape, ISerializable
    {
        RectangleF rectangle;
        Color fillColor = Color.Transparent;
        Color lineColor = Color.Black;

        protected DrawObject() { }

        protected DrawObject(float x, float y, float w, float h)
        {
            rectangle = new RectangleF(x, y, w, h);
        }

        protected DrawObject(SerializationInfo info, StreamingContext context)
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

        /// <summary>The rectangle as dragged: its width or height may be negative.</summary>
        [Browsable(false)]
        public RectangleF NativeRectangle { get { return rectangle; } set { rectangle = value; } }

        [Category("外观"), DisplayName("位置大小"), Description("左上角坐标与宽高,单位毫米")]
        public RectangleF Rectangle { get { return rectangle; } set { rectangle = value; } }

        [Category("外观"), DisplayName("填充色")]
        public Color FillColor { get { return fillColor; } set { fillColor = value; } }

        [Category("外观"), DisplayName("线条颜色")]
        public Color LineColor { get { return lineColor; } set { lineColor = value; } }

        /// <summary>The content, drawn by Draw inside the turned rectangle.</summary>
        public virtual void OnDraw(Graphics g) { }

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
