/*
 * Draws a printable data table shape in a coordinate space whose origin is the table's top-left
 * corner. The table has a caption row, a page of detail rows taken from DetailRows starting at
 * DetailRowIndex, and an optional total row. Draw takes m_dt from DataSource and applies
 * translation and rotation; OnDraw then calls the grid-line, caption, data-row and total-row
 * helpers in that order. The table's size is never set directly: the Rectangle property derives
 * the width from the column widths and the height from LineCount times RowHeight, while _gridRect
 * holds the position. Totals come from SumColumn, and the total label spans the leading columns up
 * to the first summed column, capped by SummationZone.
 */
using System ;
using System.Collections.Generic ;

using System.Text ;
using System.Runtime.Serialization ;
using System.Data ;
using System.Drawing ;
using System.Drawing.Drawing2D ;
using System.ComponentModel ;
using Ixmetor.Hk.Print ;
using Framework.Print ;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>
    /// 绘制表格
    /// </summary>
    [Serializable]
    public class DrawGrid : BaseShape, ISerializable, IDisposable
    {
        #region 私有变量

        /// <summary>
        /// Counts the caption and total rows as well, so the drawn height is m_LineCount *
        /// m_RowHeight; for example, 10 rows of 5 give 50.
        /// </summary>
        protected int m_LineCount ; //表格总行数
        /// <summary>
        /// DataLineCountOfOnePage subtracts this from m_LineCount, but the captions and data rows
        /// are still placed as if there were exactly one caption row.
        /// </summary>
        protected int m_LineFixCount ; //当前表格固定的行数

        /// <summary>
        /// Width, drawing and totals all walk this list in order, so its order is the left-to-right
        /// order of the columns on paper.
        /// </summary>
        protected List<TColumn> m_Cols ; //列集合

        protected float m_RowHeight ; //定义行高

        //数据绑定
        protected DataTable m_dt ;

        protected bool m_bPrintGridLine ; //是否打印表格线

        protected bool m_bShowTotalLine ; //是否显示合计行
        
        #endregion

        /// <summary>
        /// Dispose releases this font, so a Font assigned through FrontFont becomes owned by the
        /// grid.
        /// </summary>
        protected Font _frontFont ;

        /// <summary>
        /// 当前使用字体
        /// </summary>
        [Category("表格")]
        [DisplayName("字体")]
        public Font FrontFont
        {
            get { return _frontFont ; }
            set { _frontFont = value ; }
        }

        private Color _frontColor ;

        /// <summary>
        /// 设置前景颜色
        /// </summary>
        [DisplayName("前景色")]
        [Category("表格")]
        public Color FrontColor
        {
            get { return _frontColor ; }
            set { _frontColor = value ; }
        }

        /// <summary>
        /// The grid uses X and Y as its position; Width and Height are overwritten on each read of
        /// Rectangle. PointInObject uses this field directly, so its size is whatever the last
        /// Rectangle read wrote.
        /// </summary>
        private RectangleF _gridRect ;

        /// <summary>
        /// Recomputes the size on every read and writes it back into _gridRect. For example,
        /// columns of 30 and 40 with 10 rows of 5 give a 70 by 50 rectangle at the stored X and Y.
        /// </summary>
        protected RectangleF Rectangle
        {
            get
            {
                float _w = 0f ;
                foreach (TColumn col in m_Cols)
                {
                    _w += col.Width ;
                }
                _gridRect.Width = _w ;
                _gridRect.Height = LineCount * RowHeight ;
                return _gridRect ;
            }
        }

        /// <summary>
        /// Overridden only to hide the property from the property grid; get and set pass straight
        /// to the base.
        /// </summary>
        [Browsable( false )]
        public override string ValueColumn
        {
            get
            {
                return base.ValueColumn ;
            }
            set
            {
                base.ValueColumn = value ;
            }
        }

        /// <summary>
        /// Reports no resize handles, because the size follows the column widths and LineCount
        /// rather than dragging.
        /// </summary>
        [Browsable( false )]
        public override int HandleCount
        {
            get
            {
                return 0 ;
            }
        }

        protected string _summationText = "合计" ;

        /// <summary>
        /// 规定合计行文字显示的文字列
        /// </summary>
        [Category("表格")]
        [System.ComponentModel.DefaultValue( "合计" )]
        [DisplayName("合计字样的内容")]
        public string SummationText
        {
            get { return _summationText ; }
            set { _summationText = value ; }
        }

        /// <summary>
        /// Upper limit on how many leading columns the total label may cover;
        /// GetSummationOccupyColCount lowers it to the index of the first summed column.
        /// </summary>
        protected int _summationZone = 2 ;

        /// <summary>
        /// 规定合计行文字显示列数
        /// </summary>
        [Category("表格")]
        [DefaultValue( 2 )]
        [DisplayName("合计字样横跨的列数")]
        [Description("合计字样所横跨的列数,但到达第一个需要汇总的列为止.因此如果设置较大值,将被忽略")]
        public int SummationZone
        {
            get { return _summationZone ; }
            set { _summationZone = value ; }
        }

        #region 构造函数
        /// <summary>
        /// Defaults: DataSource table 1, 10 rows with one fixed row, two default columns, RowHeight
        /// 5, grid lines on, total row off, and black 10pt text. The rectangle starts empty at the
        /// origin.
        /// </summary>
        public DrawGrid()
        {
            this._tableIndex = 1 ;
            m_LineCount = 10 ;
            this.m_LineFixCount = 1 ;
            this.m_RowHeight = 5f ; //默认高度为5mm
            this.m_bPrintGridLine = true ; //默认打印表格线
            m_Cols = new List<TColumn>() ;
            m_Cols.Add( new TColumn() ) ;
            m_Cols.Add( new TColumn() ) ;
            this.FrontFont = new Font( "宋体" , 10f ) ;
            this.FrontColor = Color.Black ;
            this._gridRect = new RectangleF() ;
        }

        /// <summary>
        /// Only x and y last: w and h are replaced by the derived size on the first read of
        /// Rectangle.
        /// </summary>
        public DrawGrid(float x,float y,float w,float h)
        {
            this._tableIndex = 1 ;
            m_LineCount = 10 ;
            this.m_LineFixCount = 1 ;
            this.m_RowHeight = 5f ; //默认高度为5mm
            this.m_bPrintGridLine = true ; //默认打印表格线
            m_Cols = new List<TColumn>() ;
            m_Cols.Add( new TColumn() ) ;
            m_Cols.Add( new TColumn() ) ;
            this.FrontFont = new Font( "宋体" , 10f ) ;
            this.FrontColor = Color.Black ;
            this._gridRect = new RectangleF(x,y,w,h) ;
        }
        #endregion

        /// <summary>
        /// 返回本对象的名称
        /// </summary>
        public override string Name
        {
            get
            {
                return "数据表格" ;
            }
        }

        public override Image IconImage
        {
            get
            {
                return GetIconImage( "表格.bmp" ) ;
            }
        }

        /// <summary>
        /// 得到列集合
        /// </summary>
        [Category("表格")]
        [DisplayName("列集合")]
        [NotifyParentProperty( true )]
        public List<TColumn> Cols
        {
            // Returns the live list, so edits made in a property grid change the table directly.
            get
            {
                return m_Cols ;
            }
        }

        /// <summary>
        /// 获取或设置表格的总行数(包含表头)
        /// </summary>
        [Category("表格")]
        [DisplayName("行数")]
        public int LineCount
        {
            get { return m_LineCount ; }
            // Keep this at least LineFixCount plus the total row. Otherwise DataLineCountOfOnePage
            // drops to zero or below, and DrawDataRows draws no rows.
            set
            {
                this.m_LineCount = value ;
                this.CalculateHeight() ;
            }
        }
        
        /// <summary>
        /// 获取本表格用于显示数据的行个数，总行数减去本表格除数据行显示以外的行数(表头行,合计行)
        /// </summary>
        [Browsable( false )]
        public virtual int DataLineCountOfOnePage
        {
            get
            {
                // With 10 rows, 1 fixed row and the total row shown, this gives 10 - 1 - 1 = 8
                // data rows per page; with the total row hidden it gives 9.
                int _d = this.m_bShowTotalLine ? this.m_LineCount - this.m_LineFixCount - 1 : this.m_LineCount - this.m_LineFixCount ;

                return _d ;
            }
        }

        /// <summary>
        /// 获取或设置当前表格总行数中固定的行数(包含表头行数和合计行数)
        /// </summary>
        [Category("表格")]
        [DisplayName("固定行数")]
        public int LineFixCount
        {
            get { return this.m_LineFixCount ; }
            set
            {
                this.m_LineFixCount = value ;
                this.CalculateHeight() ;
            }
        }

        /// <summary>
        /// 获取或设置行高
        /// </summary>
        [Category("表格")]
        [DisplayName("行高")]
        public float RowHeight
        {
            get { return this.m_RowHeight ; }
            set
            {
                this.m_RowHeight = value ;
                this.CalculateHeight() ;
            }
        }

        /// <summary>
        /// 计算出本表格的高度
        /// </summary>
        /// <returns></returns>
        private float CalculateHeight()
        {
            float _lineHeight = 0f ;

            _lineHeight = this.m_LineCount * this.m_RowHeight ;

            return _lineHeight ;
        }

        /// <summary>
        /// 是否打印表格线
        /// </summary>
        [Category("表格")]
        [DisplayName("是否打印表格线")]
        public bool PrintGridLine
        {
            get { return this.m_bPrintGridLine ; }
            set { this.m_bPrintGridLine = value ; }
        }

        /// <summary>
        /// 是否打印合计行
        /// </summary>
        [Category("表格")]
        [DisplayName("是否打印合计行")]
        public bool PrintTotal
        {
            get { return this.m_bShowTotalLine ; }
            set { this.m_bShowTotalLine = value ; }
        }

        //绘制虚线矩形
        public override void DrawDashRect(Graphics g)
        {
            // Uses the derived Rectangle in page coordinates, without the rotation that Draw
            // applies. A translucent sky-blue fill goes under the dashed outline drawn by the
            // two-argument overload.
            RectangleF _rectF = this.Rectangle ;

            using (SolidBrush _mybrush = new SolidBrush( Color.FromArgb( 60 , Color.SkyBlue ) ))
            {
                //给对象加上背景颜色
                g.FillRectangle( _mybrush , _rectF ) ;
            }

            this.DrawDashRect( g , _rectF ) ;
        }

        /// <summary>
        /// 绘制对象
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {

            // Refreshed on every draw, so SumColumn and DrawDataRows read the current table; with
            // no DataSource, m_dt keeps its previous value.
            if (this.DataSource != null)
                this.m_dt = this.DataSource.Tables[this.TableIndex] ;

            RectangleF _rectF = this.Rectangle ;

            // The state is saved first so that Restore undoes the translation and rotation below
            // on both branches.
            GraphicsState _gs = g.Save() ;

            //设置平滑模式
            g.SmoothingMode = DrawSmoothingMode ;

            // Moves the origin to the table's top-left corner, so every helper draws from (0, 0)
            // and needs no offsets.
            g.TranslateTransform( _rectF.X , _rectF.Y ) ;
            if (this.RotateDegree != 0)
            {
                // Rotation is about the centre; the origin was already moved to (X, Y), so the
                // pivot is half the size from it.
                g.TranslateTransform( _rectF.Width / 2f , _rectF.Height / 2f ) ;
                // The angle is negated, so a positive RotateDegree turns the table
                // counter-clockwise on the y-down page.
                g.RotateTransform( - this.RotateDegree ) ;
                g.TranslateTransform( - _rectF.Width / 2f , - _rectF.Height / 2f ) ;
            }

            if (m_Cols == null)
            {
                g.Restore( _gs ) ;
            }
            else
            {
                this.OnDraw( g , _rectF ) ;
                g.Restore( _gs ) ;
            }
        }

        /// <summary>
        /// 绘制表格
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        public virtual void OnDraw(Graphics g,RectangleF rect)
        {
            // Both line helpers draw the outer border, so with PrintGridLine off the table has no
            // border and shows only text.
            if (this.PrintGridLine)
            {
                this.DrawTableGridVerticalLines( g , rect.Width , rect.Height );
                this.DrawTableGridHorizontalLines( g , rect.Width , rect.Height );
            }
            //绘制表头
            this.DrawColumnCaption( g ) ;
            //绘制数据行
            this.DrawDataRows( g , rect.Width , rect.Height ) ;
            //绘制合计行
            this.DrawTotalRows( g ) ;
        }

        #region 表格线
        /// <summary>
        /// 绘制表格－列标题
        /// </summary>
        /// <param name="g"></param>
        public void DrawColumnCaption(Graphics g)
        {

            StringFormat sf = new StringFormat() ;
            SolidBrush mybr = new SolidBrush( this.FrontColor ) ;
            RectangleF _rf ; _rf = new RectangleF() ;
            sf.LineAlignment = StringAlignment.Center ;

            _rf.Height = this.m_RowHeight ;
            _rf.X = 0 ;
            _rf.Y = 0 ;
            // Captions fill row 0, one cell per column, aligned by TextAlignFix and vertically
            // centred. For example, widths 30 and 40 put the cells at X 0 and X 30.
            foreach (TColumn col in this.m_Cols)
            {
                _rf.Width = col.Width ;
                sf.Alignment = col.TextAlignFix ;
                GdiText.DrawString( g, col.Caption , this.FrontFont , mybr , _rf , sf ) ;
                _rf.X = _rf.X + col.Width ;
            }
            #region 释放资源
            mybr.Dispose();
            sf.Dispose();
            #endregion
        }

        /// <summary>
        /// 绘制垂直表格线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void DrawTableGridVerticalLines(Graphics g , float width , float height)
        {
            Pen mypen = new Pen(Brushes.Black,this.LineWidth) ;
            try
            {
                //绘制底板边框
                g.DrawRectangle( mypen , 0 , 0 , width , height ) ;

                //绘制cols画竖线
                float _ly = 0 ;

                // Lines between the columns the total label spans stop one row short, which merges
                // the label cell. With a span of 2, only the line after column 0 is shortened; the
                // line after column 1 is the label's right edge and runs full height.
                int _totalColIndex = this.GetSummationOccupyColCount() ;
                // Full table height, the same as Rectangle's height; the line drawn next is the
                // left edge.
                _ly = this.m_RowHeight * this.m_LineCount ;
                PointF _tlPoint = new PointF( 0 , 0 ) ;
                PointF _brPoint = new PointF( 0 , _ly ) ;
                g.DrawLine( mypen , _tlPoint , _brPoint ) ;
                for (int i = 0 ; i < m_Cols.Count ; i++)
                {
                    //从第0个开始画线……
                    if (this.PrintTotal && i < _totalColIndex - 1)
                        _brPoint.Y = _ly - this.m_RowHeight ; //合计字样横跨的列之间的线不穿过合计行,应该减去合计行的一个高度
                    else
                        _brPoint.Y = _ly ;

                    // Each line sits at the right edge of column i, so the last one lies on the
                    // right border.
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
        /// 绘制水平表格线
        /// </summary>
        public void DrawTableGridHorizontalLines(Graphics g , float width , float height)
        {
            Pen mypen = new Pen(Brushes.Black,this.LineWidth) ;
            try
            {
                //绘制底板边框
                g.DrawRectangle( mypen , 0 , 0 , width , height ) ;

                //绘制各行
                float _lx = 0 ;
                PointF _tlPoint = new PointF( 0 , 0 );
                PointF _brPoint = new PointF( 0 , 0 );

                int i = 0 ;
                // The width is summed here rather than taken from the width parameter; from OnDraw
                // the two match, because Rectangle derives its width the same way.
                for (i = 0 ; i < this.m_Cols.Count ; i++)
                {
                    _lx += this.m_Cols[i].Width ;
                }

                _tlPoint.X = 0 ;
                _tlPoint.Y = 0 ;
                _brPoint.X = _lx ;
                _brPoint.Y = _tlPoint.Y ;

                // The <= draws LineCount + 1 lines: the top edge, each row boundary and the bottom
                // edge. For example, 10 rows of 5 draw 11 lines at Y 0, 5, …, 50, all across the
                // total row too.
                for (i = 0 ; i <= this.m_LineCount ; i++)
                {
                    g.DrawLine( mypen , _tlPoint , _brPoint ) ;
                    _tlPoint.Y = _tlPoint.Y + this.m_RowHeight ;
                    _brPoint.Y = _tlPoint.Y ;
                }
            }
            finally
            {
                if (mypen != null) mypen.Dispose() ;
            }
        }
        #endregion

        /// <summary>
        /// 绘制数据行
        /// </summary>
        /// <param name="g"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void DrawDataRows(Graphics g , float width , float height)
        {
            // With no DetailRows nothing is drawn; otherwise the page shows a window of rows that
            // starts at DetailRowIndex.
            if (this.DetailRows == null) return ;
            Pen mypen = new Pen(Brushes.Black , this.LineWidth) ;

            StringFormat sf = new StringFormat() ;

            SolidBrush mybr = new SolidBrush( this.FrontColor ) ;

            RectangleF _rf = new RectangleF() ;

            DataColumn _dc ;

            int _start = 0 ;
            int _total = this.DataLineCountOfOnePage ;

            _start = this.DetailRowIndex ;
            // The window holds at most DataLineCountOfOnePage rows and is clipped at the end of
            // DetailRows. For example, 20 rows, index 16 and 8 per page give _end 23, clipped to
            // 19, so 4 rows are drawn. A start at or past the end leaves _end at 0 or -1, so the
            // loop draws nothing.
            int _end = _start + _total - 1 ;
            if (_start >= this.DetailRows.Length) _end = 0 ;
            if (_end >= this.DetailRows.Length) _end = this.DetailRows.Length - 1 ;

            // Data starts one row height down, directly under the caption row.
            _rf.Y = this.m_RowHeight ;
            _rf.Height = this.m_RowHeight ;

            for (int i = _start ; i <= _end ; i++)
            {
                _rf.X = 0 ;

                for (int j = 0 ; j < m_Cols.Count ; j++)
                {
                    sf.Alignment = m_Cols[j].TextAlign ;
                    sf.LineAlignment = StringAlignment.Center ;
                    _rf.Width = m_Cols[j].Width ;

                    // Columns are looked up by ColumnName; a name missing from the table gives
                    // null, and the cell is drawn blank.
                    _dc = this.m_dt.Columns[m_Cols[j].ColumnName] ;
                    string _out = "" ;
                    if (_dc != null)
                    {
                        object _o = this.DetailRows[i][_dc] ;
                        _out = this.Cols[j].FormatToString( _o ) ;
                    }

                    GdiText.DrawString( g, _out , this.FrontFont , mybr , _rf , sf ) ;
                    _rf.X = _rf.X + m_Cols[j].Width ;
                }

                _rf.Y = _rf.Y + this.m_RowHeight ;
            }
            if (mybr != null) mybr.Dispose() ;
            if (sf != null) sf.Dispose() ;
            if (mypen != null) mypen.Dispose() ;
        }

        /// <summary>
        /// 画合计行
        /// </summary>
        /// <param name="g"></param>
        public void DrawTotalRows(Graphics g)
        {
            // The total row needs DetailRows; without them, not even the label is drawn.
            if (this.DetailRows == null) return ;
            Pen mypen = new Pen(Brushes.Black,this.LineWidth) ;

            StringFormat sf = new StringFormat() ;

            SolidBrush mybr = new SolidBrush( this.FrontColor ) ;

            RectangleF _rf = new RectangleF() ;

            int _start = 0 ;
            int _total = this.DataLineCountOfOnePage ;

            _start = this.DetailRowIndex ;
            int _end = _start + _total - 1 ;
            if (_start >= this.DetailRows.Length) _end = 0 ;
            if (_end >= this.DetailRows.Length) _end = this.DetailRows.Length - 1 ;

            _rf.Height = this.m_RowHeight ;

            if (this.PrintTotal)
            {
                _rf.X = 0 ;
                _rf.Width = 0 ;
                // The total always takes the last table row, whatever number of data rows the page
                // had; for example, 5 * (10 - 1) = 45 for 10 rows.
                _rf.Y = this.m_RowHeight * ( this.m_LineCount - 1 ) ;

                // The label cell is as wide as the spanned columns, which matches the vertical
                // lines left out by DrawTableGridVerticalLines.
                int _totalColIndex = this.GetSummationOccupyColCount() ;
                for (int i = 0 ; i < _totalColIndex ; i++)
                {
                    _rf.Width = _rf.Width + m_Cols[i].Width ;
                }

                sf.Alignment = StringAlignment.Center ;
                sf.LineAlignment = StringAlignment.Center ;
                GdiText.DrawString( g, SummationText , FrontFont , mybr , _rf , sf ) ;
                
                // _rf.X walks across every column, summed or not, so each sum lands under its own
                // column.
                for (int i = 0 ; i < m_Cols.Count ; i++)
                {
                    if (this.m_Cols[i].bTotal)
                    {

                        sf.Alignment = m_Cols[i].TextAlign ;
                        sf.LineAlignment = StringAlignment.Center ;

                        // Each summed column shows the total over all DetailRows, not only over
                        // the rows on this page.
                        string _out = this.Cols[i].FormatToString( this.SumColumn( Cols[i].ColumnName ) ) ;

                        _rf.Width = m_Cols[i].Width ;
                        if(_out!="")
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
        /// 合计某一行的列 - 所有的行
        /// </summary>
        /// <param name="columnname"></param>
        /// <returns>返回行值</returns>
        public decimal SumColumn(string columnname)
        {
            // Sums from row 0 to the last row; with zero rows endpos is -1 and the loop adds
            // nothing.
            return SumColumn( columnname , 0 , DetailRows.Length - 1 ) ;
        }

        //合计某一列-指定开始行位置,指定结束行位置
        /// <summary>
        /// 合计某一列-指定开始行位置,指定结束行位置
        /// </summary>
        /// <param name="columnname"></param>
        /// <param name="startpos"></param>
        /// <param name="endpos"></param>
        /// <returns></returns>
        public decimal SumColumn(string columnname , int startpos , int endpos)
        {
            decimal _total = 0 ;
            object _value = null ;

            // A column name that m_dt does not contain sums to 0 instead of throwing.
            if (m_dt.Columns.Contains( columnname ))
            {
                DataColumn _dc = this.m_dt.Columns[columnname] ;

                for (int i = startpos ; i <= endpos ; i++)
                {

                    _value = DetailRows[i][_dc] ;

                    // Null and DBNull cells are skipped, and values Convert.ToDecimal cannot
                    // handle, such as the text "abc", are ignored, so the sum covers only
                    // convertible cells.
                    if (_value != null && _value != DBNull.Value)
                    {
                        try
                        {
                            _total += Convert.ToDecimal( _value ) ;

                        }
                        catch (Exception)
                        {
                            //忽略转换的错误
                        }
                    }
                }
            }
            return _total ;
        }

        /// <summary>
        /// 查找需要合计的第一个列的位置 
        /// </summary>
        /// <returns></returns>
        public int FindFirstTotalColumnIndex()
        {
            // Counts the leading columns without bTotal: it starts at -1, adds one per such column
            // and returns the count. Flags [no, no, yes] give 2; a summed first column gives 0; no
            // summed column gives Cols.Count.
            int _index = -1 ;
            foreach (TColumn _c in this.Cols)
            {
                if (!_c.bTotal) _index ++ ;
                else break ;
            }
            return _index + 1 ;
        }

        /// <summary>
        /// 获取合计所占用的列数
        /// </summary>
        /// <returns></returns>
        public int GetSummationOccupyColCount()
        {
            int _firstCol = this.FindFirstTotalColumnIndex() ;
            // The label never covers a summed column. For example, a first summed column at 3 with
            // SummationZone 2 gives 2; a first summed column at 1 gives 1; 0 gives a label cell of
            // zero width.
            return Math.Min( _firstCol , this.SummationZone ) ;
        }

        /// <summary>
        /// 重置列本身内部的用于计算合计数据的变量
        /// </summary>
        public void ResetColumnSumData()
        {
            foreach (TColumn _col in this.Cols)
            {
                _col.SumData = 0 ;
            }
        }

        /// <summary>
        /// 实现ISerializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info , StreamingContext context)
        {
            // The keys must match the deserialisation constructor below. Rectangle is saved with
            // the derived size of the moment, and the DataTable is not saved.
            base.GetObjectData( info , context ) ;
            info.AddValue( "LineCount" , this.LineCount ) ;
            info.AddValue( "LineFixCount" , this.LineFixCount ) ;

            info.AddValue( "Cols" , this.Cols ) ;
            info.AddValue( "RowHeight" , this.RowHeight ) ;

            info.AddValue( "bPrintGridLine" , this.PrintGridLine ) ;
            info.AddValue( "bShowTotalLine" , this.PrintTotal ) ;
            info.AddValue( "FrontFont" , this.FrontFont ) ;
            info.AddValue( "FrontColor" , this.FrontColor ) ;
            info.AddValue( "Rectangle" , this.Rectangle ) ;
            info.AddValue( "SummationText" , this.SummationText ) ;
            info.AddValue( "SummationZone" , this.SummationZone ) ;

        }

        /// <summary>
        /// 反序列化的构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public DrawGrid(SerializationInfo info , StreamingContext context)
            : base( info , context )
        {
            this.LineCount = info.GetInt32( "LineCount" ) ;
            this.LineFixCount = info.GetInt32( "LineFixCount" ) ;

            // The `as` cast yields null if the stored value is not a List<TColumn>.
            this.m_Cols = info.GetValue( "Cols" , typeof( List<TColumn> ) ) as List<TColumn> ;
            this.RowHeight = info.GetSingle( "RowHeight" ) ;

            this.PrintGridLine = info.GetBoolean( "bPrintGridLine" ) ;
            this.PrintTotal = info.GetBoolean( "bShowTotalLine" ) ;
            this.FrontFont = info.GetValue( "FrontFont" , typeof( Font ) ) as Font ;
            this.FrontColor = (Color)info.GetValue( "FrontColor" , typeof( Color ) ) ;
            // Restores the position; the stored size is replaced on the next Rectangle read.
            this._gridRect = (RectangleF)info.GetValue( "Rectangle" , typeof( RectangleF ) ) ;

            // If a stream lacks these entries, the getters throw SerializationException and the
            // catch keeps the field defaults "合计" and 2.
            try //出现的版本号  2013-0909
            {
                this.SummationText = info.GetString( "SummationText" ) ;
                this.SummationZone = info.GetInt32( "SummationZone" ) ;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 判定指定的点是否位于本位置，返回位置的类型，默认该类型为 -1 .
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override int HitTest(PointF point)
        {
            // A hit anywhere inside the table returns 0; since HandleCount is 0, there are no
            // handle codes above it.
            if (this.PointInObject( point ))
            {
                return 0 ;
            }
            else
                return -1 ;
        }

        /// <summary>
        /// 验证指定的点是否处于矩形内
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected override bool PointInObject(PointF point)
        {
            // Uses _gridRect as last sized by a Rectangle read, and takes no account of
            // RotateDegree.
            return _gridRect.Contains(point );
        }

        /// <summary>
        ///  验证本对象是否处于指定的区域内
        /// </summary>
        /// <param name="selectRect"></param>
        /// <returns></returns>
        public override bool IntersectsWith(RectangleF selectRect)
        {
            // True only when the selection fully contains the table, not on partial overlap.
            return selectRect.Contains( this.Rectangle ) ;
        }

        /// <summary>
        /// 移动本对象
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        public override void Move( float deltaX , float deltaY )
        {
            // Only the position changes; the size stays derived from columns and rows.
            _gridRect.X += deltaX ;
            _gridRect.Y += deltaY ;
        }

        #region IDispose
        public void Dispose()
        {
            // Releases only the font; the grid's other objects are left alone.
            if (this._frontFont != null) this._frontFont.Dispose() ;
        }
        #endregion
    }
}
