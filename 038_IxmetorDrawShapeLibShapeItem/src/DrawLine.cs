using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.DrawShapeLib.ShapeItem
{
    /// <summary>A straight line from StartPoint to EndPoint.</summary>
    [Serializable]
    public class DrawLine : BaseShape, ISerializable
    {
        public DrawLine() { }

        protected DrawLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            StartPoint = (PointF)info.GetValue("StartPoint", typeof(PointF));
            EndPoint = (PointF)info.GetValue("EndPoint", typeof(PointF));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("StartPoint", StartPoint);
            info.AddValue("EndPoint", EndPoint);
        }

        public PointF StartPoint { get; set; }

        public PointF EndPoint { get; set; }

        public override string Name { get { return "直线"; } }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = DrawSmoothingMode;
            using (Pen pen = new Pen(Color.Black, LineWidth))
                g.DrawLine(pen, StartPoint, EndPoint);
        }
    }
}
