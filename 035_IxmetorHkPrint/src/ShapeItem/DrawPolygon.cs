using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Runtime.Serialization;

namespace Ixmetor.Hk.Print.ShapeItem
{
	/// <summary>
	/// Diamond shape inscribed in the bounding rectangle inherited from DrawRectangle; its four
	/// vertices are the midpoints of the rectangle's sides.
	/// </summary>
	[Serializable()]
	public class DrawPolygon:Ixmetor.Hk.Print.ShapeItem.DrawRectangle,ISerializable
	{
		#region 构造函数和其他对象的复制
		public DrawPolygon()
		{
		}
		public DrawPolygon(int x,int y,int w,int h) : base(x,y,w,h)
		{
		}
		#endregion

		public override string Name
		{
			get { return "棱形"; }
		} 
		public override Image IconImage
		{
			get{return Ixmetor.Hk.Print.ShapeItem.DrawObject.GetIconImage("polygon.gif");}
		}

		/// <summary>
		/// The fill is skipped when FillColor is Transparent, but the outline is always drawn. The
		/// fill and the outline use the same four vertices, so changing one point list without the
		/// other misaligns them. The diamond turns about its centre as the rectangle does.
		/// </summary>
		public override void Draw(Graphics g)
		{
			GraphicsState gs = g.Save();
			RectangleF rect = this.Rectangle;
			g.SmoothingMode = this.DrawSmoothingMode; 
			if (this.RotateDegree != 0)
			{
				g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
				g.RotateTransform(-this.RotateDegree);
				g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
			}
			//填充图形
			if(this.FillColor != Color.Transparent) 
			{ 
				using(SolidBrush brush = new SolidBrush(FillColor))
					g.FillPolygon(brush,new PointF[]{                                                                                         
													new PointF(this.Rectangle.X+this.Rectangle.Width/2,this.Rectangle.Y),
													new PointF(this.Rectangle.X+this.Rectangle.Width,this.Rectangle.Y+this.Rectangle.Height/2),
													new PointF(this.Rectangle.X+this.Rectangle.Width/2,this.Rectangle.Y+this.Rectangle.Height),
													new PointF(this.Rectangle.X,this.Rectangle.Y+this.Rectangle.Height/2)
					});
			}
			//绘制图形
			using (Pen p = new Pen(LineColor, LineWidth)) 
				g.DrawPolygon(p,new PointF[]{                                                                                         
												 new PointF(this.Rectangle.X+this.Rectangle.Width/2,this.Rectangle.Y),
												 new PointF(this.Rectangle.X+this.Rectangle.Width,this.Rectangle.Y+this.Rectangle.Height/2),
												 new PointF(this.Rectangle.X+this.Rectangle.Width/2,this.Rectangle.Y+this.Rectangle.Height),
												 new PointF(this.Rectangle.X,this.Rectangle.Y+this.Rectangle.Height/2)
											 });
			g.Restore(gs);
		}

		#region	文件存取与复制
		#region	ISerializable 成员
		/// <summary>
		/// The base data (colours, line width and the rest) is written first, then the rectangle
		/// under "PolygonRectangle".
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("PolygonRectangle",this.Rectangle);
		}
		#endregion
		//反序列化构造函数 从文件加载与拷贝都会调用
		public DrawPolygon(SerializationInfo info,StreamingContext context):base(info, context)
		{
			// Reads back the rectangle written by GetObjectData; the key and the type must stay
			// in step with it.
			this.Rectangle = (RectangleF)info.GetValue("PolygonRectangle",typeof(RectangleF));
		}
		#endregion
	}
}
