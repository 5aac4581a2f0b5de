using System;
using System.Data;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>
    /// The shapes of a print template. Setting DataSource hands it to every shape and counts the
    /// pages: each master row (table 0) takes as many pages as its detail rows (table 1, same
    /// BillID) fill the grid, at least one. The page properties are handed on to every shape.
    /// </summary>
    [Serializable]
    public class ShapeCollection : Ixmetor.DrawShapeLib.ShapeItem.ShapeCollection
    {
        [NonSerialized] DataSet dataSource;
        [NonSerialized] DataRow[] detailRows;
        int totalPages = 1, currentPage, masterRowIndex, detailRowIndex;

        /// <summary>The first selected template shape after index shapes, or null.</summary>
        public BaseShape GetSelectItem(int index)
        {
            foreach (Ixmetor.DrawShapeLib.ShapeItem.BaseShape shape in this)
                if (shape.Selected && index-- == 0) return shape as BaseShape;
            return null;
        }

        public DrawGrid GetDrawGrid()
        {
            return Find(s => s is DrawGrid) as DrawGrid;
        }

        public bool HasOneDrawGrid()
        {
            return GetDrawGrid() != null;
        }

        void Each(Action<BaseShape> set)
        {
            foreach (Ixmetor.DrawShapeLib.ShapeItem.BaseShape shape in this)
                if (shape is BaseShape) set((BaseShape)shape);
        }

        public DataSet DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                DrawGrid grid = GetDrawGrid();
                int lines = grid == null ? 0 : grid.DataLineCountOfOnePage;
                totalPages = 0;
                if (value != null && value.Tables.Count > 0)
                    foreach (DataRow master in value.Tables[0].Rows)
                    {
                        int details = lines > 0 && value.Tables.Count > 1 ? value.Tables[1].Select(string.Format("BillID={0}", master["BillID"])).Length : 0;
                        totalPages += Math.Max(1, lines > 0 ? (details + lines - 1) / lines : 1);
                    }
                totalPages = Math.Max(1, totalPages);
                Each(s => { s.DataSource = value; s.TotalPages = totalPages; });
            }
        }

        public int TotalPages { get { return totalPages; } }

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; Each(s => s.CurrentPage = value); }
        }

        public int MasterRowIndex
        {
            get { return masterRowIndex; }
            set { masterRowIndex = value; Each(s => s.MasterRowIndex = value); }
        }

        public int DetailRowIndex
        {
            get { return detailRowIndex; }
            set { detailRowIndex = value; Each(s => s.DetailRowIndex = value); }
        }

        public DataRow[] DetailRows
        {
            get { return detailRows; }
            set { detailRows = value; Each(s => s.DetailRows = value); }
        }
    }
}
