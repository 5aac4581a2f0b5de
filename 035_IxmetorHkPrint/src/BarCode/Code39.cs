/*
 * Encodes an upper-cased text value as a Code 39 pattern of '1' and '0' modules and draws it as
 * black bars on a Graphics, with the value shown as text above or below if asked. Setting
 * BarcodeValue rebuilds the module string, and so does the constructor. CreateBarcode,
 * GetBarcodeWidth and GetBarcodeRectangle all read that string, so they reflect the last value
 * set. BarcodeRect, height and weight are treated as millimetres. Drawing places the text in the
 * caller's page units first, then switches to pixels and rounds each module to a whole number of
 * pixels. GetBarcodeWidth repeats that rounding so the width it reports matches the drawn bars.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Text;

namespace Ixmetor.Hk.Print.BarCode
{
	#region Code39
	/// <summary>
	/// Code39 条码，最新的Code39规格至少包括44个字符
	/// 但是，在这个版本中唯一支持的字符为:
	/// - A到Z的字母 (大写)
	/// - 0到9的数字
	/// - 空格
	/// - $ / + % - .
	/// </summary>

	[Serializable()]
		
	internal class Code39 : IBarcode
	{
		#region Code39公共变量定义
		//这些是支持的字符
		private const string alphabet39 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";
				
		//坐标区域
		private RectangleF barcodeRect = new RectangleF();
		// 定义条码数据变量
		private	bool		bShowText			= true;  
		private bool		bShowTextOnTop		= false;
		private	BarcodeTextAlign	align	= BarcodeTextAlign.左对齐;  
		//缺省设置				  
		private	string		code		= "0123456";  
		/// <summary>
		/// Bar height in millimetres; it does not include the text line.
		/// </summary>
		private	float		height		= 10f;
		/// <summary>
		/// Width of one module in millimetres; drawing rounds it to whole pixels, never below 1.
		/// </summary>
		private	float		weight		= 0.11f;
		private	BarcodeRotation	Rotation	= BarcodeRotation.Rotation90;

		private	Font		textFont	= new Font("Courier", 8);  
		/// <summary>
		/// Module string built by EncodeBarcodeValue; its length is the module count that drawing
		/// and width calculations use.
		/// </summary>
		private	string		encodedString		= "";  
		private	int			strLength			= 0;  

		private float wideToNarrowRatio = 2;
		//自定义编码表
		private static string[] coded39Char = new string[]{
															  "101001101101","110100101011","101100101011","110110010101","101001101011",
															  "110100110101","101100110101","101001011011","110100101101","101100101101",
															  "110101001011","101101001011","110110100101","101011001011","110101100101",
															  "101101100101","101010011011","110101001101","101101001101","101011001101",
															  "110101010011","101101010011","110110101001","101011010011","110101101001",
															  "101101101001","101010110011","110101011001","101101011001","101011011001",
															  "110010101011","100110101011","110011010101","100101101011","110010110101",
															  "100110110101","100101011011","110010101101","100110101101","100100100101",
															  "100100101001","100101001001","101001001001","100101101101"
														  };
		#endregion
		public Code39()
		{
			// The default value is encoded here, so encodedString already holds a module string
			// before the first draw.
			EncodeBarcodeValue();
		}

		#region 公共属性

		#region IBarcode 成员
		/// <summary>
		/// 条码高度
		/// </summary>
		public float BarcodeHeight 
		{
			get{return height;}
			set{height=value;}
		}

		/// <summary>
		/// 条码宽度(slim bar width)
		/// </summary>
		public float BarcodeWeight
		{
			get{return weight;}
			set{weight=value;}
		}
		/// <summary>
		/// 条码开始绘制的特殊点用来定位条码在什么地方开始绘制
		/// </summary>
		public RectangleF BarcodeRect 
		{
			get { return barcodeRect;}
			set { barcodeRect=value; }
		}
		/// <summary>
		/// 条码值
		/// </summary>
		public string BarcodeValue 
		{
			get { return code; }
			set 
			{ 
				// ToUpper lets lower-case letters match entries in alphabet39; a null value throws
				// here, before any encoding starts.
				code = value.ToUpper(); 
				EncodeBarcodeValue();
			}
		}
		/// <summary>
		/// 当设置为true时在条码上面显示可读的值
		/// </summary>
		public bool IsShowText
		{
			get { return bShowText; }
			set { bShowText = value; }
		}
		public bool ShowTextOnTop 
		{
			get { return bShowTextOnTop; }
			set {  bShowTextOnTop = value; }
		}
		/// <summary>
		/// 条码值显示字体
		/// </summary>
		public Font ValueTextFont 
		{
			get {return textFont;}
			set {textFont=value;}
		}
		public BarcodeTextAlign barcodeTextAlign
		{
			get {return align;}
			set {align=value; }
		}

		/// <summary>
		/// 旋转角度
		/// </summary>
		public BarcodeRotation barcodeRotation 
		{
			get {return Rotation;}
			set {Rotation=value;}
		}
		/// <summary>
		/// 粗窄条的比例(Wide to Narrow Ratio)
		/// </summary>
		public float BarcodeRatio
		{
			get{return wideToNarrowRatio;}
			set{wideToNarrowRatio=value;}
		}
		

		#endregion
		#endregion

		#region IBarcode 成员
		private void EncodeBarcodeValue()
		{
			try
			{
				char c='0';
				// Adds '*' as start and stop character. For the default "0123456" that gives 9
				// characters of 12 modules each plus 8 gaps, so 116 modules.
				string strData="*"+code.ToUpper()+"*";//给代转化的字符串加上起始和终止符
				strLength=strData.Length;//字符串的长度

				encodedString="";
				for(int i=0;i<strLength;i++)
				{
					// The one-module '0' gap goes before every character except the first, so
					// there is one gap fewer than characters and none at either end.
					if(i>0)encodedString+=c;//添加宽窄线之间的分隔符
					// The index of a character in alphabet39 picks the pattern at the same index
					// in coded39Char; both hold 44 entries. A character not in alphabet39 gives
					// IndexOf -1, the array index throws, and the catch turns that into the
					// generic exception. By then code already holds the new value, and
					// encodedString holds the patterns added before the bad character.
					encodedString+=coded39Char[alphabet39.IndexOf(strData[i])];//添加这个字符对应的编码
				}
			}
			catch
			{
				throw new Exception("无法编码!");
			}
		}
		/// <summary>
		/// 创建条码
		/// </summary>
		/// <param name="g"></param>
		public void CreateBarcode(Graphics g)
		{
			int barcodeLength=encodedString.Length;
			// posX is a vertical offset despite its name: when the text is on top it becomes the
			// text line's height and pushes the bars down.
			float posX=0;
			// This first pass draws only the text in the caller's page units. It is restored
			// before the pixel pass so its transform does not stack on the second one.
			GraphicsState state=g.Save();
			switch(barcodeRotation)
			{
				// Rotation90 moves the origin to the rectangle's bottom-left and turns the axes so
				// the barcode reads upward; Rotation270 starts at the top-right and reads
				// downward.
				case BarcodeRotation.Rotation90:
					g.TranslateTransform(BarcodeRect.X,BarcodeRect.Y+BarcodeRect.Height);
					g.RotateTransform(-90);
					break;
				case BarcodeRotation.Rotation270:
					g.TranslateTransform(BarcodeRect.X+BarcodeRect.Width,BarcodeRect.Y);
					g.RotateTransform(90);
					break;
				// Any other rotation draws unrotated from the rectangle's top-left.
				default:
					g.TranslateTransform(BarcodeRect.X,BarcodeRect.Y);
					break;
			}

			if(this.bShowText)
			{
				using(StringFormat format=new StringFormat())
				{
					//调整可显示文字的位置
					switch(align)
					{
						case BarcodeTextAlign.左对齐:	format.Alignment = StringAlignment.Near;break;
						case BarcodeTextAlign.居中:format.Alignment = StringAlignment.Center;break;
						case BarcodeTextAlign.右对齐:	format.Alignment = StringAlignment.Far;break;
					}
					float fontHeight = GetFontHeight(g);
					if(bShowTextOnTop)
					{
						// Text on top sits at y 0 across the full barcode width, and the bars then
						// start one text line lower.
						g.DrawString(this.code,textFont,Brushes.Black,
							new RectangleF(0,posX,GetBarcodeWidth(g),fontHeight),format);
						posX+=fontHeight;
					}
					else
					{
						// Text below is placed at y = height, directly under the bars.
						g.DrawString(this.code,textFont,Brushes.Black,
							new RectangleF(0,height,GetBarcodeWidth(g),fontHeight),format);
					}
				}
			}
			//绘制条码
			g.Restore(state);
			state=g.Save();
			// Drawing in pixels at scale 1 puts every bar edge on a whole device pixel; each
			// length below is converted from millimetres with DPI / 25.4.
			g.PageUnit=GraphicsUnit.Pixel;
			g.PageScale=1;

			//将条码长度转化为"象素单位"
			Point barcodeLen=new System.Drawing.Point();
			// Module width in pixels, at least 1. Example: 0.11 mm at 600 DPI is 2.598, rounded to
			// 3 px; at 96 DPI it is 0.416, rounded to 0 and raised to 1.
			barcodeLen.X = Math.Max(1, System.Convert.ToInt32(Math.Round((double)weight*g.DpiX/25.4,0,MidpointRounding.AwayFromZero)));
			barcodeLen.Y = Math.Max(1, System.Convert.ToInt32(Math.Round((double)this.weight*g.DpiY/25.4,0,MidpointRounding.AwayFromZero)));

			//将区域坐标转化为"象素单位"
			int rectX=(int)Math.Round(BarcodeRect.X*g.DpiX/25.4,0,MidpointRounding.AwayFromZero);
			int rectY=(int)Math.Round(BarcodeRect.Y*g.DpiY/25.4,0,MidpointRounding.AwayFromZero);
			int rectW=(int)Math.Round(BarcodeRect.Width*g.DpiY/25.4,0,MidpointRounding.AwayFromZero);
			int rectH=(int)Math.Round(BarcodeRect.Height*g.DpiY/25.4,0,MidpointRounding.AwayFromZero);
			switch(barcodeRotation)
			{
				case BarcodeRotation.Rotation90:
					g.TranslateTransform(rectX,rectY+rectH);
					g.RotateTransform(-90);
					// Once rotated, the module width runs along the device's vertical axis, so the
					// DpiY-based width replaces the DpiX one.
					barcodeLen.X = barcodeLen.Y;
					break;
				case BarcodeRotation.Rotation270:
					g.TranslateTransform(rectX+rectW,rectY);
					g.RotateTransform(90);
					barcodeLen.X = barcodeLen.Y;
					break;
				default:
					g.TranslateTransform(rectX,rectY);
					break;
			}
			int posXp=0,posYp=0;
			int fontHeightp=0;
			if(this.bShowText)
			{
				// Converts the text offset from the first pass; it is 0 unless the text was drawn
				// on top.
				fontHeightp=(int)Math.Round(posX*g.DpiX/25.4,0,MidpointRounding.AwayFromZero);
			}
				// Bars end at the text offset plus the bar height; for example, 10 mm at 300 DPI
				// is 118.1, so 118 px.
				posYp=fontHeightp+(int)Math.Round(height*g.DpiY/25.4,0,MidpointRounding.AwayFromZero);
			for(int position=0;position<barcodeLength;position++)
			{
				// A '1' module is drawn as barcodeLen.X adjacent one-pixel lines, so consecutive
				// '1' modules merge into a wider bar.
				if(encodedString[position]=='1')
				{
					for(int widthVal=0;widthVal<barcodeLen.X;widthVal++)
					{
						g.DrawLine(Pens.Black,posXp+widthVal,fontHeightp,posXp+widthVal,posYp);
					}
				}
				// The position also advances for '0' modules, which leaves the spaces between
				// bars.
				posXp+=barcodeLen.X;//转化为象素单位的整数增量
			}
			g.Restore(state);

		}

		/// <summary>
		/// 获取条码缺省对应的宽度
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public float GetBarcodeWidth(Graphics g)
		{
			int barMinWidthByPixels=0;
			int horPixsPerInch=0;
			if(barcodeRotation==BarcodeRotation.Rotation0)
			{
				horPixsPerInch=(int)Math.Round(g.DpiX, 0, MidpointRounding.AwayFromZero);
			}
			else
			{
				horPixsPerInch=(int)Math.Round(g.DpiY, 0, MidpointRounding.AwayFromZero);
			}
			// Uses DpiX only for Rotation0 and DpiY otherwise, rounds the module to whole pixels
			// as CreateBarcode does, then converts back to millimetres. Example: 116 modules at 3
			// px and 600 DPI is 348 px, or 348 × 25.4 / 600 = 14.732 mm.
			barMinWidthByPixels = Math.Max(1, System.Convert.ToInt32(Math.Round((double)weight*horPixsPerInch/25.4,0,MidpointRounding.AwayFromZero)));
			return (float)((((barMinWidthByPixels*encodedString.Length))*25.4)/horPixsPerInch);
		}

		#region IBarcode 成员


		/// <summary>
		/// 获取条码的实际占有位置
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public RectangleF GetBarcodeRectangle(Graphics g)
		{
			float w=0;
			float h=0;
			w = GetBarcodeWidth(g);
			if(this.bShowText)
			{
				// Adds the font's line height from Font.GetHeight to the bar height when text is
				// shown.
				h=textFont.GetHeight(g)+this.height;
			}
			else
			{
				h=this.height;
			}
			switch(Rotation)
			{
				// For 90 and 270 degrees, width and height are swapped because the barcode then
				// runs along the vertical.
				case BarcodeRotation.Rotation90:
					return new RectangleF(barcodeRect.X,barcodeRect.Y,h,w);
				case BarcodeRotation.Rotation270:
					return new RectangleF(barcodeRect.X,barcodeRect.Y,h,w);
			}
			return new RectangleF(barcodeRect.X,barcodeRect.Y,w,h);
		}

		/// <summary>
		/// 获取显示字体的高度
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public float GetFontHeight(Graphics g)
		{
			float retFlt=0;
			SizeF fontSizeF = new SizeF();
			if(g==null)
			{
				// Without a Graphics, a 10 × 10 bitmap provides one to measure with, and the
				// result always goes through PixelConvertMillimeter.
				using(Graphics gg = g = Graphics.FromImage(new Bitmap(10,10)))
				{
					fontSizeF=g.MeasureString("0", ValueTextFont);
					retFlt = CommonSettings.PixelConvertMillimeter(g, fontSizeF.Height); 
				}
			}
			else 
			{
				fontSizeF=g.MeasureString("0", ValueTextFont);
				// A pixel-unit Graphics gives a size in pixels, which is passed to
				// PixelConvertMillimeter; in any other page unit the measured height is returned
				// unchanged.
				if(g.PageUnit == GraphicsUnit.Pixel)
					retFlt = CommonSettings.PixelConvertMillimeter(g, fontSizeF.Height); 
				else
					retFlt = fontSizeF.Height;
			}

			return retFlt;
		}
		/// <summary>
		/// 获取显示字体的宽度
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public float GetFontWidth(Graphics g)
		{
			// Same steps as GetFontHeight, but returns the width of a single '0', which is one
			// digit cell.
			float retFlt=0;
			SizeF fontSizeF = new SizeF();
			if(g==null)
			{
				using(Graphics gg = g = Graphics.FromImage(new Bitmap(10,10)))
				{
					fontSizeF=g.MeasureString("0", ValueTextFont);
					retFlt = CommonSettings.PixelConvertMillimeter(g, fontSizeF.Width); 
				}
			}
			else 
			{
				fontSizeF=g.MeasureString("0", ValueTextFont);
				if(g.PageUnit == GraphicsUnit.Pixel)
					retFlt = CommonSettings.PixelConvertMillimeter(g, fontSizeF.Width); 
				else
					retFlt = fontSizeF.Width;
			}

			return retFlt;
		}


		#endregion
		#endregion
	}
	#endregion
}
