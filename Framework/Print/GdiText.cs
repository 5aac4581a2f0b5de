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

    /// <summary>Where the columns of these captions and rows start on a page, and the last one ends; heads, the captions
    /// broken into lines between their words to fit their columns, and lines, the most a caption takes. A column wants
    /// in turn its widest value, its caption's longest word, its whole caption, each with half an em to the next one:
    /// each column gets what the columns' last wish that fits the width asks, and the room left goes to the next wish
    /// in proportion (or, all wishes met, evenly). When the values and their captions' longest words need more than the width, the columns go in bands,
    /// each as many as those fit the width, so that each caption keeps its words whole (bands, the first column of each, then count): x runs on across them
    /// all, each band drawn from its first column's x at left; only a value wider than the width is cut, its column alone.
    /// A caption word wider than its column breaks where the column's width does.</summary>
    public static float[] Columns( IList<string> captions, IEnumerable<IEnumerable<object>> rows, Font font, float left, float width, out string[] heads, out int lines, out int[] bands )
    {
      int count = captions.Count;
      float[] need = new float[count], words = new float[count], wish = new float[count], x = new float[count + 1];
      float gap = font.SizeInPoints * 100 / 72 / 2;
      heads = new string[count];
      lines = 1;
      using ( Graphics screen = Graphics.FromHwnd( IntPtr.Zero ) )
      using ( Font points = mono ? new Font( font.FontFamily, font.SizeInPoints, font.Style, GraphicsUnit.Pixel ) : (Font)font.Clone() ) {
        // Points, measured as on a printer (Into), to the page's hundredths of an inch.
        screen.PageUnit = GraphicsUnit.Point;
        Func<string, float> measure = s => screen.MeasureString( s, points ).Width * 100 / 72;
        foreach ( IEnumerable<object> r in rows ) {
          int c = 0;
          foreach ( object v in r ) {
            need[c] = Math.Max( need[c], measure( Convert.ToString( v ) ) );
            c++;
          }
        }
        for ( int c = 0; c < count; c++ ) {
          words[c] = Math.Max( need[c], ( captions[c] ?? "" ).Split( ' ' ).Max( measure ) ) + gap;
          wish[c] = Math.Max( words[c], measure( captions[c] ?? "" ) + gap );
          need[c] += gap;
        }
        float[][] wants = { need.Select( n => n - gap ).ToArray(), need, words, wish };
        var starts = new List<int> { 0 };
        for ( int c = 1; c < count; c++ )
          if ( words.Skip( starts.Last() ).Take( c + 1 - starts.Last() ).Sum() > width ) starts.Add( c );
        starts.Add( count );
        bands = starts.ToArray();
        x[0] = left;
        for ( int b = 0; b + 1 < bands.Length; b++ ) {
          int from = bands[b], n = bands[b + 1] - from, t = 0;
          Func<float[], float> sum = w => w.Skip( from ).Take( n ).Sum();
          while ( t < 3 && sum( wants[t + 1] ) <= width ) t++;
          float spare = width - sum( wants[t] ), more = t < 3 ? spare / ( sum( wants[t + 1] ) - sum( wants[t] ) ) : 0;
          for ( int c = from; c < from + n; c++ ) {
            x[c + 1] = x[c] + ( t < 3 ? wants[t][c] + ( wants[t + 1][c] - wants[t][c] ) * more : wish[c] + spare / n );
            float room = x[c + 1] - x[c] - gap;
            foreach ( string w in ( captions[c] ?? "" ).Split( ' ' ) )
              heads[c] = heads[c] == null ? w : heads[c] + ( measure( heads[c].Substring( heads[c].LastIndexOf( '\n' ) + 1 ) + " " + w ) <= room ? " " : "\n" ) + w;
            for ( int i = 0, j = 0; j < heads[c].Length; j++ )
              if ( heads[c][j] == '\n' ) i = j + 1;
              else if ( j > i && measure( heads[c].Substring( i, j + 1 - i ) ) > room ) { heads[c] = heads[c].Insert( j, "\n" ); i = ++j; }
            lines = Math.Max( lines, heads[c].Split( '\n' ).Length );
          }
        }
      }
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
