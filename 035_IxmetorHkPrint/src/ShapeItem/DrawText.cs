/*
 * Defines a text item on the print layout whose content is either fixed text or values pulled from
 * one row of a bound DataSet. Draw sets smoothing and rotation around OnDraw and then restores the
 * Graphics state. OnDraw picks one of three sources: data-bound text from GetTextFromDataSource,
 * the user's TextValue, or a placeholder with a dashed outline. GetTextFromDataSource splits
 * ValueColumn and FormatString on '|' and formats each column by its DataColumn type. An extra
 * trailing format, if present, joins the pieces. Font, text, data type, format and both alignments
 * go through custom ISerializable code alongside the DrawRectangle fields.
 */
namespace Ixmetor.Hk.Print.ShapeItem
{
    using ACC.Tool;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.Serialization;
    using System.Text;
    using Framework.Print;

    [Serializable]
    public class DrawText : DrawRectangle, ISerializable
    {
        private Font textFont = new Font("宋体", 9f);
        private string textValue = "";
        private StringAlignment _hAlignment;
        private StringAlignment _vAlignment;
        private string _disFormat = "";
        private DataType _dataType;
        public DrawText()
        {
            // Both public constructors centre the text both ways; the serialization constructor
            // relies on the stored values instead, and falls back to Near if they can't be read.
            this._hAlignment = StringAlignment.Center;
            this._vAlignment = StringAlignment.Center;
        }

        public override string Name
        {
            get
            {
                return "文本";
            }
        }

        public override Image IconImage
        {
            get
            {
                return GetIconImage("字体.ico");
            }
        }
        /// <summary>
        /// 火绸中的某个区域
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public DrawText(float x, float y, float w, float h)
            : base(x, y, w, h)
        {
            this._hAlignment = StringAlignment.Center;
            this._vAlignment = StringAlignment.Center;
        }
        /// <summary>
        /// 线宽度
        /// </summary>
        [Browsable(false)]
        public float LineWidth
        {
            // Always reports 0 and discards assigned values; it is hidden from the property grid.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// 为此项目绑定数据源的某个列名
        /// </summary>
        [DisplayName("列名")]
        [Description("从表中取哪个列取值,对于本项目,可以指定多个列,多个列名之间用竖线(|)分隔,与此同时,需要为各列设置格式化字符串,另外还要加一个总体的连接格式字符串。设置多列后,数据类型总为文本.")]
        [Category("数据")]
        public override string ValueColumn
        {
            get { return base.valuecolumn; }
            set { base.valuecolumn = value; }
        }

        /// <summary>
        /// 文本字体
        /// </summary>
        [DisplayName("字体")]
        [Category("外观")]
        [Description("文本项目的字体")]
        public Font TextFont
        {
            get { return this.textFont; }
            set { this.textFont = value; }
        }
        /// <summary>
        /// 设置文本的对齐方式
        /// </summary>
        [Browsable(true)]
        [Category("外观")]
        [DisplayName("垂直对齐")]
        [Description("文本的垂直对齐方式,Near表示顶端对齐,Center表示中心对齐,Far表示底端对齐")]
        public StringAlignment HAlignment
        {
            get
            {
                return this._hAlignment;
            }
            set
            {
                this._hAlignment = value;
            }
        }
        /// <summary>
        /// 设置文本的对齐方式
        /// </summary>
        [Browsable(true)]
        [DisplayName("水平对齐")]
        [Category("外观")]
        [Description("文本的水平对齐方式,Near表示左对齐,Center表示中心对齐,Far表示右对齐")]
        public StringAlignment VAlignment
        {
            get
            {
                return this._vAlignment;
            }
            set
            {
                this._vAlignment = value;
            }
        }
        /// <summary>
        /// 日期格式化字符串
        /// </summary>
        [DisplayName("格式化字符串")]
        [Category("外观")]
        [Description("对于日期类型,可以使用yyyy-MM-dd,对于数值类，可以使用###,###,###.00。\r\n如果数据源为多列,则在此可以设置多个格式串,每个格式串之间用竖线(|)分隔。在为每列对应一个格式串之后，可以再为整体的拼接做一个格式串。\r\n在最后的格式串中,用{0}表示第一个列,{1}表示第二个列,依次类推,例如{0}mm*{1}M,其中的mm*及M将被原样输出,{0}及{1}分别用第一个列及第二个列的值替换.\r\n可以参考微软Msdn中关于.net框架string.Format的描述。")]
        public string FormatString
        {
            get { return this._disFormat; }
            set { this._disFormat = value; }
        }
        /// <summary>
        /// 数据类型
        /// </summary>
        [Category("数据")]
        [DisplayName("数据类型")]
        [Description("数据的类型,如果为某字段给出了错误的数据类型,则在转换出错的情况下，什么也不显示")]
        public DataType DataType
        {
            get { return this._dataType; }
            set { this._dataType = value; }
        }

        [Category("数据")]
        [DisplayName("文本")]
        [Description("文本编辑器的内容")]
        public string TextValue
        {
            get { return this.textValue; }
            set { this.textValue = value; }
        }

        /// <summary>
        /// 文本区域
        /// </summary>
        [Browsable(false)]
        [Description("文本编辑器的区域")]
        public RectangleF TextRectangle
        {
            get
            {
                // The getter and the setter both pass the rectangle through
                // DrawRectangle.GetNormalizedRectangle, so text layout uses that form of
                // Rectangle.
                return DrawRectangle.GetNormalizedRectangle(this.Rectangle);
            }
            set
            {
                this.Rectangle = DrawRectangle.GetNormalizedRectangle(value);
            }
        }
        /// <summary>
        /// 绘制
        /// </summary>
        public override void Draw(Graphics g)
        {
            RectangleF rect = this.Rectangle;
            //保存状态
            GraphicsState state = g.Save();
            // Smoothing and rotation are set only inside the saved state, so they apply just to
            // this item until g.Restore.
            g.SmoothingMode = base.DrawSmoothingMode;
            if (base.RotateDegree != 0)
            {
                g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                g.RotateTransform(-base.RotateDegree);
                g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
            }

            // Subclasses can override OnDraw alone and still get the rotation and state handling
            // from Draw.
            this.OnDraw(g);
            //恢复前面的状态
            g.Restore(state);
        }
        /// <summary>
        /// 实际绘制
        /// </summary>
        public override void OnDraw(Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(this.LineColor))
            {
                // Data-bound text needs both a usable data source and a column name; otherwise the
                // fixed TextValue or a placeholder is drawn.
                if (base.GetDataSourceIsNotNullOrEmpty && !string.IsNullOrEmpty(ValueColumn))
                {
                    using (StringFormat f = new StringFormat())
                    {
                        // The field behind HAlignment drives StringFormat.LineAlignment, the
                        // vertical placement, and the VAlignment field drives the horizontal
                        // Alignment, matching their display names.
                        f.LineAlignment = this._hAlignment;
                        f.Alignment = this._vAlignment;

                        GdiText.DrawString(g, this.GetTextFromDataSource(), this.textFont, brush,this.TextRectangle,f);
                    }
                }
                else
                {
                    using (StringFormat f = new StringFormat())
                    {
                        f.LineAlignment = this._hAlignment;
                        f.Alignment = this._vAlignment;
                        if (String.IsNullOrEmpty(this.TextValue))
                        {
                            // With no text, the placeholder names the bound column if one is set,
                            // so a designer can see which column the item expects before data is
                            // attached.
                            string txt = (string.IsNullOrEmpty(this.ValueColumn)) ?
                                "请输入文本内容!" : "列：" + this.ValueColumn;

                            GdiText.DrawString(g, txt, this.textFont, brush,
                                new RectangleF(this.TextRectangle.X, this.TextRectangle.Y,
                                    this.TextRectangle.Width, this.TextRectangle.Height),
                                f);
                            // The dashed outline is drawn only in this placeholder case, marking
                            // the bounds of an otherwise empty item.
                            using (Pen p = new Pen(Color.SkyBlue, .1f))
                            {
                                p.DashStyle = DashStyle.Dash;
                                p.DashPattern = new float[2] { 1.0f, 1.0f };
                                g.DrawRectangle(p, this.TextRectangle.X, this.TextRectangle.Y,
                                    this.TextRectangle.Width, this.TextRectangle.Height);
                            }
                        }
                        else
                        {
                            GdiText.DrawString(g, this.textValue, this.textFont, brush,
                                new RectangleF(this.TextRectangle.X, this.TextRectangle.Y,
                                    this.TextRectangle.Width, this.TextRectangle.Height),
                                f);
                        }
                    }
                }
            }
        }
        #region ISerializable 成员
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Alignments are added under the names LineAlignment and Alignment, not HAlignment and
            // VAlignment, and the constructor reads them back under those same keys.
            info.AddValue("TextFont", this.TextFont);
            info.AddValue("TextValue", this.TextValue);
            info.AddValue("DataType", this.DataType);
            info.AddValue("DisplayFormat", this._disFormat);
            info.AddValue("LineAlignment", this._hAlignment);
            info.AddValue("Alignment", this._vAlignment);
            base.GetObjectData(info, context);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DrawText(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // DataType, TextFont and TextValue are read outside the try, so a stream without them
            // fails to load. The format and alignment entries are optional.
            this.DataType = (DataType)info.GetInt32("DataType");
            this.TextFont = (Font)info.GetValue("TextFont", typeof(Font));
            this.TextValue = info.GetString("TextValue");
            // These three reads share one try, so if DisplayFormat is missing the alignments are
            // skipped as well and stay Near.
            try
            {
                this._disFormat = info.GetString("DisplayFormat");
                this._hAlignment = (StringAlignment)StringAlignment.Parse(typeof(StringAlignment), info.GetString("LineAlignment"));
                this._vAlignment = (StringAlignment)StringAlignment.Parse(typeof(StringAlignment), info.GetString("Alignment"));
            }
            catch (Exception ) { }
        }
        #endregion

        /// <summary>
        /// 从数据源得到数据
        /// </summary>
        public string GetTextFromDataSource()
        {
            // Without a data source or tables, a message string is returned and drawn in place of
            // data. A blank column name returns TextValue.
            if (DataSource == null)
                return "没有数据源";
            if (DataSource.Tables.Count == 0)
                return "没有找到数据表";
            if (this.ValueColumn.Trim() == "")
                return this.TextValue;
            //用|分离出列
            char[] c = { '|' };
            string[] cs = this.ValueColumn.Split(c);
            string[] fs = this.FormatString.Split(c);
            IList<string> strings = new List<string>();
            int i = 0;
            string value = "";
            // Here i counts only non-blank column names, so with "A||B" column B uses the second
            // format entry, not the third.
            foreach (string s in cs)
            {
                string column = s.Trim();
                if (column != "")
                {
                    string f;
                    if (i < fs.Length)
                        f = fs[i];
                    else
                        f = "";
                    // A column absent from the table still adds a marker string and uses up a
                    // format slot, keeping later columns aligned with their formats.
                    if (DataSource.Tables[TableIndex].Columns.Contains(column))
                    {
                        object o = DataSource.Tables[TableIndex].Rows[MasterRowIndex][column];
                        Type t = DataSource.Tables[TableIndex].Columns[column].DataType;
                        if (t == typeof(string))
                        {
                            // A DBNull string cell becomes an empty string.
                            value = (o == DBNull.Value) ? "" : o.ToString();
                        }
                        else if (t == typeof(decimal))
                        {
                            // Decimal cells use the column's format, such as "0.00" turning 5 into
                            // "5.00", or plain ToString when it is blank. Any non-decimal value,
                            // DBNull included, gives "".
                            if (o is decimal)
                                value = (f == "") ? ((decimal)o).ToString() : ((decimal)o).ToString(f);
                            else
                                value = "";
                        }
                        else if (t == typeof(DateTime))
                        {
                            // With no format, dates use the current culture's short date pattern.
                            if (o is DateTime)
                                value = (f == "") ? ((DateTime)o).ToShortDateString() : ((DateTime)o).ToString(f);
                            else
                                value = "";
                        }
                        else
                        {
                            // Columns of any other type use plain ToString, with null or DBNull
                            // shown as empty.
                            value = (o == DBNull.Value || o == null) ? "" : o.ToString();
                        }
                    }
                    else
                    {
                        value = "列名不存在!";
                    }
                    strings.Add(value);
                    i++;
                }
            }
            // One extra format after the per-column ones joins the pieces. For example,
            // ValueColumn "L|W" with FormatString "0.0|0.0|{0}mm*{1}M" and values 12.34 and 5
            // gives "12.3mm*5.0M".
            if (i < fs.Length)
            {
                string f = fs[i];
                string[] ps = new string[strings.Count];
                for (int j = 0; j < strings.Count; j++)
                {
                    ps[j] = strings[j];
                }
                try
                {
                    // The string array is passed as the params argument list, so {0}, {1} and so
                    // on map to the column values in order. A bad placeholder is caught below and
                    // replaced by a message.
                    value = string.Format(f, ps);
                }
                catch (FormatException)
                {
                    value = "格式字符串错误!";
                }
            }
            else
            {
                // Without a trailing format, the values are joined with no separator; an empty
                // FormatString splits into one blank entry, so a single column still ends up here.
                StringBuilder sb = new StringBuilder();
                foreach (string s in strings)
                {
                    sb.Append(s);
                }
                value = sb.ToString();
            }
            return value;
        }
    }
}
