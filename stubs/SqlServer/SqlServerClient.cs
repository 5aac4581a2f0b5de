// Replaces SQL Server and its ADO.NET provider (System.Data.SqlClient), which this machine can't serve:
// a provider factory whose connections hand on to MySqlConnector (MariaDB) and whose commands send
// the T-SQL the code writes through TSql.Rewrite; BACKUP and RESTORE DATABASE go to Backup,
// xp_fixeddrives and xp_dirtree to Folders.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServer
{
  /// <summary>Registered in the program's config (App.config) under the invariant name "SqlServer", which
  /// Ioc.config gives DaoService as its provider.</summary>
  public sealed class SqlServerFactory : DbProviderFactory
  {
    public static readonly SqlServerFactory Instance = new SqlServerFactory();

    public override DbConnection CreateConnection() { return new SqlServerConnection(); }
    public override DbCommand CreateCommand() { return new SqlServerCommand(); }
    public override DbDataAdapter CreateDataAdapter() { return new SqlServerDataAdapter(); }
    public override DbParameter CreateParameter() { return new MySqlParameter(); }
    /// <summary>A plain builder: it takes SQL Server's keys, which the connection maps.</summary>
    public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
  }

  /// <summary>A column of a T-SQL bit (named with TSql.BitMark by the rewrite of CAST(x AS bit)) comes as a bool column.</summary>
  public sealed class SqlServerDataAdapter : DbDataAdapter
  {
    protected override int Fill( DataSet dataSet, int startRecord, int maxRecords, string srcTable, IDbCommand command, CommandBehavior behavior )
    {
      int rows = base.Fill( dataSet, startRecord, maxRecords, srcTable, command, behavior );
      foreach ( DataTable table in dataSet.Tables )
        foreach ( DataColumn number in new System.Collections.Generic.List<DataColumn>( table.Columns.Cast<DataColumn>().Where( c => c.ColumnName.EndsWith( TSql.BitMark ) ) ) ) {
          DataColumn bit = table.Columns.Add( number.ColumnName.Substring( 0, number.ColumnName.Length - TSql.BitMark.Length ), typeof( bool ) );
          foreach ( DataRow row in table.Rows ) row[bit] = row[number] is DBNull ? (object)DBNull.Value : Convert.ToInt64( row[number] ) != 0;
          bit.SetOrdinal( number.Ordinal );
          table.Columns.Remove( number );
          table.AcceptChanges();
        }
      return rows;
    }
  }

  public sealed class SqlServerConnection : DbConnection
  {
    internal readonly MySqlConnection Inner = new MySqlConnection();
    private string connectionString = string.Empty;

    /// <summary>SQL Server's keys as given; MariaDB gets them mapped (see Map).</summary>
    public override string ConnectionString
    {
      get { return connectionString; }
      set { connectionString = value ?? string.Empty; Inner.ConnectionString = Map( connectionString ); }
    }

    public override string Database { get { return Inner.Database; } }
    public override string DataSource { get { return Inner.DataSource; } }
    public override string ServerVersion { get { return Inner.ServerVersion; } }
    public override ConnectionState State { get { return Inner.State; } }
    public override void ChangeDatabase( string databaseName ) { Inner.ChangeDatabase( databaseName ); }
    public override void Open() { Inner.Open(); }
    public override void Close() { Inner.Close(); }
    protected override DbTransaction BeginDbTransaction( System.Data.IsolationLevel level ) { return Inner.BeginTransaction( level ); }
    protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }

    protected override void Dispose( bool disposing )
    {
      if ( disposing ) Inner.Dispose();
      base.Dispose( disposing );
    }

    /// <summary>What SqlConnection.ClearPool does, for a connection of this provider.</summary>
    public static void ClearPool( IDbConnection connection )
    {
      SqlServerConnection own = connection as SqlServerConnection;
      if ( own != null ) MySqlConnection.ClearPool( own.Inner );
    }

    /// <summary>Data Source "(local)", "." or the machine's name is this machine (host[,port]); Initial Catalog "master"
    /// is no database; Integrated Security and Connection Reset are SQL Server's own and dropped.</summary>
    internal static string Map( string sqlServer )
    {
      DbConnectionStringBuilder given = new DbConnectionStringBuilder { ConnectionString = sqlServer };
      MySqlConnectionStringBuilder my = new MySqlConnectionStringBuilder { SslMode = MySqlSslMode.None, AllowUserVariables = true, CharacterSet = "utf8mb4" };
      foreach ( string key in given.Keys ) {
        string value = Convert.ToString( given[key] );
        switch ( key.Replace( " ", "" ).ToLowerInvariant() ) {
          case "datasource": case "server": case "address":
            string[] hostPort = value.Split( '\\' )[0].Split( ',' );
            my.Server = hostPort[0] == "(local)" || hostPort[0] == "." || string.Equals( hostPort[0], Environment.MachineName, StringComparison.OrdinalIgnoreCase ) ? "127.0.0.1" : hostPort[0];
            if ( hostPort.Length > 1 ) my.Port = uint.Parse( hostPort[1] );
            break;
          case "initialcatalog": case "database": my.Database = value.Equals( "master", StringComparison.OrdinalIgnoreCase ) ? "" : value; break;
          case "integratedsecurity": case "connectionreset": break;
          default: my[key] = given[key]; break;
        }
      }
      return my.ConnectionString;
    }
  }

  /// <summary>Keeps its parameters, rewrites the text when it runs. Output parameters stay here: the
  /// rewritten SELECT @id=SCOPE_IDENTITY() gives the key as column "id", which a DataAdapter's update
  /// (UpdatedRowSource.Both) puts into the row.</summary>
  public sealed class SqlServerCommand : DbCommand
  {
    private readonly MySqlCommand holder = new MySqlCommand();
    private SqlServerConnection connection;

    public override string CommandText { get; set; }
    public override int CommandTimeout { get; set; } = 30;
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;
    protected override DbConnection DbConnection { get { return connection; } set { connection = (SqlServerConnection)value; } }
    protected override DbParameterCollection DbParameterCollection { get { return holder.Parameters; } }
    protected override DbTransaction DbTransaction { get; set; }
    public override void Cancel() { }
    public override void Prepare() { }
    protected override DbParameter CreateDbParameter() { return new MySqlParameter(); }

    private MySqlCommand Inner()
    {
      bool text = CommandType == CommandType.Text;
      if ( text ) RefuseNull();
      MySqlCommand command = new MySqlCommand( text ? TSql.Rewrite( CommandText, Columns ) : CommandText, connection.Inner, DbTransaction as MySqlTransaction ) { CommandType = CommandType, CommandTimeout = CommandTimeout };
      foreach ( MySqlParameter p in holder.Parameters )
        if ( !text || p.Direction == ParameterDirection.Input ) command.Parameters.Add( p.Clone() );
      return command;
    }

    /// <summary>The table's columns in their order but its AUTO_INCREMENT one, as [a],[b] (null: no such table).</summary>
    private string Columns( string table )
    {
      using ( MySqlCommand command = new MySqlCommand( "SELECT GROUP_CONCAT(CONCAT('[', column_name, ']') ORDER BY ordinal_position) FROM information_schema.columns"
        + " WHERE table_schema = DATABASE() AND table_name = @table AND extra NOT LIKE '%auto_increment%'", connection.Inner, DbTransaction as MySqlTransaction ) ) {
        command.Parameters.AddWithValue( "@table", table );
        return command.ExecuteScalar() as string;
      }
    }

    /// <summary>SQL Server refuses an UPDATE that sets a NOT NULL column to NULL; MariaDB, not strict, stores the column's
    /// implicit default with a warning. An UPDATE's SET [column]=@parameter given NULL into such a column is refused as the
    /// INSERT is, by MariaDB's error 1048.</summary>
    private void RefuseNull()
    {
      foreach ( Match update in Regex.Matches( CommandText ?? "",
        @"^\s*UPDATE\s+\[?(\w+)\]?\s+SET\s+(.*?)(\bWHERE\b|$)", RegexOptions.IgnoreCase | RegexOptions.Multiline ) ) {
        // The columns the statement sets to a NULL parameter, looked up together.
        string[] nulls = Regex.Matches( update.Groups[2].Value, @"\[(\w+)\]\s*=\s*(@\w+)" ).Cast<Match>().Where( set => {
          int p = holder.Parameters.IndexOf( set.Groups[2].Value );
          return p >= 0 && ( holder.Parameters[p].Value is null || holder.Parameters[p].Value is DBNull );
        } ).Select( set => set.Groups[1].Value ).ToArray();
        if ( nulls.Length == 0 ) continue;
        using ( MySqlCommand command = new MySqlCommand( "SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() AND table_name = @table"
          + " AND is_nullable = 'NO' AND FIND_IN_SET(column_name, @columns) > 0 ORDER BY FIND_IN_SET(column_name, @columns) LIMIT 1", connection.Inner, DbTransaction as MySqlTransaction ) ) {
          command.Parameters.AddWithValue( "@table", update.Groups[1].Value );
          command.Parameters.AddWithValue( "@columns", string.Join( ",", nulls ) );
          string column = command.ExecuteScalar() as string;
          if ( column == null ) continue;
          command.CommandText = "SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1048, MESSAGE_TEXT = @message";
          command.Parameters.AddWithValue( "@message", "Column '" + column + "' cannot be null" );
          command.ExecuteNonQuery();
        }
      }
    }

    private DataTable Special() { return Backup.Run( connection.Inner, CommandText ) ?? Folders.Run( CommandText, holder.Parameters ); }

    public override int ExecuteNonQuery()
    {
      if ( Special() != null ) return 0;
      using ( MySqlCommand command = Inner() ) return Atomic( command, command.ExecuteNonQuery );
    }

    public override object ExecuteScalar()
    {
      DataTable table = Special();
      if ( table != null ) return table.Rows.Count > 0 ? table.Rows[0][0] : null;
      using ( MySqlCommand command = Inner() ) return Atomic( command, command.ExecuteScalar );
    }

    /// <summary>A batch that refuses a division by zero (TSql.DivideByZero) stores nothing when it fails: it runs in a transaction
    /// of its own, or behind a savepoint in the command's; in an ambient transaction (a TransactionScope, which the connection
    /// joins) that one, not completed on the failure, undoes it.</summary>
    private T Atomic<T>( MySqlCommand command, Func<T> run )
    {
      if ( !command.CommandText.Contains( TSql.DivideByZero ) || System.Transactions.Transaction.Current != null ) return run();
      MySqlTransaction given = command.Transaction, own = given == null ? connection.Inner.BeginTransaction() : null;
      if ( own != null ) command.Transaction = own;
      else given.Save( "batch" );
      try {
        T result = run();
        own?.Commit();
        return result;
      } catch {
        if ( own != null ) own.Rollback();
        else given.Rollback( "batch" );
        throw;
      } finally { own?.Dispose(); }
    }

    protected override DbDataReader ExecuteDbDataReader( CommandBehavior behavior )
    {
      DataTable table = Special();
      return table != null ? table.CreateDataReader() : Inner().ExecuteReader( behavior );
    }
  }
}
