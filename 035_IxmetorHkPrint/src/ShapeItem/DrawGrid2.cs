/*
 * Extends the data table with an optional per-page subtotal row just above the total row, and with
 * a choice of which pages show the grand total. It reserves one more non-data row through
 * DataLineCountOfOnePage. OnDraw uses its own vertical-line and total-row drawing but reuses the
 * base caption, horizontal-line and data-row drawing. The subtotal sums the same DetailRows window
 * the data rows show, while the grand total sums all rows. Its three settings are added to the
 * data the base class serialises.
 */
using System ;

using System.Text ;
using System.Runtime.Serialization ;
using System.Data ;
using System.Drawing ;
using System.ComponentModel ;
using Framework.Print ;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>
    /// 带页小计的数据表格
    /// </summary>
    [Serializable]
    public class DrawGrid2 : DrawGrid , ISerializable
    {
        #region 私有变量
        /// <summary>
        /// When set, one fewer data row fits per page, and the row above the total row holds the
        /// page subtotal.
        /// </summary>
        private bool m_bShowPageTotalLine = false ;

        /// <summary>
        /// 是否显示页小计
        /// </summary>
        [DisplayName("是否显示页小计汇总行")]
        public bool ShowPageTotalLine
        {
            get { return this.m_bShowPageTotalLine ; }
            set { this.m_bShowPageTotalLine = value ; }
        }

        private string m_PageSummationText = "页小计" ;

        /// <summary>
        /// 页小计行的文本
        /// </summary>
        [DisplayName("页小计文本")]
        public string PageSummationText
        {
            get { return this.m_PageSummationText ; }
            set { this.m_PageSummationText = value ; }
        }

        /// <summary>
        /// The default 最后一页 shows the grand total only when CurrentPage equals TotalPages; 每一页
        /// shows it on every page; any other value hides it.
        /// </summary>
        private ShapeItemDisplayMode m_TotalRowDisplayMode = ShapeItemDisplayMode.最后一页 ;
        /// <summary>
        /// 合计行是否显示
        /// </summary>
        [DisplayName("汇总行显示模式")]
        public ShapeItemDisplayMode TotalRowDisplayMode
        {
            get { return this.m_TotalRowDisplayMode ; }
            set { this.m_TotalRowDisplayMode = value ; }
        }
        #endregion

        #region 构造函数
        public DrawGrid2() : base() { }

        public DrawGrid2(float x , float y , float w , float h) : base( x , y , w , h ) { }

        #endregion

        public override string Name
        {
            get
            {
                return "数据表格2" ;
            }
        }

        public override int DataLineCountOfOnePage
        {
            get
            {
                // For example, 10 rows, 1 fixed row, the total row shown and the subtotal on give
                // 10 - 1 - 1 - 1 = 7 data rows.
                if (this.m_bShowPageTotalLine)
                    return base.DataLineCountOfOnePage - 1 ;
                else
                    return base.DataLineCountOfOnePage ;
            }
        }

        /// <summary>
        /// Same order as the base OnDraw, with the vertical-line and total-row steps swapped for
        /// the subtotal-aware versions.
        /// </summary>
        public override void OnDraw(Graphics g , RectangleF rect)
        {
            if (this.PrintGridLine)
            {
                this.DrawTableGridVerticalLines2( g , rect.Width , rect.Height );
                this.DrawTableGridHorizontalLines( g , rect.Width , rect.Height );
            }
            //绘制表头
            this.DrawColumnCaption( g ) ;
            //绘制数据行
            this.DrawDataRows( g , rect.Width , rect.Height ) ;
            //绘制合计行
            this.DrawTotalRows2( g ) ;
        }

        /// <summary>
        /// 绘制垂直表格线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void DrawTableGridVerticalLines2(Graphics g , float width , float height)
        {
            Pen mypen = new Pen(Brushes.Black,this.LineWidth) ;
            try
            {
                //绘制底板边框
                g.DrawRectangle( mypen , 0 , 0 , width , height ) ;

                //绘制cols画竖线
                float _ly = 0 ;

                // Height of the rows below the data area; with the numbers above, 5 * (10 - 7 - 1)
                // = 10, which covers the subtotal row and the total row.
                float _summationLineHeight = this.m_RowHeight * ( this.LineCount - this.DataLineCountOfOnePage - this.LineFixCount ) ;

                int _totalColIndex = this.GetSummationOccupyColCount() ;
                _ly = this.m_RowHeight * this.m_LineCount ;
                PointF _tlPoint = new PointF( 0 , 0 ) ;
                PointF _brPoint = new PointF( 0 , _ly ) ;
                g.DrawLine( mypen , _tlPoint , _brPoint ) ;
                // Unlike the base version, this does not test PrintTotal: whenever the label spans
                // more than one column, the lines between its columns are shortened by the full
                // summary height.
                for (int i = 0 ; i < m_Cols.Count ; i++)
                {
                    //从第0个开始画线……
                    if (i < _totalColIndex - 1)//合计字样横跨的列之间的线不穿过汇总行
                        _brPoint.Y = _ly - _summationLineHeight ; //减去所有汇总行的高度
                    else
                        _brPoint.Y = _ly ;

                    _tlPoint.X = _tlPoint.X + this.m_Cols[i].Width;
                    _brPoint.X = _tlPoint.X ;
                    g.DrawLine( mypen , _tlPoint , _brPoint ) ;
                }
            }
            finally
            {
                if (mypen != null) mypen.Dispose() ;
            }

        }

        /// <summary>
        /// 画合计行
        /// </summary>
        /// <param name="g"></param>
        public void DrawTotalRows2(Graphics g)
        {
            // Both summary rows need DetailRows; without them, neither row is drawn.
            if (this.DetailRows == null) return ;
            Pen mypen = new Pen(Brushes.Black,LineWidth) ;

            StringFormat sf = new StringFormat() ;

            SolidBrush mybr = new SolidBrush( this.FrontColor ) ;

            RectangleF _rf = new RectangleF() ;

            int _start = 0 ;
            int _total = this.DataLineCountOfOnePage ;

            _start = this.DetailRowIndex ;
            // Same clipped window as DrawDataRows, so the subtotal covers exactly the rows printed
            // on this page; for example, 20 rows, index 14 and 7 per page sum rows 14 to 19.
            int _end = _start + _total - 1 ;
            if (_start >= this.DetailRows.Length) _end = 0 ;
            if (_end >= this.DetailRows.Length) _end = this.DetailRows.Length - 1 ;

            _rf.Height = this.m_RowHeight ;

            //画页小计
            if (this.PrintTotal && ShowPageTotalLine)
            {
                _rf.X = 0 ;
                _rf.Width = 0 ;
                // Second-to-last row, directly above the grand total; for example, 5 * (10 - 2) =
                // 40 for 10 rows.
                _rf.Y = this.m_RowHeight * ( this.m_LineCount - 2 ) ;

                int _totalColIndex = this.GetSummationOccupyColCount() ;
                for (int i = 0 ; i < _totalColIndex ; i++)
                {
                    _rf.Width = _rf.Width + m_Cols[i].Width ;
                }

                sf.Alignment = StringAlignment.Center ;
                sf.LineAlignment = StringAlignment.Center ;
                GdiText.DrawString( g, PageSummationText , FrontFont , mybr , _rf , sf ) ;

                for (int i = 0 ; i < m_Cols.Count ; i++)
                {
                    if (this.m_Cols[i].bTotal)
                    {

                        sf.Alignment = m_Cols[i].TextAlign ;
                        sf.LineAlignment = StringAlignment.Center ;

                        // The page subtotal sums _start to _end; an empty window gives a reversed
                        // or zero-length range, which adds nothing.
                        string _out = this.Cols[i].FormatToString( this.SumColumn( Cols[i].ColumnName , _start , _end ) ) ;

                        _rf.Width = m_Cols[i].Width ;
                        if (_out != "")
                            GdiText.DrawString( g, _out , this.FrontFont , mybr , _rf , sf ) ;
                    }

                    _rf.X = _rf.X + m_Cols[i].Width ;
                }
            }

            //画合计-根据设定值
            if (this.PrintTotal
                &&
                (
                  this.TotalRowDisplayMode == ShapeItemDisplayMode.每一页
                  || (this.TotalRowDisplayMode == ShapeItemDisplayMode.最后一页 && this.TotalPages == this.CurrentPage)
                )
            )
            {
                _rf.X = 0 ;
                _rf.Width = 0 ;
                // Last row, the same place the base DrawTotalRows uses.
                _rf.Y = this.m_RowHeight * ( this.m_LineCount - 1 ) ;

                int _totalColIndex = this.GetSummationOccupyColCount() ;
                //画合计文本
                for (int i = 0 ; i < _totalColIndex ; i++)
                {
                    _rf.Width = _rf.Width + m_Cols[i].Width ;
                }

                sf.Alignment = StringAlignment.Center ;
                sf.LineAlignment = StringAlignment.Center ;
                GdiText.DrawString( g, SummationText , FrontFont , mybr , _rf , sf ) ;
                //画合计列
                for (int i = 0 ; i < m_Cols.Count ; i++)
                {
                    if (this.m_Cols[i].bTotal)
                    {

                        sf.Alignment = m_Cols[i].TextAlign ;
                        sf.LineAlignment = StringAlignment.Center ;

                        // The grand total sums all DetailRows, independent of the page window.
                        string _out = this.Cols[i].FormatToString( this.SumColumn( Cols[i].ColumnName ) ) ;

                        _rf.Width = m_Cols[i].Width ;
                        if (_out != "")
                            GdiText.DrawString( g, _out , this.FrontFont , mybr , _rf , sf ) ;
                    }

                    _rf.X = _rf.X + m_Cols[i].Width ;
                }
            }

            if (mybr != null) mybr.Dispose() ;
            if (sf != null) sf.Dispose() ;
            if (mypen != null) mypen.Dispose() ;
        }

        /// <summary>
        /// 实现ISerializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public new void GetObjectData(SerializationInfo info , StreamingContext context)
        {
            // This method is declared new, and the class lists ISerializable again, so the
            // interface call made by a formatter reaches this method; a call through a DrawGrid
            // reference reaches the base override instead.
            base.GetObjectData( info , context ) ;
            info.AddValue( "bShowPageTotalLine" , this.ShowPageTotalLine ) ;
            info.AddValue( "PageSummationText" , this.PageSummationText ) ;
            // The enum is stored by name and read back with Enum.Parse, so renaming a
            // ShapeItemDisplayMode member stops saved layouts that use it from loading.
            info.AddValue( "TotalRowDisplayMode" , this.TotalRowDisplayMode.ToString() ) ;
        }

        /// <summary>
        /// 反序列化的构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DrawGrid2(SerializationInfo info , StreamingContext context)
            : base( info , context )
        {
            // These keys are required: the getters throw SerializationException when a stream
            // lacks them.
            this.ShowPageTotalLine = info.GetBoolean( "bShowPageTotalLine" ) ;
            this.PageSummationText = info.GetString( "PageSummationText" ) ;
            this.TotalRowDisplayMode = (ShapeItemDisplayMode)Enum.Parse( typeof( ShapeItemDisplayMode ) , info.GetString( "TotalRowDisplayMode" ) ) ;
        }
    }
}
