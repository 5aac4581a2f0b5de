/*
 * Builds a traceability diagram of bill rows on the designer control. RefrushWithDataTable turns
 * each DataTable row into a rectangle with CreateRect and adds arrows with CreateArrowLine. An
 * arrow is added whenever one row's FSrcBillNo or FDestBillNo matches another row's FBillNo. It
 * then runs LayoutBatchNoShape from the first row's shape and sizes the page to at least the
 * panel's visible area. OnSizeChanged keeps the map at least as large as the control, and
 * map_MouseMove highlights the rectangle under the pointer.
 */
namespace Ixmetor.TrackingMap
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Ixmetor.DrawShapeLib.ShapeItem;
    using System.Drawing.Printing;
    using Ixmetor.DrawShapeLib;

    /// <summary>
    /// 批次追溯图
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class BatchNoSketchMap : UserControl
    {
        private string _BatchNo;
        private int _maxLevel;
        private SizeF _RectangleSize;

        public BatchNoSketchMap()
        {
            InitializeComponent();
            // Default width and height that CreateRect gives each new shape; set RectangleSize
            // before refreshing to change it.
            _RectangleSize = new SizeF(40, 12);
        }

        #region 属性

        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNo
        {
            get { return _BatchNo; }
            set { _BatchNo = value; }
        }

        /// <summary>
        /// 最大层数
        /// </summary>
        public int MaxLevel
        {
            get { return _maxLevel; }
            set { _maxLevel = value; }
        }

        /// <summary>
        /// 区域大小
        /// </summary>
        public SizeF RectangleSize
        {
            get { return _RectangleSize; }
            set { _RectangleSize = value; }
        }

        #endregion


        #region  方法

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="dt"></param>
        public void RefrushWithDataTable(DataTable dt)
        {
            // An empty table leaves map.Items as it was. The check is also needed because
            // dt.Rows[0] is used later as the layout root.
            if (dt.Rows.Count == 0) return;
            ShapeCollection collection = new ShapeCollection();
            IDictionary<DataRow, BatchNoShape> dictionary = new Dictionary<DataRow, BatchNoShape>();

            // Each shape starts one unit further along the diagonal: (0,0), (1,1), (2,2) and so
            // on, before the layout runs.
            float x = 0;
            float y = 0;
            foreach (DataRow row in dt.Rows)
            {
                BatchNoShape baseShape = CreateRect(x, y, string.Format("{0}\n{1}\n行号:{2} 数量:{3}", row["FBillName"], row["FBillNo"], row["FEntryID"], row["FQty"]), row);
                collection.Add(baseShape);
                // Maps every row to its shape, so the link pass can find both ends of each arrow.
                dictionary.Add(row, baseShape);
                x = x + 1;
                y = y + 1;
            }
            DataRow[] rows = null;
            foreach (DataRow row in dt.Rows)
            {
                // Single quotes are doubled so the bill number stays a valid literal in the Select
                // filter; for example A'1 becomes 'A''1'.
                string billNo = Convert.ToString(row["FBillNo"]).Replace("'", "''");
                // Rows that name this bill as their source get an arrow from this row to them.
                // Rows that name it as their destination get an arrow from them to this row. If a
                // pair matches both ways, two arrows are added.
                rows = dt.Select(string.Format("FSrcBillNo = '{0}'", billNo));
                foreach (DataRow row2 in rows)
                {
                    collection.Add(CreateArrowLine(dictionary[row], dictionary[row2]));
                }

                rows = dt.Select(string.Format("FDestBillNo = '{0}'", billNo));
                foreach (DataRow row2 in rows)
                {
                    collection.Add(CreateArrowLine(dictionary[row2], dictionary[row]));
                }
            }

            //改变线的大小
            LayoutBatchNoShape shape = new LayoutBatchNoShape(collection, dictionary[dt.Rows[0]]);
            // The layout is rooted at the shape of the first row in the table.
            shape.ExecuteLayout();

            PointF[] pf = new PointF[1];
            // The panel's client size in pixels is converted to millimetres as px × 25.4 / dpi;
            // for example, 491 px at 96 dpi gives about 129.9 mm.
            pf[0] = new PointF(pnl.Width, pnl.Height);
            Graphics g = pnl.CreateGraphics();
            g.PageUnit = GraphicsUnit.Millimeter;
            // libgdiplus does not turn device points into page points (GdipTransformPoints): by the DPI instead.
            pf[0] = new PointF(pf[0].X * 25.4f / g.DpiX, pf[0].Y * 25.4f / g.DpiY);
            g.Dispose();

            SizeF c = shape.MaxSize;
            // Each dimension takes the larger of the layout extent and the visible panel. A small
            // diagram still fills the panel, while a large one makes the page grow.
            map.PageSize = new SizeF(Math.Max(c.Width, pf[0].X), Math.Max(c.Height, pf[0].Y));
            map.Items = collection;
        }

        /// <summary>
        /// 创建矩形
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="text"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public BatchNoShape CreateRect(float x, float y, string text, DataRow row)
        {
            BatchNoShape baseShape = new BatchNoShape(x, y, this.RectangleSize.Width, this.RectangleSize.Height);
            baseShape.Text = text;
            baseShape.Tag = row;
            // The unboxing cast throws if FLevel is not stored as Int32, for example when it is
            // DBNull. Level-0 rows are filled YellowGreen.
            baseShape.FLevel = (int)row["FLevel"];
            if ((int)row["FLevel"] == 0) baseShape.FillColor = Color.YellowGreen;
            return baseShape;
        }

        /// <summary>
        /// 创建箭头线
        /// </summary>
        /// <param name="beginShape"></param>
        /// <param name="endShape"></param>
        /// <returns></returns>
        public ArrowLine CreateArrowLine(BatchNoShape beginShape, BatchNoShape endShape)
        {
            ArrowLine arrowLine = new ArrowLine();
            arrowLine.BeginShape = beginShape;
            arrowLine.EndShape = endShape;
            return arrowLine;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (map != null)
            {
                // The map only ever grows here; shrinking the control leaves it at its larger
                // size.
                if (this.Width > map.Width) map.Width = this.Width;
                if (this.Height > map.Height) map.Height = this.Height;
            }
        }

        private void map_MouseMove(object sender, MouseEventArgs e)
        {
            int x = e.X;
            int y = e.Y;
            //图元监测
            for (int i = map.Items.Count - 1; i >= 0; i--)
            {
                BatchNoShape shape = map.Items[i] as BatchNoShape;
                if (shape != null)
                {
                    int sx = (int)(shape.Rectangle.X);
                    int sxx = (int)shape.Rectangle.X + (int)shape.Rectangle.Width;
                    int sy = (int)(shape.Rectangle.Y);
                    int syh = (int)shape.Rectangle.Y + (int)shape.Rectangle.Height;

                    if ((x >= sx && x <= sxx) && (y >= sy && y <= syh))
                    {
                        // The cursor only changes when the fill changes, so moving inside a shape
                        // that is already orange does nothing.
                        if (shape.FillColor != Color.Orange)
                        {
                            shape.FillColor = Color.Orange;
                            if (this.Cursor != Cursors.Hand)
                            {
                                this.Cursor = Cursors.Hand;
                            }
                        }
                    }
                    else
                    {
                        if (shape.FillColor == Color.Orange)
                        {
                            // A shape that loses the hover becomes Transparent, not the fill it
                            // had before, YellowGreen included.
                            shape.FillColor = Color.Transparent;
                            if (this.Cursor != Cursors.Arrow)
                            {
                                this.Cursor = Cursors.Arrow;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
