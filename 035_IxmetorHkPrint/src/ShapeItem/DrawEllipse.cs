/*
 * Draws an ellipse shape that keeps all the geometry, styling and serialization of DrawRectangle
 * and replaces only its name, icon and drawing. Draw saves the graphics state, rotates about the
 * centre of the bounding box, fills and then outlines the ellipse inscribed in Rectangle, and
 * restores the state.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.Hk.Print.ShapeItem
{
    [Serializable]
    public class DrawEllipse : DrawRectangle, ISerializable
    {
        #region 缺省构造器
        public DrawEllipse()
            : base()
        {
        }

        public DrawEllipse(float x, float y, float w, float h)
            : base(x, y, w, h)
        {

        }
        #endregion

        #region 属性
        public override string Name
        {
            get { return "椭圆"; }
        }

        public override Image IconImage
        {
            get { return GetIconImage("ellipse.png"); }
        }
        #endregion

       

        #region 画成什么图形样子
        /// <summary>
        /// 画成什么图形样子
        /// </summary>
        public override void Draw(Graphics g)
        {
                // Saving first lets the Restore at the end undo the smoothing mode and rotation
                // set here, so shapes drawn later are not turned as well.
                System.Drawing.Drawing2D.GraphicsState gs = g.Save();
                RectangleF rect = this.Rectangle;
                g.SmoothingMode = this.DrawSmoothingMode;
                if (this.RotateDegree != 0)
                {
                    // For a box at (10,20) sized 40x30, the origin moves to the centre (30,35),
                    // rotates there and moves back, so the ellipse turns in place.
                    g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                    g.RotateTransform(-this.RotateDegree);
                    g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
                }
                // 绘制图形填充
                if (this.FillColor != Color.Transparent)
                {
                    // Fill is skipped only for exactly Color.Transparent, while the outline is
                    // drawn in every case.
                    using (SolidBrush brush = new SolidBrush(this.FillColor))
                    {
                        g.FillEllipse(brush, this.Rectangle);
                    }
                }
                // 绘制线条
                using (Pen p = new Pen(this.LineColor, this.LineWidth))
                {
                    g.DrawEllipse(p, this.Rectangle);
                }
                g.Restore(gs);
        }
        #endregion


        #region ISerializable 成员
        /// <summary>
        /// Adds no data of its own, so the deserializing constructor below only needs base(info,
        /// context).
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //添加要保存的数据类
            base.GetObjectData(info, context);
        }
        #endregion

       
     
        //反序列化
        public DrawEllipse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { 
            //基类构造方法赋值
        
        }
    }
}
