/*
 * Checks that a flow chart survives a BinaryFormatter round trip through a memory stream. After
 * the chart is read back and afterLoad is called, the arrow between the two boxes must appear
 * exactly once in its begin box's Childs and once in its end box's Parents, and no shape may come
 * back selected.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Framework.Rails.Gui;
using Ixmetor.DrawShapeLib.ShapeItem;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017 flow chart: a chart read back from its file, as FlowChartNoEditCtl loads it, keeps its boxes' arrows once each.
  public class FlowChartTests
  {
    [Fact]
    public void AChartReadBackFromItsFileKeepsItsBoxesArrows()
    {
      var from = new RelationRectangle( 10, 10, 40, 15 ) { Text = "采购" };
      var to = new RelationRectangle( 10, 40, 40, 15 ) { Text = "入库" };
      // The arrow is the third shape, which is why read[2] is cast to ArrowLine below; both boxes
      // are added to the chart before it.
      var chart = new Shapes { to, from, new ArrowLine { BeginShape = from, EndShape = to } };
      // Selected is set before saving, so the last assertion shows that a loaded chart carries no
      // selection.
      from.Selected = true;
      var stream = new MemoryStream();
      new BinaryFormatter().Serialize( stream, chart );
      stream.Position = 0;
      var read = (Shapes)new BinaryFormatter().Deserialize( stream );
      // afterLoad runs on the read chart before any link is checked; if the arrow were registered
      // a second time, Assert.Single would fail.
      read.afterLoad();
      var arrow = (ArrowLine)read[2];
      Assert.Same( arrow, Assert.Single( arrow.BeginShape.Childs ) );
      Assert.Same( arrow, Assert.Single( arrow.EndShape.Parents ) );
      Assert.DoesNotContain( read, s => s.Selected );
    }
  }
}
