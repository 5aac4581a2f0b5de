// Replaces SQL Server's BACKUP DATABASE / RESTORE (FILELISTONLY|DATABASE) for MariaDB, which has no
// such statements: a backup file is the database's tables, rows and procedures as SQL statements
// (UTF-8, each closed by a /*GO*/ line); whatever follows the last one (the caller's trailer) is not read.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServer
{
  public static class Backup
  {
    const string Go = "\n/*GO*/\n";
    const string Name = @"\[?([^\]\s]+)\]?", File = @"DISK\s*=\s*N?'((?:[^']|'')*)'";
    static readonly Regex BackupDatabase = new Regex( @"^\s*BACKUP\s+DATABASE\s+" + Name + @"\s+TO\s+" + File, RegexOptions.IgnoreCase );
    static readonly Regex FileListOnly = new Regex( @"^\s*RESTORE\s+FILELISTONLY\s+FROM\s+" + File, RegexOptions.IgnoreCase );
    static readonly Regex RestoreDatabase = new Regex( @"^\s*RESTORE\s+DATABASE\s+" + Name + @"\s+FROM\s+" + File, RegexOptions.IgnoreCase );

    /// <summary>Runs a BACKUP or RESTORE statement and gives its result; null for any other text.</summary>
    public static DataTable Run( MySqlConnection connection, string sql )
    {
      Match backup = BackupDatabase.Match( sql ?? "" ), list = FileListOnly.Match( sql ?? "" ), restore = RestoreDatabase.Match( sql ?? "" );
      if ( !backup.Success && !list.Success && !restore.Success ) return null;
      DataTable result = new DataTable();
      if ( list.Success ) {
        result.Columns.Add( "LogicalName" );
        result.Columns.Add( "PhysicalName" );
        result.Rows.Add( "Data", "" );
        result.Rows.Add( "Log", "" );
        return result;
      }
      if ( connection.State != ConnectionState.Open ) connection.Open();
      if ( backup.Success ) System.IO.File.WriteAllText( backup.Groups[2].Value.Replace( "''", "'" ), Dump( connection, backup.Groups[1].Value ), new UTF8Encoding( false ) );
      else {
        string db = restore.Groups[1].Value;
        Execute( connection, "CREATE DATABASE [" + db + "]" );
        connection.ChangeDatabase( db );
        string[] parts = System.IO.File.ReadAllText( restore.Groups[2].Value.Replace( "''", "'" ), Encoding.UTF8 ).Split( new[] { Go }, StringSplitOptions.None );
        foreach ( string statement in parts.Take( parts.Length - 1 ) ) Execute( connection, statement );
      }
      return result;
    }

    private static string Dump( MySqlConnection connection, string db )
    {
      StringBuilder dump = new StringBuilder();
      connection.ChangeDatabase( db );
      List<string> tables = Column( connection, "SELECT table_name FROM information_schema.tables WHERE table_schema = DATABASE() AND table_type = 'BASE TABLE'" );
      List<string> created = Created( connection, tables );
      for ( int t = 0; t < tables.Count; t++ ) {
        string table = tables[t];
        dump.Append( created[t] ).Append( Go );
        using ( MySqlDataReader reader = new MySqlCommand( "SELECT * FROM [" + table + "]", connection ).ExecuteReader() )
          while ( reader.Read() )
            dump.Append( "INSERT INTO [" + table + "] VALUES (" + string.Join( ",", Enumerable.Range( 0, reader.FieldCount ).Select( i => Literal( reader.GetValue( i ) ) ) ) + ")" ).Append( Go );
      }
      foreach ( string routine in Column( connection, "SELECT CONCAT(routine_type, ' [', routine_name, ']') FROM information_schema.routines WHERE routine_schema = DATABASE()" ) )
        dump.Append( Column( connection, "SHOW CREATE " + routine, 2 )[0] ).Append( Go );   // PROCEDURE [p] or FUNCTION [f]
      return dump.ToString();
    }

    /// <summary>The tables' CREATE TABLE as made, with their AUTO_INCREMENT, keys and table options: SHOW CREATE TABLE
    /// under a session sql_mode without MSSQL (whose NO_FIELD/KEY/TABLE_OPTIONS leave them out); "names" are read back under MSSQL.</summary>
    private static List<string> Created( MySqlConnection connection, List<string> tables )
    {
      string mode = Column( connection, "SELECT @@SESSION.sql_mode" )[0];
      Execute( connection, "SET SESSION sql_mode = 'ANSI_QUOTES'" );
      try { return tables.Select( table => Column( connection, "SHOW CREATE TABLE \"" + table + "\"", 1 )[0] ).ToList(); }
      finally {
        using ( MySqlCommand command = new MySqlCommand( "SET SESSION sql_mode = @mode", connection ) ) {
          command.Parameters.AddWithValue( "@mode", mode );
          command.ExecuteNonQuery();
        }
      }
    }

    private static List<string> Column( MySqlConnection connection, string sql, int column = 0 )
    {
      List<string> values = new List<string>();
      using ( MySqlDataReader reader = new MySqlCommand( sql, connection ).ExecuteReader() )
        while ( reader.Read() ) values.Add( reader.GetString( column ) );
      return values;
    }

    private static void Execute( MySqlConnection connection, string sql )
    {
      using ( MySqlCommand command = new MySqlCommand( sql, connection ) ) command.ExecuteNonQuery();
    }

    private static string Literal( object value )
    {
      if ( value == null || value is DBNull ) return "NULL";
      if ( value is bool ) return (bool)value ? "1" : "0";
      if ( value is byte[] ) return ( (byte[])value ).Length == 0 ? "''" : "0x" + BitConverter.ToString( (byte[])value ).Replace( "-", "" );
      if ( value is DateTime ) return ( (DateTime)value ).ToString( "\\'yyyy-MM-dd HH:mm:ss.ffffff\\'", CultureInfo.InvariantCulture );
      if ( value is IFormattable && !( value is Guid ) ) return ( (IFormattable)value ).ToString( value is double || value is float ? "R" : null, CultureInfo.InvariantCulture );
      return "'" + value.ToString().Replace( "\\", "\\\\" ).Replace( "'", "''" ) + "'";
    }
  }
}
