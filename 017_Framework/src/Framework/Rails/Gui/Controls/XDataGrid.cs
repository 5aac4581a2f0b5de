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

        /// <summary>The view's FocusedRowChanged (its sender the GridView), for a model's "events".</summary>
        public event DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler FocusedRowChanged
        {
            add { View.FocusedRowChanged += value; }
            remove { View.FocusedRowChanged -= value; }
        }

        public int FocusedRowHandle { get { return View.FocusedRowHandle; } }

        public DataRow GetDataRow(int rowHandle) { return View.GetDataRow(rowHandle); }
    }
}
