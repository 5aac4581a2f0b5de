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
    static readonly Regex Keyword = new Regex( @"^(INSERT|UPDATE|DELETE|SET|IF|WHILE|CREATE|DROP|ALTER|EXEC|EXECUTE|DECLARE|KILL|TRUNCATE|BACKUP|RESTORE|CALL|SELECT)\b", I );
    static readonly Dictionary<string, string> Types = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase ) {
      { "bit", "tinyint(1)" }, { "ntext", "longtext" }, { "text", "longtext" }, { "image", "longblob" }, { "uniqueidentifier", "char(38)" },
      { "money", "decimal(19,4)" }, { "smallmoney", "decimal(10,4)" }, { "smalldatetime", "datetime" } };
    static readonly string TypeNames = "int|bigint|smallint|tinyint|decimal|numeric|float|real|datetime|char|nchar|varchar|nvarchar|binary|varbinary|timestamp|" + string.Join( "|", Types.Keys );

    private readonly List<string> literals = new List<string>();
    /// <summary>A table's columns but its identity, as [a],[b] (null: unknown).</summary>
    private Func<string, string> columns;

    /// <summary>MariaDB SQL for a T-SQL batch. Procedure scripts (from the "procedure" models) are MariaDB's already.</summary>
    public static string Rewrite( string sql, Func<string, string> columns = null )
    {
      if ( sql == null || Regex.IsMatch( sql, @"^\s*CREATE\s+(PROCEDURE|FUNCTION|TRIGGER)\b", I ) ) return sql;
      TSql t = new TSql { columns = columns };
      string text = Regex.Replace( sql, @"'(?:[^']|'')*'", m => t.Literal( m.Value ) );
      text = Regex.Replace( text, @"/\*[\s\S]*?\*/|--[^\n]*", " " );
      text = Regex.Replace( text, @"\s+(SELECT\s+@\w+\s*=)", "\n$1", I );
      // A SELECT after an assignment SELECT on its line, outside brackets, starts a statement (SELECT @a = x FROM t WHERE .. SELECT ..).
      text = Regex.Replace( text, @"^(SELECT\s+@\w+\s*=(?:[^()\n]|(?<o>\()|(?<-o>\)))*?(?(o)(?!)))\s+(SELECT\b)", "$1\n$2", I | RegexOptions.Multiline );
      // INSERT, UPDATE and DELETE start a statement wherever they stand (DELETE .. DELETE .. INSERT .. on one line), as SQL Server's
      // parser ends the one before them there; after ON or FOR (a key's ON DELETE, a trigger's FOR INSERT) they go on the clause.
      text = Regex.Replace( text, @"(?<!\b(ON|FOR)\s*)\s+(?=(INSERT|UPDATE|DELETE)\b)", "\n", I );
      text = Regex.IsMatch( text, @"^\s*WHILE\b", I | RegexOptions.Multiline ) ? t.Compound( text ) : t.Statements( text );
      if ( t.divides ) text = text.StartsWith( Begin ) ? text.Insert( Begin.Length, DivideByZero ) : Begin + DivideByZero + text + ";\nEND";
      return Regex.Replace( text, @"\x01(\d+)\x02", m => t.literals[int.Parse( m.Groups[1].Value )].Replace( "\\", "\\\\" ) );   // '\' is no escape in T-SQL
    }

    /// <summary>SQL Server refuses a statement that divides by zero (its error 8134); MariaDB, not strict, gives NULL. A batch with an
    /// INSERT or UPDATE that divides is one compound statement whose own sql_mode (MariaDB restores the session's at its end) warns
    /// of a division by zero (1365, no strict mode: nothing else is refused), which its handler raises as SQL Server's error.</summary>
    public const string DivideByZero = "DECLARE EXIT HANDLER FOR 1365 SIGNAL SQLSTATE '22012' SET MYSQL_ERRNO = 1365, MESSAGE_TEXT = 'Divide by zero error encountered.';\n"
      + "SET sql_mode = CONCAT(@@sql_mode, ',ERROR_FOR_DIVISION_BY_ZERO');\n";
    private bool divides;
    private const string Begin = "BEGIN NOT ATOMIC\n";   // a compound statement's start

    private string Statements( string text )
    {
      return string.Join( ";\n", text.Split( ';' ).SelectMany( Split ).Select( Statement ).Where( s => s.Trim().Length > 0 ) );
    }

    /// <summary>A batch with WHILE/IF .. BEGIN .. END blocks (its own lines) is one compound statement: @variables are
    /// user variables (no DECLARE), WHILE c BEGIN .. END is WHILE c DO .. END WHILE, IF c BEGIN .. END [ELSE IF ..] is
    /// IF c THEN .. [ELSEIF ..] END IF.</summary>
    private string Compound( string text )
    {
      List<string> lines = Regex.Split( text, @"\r?\n" ).Where( l => l.Trim().Length > 0 && !Regex.IsMatch( l, @"^\s*DECLARE\s+@", I ) ).ToList();
      StringBuilder sql = new StringBuilder( Begin ), plain = new StringBuilder();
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

    /// <summary>Cuts a batch (between two ';') at lines that begin a statement outside brackets and BEGIN .. END
    /// lines. An IF whose condition ends its line takes the next statement as its body; INSERT .. SELECT stays one.</summary>
    private static List<string> Split( string text )
    {
      List<string> statements = new List<string>();
      StringBuilder current = new StringBuilder();
      int depth = 0, blocks = 0;
      foreach ( string line in Regex.Split( text, @"\r?\n" ) ) {
        string head = line.TrimStart(), now = current.ToString().Trim();
        bool starts = depth == 0 && blocks == 0 && Keyword.IsMatch( head ) && now.Length > 0 && Body( now ) != now.Length
          && !( head.StartsWith( "SELECT", StringComparison.OrdinalIgnoreCase ) && Regex.IsMatch( now, @"^INSERT\b(?![\s\S]*\b(VALUES|SELECT)\b)|\bUNION(\s+ALL)?$", I ) );
        if ( starts ) { statements.Add( now ); current.Clear(); }
        current.Append( line ).Append( '\n' );
        depth += line.Count( c => c == '(' ) - line.Count( c => c == ')' );
        blocks += Regex.IsMatch( head, @"^BEGIN\s*$", I ) ? 1 : blocks > 0 && Regex.IsMatch( head, @"^END\s*$", I ) ? -1 : 0;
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
      divides |= Regex.IsMatch( s, @"^(INSERT|UPDATE)\b[^/]*/", I );
      if ( Regex.IsMatch( s, @"^(IF|WHILE)\b[^\n]*\n\s*BEGIN\s*\n", I ) ) return Block( s );
      int body = Body( s );
      if ( body <= 0 ) return Rules( s );
      string rest = s.Substring( body );
      // IF EXISTS (..) DROP x, IF OBJECT_ID(..) IS NOT NULL DROP x: DROP x IF EXISTS (MariaDB drops no procedure inside IF).
      if ( !Regex.IsMatch( s, @"^IF\s+NOT\b", I ) && Regex.IsMatch( rest, @"^DROP\s+\w+\s+(?!IF\b)", I ) ) return Rules( Regex.Replace( rest, @"^DROP\s+\w+", "$0 IF EXISTS", I ) );
      return Rules( s.Substring( 0, body ) ) + " THEN " + Statement( rest ) + "; END IF";
    }

    /// <summary>IF c BEGIN .. END [ELSE IF c BEGIN .. END].. [ELSE BEGIN .. END] and WHILE c BEGIN .. END (BEGIN and END on lines
    /// of their own): MariaDB's IF c THEN ..; ELSEIF c THEN ..; ELSE ..; END IF and WHILE c DO ..; END WHILE.</summary>
    private string Block( string s )
    {
      StringBuilder result = new StringBuilder(), body = new StringBuilder();
      string head = "";
      int depth = 0;
      foreach ( string line in Regex.Split( s, @"\r?\n" ) ) {
        string t = line.Trim();
        if ( depth == 0 && !Regex.IsMatch( t, @"^BEGIN$", I ) ) { head = ( head + " " + t ).Trim(); continue; }
        if ( Regex.IsMatch( t, @"^BEGIN$", I ) && depth++ == 0 ) continue;
        if ( Regex.IsMatch( t, @"^END$", I ) && --depth == 0 ) {
          Match m = Regex.Match( head, @"^(WHILE|IF|ELSE\s+IF|ELSE)\b\s*([\s\S]*)$", I );
          string kind = Regex.Replace( m.Groups[1].Value.ToUpper(), @"\s+", "" ), condition = Rules( m.Groups[2].Value );
          string statements = string.Join( ";\n", Split( body.ToString() ).Select( Statement ).Where( x => x.Trim().Length > 0 ) ) + ";\n";
          result.Append( kind == "WHILE" ? "WHILE " + condition + " DO\n" + statements + "END WHILE" : kind == "ELSE" ? "ELSE\n" + statements : kind + " " + condition + " THEN\n" + statements );
          head = "";
          body.Clear();
          continue;
        }
        body.Append( line ).Append( '\n' );
      }
      return result.ToString().StartsWith( "IF" ) ? result + "END IF" : result.ToString();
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
      // INSERT INTO t SELECT ..: SQL Server fills every column of t but its identity; MariaDB needs them named.
      s = Regex.Replace( s, @"^INSERT\s+INTO\s+\[?(\w+)\]?\s+(?=SELECT\b)", m => columns?.Invoke( m.Groups[1].Value ) is string c ? m.Value.TrimEnd() + " (" + c + ") " : m.Value, I );
      s = Regex.Replace( s, @"(?<!@)\bidentity\b(?!\s*\()", "AUTO_INCREMENT KEY", I );   // a #temp table's plain identity column
      // Variables: DECLARE @a int, @b .. sets session variables to NULL, as T-SQL starts them; SELECT @a = x, @b = y FROM .. is
      // SELECT x, y INTO @a, @b FROM .. (no result set; no row leaves them as they were).
      s = Regex.Replace( s, @"^DECLARE\s+@[\s\S]*$", m => "SET " + string.Join( ", ", Regex.Matches( m.Value, @"@\w+" ).Cast<Match>().Select( v => v.Value + " = NULL" ) ), I );
      if ( Regex.IsMatch( s, @"^SELECT\s+@\w+\s*=(?!=|\s*(SCOPE_IDENTITY|@@IDENTITY))", I ) ) s = Assign( s );
      // CAST(x AS bit) AS name: a number, its column named name + BitMark, which the data adapter turns into a bool column name.
      s = Regex.Replace( s, @"\bCAST\s*\(\s*([^()]+?)\s+AS\s+bit\s*\)\s+AS\s+(" + L + @"|\[[^\]]+\]|\w+)", m => "CAST(" + m.Groups[1].Value + " AS SIGNED) AS ["
        + ( m.Groups[3].Success ? Text( m, 3 ) : m.Groups[2].Value.Trim( '[', ']' ) ) + BitMark + "]", I );
      // CONVERT(varchar(n), date, 121): the date as yyyy-mm-dd hh:mi:ss.mmm, cut to n characters.
      s = Regex.Replace( s, @"\bCONVERT\s*\(\s*n?varchar\s*\(\s*(\d+)\s*\)\s*,\s*([^,()]+(?:\([^()]*\))?)\s*,\s*121\s*\)",
        m => "LEFT(DATE_FORMAT(" + m.Groups[2].Value + ", " + Literal( "'%Y-%m-%d %H:%i:%s.%f'" ) + "), " + m.Groups[1].Value + ")", I );
      // Procedures: EXEC p a, b is CALL p(a, b); sp_helpfile lists the two files SQL Server would have.
      s = Regex.Replace( s, @"^EXEC(?:UTE)?\s+sp_helpfile\s*$", "SELECT CONCAT(DATABASE(), '_Data.MDF') AS [filename] UNION ALL SELECT CONCAT(DATABASE(), '_Log.LDF')", I );
      s = Regex.Replace( s, @"^EXEC(?:UTE)?\s+(\[?\w+\]?)\s*([\s\S]*)$", m => "CALL " + m.Groups[1].Value + "(" + m.Groups[2].Value.Trim() + ")", I );
      // SELECT .., c = IDENTITY(int,1,1), .. INTO #t: the row's number in the statement's order.
      s = Regex.Replace( s, @"\b(\w+)\s*=\s*IDENTITY\s*\(\s*int\s*,\s*1\s*,\s*1\s*\)", m => "ROW_NUMBER() OVER (ORDER BY " + ( Regex.Match( s, @"\bORDER\s+BY\s+([^()]+)$", I ).Groups[1].Value.Trim() is string o && o.Length > 0 ? o : "NULL" ) + ") AS " + m.Groups[1].Value, I );
      // #temp tables are the session's temporary tables.
      s = Regex.Replace( s, @"^SELECT\s+([\s\S]*?)\bINTO\s+#(\w+)\s+(FROM\b[\s\S]*)$", "CREATE TEMPORARY TABLE [#$2] AS SELECT $1 $3", I );
      s = Regex.Replace( s, @"\bCREATE\s+TABLE\s+#", "CREATE TEMPORARY TABLE #", I );
      s = Regex.Replace( s, @"\bDROP\s+TABLE\s+(IF\s+EXISTS\s+)?#", "DROP TEMPORARY TABLE IF EXISTS #", I );
      s = Regex.Replace( s, @"(?<!\[)#(\w+)", "[#$1]" );
      // UPDATE t SET .. FROM t a, b WHERE .. (a FROM before any WHERE): MariaDB's multi-table UPDATE a, b SET .. WHERE ..
      s = Regex.Replace( s, @"^UPDATE\s+\S+\s+SET\s+((?:(?!\bWHERE\b)[\s\S])+?)\s+FROM\s+([^()]+?)\s+WHERE\s+([\s\S]*)$", "UPDATE $2 SET $1 WHERE $3", I );
      // Functions and identities.
      s = Regex.Replace( s, @"SELECT\s+@(\w+)\s*=\s*(SCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY)", "SELECT @$1 := LAST_INSERT_ID() AS [$1]", I );
      s = Regex.Replace( s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "LAST_INSERT_ID()", I );
      s = Regex.Replace( s, @"\bISNULL\s*\(", "IFNULL(", I );
      s = Regex.Replace( s, @"\bCAST\s*\(\s*(\d+)\s+AS\s+bit\s*\)", "[bit_of]($1)", I );   // a bool column: bit_of (procedure models)
      s = Regex.Replace( s, @"\bGETDATE\s*\(\s*\)", "NOW()", I );
      s = Regex.Replace( s, @"\bNEWID\s*\(\s*\)", "UUID()", I );
      s = Regex.Replace( s, @"\bN(?=\x01)", "" );
      s = Regex.Replace( s, @"([<>!])\s+=", "$1=" );   // T-SQL reads "> =" as ">="
      // 'a' + b, b + 'a': string concatenation, || under sql_mode=MSSQL (PIPES_AS_CONCAT).
      s = Regex.Replace( s, @"(\x01\d+\x02)\s*\+(?!=)|(?<!\+)\+\s*(?=\x01)", m => m.Groups[1].Success ? m.Groups[1].Value + " ||" : "|| " );
      return Top( s );
    }

    /// <summary>The end of a column's name that marks a T-SQL bit (see SqlServerDataAdapter).</summary>
    public const string BitMark = ":bit";

    /// <summary>SELECT @a = x, @b = y [FROM ..]: SELECT x, y INTO @a, @b [FROM ..] (the list ends at a FROM outside brackets).</summary>
    private static string Assign( string s )
    {
      List<string> values = new List<string>(), names = new List<string>();
      int start = 6, i = start, depth = 0;
      for ( ; i <= s.Length; i++ ) {
        bool end = i == s.Length || depth == 0 && Regex.IsMatch( s.Substring( i ), @"^\sFROM\b", I );
        if ( end || depth == 0 && s[i] == ',' ) {
          Match m = Regex.Match( s.Substring( start, i - start ), @"^\s*(@\w+)\s*=([\s\S]*)$" );
          names.Add( m.Groups[1].Value );
          values.Add( m.Groups[2].Value.Trim() );
          start = i + 1;
          if ( end ) break;
        }
        else if ( s[i] == '(' ) depth++;
        else if ( s[i] == ')' ) depth--;
      }
      return "SELECT " + string.Join( ", ", values ) + " INTO " + string.Join( ", ", names ) + ( i < s.Length ? s.Substring( i ) : "" );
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
