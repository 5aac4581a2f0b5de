using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Ixmetor.DrawShapeLib.ShapeItem;
using Xunit;

namespace Enterprise.Tests.IxmetorDrawShapeLibShapeItem
{
  public class RelationShapeTests
  {
    static byte Darkest( Bitmap bitmap, float xMm, float yMm )
    {
      int x = (int)( xMm * bitmap.HorizontalResolution / 25.4f ), y = (int)( yMm * bitmap.VerticalResolution / 25.4f );
      byte darkest = 255;
      for ( int i = x - 2; i <= x + 2; i++ ) darkest = System.Math.Min( darkest, bitmap.GetPixel( i, y ).G );
      return darkest;
    }

    [Fact]
    public void AnArrowLinksTwoBoxesAndRunsBetweenTheirBorders()
    {
      RelationRectangle order = new RelationRectangle( 10, 5, 40, 12 ) { Text = "采购订单" };
      RelationRectangle receipt = new RelationRectangle( 10, 45, 40, 12 ) { Text = "外购入库", Tag = 7 };
      ArrowLine arrow = new ArrowLine { BeginShape = order, EndShape = receipt };
      Assert.Same( arrow, order.Childs.Single() );
      Assert.Same( arrow, receipt.Parents.Single() );
      Assert.Empty( order.Parents );

      using ( PrnFormatDesigner page = new PrnFormatDesigner { PageSize = new SizeF( 60, 60 ), Items = new ShapeCollection { order, receipt, arrow } } )
      using ( Bitmap bitmap = new Bitmap( page.Width, page.Height ) ) {
        bitmap.SetResolution( page.CreateGraphics().DpiX, page.CreateGraphics().DpiY );
        page.DrawToBitmap( bitmap, new Rectangle( Point.Empty, page.Size ) );
        Assert.True( Darkest( bitmap, 30, 31 ) < 160, "the arrow between the boxes" );
        Assert.True( Darkest( bitmap, 30, 15 ) > 200, "no arrow inside the first box" );
        Assert.True( Darkest( bitmap, 30, 47 ) > 200, "no arrow inside the second box" );
        Assert.True( Darkest( bitmap, 30, 17 ) < 160, "the first box's bottom border" );
      }

      // Saved and read back, the arrow keeps its boxes.
      BinaryFormatter formatter = new BinaryFormatter();
      MemoryStream stream = new MemoryStream();
      formatter.Serialize( stream, new ShapeCollection { order, receipt, arrow } );
      stream.Position = 0;
      ShapeCollection copy = (ShapeCollection)formatter.Deserialize( stream );
      ArrowLine arrow2 = (ArrowLine)copy[2];
      Assert.Same( copy[0], arrow2.BeginShape );
      Assert.Same( copy[1], arrow2.EndShape );
      Assert.Equal( receipt.Rectangle, ( (RelationRectangle)copy[1] ).Rectangle );
    }
  }
}
