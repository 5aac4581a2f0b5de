/*
 * Builds an EAN-13 module string from a 12-digit value and draws it as filled rectangles in the
 * Graphics' current page units, with the 13 digits printed beneath if asked. Setting BarcodeValue
 * validates the digits, then EncodeBarcodeValue lays out a start guard, six left digits and a
 * middle guard. The six left digits use the A or B table, chosen by the first digit. Then come the
 * last five digits and a computed check digit from the C table, and an end guard: 95 modules in
 * all. CreateBarcode slices that string at fixed offsets, so it depends on this layout.
 * encodedString starts empty, so BarcodeValue must be set before drawing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Text;
using Ixmetor.Hk.Print.BarCode;

namespace Ixmetor.Hk.Print.BarCode
{
	#region EAN13
	/// <summary>
	/// EAN13条形码
	/// </summary>
	[Serializable()]
	internal class  EAN13:IBarcode
	{
		#region 公共数据定义
		/// <summary>
		/// Guard patterns for the start, middle and end; when text is shown, CreateBarcode draws
		/// them taller than the digit bars.
		/// </summary>
		private const string _beginChar = "101";
		private const string _midChar = "01010";
		private const string _endChar = "101"; 
		/// <summary>
		/// The caller supplies 12 digits; the thirteenth, the check digit, is always computed.
		/// </summary>
		private const int _Length = 12;
		/// <summary>
		/// The row is chosen by the first digit; its k-th letter picks the A or B table for the
		/// k-th of the next six digits. The first digit gets no bars of its own.
		/// </summary>
		private  static string[] _lgTable =  
										   {
											   "AAAAAA",                                           
											   "AABABB",
											   "AABBAB",
											   "AABBBA",
											   "ABAABB",
											   "ABBAAB",
											   "ABBBAA",
											   "ABABAB",
											   "ABABBA",
											   "ABBABA"
										   };	

		/// <summary>
		/// _aChar, _bChar and _cChar are each indexed by digit value and give seven modules per
		/// digit, so six digits take 42 modules.
		/// </summary>
		private  static string[] _aChar = 
											  {
												  "0001101",
												  "0011001",
												  "0010011",
												  "0111101",
												  "0100011",
												  "0110001",
												  "0101111",
												  "0111011",
												  "0110111",
												  "0001011"
											  };	
		private  static string[] _bChar =
											  {
												  "0100111",
												  "0110011",
												  "0011011",
												  "0100001",
												  "0011101",
												  "0111001",
												  "0000101",
												  "0010001",
												  "0001001",
												  "0010111"
											  };	
		private  static string[] _cChar = 
											  {
												  "1110010",
												  "1100110",
												  "1101100",
												  "1000010",
												  "1011100",
												  "1001110",
												  "1010000",
												  "1000100",
												  "1001000",
												  "1110100"
											  };	

		private RectangleF barcodeRect = new RectangleF();
		// 定义条码数据变量
		private	bool		bShowText			= true;  
		private bool		bShowTextOnTop		= false;
		private	BarcodeTextAlign	align	= BarcodeTextAlign.左对齐;  
		//缺省设置				  
		private	string		code		= "0123456";  
		/// <summary>
		/// height and weight are in the Graphics' page units; nothing in this class converts to
		/// pixels.
		/// </summary>
		private	float		height		= 10f;
		/// <summary>
		/// Each module of encodedString is drawn exactly this wide.
		/// </summary>
		private	float		weight		= 0.11f;
		private	BarcodeRotation	Rotation	= BarcodeRotation.Rotation90;

		private	Font		textFont	= new Font("Courier", 8);  
		private	string		encodedString		= "";  

		private float wideToNarrowRatio = 1;
		#endregion

		#region EAN13数据转换代码
		/// <summary>
		/// 验证条码数据值
		/// </summary>
		/// <param name="text"></param>
		protected void ValidBarcodeValue(string text)
		{
			// Accepts only exactly 12 digit characters, so encoding can index positions 0 to 11
			// and the check-digit loop always meets an even length.
			if(text.Length!=_Length)
			{
				throw new Exception(string.Format("条码文本的长度必须是{0}个数字",_Length));
			}
			char[] textArray = text.ToCharArray();
			foreach(char ch in textArray)
			{
				if(!Char.IsDigit(ch))throw new Exception("待编码的条码值中不应该包含非数值字符!");
			}

		}
		/// <summary>
		/// 计算校验值
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		protected int CalculateEccValue(string text)
		{
			char[] textArray=text.ToCharArray();
			int oddSum=0;//奇位数的和
			int evenSum=0;//偶位数的和
			// Walks pairs from the right: the last digit and every second one leftward get weight
			// 3, and their left neighbours weight 1. The check digit brings the weighted sum up to
			// a multiple of 10. Example: 400638133393 gives 23 × 3 + 20 = 89, so the check digit
			// is 10 − 9 = 1.
			for(int i=textArray.Length-1;i>=0;i-=2)
			{
				oddSum += int.Parse(textArray[i].ToString());
				evenSum+=int.Parse(textArray[i-1].ToString());
			}
			int checkFrac=oddSum*3+evenSum;
			checkFrac %=10;
			// A remainder of 0 returns 0 rather than 10, so the result stays a single digit usable
			// as a _cChar index.
			if(checkFrac==0)return 0;
			else 
				return 10-checkFrac;

		}

		/// <summary>
		/// 对文本进行EAN编码
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public string EncodeBarcodeValue(string text)
		{
			StringBuilder encodedText=new StringBuilder();
			// The first digit is not encoded directly; it only selects the A/B pattern for digits
			// 1 to 6. Nothing is validated here, so callers must pass 12 digits.
			string lgValue=_lgTable[int.Parse(text[0].ToString())];//前置码
			
			encodedText.Append(_beginChar);//起始码

			for(int i=1;i<=6;i++)
			{
				encodedText.Append(lgValue[i-1]=='A'?
												_aChar[int.Parse(text[i].ToString())]:
												_bChar[int.Parse(text[i].ToString())]);
			}
			encodedText.Append(_midChar);
			// Digits 7 to 11 give five C patterns; the sixth right-hand pattern is the check digit
			// appended next.
			for(int i=7;i<text.Length;i++)
			{
				encodedText.Append(_cChar[int.Parse(text[i].ToString())]);
			}
			encodedText.Append(_cChar[this.CalculateEccValue(text)]);//校验码
			encodedText.Append(_endChar);
			return encodedText.ToString();
		}
		#endregion
		/// <summary>
		/// 绘制条码
		/// </summary>
		/// <param name="g"></param>
		/// <param name="startPoint"></param>
		/// <param name="height"></param>
		/// <param name="barWidth"></param>
		/// <param name="decodeText"></param>
		protected void DrawBar(Graphics g,
							float startPoint,
							float height,
							float barWidth,
							string decodeText
								)
		{
			char[] textArray=decodeText.ToCharArray();
			float currentX=startPoint;
			
			// Each '1' becomes a filled rectangle barWidth wide, from y 0 down to height; a '0'
			// only advances x, so runs of ones form wider bars.
			for(int i=0;i<textArray.Length;i++)
			{
				if(textArray[i]=='1')
				{
					g.FillRectangle(Brushes.Black,new RectangleF(currentX,0,barWidth,height));
				}
				currentX+=barWidth;
			}
		}

		#region	IBarcode:接口声明
		/// <summary>
		/// 条码开始绘制的特殊点用来定位条码在什么地方开始绘制
		/// </summary>
		public RectangleF BarcodeRect 
		{
			get { return barcodeRect;}
			set 
			{ 
				barcodeRect=value; 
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
			set {  if(ShowTextOnTop)bShowTextOnTop = false; }
		}
		public BarcodeTextAlign barcodeTextAlign
		{
			get { return align; }
			set {  if(value!=BarcodeTextAlign.居中) align=BarcodeTextAlign.居中; }
		}
		/// <summary>
		/// 条码值
		/// </summary>
		public string BarcodeValue 
		{
			get {return code;}
			set 
			{ 
				// code is assigned before validation. When ValidBarcodeValue throws, code keeps
				// the rejected text while encodedString keeps the previous encoding.
				code=value;
				this.ValidBarcodeValue(code);
				encodedString=EncodeBarcodeValue(code);
			}
		}
		/// <summary>
		/// 条码值显示字体
		/// </summary>
		public Font ValueTextFont 
		{
			get {return textFont;}
			set { textFont=value; }
		}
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
		/// 粗窄条的比例(Wide to Narrow Ratio)
		/// </summary>
		public float BarcodeRatio
		{
			get{return wideToNarrowRatio;}
			// Any value other than 1 is replaced by 1, so the ratio stays 1.
			set{if(value!=1)wideToNarrowRatio=1;}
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
		/// 获取条码的实际占有位置
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public RectangleF GetBarcodeRectangle(Graphics g)
		{
			float w=0f;
			float h=0f;
			if(bShowText)
			{
				// Adds one digit width for the leading digit printed left of the start guard; once
				// a value is set, the bar part is 95 × weight.
				w=weight*encodedString.Length+this.GetFontWidth(g);
				h=this.GetFontHeight(g)+height;
			}
			else
			{
				w=weight*encodedString.Length;
				h=height;
			}
			switch(Rotation)
			{
				// Rotated 90 or 270 degrees, width and height swap.
				case BarcodeRotation.Rotation90:
					return new RectangleF(barcodeRect.X,barcodeRect.Y,h,w);
				case BarcodeRotation.Rotation270:
					return new RectangleF(barcodeRect.X,barcodeRect.Y,h,w);
			}
			return new RectangleF(barcodeRect.X,barcodeRect.Y,w,h);
		}

		#endregion

		/// <summary>
		/// 创建条码
		/// </summary>
		/// <param name="g"></param>
		public void CreateBarcode(Graphics g)
		{
			GraphicsState state=g.Save();
			// Chooses the origin and rotation as Code39 does: 90 turns about the bottom-left, 270
			// about the top-right, and others draw unrotated. Everything here then stays in the
			// current page units.
			switch(barcodeRotation)
			{
				case BarcodeRotation.Rotation90:
					g.TranslateTransform(BarcodeRect.X,BarcodeRect.Y+BarcodeRect.Height);
					g.RotateTransform(-90);
					break;
				case BarcodeRotation.Rotation270:
					g.TranslateTransform(BarcodeRect.X+BarcodeRect.Width,BarcodeRect.Y);
					g.RotateTransform(90);
					break;
				default:
					g.TranslateTransform(BarcodeRect.X,BarcodeRect.Y);
					break;
			}
			if(bShowText)//需要显示条码值
			{
				// The printed text is the 12 digits plus the computed check digit: 13 characters,
				// split as 1, 6 and 6.
				string text=BarcodeValue+CalculateEccValue(BarcodeValue);
				float fw=GetFontWidth(g);
				float fh=GetFontHeight(g);
				using(StringFormat format = new StringFormat()) 
				{ 
					format.LineAlignment = StringAlignment.Center; 
					// Each digit group is centred both ways in its box, whatever barcodeTextAlign
					// holds.
					format.Alignment = StringAlignment.Center;

					float posX=0;
					int currentEncodedPosition=0;//当前编码的位置
					//显示左侧的条码字
					g.DrawString(text.Substring(0,1),
								ValueTextFont,Brushes.Black,new RectangleF(posX,BarcodeHeight-fh/2,fw,fh),format);
					// The leading digit's box is fw wide and centred vertically on the bottom of
					// the digit bars; posX moves past it, so the start guard begins one digit
					// width in.
					posX += fw;
						
					//起始码
					DrawBar(g,posX,height+fh/2,BarcodeWeight,
						this.encodedString.Substring(
						currentEncodedPosition,
						_beginChar.Length));
					posX+=this.BarcodeWeight*_beginChar.Length;
					currentEncodedPosition+=_beginChar.Length;

					// Digit bars stop at height to leave room for their text, while guards are
					// drawn fh/2 longer. These 42 modules are the six left digits, and their text
					// box spans the same 42 modules.
					DrawBar(g,posX,height,BarcodeWeight,encodedString.Substring(currentEncodedPosition,42));
					g.DrawString(text.Substring(1,6),ValueTextFont,Brushes.Black,
						new RectangleF(posX, BarcodeHeight, this.BarcodeWeight * 42, fh), format);
					posX+=this.BarcodeWeight*42;
					currentEncodedPosition+=42;

					//中间5条
					DrawBar(g,posX,height+fh/2,
						BarcodeWeight,this.encodedString.Substring(
													   currentEncodedPosition,_midChar.Length));
					posX+=BarcodeWeight*_midChar.Length;
					currentEncodedPosition+=_midChar.Length;
					//后6个数字
					DrawBar(g,posX,height,BarcodeWeight,encodedString.Substring(currentEncodedPosition,42));
					g.DrawString(text.Substring(7,6),ValueTextFont,Brushes.Black,
						new RectangleF(posX, BarcodeHeight, this.BarcodeWeight * 42, fh), format);
					posX+=this.BarcodeWeight*42;
					currentEncodedPosition+=42;
					//后置码
					DrawBar(g,posX,height+fh/2,BarcodeWeight,
						encodedString.Substring(currentEncodedPosition,_endChar.Length));
					posX+=BarcodeWeight*_endChar.Length;
					currentEncodedPosition+=_endChar.Length;
				}
			}
			else //不显示条码值
			{
				// Without text there is no leading-digit offset, and every bar, guards included,
				// has the same height.
				DrawBar(g,0,height,BarcodeWeight,encodedString);
			}
			g.Restore(state); 
		}
		/// <summary>
		/// 获取显示字体的高度
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public float GetFontHeight(Graphics g)
		{
			float retFlt=0;
			SizeF fontSizeF=new SizeF();
			// g must not be null here. A pixel-unit Graphics has its measurement passed through
			// PixelConvertMillimeter; otherwise the height stays in page units.
			fontSizeF=g.MeasureString("0", ValueTextFont);
			if(g.PageUnit == GraphicsUnit.Pixel)
				retFlt = CommonSettings.PixelConvertMillimeter(g, fontSizeF.Height); 
			else
				retFlt = fontSizeF.Height;
			return retFlt;
		}
		/// <summary>
		/// 获取显示字体的宽度
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public float GetFontWidth(Graphics g)
		{
			float retFlt=0;
			SizeF fontSizeF= new SizeF();
			// Width of one '0', used as the cell for each printed digit.
			fontSizeF=g.MeasureString("0", ValueTextFont);
			if(g.PageUnit == GraphicsUnit.Pixel)
				retFlt = CommonSettings.PixelConvertMillimeter(g, fontSizeF.Width); 
			else
				retFlt = fontSizeF.Width;
			return retFlt;
		}
	}
	#endregion
}
