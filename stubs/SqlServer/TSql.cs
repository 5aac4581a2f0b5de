// Replaces SQL Server's dialect: rewrites the T-SQL forms the code sends into MariaDB SQL (run with
// sql_mode=MSSQL, so [names] stay as they are). String literals are set aside first, so no rule
// touches their text; a batch is cut into statements, each rewritten, joined with ';'.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
  public sealed class TSql
  {
    const RegexOptions I = RegexOptions.IgnoreCase;
    /// <summary>A string literal set aside: \x01 index \x02.</summary>
    const string L = @"N?\x01(\d+)\x02";
    static readonly Regex Keyword = new Regex( @"^(INSERT|UPDATE|DELETE|SET|IF|CREATE|DROP|ALTER|EXEC|EXECUTE|DECLARE|KILL|TRUNCATE|BACKUP|RESTORE|CALL|SELECT)\b", I );
    static readonly Dictionary<string, string> Types = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase ) {
      { "bit", "tinyint(1)" }, { "ntext", "longtext" }, { "text", "longtext" }, { "image", "longblob" }, { "uniqueidentifier", "char(38)" },
      { "money", "decimal(19,4)" }, { "smallmoney", "decimal(10,4)" }, { "smalldatetime", "datetime" } };
    static readonly string TypeNames = "int|bigint|smallint|tinyint|decimal|numeric|float|real|datetime|char|nchar|varchar|nvarchar|binary|varbinary|timestamp|" + string.Join( "|", Types.Keys );

    private readonly List<string> literals = new List<string>();

    /// <summary>MariaDB SQL for a T-SQL batch. Procedure scripts (from the "procedure" models) are MariaDB's already.</summary>
    public static string Rewrite( string sql )
    {
      if ( sql == null || Regex.IsMatch( sql, @"^\s*CREATE\s+(PROCEDURE|FUNCTION|TRIGGER)\b", I ) ) return sql;
      TSql t = new TSql();
      string text = Regex.Replace( sql, @"'(?:[^']|'')*'", m => t.Literal( m.Value ) );
      text = Regex.Replace( text, @"/\*[\s\S]*?\*/|--[^\n]*", " " );
      text = Regex.Replace( text, @"\s+(SELECT\s+@\w+\s*=)", "\n$1", I );
      text = Regex.IsMatch( text, @"^\s*WHILE\b", I | RegexOptions.Multiline ) ? t.Block( text ) : t.Statements( text );
      return Regex.Replace( text, @"\x01(\d+)\x02", m => t.literals[int.Parse( m.Groups[1].Value )].Replace( "\\", "\\\\" ) );   // '\' is no escape in T-SQL
    }

    private string Statements( string text )
    {
      return string.Join( ";\n", text.Split( ';' ).SelectMany( Split ).Select( Statement ).Where( s => s.Trim().Length > 0 ) );
    }

    /// <summary>A batch with WHILE/IF .. BEGIN .. END blocks (its own lines) is one compound statement: @variables are
    /// user variables (no DECLARE), WHILE c BEGIN .. END is WHILE c DO .. END WHILE, IF c BEGIN .. END [ELSE IF ..] is
    /// IF c THEN .. [ELSEIF ..] END IF.</summary>
    private string Block( string text )
    {
      List<string> lines = Regex.Split( text, @"\r?\n" ).Where( l => l.Trim().Length > 0 && !Regex.IsMatch( l, @"^\s*DECLARE\s+@", I ) ).ToList();
      StringBuilder sql = new StringBuilder( "BEGIN NOT ATOMIC\n" ), plain = new StringBuilder();
      Stack<string> open = new Stack<string>();
      Action flush = () => { string s = Statements( plain.ToString() ); if ( s.Trim().Length > 0 ) sql.Append( s ).Append( ";\n" ); plain.Clear(); };
      for ( int i = 0; i < lines.Count; i++ ) {
        string line = lines[i].Trim();
        bool begins = i + 1 < lines.Count && Regex.IsMatch( lines[i + 1], @"^\s*BEGIN\s*$", I );
        Match head = Regex.Match( line, @"^(WHILE|ELSE\s+IF|IF)\s+([\s\S]+)$", I );
        if ( head.Success && begins ) {
          flush();
          string kind = Regex.Replace( head.Groups[1].Value.ToUpper(), @"\s+", " " );
          sql.Append( kind == "WHILE" ? "WHILE " : kind == "IF" ? "IF " : "ELSEIF " ).Append( Rules( head.Groups[2].Value ) ).Append( kind == "WHILE" ? " DO\n" : " THEN\n" );
          if ( kind != "ELSE IF" ) open.Push( kind );
          i++;
        } else if ( Regex.IsMatch( line, @"^END$", I ) && open.Count > 0 ) {
          flush();
          if ( open.Peek() == "WHILE" ) sql.Append( "END WHILE;\n" );
          else if ( i + 1 >= lines.Count || !Regex.IsMatch( lines[i + 1], @"^\s*ELSE\b", I ) ) sql.Append( "END IF;\n" );
          else continue;
          open.Pop();
        } else plain.Append( line ).Append( '\n' );
      }
      flush();
      return sql.Append( "END" ).ToString();
    }

    private string Literal( string quoted )
    {
      literals.Add( quoted );
      return "\x01" + ( literals.Count - 1 ) + "\x02";
    }

    /// <summary>The text of the literal a match group points at, without quotes and [ ].</summary>
    private string Text( Match m, int group )
    {
      string quoted = literals[int.Parse( m.Groups[group].Value )];
      return quoted.Substring( 1, quoted.Length - 2 ).Trim( '[', ']' );
    }

    /// <summary>Cuts a batch (between two ';') at lines that begin a statement outside brackets. An IF
    /// whose condition ends its line takes the next statement as its body; INSERT .. SELECT stays one.</summary>
    private static List<string> Split( string text )
    {
      List<string> statements = new List<string>();
      StringBuilder current = new StringBuilder();
      int depth = 0;
      foreach ( string line in Regex.Split( text, @"\r?\n" ) ) {
        string head = line.TrimStart(), now = current.ToString().Trim();
        bool starts = depth == 0 && Keyword.IsMatch( head ) && now.Length > 0 && Body( now ) != now.Length
          && !( head.StartsWith( "SELECT", StringComparison.OrdinalIgnoreCase ) && Regex.IsMatch( now, @"^INSERT\b(?![\s\S]*\b(VALUES|SELECT)\b)|\bUNION(\s+ALL)?$", I ) );
        if ( starts ) { statements.Add( now ); current.Clear(); }
        current.Append( line ).Append( '\n' );
        depth += line.Count( c => c == '(' ) - line.Count( c => c == ')' );
      }
      statements.Add( current.ToString().Trim() );
      return statements;
    }

    /// <summary>Where the body of an IF statement starts (-1: not such an IF).</summary>
    private static int Body( string statement )
    {
      Match m = Regex.Match( statement, @"^IF\s+(NOT\s+)?EXISTS\s*\(|^IF\s+OBJECT_ID\s*\(\s*" + L + @"\s*\)\s+IS\s+NOT\s+NULL\s*", I );
      if ( !m.Success ) return -1;
      int i = m.Index + m.Length;
      for ( int depth = m.Value.EndsWith( "(" ) ? 1 : 0; depth > 0 && i < statement.Length; i++ )
        depth += statement[i] == '(' ? 1 : statement[i] == ')' ? -1 : 0;
      while ( i < statement.Length && char.IsWhiteSpace( statement[i] ) ) i++;
      return i;
    }

    private string Statement( string s )
    {
      s = s.Trim();
      int body = Body( s );
      if ( body <= 0 ) return Rules( s );
      string rest = s.Substring( body );
      // IF EXISTS (..) DROP x, IF OBJECT_ID(..) IS NOT NULL DROP x: DROP x IF EXISTS (MariaDB drops no procedure inside IF).
      if ( !Regex.IsMatch( s, @"^IF\s+NOT\b", I ) && Regex.IsMatch( rest, @"^DROP\s+\w+\s+(?!IF\b)", I ) ) return Rules( Regex.Replace( rest, @"^DROP\s+\w+", "$0 IF EXISTS", I ) );
      return Rules( s.Substring( 0, body ) ) + " THEN " + Statement( rest ) + "; END IF";
    }

    private string Rules( string s )
    {
      // Look-ups in SQL Server's system tables.
      s = Regex.Replace( s, @"(?:\[?dbo\]?\.)?sysobjects\s+where\s+id\s*=\s*object_id\(\s*" + L + @"\s*\)\s+and\s+OBJECTPROPERTY\(\s*id\s*,\s*" + L + @"\s*\)\s*=\s*1", m => {
        string kind = Text( m, 2 ), name = Literal( "'" + Text( m, 1 ) + "'" );
        if ( kind == "IsProcedure" ) return "information_schema.routines WHERE routine_schema = DATABASE() AND routine_name = " + name;
        if ( kind == "IsForeignKey" ) return "information_schema.table_constraints WHERE constraint_schema = DATABASE() AND constraint_name = " + name;
        return "information_schema.tables WHERE table_schema = DATABASE() AND table_name = " + name;
      }, I );
      s = Regex.Replace( s, @"sysobjects\s+o\s+left\s+join\s+syscolumns\s+c\s+on\s*\(\s*o\.id\s*=\s*c\.id\s*\)\s+where\s+o\.id\s*=\s*object_id\(\s*" + L + @"\s*\)\s+and\s+c\.name\s*=\s*" + L,
        m => "information_schema.columns WHERE table_schema = DATABASE() AND table_name = " + Literal( "'" + Text( m, 1 ) + "'" ) + " AND column_name = " + Literal( "'" + Text( m, 2 ) + "'" ), I );
      s = Regex.Replace( s, @"SELECT\s+\[name\]\s+FROM\s+sysindexes\s+WHERE\s+\[name\]\s*=", "SELECT * FROM information_schema.statistics WHERE table_schema = DATABASE() AND index_name =", I );
      s = Regex.Replace( s, @"(?:master\.(?:dbo)?\.|dbo\.)?\b(sysdatabases|sysprocesses)\b(?:\s+(?:AS\s+)?(?!(?:where|order|inner|left|right|join|on|group)\b)(\w+))?", m =>
        ( m.Groups[1].Value.ToLower() == "sysdatabases" ? "(SELECT schema_name AS [name], schema_name AS [dbid] FROM information_schema.schemata)"
          : "(SELECT id AS [spid], db AS [dbid] FROM information_schema.processlist)" ) + " AS " + ( m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value ), I );
      s = Regex.Replace( s, @"\[dbo\]\.|\bdbo\.", "", I );
      // Databases, tables, indexes (the DDL of BuildSqlService and CompanyService).
      s = Regex.Replace( s, @"^CREATE\s+DATABASE\s+(\[[^\]]*\]|\w+)[\s\S]*$", "CREATE DATABASE $1 CHARACTER SET utf8mb4", I );   // its COLLATE Chinese_PRC_CI_AS: Unicode, case-insensitive
      s = Regex.Replace( s, @"\s+COLLATE\s+\w+_C[IS]_A[IS]\w*|\s+ON\s+\[PRIMARY\]|\b(NON)?CLUSTERED\b", "", I );
      s = Regex.Replace( s, @"\bidentity\s*\(\s*\d+\s*,\s*\d+\s*\)", "AUTO_INCREMENT", I );
      s = Regex.Replace( s, @"(?<=\]\s+)\[(" + TypeNames + @")\]", m => Types.ContainsKey( m.Groups[1].Value ) ? Types[m.Groups[1].Value] : m.Groups[1].Value, I );
      if ( Regex.IsMatch( s, @"^CREATE\s+TABLE\b", I ) ) s = Regex.Replace( s, @"(?<=[(,]\s*[#\w]+\s+)(" + string.Join( "|", Types.Keys ) + @")\b", m => Types[m.Value], I );   // unbracketed types (#temp tables)
      s = Regex.Replace( s, @"\b(datetime\s+(?:not\s+)?null\s+default\s*\(\s*)" + L + @"(?=\s*\))", m => m.Groups[1].Value + ( Text( m, 2 ) == "" ? Literal( "'1900-01-01'" ) : m.Value.Substring( m.Groups[1].Length ) ), I );   // '' is day 0
      s = Regex.Replace( s, @"DROP\s+INDEX\s+(IF\s+EXISTS\s+)?(\[[^\]]+\])\.(\[[^\]]+\])", "DROP INDEX $1$3 ON $2", I );
      s = Regex.Replace( s, @"^SET\s+(IDENTITY_INSERT|NOCOUNT)\b[\s\S]*$", "", I );
      // Procedures: EXEC p a, b is CALL p(a, b); sp_helpfile lists the two files SQL Server would have.
      s = Regex.Replace( s, @"^EXEC(?:UTE)?\s+sp_helpfile\s*$", "SELECT CONCAT(DATABASE(), '_Data.MDF') AS [filename] UNION ALL SELECT CONCAT(DATABASE(), '_Log.LDF')", I );
      s = Regex.Replace( s, @"^EXEC(?:UTE)?\s+(\[?\w+\]?)\s*([\s\S]*)$", m => "CALL " + m.Groups[1].Value + "(" + m.Groups[2].Value.Trim() + ")", I );
      // #temp tables are the session's temporary tables.
      s = Regex.Replace( s, @"^SELECT\s+([\s\S]*?)\bINTO\s+#(\w+)\s+(FROM\b[\s\S]*)$", "CREATE TEMPORARY TABLE [#$2] AS SELECT $1 $3", I );
      s = Regex.Replace( s, @"\bCREATE\s+TABLE\s+#", "CREATE TEMPORARY TABLE #", I );
      s = Regex.Replace( s, @"\bDROP\s+TABLE\s+(IF\s+EXISTS\s+)?#", "DROP TEMPORARY TABLE IF EXISTS #", I );
      s = Regex.Replace( s, @"(?<!\[)#(\w+)", "[#$1]" );
      // UPDATE t SET .. FROM t a, b WHERE ..: MariaDB's multi-table UPDATE a, b SET .. WHERE ..
      s = Regex.Replace( s, @"^UPDATE\s+\S+\s+SET\s+([\s\S]+?)\s+FROM\s+([^()]+?)\s+WHERE\s+([\s\S]*)$", "UPDATE $2 SET $1 WHERE $3", I );
      // Functions and identities.
      s = Regex.Replace( s, @"SELECT\s+@(\w+)\s*=\s*(SCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY)", "SELECT LAST_INSERT_ID() AS [$1]", I );
      s = Regex.Replace( s, @"^SELECT\s+(@\w+\s*=[^,]+?(?:,\s*@\w+\s*=[^,]+?)*)\s+(FROM\b[\s\S]*)$", m => {   // SELECT @a = x, @b = y FROM ..
        string[] pairs = m.Groups[1].Value.Split( ',' );
        return "SELECT " + string.Join( ", ", pairs.Select( p => p.Substring( p.IndexOf( '=' ) + 1 ).Trim() ) ) + " INTO "
          + string.Join( ", ", pairs.Select( p => p.Substring( 0, p.IndexOf( '=' ) ).Trim() ) ) + " " + m.Groups[2].Value;
      }, I );
      s = Regex.Replace( s, @"\bint\s+IDENTITY\b(?!\s*\()", "int AUTO_INCREMENT PRIMARY KEY", I );
      s = Regex.Replace( s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "LAST_INSERT_ID()", I );
      s = Regex.Replace( s, @"\bISNULL\s*\(", "IFNULL(", I );
      s = Regex.Replace( s, @"\bGETDATE\s*\(\s*\)", "NOW()", I );
      s = Regex.Replace( s, @"\bNEWID\s*\(\s*\)", "UUID()", I );
      s = Regex.Replace( s, @"\bN(?=\x01)", "" );
      return Top( s );
    }

    /// <summary>SELECT TOP n .. is SELECT .. LIMIT n; inside brackets (a sub-query) it is wrapped in a
    /// derived table, since MariaDB takes no LIMIT in IN (..).</summary>
    private static string Top( string s )
    {
      for ( Match m; ( m = Regex.Match( s, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?\s+", I ) ).Success; ) {
        int end = s.Length, start = m.Index + m.Length;
        for ( int i = start, depth = 0; i < s.Length && end == s.Length; i++ )
          if ( s[i] == '(' ) depth++;
          else if ( s[i] == ')' && --depth < 0 ) end = i;
        string select = "SELECT " + m.Groups[1].Value + s.Substring( start, end - start ).TrimEnd() + " LIMIT " + m.Groups[2].Value;
        if ( end < s.Length ) select = "SELECT * FROM (" + select + ") AS [_top]";
        s = s.Substring( 0, m.Index ) + select + s.Substring( end );
      }
      return s;
    }
  }
}
