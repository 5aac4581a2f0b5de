/*
 * Draws two boxes joined by an arrow on a designer page and renders the page into a bitmap. It
 * then probes pixel darkness at millimetre positions to find the arrow, the box borders and the
 * arrowhead. Finally it round-trips the three shapes through BinaryFormatter and checks that their
 * links, text and tag survive. Both helpers turn millimetres into pixels as mm × dpi / 25.4, using
 * the bitmap's resolution.
 */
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
    /// <summary>
    /// Returns the lowest green value of five pixels on one row, from two columns left of the point
    /// to two right. A thin vertical line a pixel or two off the rounded column is still found. At
    /// 96 dpi, 30 mm gives column (int)(30 × 96 / 25.4) = 113, so columns 111 to 115 are scanned.
    /// </summary>
    static byte Darkest( Bitmap bitmap, float xMm, float yMm )
    {
      int x = (int)( xMm * bitmap.HorizontalResolution / 25.4f ), y = (int)( yMm * bitmap.VerticalResolution / 25.4f );
      byte darkest = 255;
      for ( int i = x - 2; i <= x + 2; i++ ) darkest = System.Math.Min( darkest, bitmap.GetPixel( i, y ).G );
      return darkest;
    }

    /// <summary>The dark pixels within a rectangle of the page, in millimetres.</summary>
    static int Dark( Bitmap bitmap, float xMm, float yMm, float wMm, float hMm )
    {
      // Both axes are scaled by the horizontal resolution, so the rectangle matches the page only
      // when the bitmap's two resolutions are equal. A width or height that rounds to no pixels
      // counts nothing.
      float k = bitmap.HorizontalResolution / 25.4f;
      int dark = 0;
      for ( int x = (int)( xMm * k ); x < (int)( ( xMm + wMm ) * k ); x++ )
        for ( int y = (int)( yMm * k ); y < (int)( ( yMm + hMm ) * k ); y++ )
          if ( bitmap.GetPixel( x, y ).G < 128 ) dark++;
      return dark;
    }

    [Fact]
    public void AnArrowLinksTwoBoxesAndRunsBetweenTheirBorders()
    {
      // Each box is 40 mm wide from x 10, so x 30 is its middle. The first box spans y 5 to 17 and
      // the second y 45 to 57, which puts the arrow's midpoint near y 31.
      RelationRectangle order = new RelationRectangle( 10, 5, 40, 12 ) { Text = "采购订单" };
      RelationRectangle receipt = new RelationRectangle( 10, 45, 40, 12 ) { Text = "外购入库", Tag = 7 };
      ArrowLine arrow = new ArrowLine { BeginShape = order, EndShape = receipt };
      Assert.Same( arrow, order.Childs.Single() );
      Assert.Same( arrow, receipt.Parents.Single() );
      Assert.Empty( order.Parents );

      using ( PrnFormatDesigner page = new PrnFormatDesigner { PageSize = new SizeF( 60, 60 ), Items = new ShapeCollection { order, receipt, arrow } } )
      using ( Bitmap bitmap = new Bitmap( page.Width, page.Height ) ) {
        // Gives the bitmap the page's screen DPI, so the millimetre helpers scale the same way the
        // page drew.
        bitmap.SetResolution( page.CreateGraphics().DpiX, page.CreateGraphics().DpiY );
        page.DrawToBitmap( bitmap, new Rectangle( Point.Empty, page.Size ) );
        Assert.True( Darkest( bitmap, 30, 31 ) < 160, "the arrow between the boxes" );
        Assert.True( Darkest( bitmap, 30, 15 ) > 200, "no arrow inside the first box" );
        Assert.True( Darkest( bitmap, 30, 47 ) > 200, "no arrow inside the second box" );
        Assert.True( Darkest( bitmap, 30, 17 ) < 160, "the first box's bottom border" );
        // The arrowhead sits at the line's end, on the second box's top border, wider than the line; none at the page's origin.
        Assert.True( Dark( bitmap, 28, 43.5f, 4, 1 ) > 2 * Dark( bitmap, 28, 30, 4, 1 ), "the arrowhead above the second box" );
        Assert.Equal( 0, Dark( bitmap, 1, 1, 8, 11 ) );
      }

      // Saved and read back, the arrow keeps its boxes.
      BinaryFormatter formatter = new BinaryFormatter();
      MemoryStream stream = new MemoryStream();
      // All three shapes go into one graph, so the arrow's ends deserialize as the very boxes at
      // copy[0] and copy[1].
      formatter.Serialize( stream, new ShapeCollection { order, receipt, arrow } );
      stream.Position = 0;
      ShapeCollection copy = (ShapeCollection)formatter.Deserialize( stream );
      ArrowLine arrow2 = (ArrowLine)copy[2];
      Assert.Same( copy[0], arrow2.BeginShape );
      Assert.Same( copy[1], arrow2.EndShape );
      Assert.Equal( receipt.Rectangle, ( (RelationRectangle)copy[1] ).Rectangle );
      // ... and each box its text, tag and arrows.
      Assert.Equal( new[] { "采购订单", "外购入库" }, new[] { ( (RelationRectangle)copy[0] ).Text, ( (RelationRectangle)copy[1] ).Text } );
      Assert.Equal( 7, ( (RelationRectangle)copy[1] ).Tag );
      Assert.Same( arrow2, ( (RelationRectangle)copy[0] ).Childs.Single() );
      Assert.Same( arrow2, ( (RelationRectangle)copy[1] ).Parents.Single() );
    }
  }
}
