/*
 * Draws a rectangle shape, turned or unturned, on a GDI+ Graphics, and DrawEllipse derives from
 * it. Position, size, colours, line width, smoothing and rotation come from DrawObject. Draw
 * applies them inside a saved graphics state so that its transforms stop affecting later drawing
 * once it ends.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.Hk.Print.ShapeItem
{
    [Serializable]
    public class DrawRectangle : DrawObject, ISerializable
    {
        #region 缺省构造器
        public DrawRectangle()
            : base()
        {
            // The parameterless constructor sets a 10.5 by 10.5 box at the origin, so a new shape
            // has a non-zero size before it is resized.
            NativeRectangle = new RectangleF(0, 0, 10.5f, 10.5f);
        }

        public DrawRectangle(float x, float y, float w, float h)
            : base(x, y, w, h)
        {

        }
        #endregion

        #region 属性

        public override string Name
        {
            get { return "矩形"; }
        }

        public override Image IconImage
        {
            get { return GetIconImage("rectangle.png"); }
        }




        #region 画成什么图形样子
        /// <summary>
        /// 画成什么图形样子
        /// </summary>
        public override void Draw(Graphics g)
        {

            // 数据图形填充区域
            System.Drawing.Drawing2D.GraphicsState gs = g.Save();
            RectangleF rect = this.Rectangle;
            g.SmoothingMode = this.DrawSmoothingMode;
            if (this.RotateDegree != 0)
            {
                g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                // With RotateDegree 30, GDI+ receives -30, which turns the box 30 degrees
                // counter-clockwise about its centre on a surface where y points down.
                g.RotateTransform(-this.RotateDegree);
                g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
            }
            // 绘制图形填充
            if (this.FillColor != Color.Transparent)
            {
                // The brush and the pen are made on each call and disposed right away, because
                // GDI+ objects hold unmanaged handles.
                using (SolidBrush brush = new SolidBrush(this.FillColor))
                {
                    g.FillRectangle(brush, this.Rectangle);
                }
            }
            // 绘制线条
            using (Pen p = new Pen(this.LineColor, this.LineWidth))
            {
                g.DrawRectangle(p, this.Rectangle);
            }
            g.Restore(gs);
        }
        #endregion


        #region ISerializable 成员
        /// <summary>
        /// DrawEllipse also calls this method. It writes nothing itself, so all of the saved state
        /// comes from the base call.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //添加要保存的数据类
            base.GetObjectData(info, context);


        }

        
        #endregion

        #endregion
       

        //反序列化
        public DrawRectangle(SerializationInfo info, StreamingContext context) : base(info, context)
        {
             //基类构造方法赋值 DrawObject

        }
    }
}
