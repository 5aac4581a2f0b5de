namespace Framework.Rails.Gui.Controls
{
    using System.Data;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>A grid whose main view is a GridView (a view's "List" in grid layouts).</summary>
    public class XDataGrid : GridControl
    {
        public XDataGrid() { MainView = new GridView(); }

        public GridView View { get { return (GridView)MainView; } }

        public int FocusedRowHandle { get { return View.FocusedRowHandle; } }

        public DataRow GetDataRow(int rowHandle) { return View.GetDataRow(rowHandle); }
    }
}
