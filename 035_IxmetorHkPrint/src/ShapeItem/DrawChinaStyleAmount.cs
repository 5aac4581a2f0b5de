/*
 * Draws a numeric amount from a bound data row as text, reusing the DrawText layout and alignment.
 * Draw rotates the canvas about the item's centre and checks the display mode. It then asks
 * GetDataFromDataSource for the amount and passes that value through ACCFunc.BigMoney before
 * drawing the result with GdiText. The display mode is saved as its enum name on top of the base
 * text fields. On load it is parsed back, and any failure falls back to the field's default.
 */
namespace Ixmetor.Hk.Print.ShapeItem
{
    using ACC.Tool;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.Serialization;
    using Framework.Print;

    [Serializable]
    public class DrawChinaStyleAmount : DrawText, ISerializable
    {
        /// <summary>
        /// 显示模式
        /// </summary>
        public ShapeItemDisplayMode DisplayMode
        {
            get { return m_DisplayMode; }
            set { m_DisplayMode = value; }
        }

        public override string Name
        {
            get
            {
                return "大写金额";
            }
        }

        /// <summary>
        /// This default also applies after deserialization when the saved mode is missing or can't
        /// be parsed, because field initializers run in the serialization constructor too.
        /// </summary>
        private ShapeItemDisplayMode m_DisplayMode = ShapeItemDisplayMode.每一页;
        /// <summary>
        /// 对Text进一步的操作
        /// </summary>
        public DrawChinaStyleAmount()
            : base()
        {
        }
        public DrawChinaStyleAmount(float x, float y, float w, float h)
            : base(x, y, w, h)
        {
        }
        public override Image IconImage
        {
            get
            {
                return GetIconImage("RMB.GIF");
            }
        }
        public override void Draw(Graphics g)
        {
            RectangleF rect = this.Rectangle;
            //保存状态
            GraphicsState state = g.Save();
            // Shifts the origin to the rectangle's centre, rotates, then shifts back, so the text
            // turns about its own centre; g.Restore below undoes it for later items.
            if (base.RotateDegree != 0)
            {
                g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                g.RotateTransform(-base.RotateDegree);
                g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
            }

            // With the last-page mode the amount appears only when CurrentPage equals TotalPages;
            // for example, page 2 of 3 draws nothing, not even the zero-amount outline.
            if ((DisplayMode == ShapeItemDisplayMode.每一页) ||
                ((DisplayMode == ShapeItemDisplayMode.最后一页) && (CurrentPage == TotalPages)))
            {
                using (StringFormat f = new StringFormat())
                {
                    using (Pen p = new Pen(Color.SkyBlue, .1f))
                    {
                        // A zero amount, which also stands for every failed lookup, gets a light
                        // outline so the empty box stays visible.
                        if (this.GetDataFromDataSource() == 0)
                            g.DrawRectangle(p, this.TextRectangle.X, this.TextRectangle.Y, this.TextRectangle.Width, this.TextRectangle.Height);
                    }
                    f.LineAlignment = this.HAlignment;
                    f.Alignment = this.VAlignment;
                    GdiText.DrawString(g, ACCFunc.BigMoney(this.GetDataFromDataSource()), this.TextFont, Brushes.Black, this.TextRectangle, f);
                }
            }
            
            //恢复前面的状态

            g.Restore(state);
        }

        /// <summary>
        /// Gives 0 instead of throwing when there is no data source, no tables, a table index or
        /// row index past the end, or a missing column. A DBNull cell also gives 0, because its
        /// ToString is empty and fails decimal.TryParse.
        /// </summary>
        public decimal GetDataFromDataSource()
        {
            if (DataSource == null)
                return 0;
            if (DataSource.Tables.Count == 0)
                return 0;
            object o = null;
            if (TableIndex < DataSource.Tables.Count &&
                DataSource.Tables[TableIndex].Columns.Contains(this.ValueColumn) &&
                MasterRowIndex < DataSource.Tables[TableIndex].Rows.Count)
            {
                o = DataSource.Tables[TableIndex].Rows[MasterRowIndex][this.ValueColumn];
            }
            if (o == null)
                return 0;
            decimal v;
            if (decimal.TryParse(o.ToString(), out v))
            {
                return v;
            }
            return 0;
        }

        #region ISerializable 成员
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override  void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The mode is stored as its enum name, not its number, and the constructor below
            // parses that name back.
            info.AddValue("DisplayMode", this.DisplayMode.ToString());
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DrawChinaStyleAmount(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing entry or an unknown name is swallowed, so older saved data without
            // DisplayMode still loads.
            try
            {
                this.DisplayMode = (ShapeItemDisplayMode)ShapeItemDisplayMode.Parse(typeof(ShapeItemDisplayMode), info.GetString("DisplayMode"));

            }
            catch (Exception ) { }
        }
        #endregion


    }
}
