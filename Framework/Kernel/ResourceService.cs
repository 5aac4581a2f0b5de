using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;

namespace Framework.Kernel
{
  /// <summary>
  /// Strings and images shipped with the client: every *.txt in the resource folder holds UTF-8
  /// "key=value" lines (# starts a comment, \n in a value is a line break); images are
  /// "{name}.png" / "{name}.ico" files there. An unknown key gives the key back, an unknown image
  /// a blank bitmap of the size in its name (e.g. "Icons.24x24.Open" is 24x24, else 16x16).
  /// </summary>
  public static class ResourceService
  {
    static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
    static readonly Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();
    static string directory = "";

    public static void InitializeService( string resourceDirectory )
    {
      directory = resourceDirectory;
      foreach ( string file in Directory.GetFiles( directory, "*.txt" ) )
        foreach ( string line in File.ReadAllLines( file ) ) {
          int i = line.IndexOf( '=' );
          if ( i > 0 && !line.StartsWith( "#" ) ) strings[line.Substring( 0, i ).Trim()] = line.Substring( i + 1 ).Replace( "\\n", "\n" );
        }
    }

    public static string GetString( string key )
    {
      string value;
      return strings.TryGetValue( key, out value ) ? value : key;
    }

    public static Bitmap GetBitmap( string name )
    {
      Bitmap bitmap;
      if ( !bitmaps.TryGetValue( name, out bitmap ) ) {
        string file = Path.Combine( directory, name + ".png" );
        Match size = Regex.Match( name, @"(\d+)x(\d+)" );
        bitmaps[name] = bitmap = File.Exists( file ) ? new Bitmap( file )
          : size.Success ? new Bitmap( int.Parse( size.Groups[1].Value ), int.Parse( size.Groups[2].Value ) ) : new Bitmap( 16, 16 );
      }
      return bitmap;
    }

    public static Icon GetIcon( string name )
    {
      string file = Path.Combine( directory, name + ".ico" );
      return File.Exists( file ) ? new Icon( file ) : Icon.FromHandle( GetBitmap( name ).GetHicon() );
    }
  }
}
