// Replaces SQL Server's xp_fixeddrives and xp_dirtree, which list the database server's drives and folders: the
// database server is this machine, so they answer with its fixed drives and the entries under a path of it.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServer
{
  public static class Folders
  {
    static readonly Regex FixedDrives = new Regex( @"^\s*(EXEC(UTE)?\s+)?(master\.(dbo)?\.)?xp_fixeddrives\s*$", RegexOptions.IgnoreCase );
    static readonly Regex DirTree = new Regex( @"^\s*EXEC(UTE)?\s+(master\.(dbo)?\.)?xp_dirtree\s+(@\w+|N?'((?:[^']|'')*)')\s*(,\s*(\d+)\s*)?(,\s*(\d+)\s*)?$", RegexOptions.IgnoreCase );

    /// <summary>xp_fixeddrives: (drive, MB free) of each fixed drive; xp_dirtree path, depth, file: (subdirectory, depth[,
    /// file]) of the entries under path, to depth levels (0: all), files too when file is not 0. Null for any other text.</summary>
    public static DataTable Run( string sql, MySqlParameterCollection parameters )
    {
      DataTable result = new DataTable();
      if ( FixedDrives.IsMatch( sql ?? "" ) ) {
        result.Columns.Add( "drive" );
        result.Columns.Add( "MB free", typeof( long ) );
        // A drive as this machine names it, without ":\" ("C" on Windows, "/" here).
        foreach ( DriveInfo drive in DriveInfo.GetDrives().Where( d => d.DriveType == DriveType.Fixed ) )
          result.Rows.Add( drive.Name.TrimEnd( '\\' ).TrimEnd( ':' ), drive.AvailableFreeSpace >> 20 );
        return result;
      }
      Match m = DirTree.Match( sql ?? "" );
      if ( !m.Success ) return null;
      string path = m.Groups[5].Success ? m.Groups[5].Value.Replace( "''", "'" ) : Convert.ToString( parameters[m.Groups[4].Value].Value );
      int depth = m.Groups[7].Success ? int.Parse( m.Groups[7].Value ) : 0;
      bool files = m.Groups[9].Success && m.Groups[9].Value != "0";
      result.Columns.Add( "subdirectory" );
      result.Columns.Add( "depth", typeof( int ) );
      if ( files ) result.Columns.Add( "file", typeof( int ) );
      // The caller's path is drive ":" then "\"-joined folders ("/:\home" here is /home).
      List( result, Regex.Replace( path, @":\\?", "" ).Replace( '\\', Path.DirectorySeparatorChar ), 1, depth, files );
      return result;
    }

    static void List( DataTable result, string dir, int level, int depth, bool files )
    {
      foreach ( string sub in Directory.GetDirectories( dir ).OrderBy( d => d, StringComparer.Ordinal ) ) {
        result.Rows.Add( files ? new object[] { Path.GetFileName( sub ), level, 0 } : new object[] { Path.GetFileName( sub ), level } );
        if ( depth == 0 || level < depth ) List( result, sub, level + 1, depth, files );
      }
      if ( files )
        foreach ( string file in Directory.GetFiles( dir ).OrderBy( f => f, StringComparer.Ordinal ) ) result.Rows.Add( Path.GetFileName( file ), level, 1 );
    }
  }
}
