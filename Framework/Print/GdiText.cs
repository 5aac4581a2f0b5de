using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Framework.Print
{
  /// <summary>
  /// Graphics.DrawString into a rectangle (a point is a rectangle of no size), as GDI+ draws it. Mono's libgdiplus
  /// places text in the surface's own unit (pixels; points on a printer), leaving the page unit out, but clips it to
  /// the rectangle where the page unit puts it, so text in a rectangle in any other unit lands off it and is cut away.
  /// Here the rectangle and the world transform's offset are turned into that unit first. It also sizes a font by its
  /// pixels at the screen's resolution, whatever the surface: on a printer's points a font comes out 96/72 of its size,
  /// so there the font goes as many pixels as it has points. Also compiled into
  /// stubs/C1, stubs/DevExpress and stubs/Dundas, whose printing draws the same way. Columns places a printed table's columns, for
  /// PrintService's tables and the pivot's.
  /// </summary>
  internal static class GdiText
  {
    static readonly bool mono = Type.GetType( "Mono.Runtime" ) != null;

    public static void DrawString( Graphics g, string s, Font font, Brush brush, RectangleF r, StringFormat format = null )
    {
      GraphicsState state = g.Save();
      Font f = font;
      Into( g, ref r, ref f );
      g.DrawString( s, f, brush, r, format );
      if ( f != font ) f.Dispose();
      g.Restore( state );
    }

    /// <summary>The size of s as DrawString draws it on g in a rectangle that wide (as many lines as it takes), in g's units.</summary>
    public static SizeF MeasureString( Graphics g, string s, Font font, float width, StringFormat format )
    {
      GraphicsState state = g.Save();
      Font f = font;
      var r = new RectangleF( 0, 0, width, 0 );
      float k = Into( g, ref r, ref f );
      SizeF size = g.MeasureString( s, f, r.Size, format );
      if ( f != font ) f.Dispose();
      g.Restore( state );
      return new SizeF( size.Width / k, size.Height / k );
    }

    // Sets g to draw in its surface's unit, r and font turned into it; gives the factor r was turned by.
    static float Into( Graphics g, ref RectangleF r, ref Font font )
    {
      // A printer's graphics has no visible bounds under Mono.
      bool printer = mono && g.VisibleClipBounds.IsEmpty;
      float dpi = Dpi( g ), k = mono ? g.PageScale * ( printer ? 72 : dpi ) / PerInch( g.PageUnit, printer ? 100 : dpi, dpi ) : 1;
      if ( k != 1 ) {
        float[] m = g.Transform.Elements;
        g.PageUnit = printer ? GraphicsUnit.Point : GraphicsUnit.Pixel;
        g.PageScale = 1;
        g.Transform = new Matrix( m[0], m[1], m[2], m[3], m[4] * k, m[5] * k );
        r = new RectangleF( r.X * k, r.Y * k, r.Width * k, r.Height * k );
      }
      if ( printer ) font = new Font( font.FontFamily, font.SizeInPoints, font.Style, GraphicsUnit.Pixel );
      return k;
    }

    /// <summary>Where count columns of these rows start on a page, and the last one ends: each as wide as its widest value (a
    /// caption may be cut) and the room left shared out evenly, or all narrowed alike when the values need more than the width.</summary>
    public static float[] Columns( int count, IEnumerable<IEnumerable<object>> rows, Font font, float left, float width )
    {
      float[] need = new float[count];
      using ( Graphics screen = Graphics.FromHwnd( IntPtr.Zero ) )
        foreach ( IEnumerable<object> r in rows ) {
          int c = 0;
          foreach ( object v in r ) {   // screen pixels to the page's hundredths of an inch
            need[c] = Math.Max( need[c], screen.MeasureString( Convert.ToString( v ), font ).Width * 100 / screen.DpiX );
            c++;
          }
        }
      float sum = need.Sum(), spare = ( width - sum ) / Math.Max( 1, count );
      float[] x = new float[count + 1];
      x[0] = left;
      for ( int c = 0; c < count; c++ ) x[c + 1] = x[c] + ( spare >= 0 ? need[c] + spare : need[c] * width / sum );
      return x;
    }

    static float PerInch( GraphicsUnit unit, float display, float dpi )
    {
      switch ( unit ) {
        case GraphicsUnit.Display: return display;
        case GraphicsUnit.Point: return 72;
        case GraphicsUnit.Inch: return 1;
        case GraphicsUnit.Document: return 300;
        case GraphicsUnit.Millimeter: return 25.4f;
        default: return dpi;
      }
    }

    // A bitmap made without a resolution has none under Mono (DpiX throws); libgdiplus takes the screen's 96 for it.
    static float Dpi( Graphics g )
    {
      try { return g.DpiX; } catch ( ArgumentException ) { return 96; }
    }
  }
}
