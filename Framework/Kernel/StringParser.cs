using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Framework.Kernel
{
  /// <summary>
  /// Replaces ${res:key} by the resource string, ${Name} by a custom tag or a value of PropertyObjects
  /// (set at run time, e.g. UserId); replaced text is parsed again, unknown tags stay as they are.
  /// </summary>
  public static class StringParser
  {
    public static readonly Dictionary<string, object> PropertyObjects = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );

    static readonly Regex tag = new Regex( @"\$\{([^{}]+)\}" );

    public static string Parse( string input ) { return Parse( input, null ); }

    public static string Parse( string input, string[,] customTags )
    {
      for ( int depth = 0; input != null && depth < 10; depth++ ) {
        string output = tag.Replace( input, m => Resolve( m.Groups[1].Value, customTags ) ?? m.Value );
        if ( output == input ) break;
        input = output;
      }
      return input;
    }

    static string Resolve( string name, string[,] customTags )
    {
      if ( name.StartsWith( "res:" ) ) return ResourceService.GetString( name.Substring( 4 ) );
      for ( int i = 0; customTags != null && i < customTags.GetLength( 0 ); i++ )
        if ( string.Equals( customTags[i, 0], name, StringComparison.OrdinalIgnoreCase ) ) return customTags[i, 1];
      object value;
      return PropertyObjects.TryGetValue( name, out value ) && value != null ? value.ToString() : null;
    }
  }
}
