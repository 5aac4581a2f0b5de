using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixmetor.DrawShapeLib.ShapeItem;
using Ixmetor.TrackingMap;
using Xunit;

namespace Enterprise.Tests.IxmetorTrackingMap
{
  [Collection( "Kernel" )]   // WinForms controls: one at a time with the other UI tests
  public class BatchNoSketchMapTests
  {
    [Fact]
    public void TheMapHasABoxPerBillRowAndAnArrowPerSourceAndDestinationLink()
    {
      var t = new DataTable();
      foreach ( string c in new[] { "FBillName", "FBillNo", "FSrcBillNo", "FDestBillNo" } ) t.Columns.Add( c );
      t.Columns.Add( "FEntryID", typeof( int ) ); t.Columns.Add( "FQty", typeof( decimal ) ); t.Columns.Add( "FLevel", typeof( int ) );
      t.Rows.Add( "采购订单", "PO01", "", "", 1, 10m, 0 );
      t.Rows.Add( "入库单", "IN01", "PO01", "", 1, 10m, 1 );
      t.Rows.Add( "出库单", "OUT'1", "", "IN01", 1, 4m, 2 );

      var map = new BatchNoSketchMap();
      map.RefrushWithDataTable( t );
      var boxes = map.map.Items.OfType<BatchNoShape>().ToList();
      var arrows = map.map.Items.OfType<ArrowLine>().ToList();

      Assert.Equal( 3, boxes.Count );
      Assert.Equal( Color.YellowGreen, boxes.Single( b => b.FLevel == 0 ).FillColor );
      Assert.Contains( "行号:1 数量:10", boxes[0].Text );
      // IN01 comes from PO01; OUT'1 goes into IN01 (its quote does not break the filter).
      Assert.Equal( 2, arrows.Count );
      Assert.Contains( arrows, a => a.BeginShape == boxes[0] && a.EndShape == boxes[1] );
      Assert.Contains( arrows, a => a.BeginShape == boxes[2] && a.EndShape == boxes[1] );
      // The page is at least the panel it sits on, in millimetres.
      Control panel = map.map.Parent;
      float dpi = map.CreateGraphics().DpiX;
      Assert.Equal( panel.Width * 25.4f / dpi, map.map.PageSize.Width, 2 );
    }
  }
}
