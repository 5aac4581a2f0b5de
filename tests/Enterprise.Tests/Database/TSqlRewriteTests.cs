/*
 * Checks the T-SQL rewriting that lets SQL Server statements run on MariaDB. R rewrites a
 * statement, and N collapses white space, so a test compares a statement's rewrite with expected
 * MariaDB text normalized the same way. Builder initializes the shared container once and builds a
 * BuildSqlService, whose generated DDL and insert scripts feed the first test. The last test
 * checks that SQL Server connection strings are mapped to the local MariaDB.
 */
using System;
using System.IO;
using Framework;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Framework.Service;
using SqlServer;
using Xunit;

namespace Enterprise.Tests.Database
{
  // The SQL Server replacement's rewrites, on the T-SQL forms the code sends (020's DDL from the shipped
  // models, 021's account-set statements, 019's generated commands, the parts' own batches).
  [Collection( "Kernel" )]
  public class TSqlRewriteTests
  {
    /// <summary>The rewrite, with its white space as one blank (as is the expected text).</summary>
    static string R( string tsql ) => N( TSql.Rewrite( tsql ) );

    /// <summary>
    /// Every run of blanks, tabs or newlines becomes one blank, and the ends are trimmed. For
    /// example, "a \n\tb " becomes "a b", so expectations can keep the tabs the generator emits.
    /// </summary>
    static string N( string sql ) => System.Text.RegularExpressions.Regex.Replace( sql, @"\s+", " " ).Trim();

    static BuildSqlService Builder()
    {
      // The container is process-wide, so it is initialized only when no other class has done it
      // yet.
      if ( DefaultHttpApplication.Container == null )
        DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
      return new BuildSqlService( ServiceRepository.Instance.GetService<ILoggerFactory>(), ServiceRepository.Instance.GetService<IRailsService>() );
    }

    [Fact]
    public void TheDdlOfBuildSqlServiceBecomesMariaDbDdl()
    {
      BuildSqlService build = Builder();
      // In the rewritten DDL, names keep their brackets, the key column carries AUTO_INCREMENT,
      // flags are tinyint(1), and the primary key stays a named CONSTRAINT.
      Assert.Equal( N( "CREATE TABLE [user] ( \t[id] int AUTO_INCREMENT not null, \t[number] nvarchar(50) not null default (''), \t[name] nvarchar(50) null default (''), "
        + "\t[fullNumber] nvarchar(255) null default (''), \t[fullName] nvarchar(255) null default (''), \t[password] nvarchar(255) null default (''), \t[locked] tinyint(1) null default (0), \t[logging] tinyint(1) null default (0), "
        + "\t[computer] nvarchar(50) null default (''), \t[ip] nvarchar(50) null default (''), \t[logging_on] datetime null default ('1900-01-01'), "
        + "\t[permission] longblob null , \t[note] nvarchar(255) null default (''),  CONSTRAINT [pk_user] PRIMARY KEY   ([id])  )" ), R( build.CreationScripts( "user" ) ) );
      Assert.Equal( N( "drop table IF EXISTS [user]" ), R( build.DropScripts( "user" ) ) );
      Assert.StartsWith( N( "Insert Into [config] ([id],[name],[val]) Values (1,'Database.Version','1.0.0');" ), R( build.InsertScripts( "config", false ) ) );
      // With the third argument true, each insert is guarded by IF NOT EXISTS on its key and
      // closed by END IF.
      Assert.StartsWith( N( "IF NOT EXISTS (SELECT * FROM [config] WHERE  [id] = 1 )   THEN Insert Into [config] ([id],[name],[val]) Values (1,'Database.Version','1.0.0'); END IF" ),
        R( build.InsertScripts( "config", false, true ) ) );
      Assert.Equal( N( "ALTER TABLE [config] ADD \t[val] nvarchar(255) null default ('')" ), R( build.AlterTableScripts( "config", "val" ) ) );
      // The sysobjects existence check and the drop it guards collapse into a single DROP … IF
      // EXISTS.
      Assert.Equal( N( "DROP PROCEDURE IF EXISTS [p_x]" ), R( " if exists (select * from dbo.sysobjects where id = object_id(N'[p_x]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\n DROP PROCEDURE [p_x]\n" ) );
      // "[t].[ix_a]" becomes "[ix_a] ON [t]". NONCLUSTERED and ON [PRIMARY] are dropped, and the
      // two statements are joined by ';'.
      Assert.Equal( N( "DROP INDEX IF EXISTS [ix_a] ON [t]; CREATE UNIQUE INDEX [ix_a] ON [t] (a)" ),
        R( "IF EXISTS (SELECT [name] from sysindexes WHERE [name] = N'ix_a')DROP INDEX [t].[ix_a]\nCREATE UNIQUE NONCLUSTERED INDEX [ix_a] ON [t] (a)  ON [PRIMARY] \n" ) );
      // The statement rewrites to nothing at all.
      Assert.Equal( "", R( "SET IDENTITY_INSERT [config] ON" ) );
    }

    [Fact]
    public void TheAccountSetStatementsOfCompanyServiceLookIntoInformationSchema()
    {
      // The file, log and collation clauses are dropped, and the character set becomes utf8mb4.
      Assert.Equal( N( "CREATE DATABASE [001] CHARACTER SET utf8mb4" ), R( " \r\nCREATE DATABASE [001] ON PRIMARY \r\n(NAME = N'001_Data', FILENAME = N'/d/001_Data.MDF' , SIZE = 3072KB, FILEGROWTH = 1024KB) "
        + "\r\nLOG ON (NAME = N'001_Log', FILENAME = N'/d/001_Log.LDF' , SIZE = 1024KB, FILEGROWTH = 10%)  COLLATE Chinese_PRC_CI_AS" ) );
      // sysdatabases is mapped onto information_schema.schemata with both name and dbid set to
      // schema_name, so joins on dbid still match rows by database.
      const string databases = "(SELECT schema_name AS [name], schema_name AS [dbid] FROM information_schema.schemata)";
      Assert.Equal( N( "select count(*) as value from " + databases + " AS sysdatabases where name='001'" ), R( "select count(*) as value from sysdatabases where name='001'" ) );
      Assert.Equal( N( "SELECT spid FROM (SELECT id AS [spid], db AS [dbid] FROM information_schema.processlist) AS p INNER JOIN " + databases + " AS d ON d.[name] = '001' AND p.dbid = d.dbid" ),
        R( "SELECT spid FROM sysprocesses p INNER JOIN sysdatabases d ON d.[name] = '001' AND p.dbid = d.dbid" ) );
      Assert.Equal( N( "select count(*) from information_schema.tables WHERE table_schema = DATABASE() AND table_name = 'config'" ),
        R( "select count(*) from dbo.sysobjects where id = object_id(N'[config]') and OBJECTPROPERTY(id, N'IsUserTable') = 1" ) );
      Assert.Equal( N( "select count(*) from information_schema.columns WHERE table_schema = DATABASE() AND table_name = 'config' AND column_name = 'val'" ),
        R( "select count(*) from sysobjects o left join syscolumns c on (o.id=c.id) where o.id=object_id(N'[config]') and c.name='val'" ) );
      // sp_helpfile becomes two rows built from the current database's name.
      Assert.Equal( N( "SELECT CONCAT(DATABASE(), '_Data.MDF') AS [filename] UNION ALL SELECT CONCAT(DATABASE(), '_Log.LDF')" ), R( "exec sp_helpfile" ) );
    }

    [Fact]
    public void TheGeneratedCommandsAndThePartsBatchesBecomeMariaDbStatements()
    {
      // 019 InsertCommand: the key comes back as a column named like the output parameter.
      Assert.Equal( N( "INSERT INTO [bill] ( [number]) VALUES ( @bill_number); SELECT @id := LAST_INSERT_ID() AS [id]; INSERT INTO [billExt] ( [note], [bill_id]) VALUES ( @billExt_note, @id)" ),
        R( "INSERT INTO [bill] ( [number]) VALUES ( @bill_number) SELECT @id=SCOPE_IDENTITY()\nINSERT INTO [billExt] ( [note], [bill_id]) VALUES ( @billExt_note, @id) \n" ) );
      // 019 SelectCommand with a limit: TOP in the master select and in its sub-query.
      Assert.Equal( N( "SELECT [a].[id] AS [id] FROM [a]  WHERE [a].[id] IN (SELECT * FROM (SELECT [a].[id] FROM [a]  WHERE x=1 LIMIT 5) AS [_top]) ORDER BY [a].[id] LIMIT 10" ),
        R( "SELECT TOP 10 [a].[id] AS [id] FROM [a]  WHERE [a].[id] IN (SELECT TOP 5 [a].[id] FROM [a]  WHERE x=1) ORDER BY [a].[id]" ) );
      // 002/003: EXEC p args.
      Assert.Equal( N( "CALL p_AccountCloseFiscalPeriod('2024','1')" ), R( "exec p_AccountCloseFiscalPeriod '2024','1'" ) );
      // EXEC becomes CALL with the arguments in parentheses. Numbers stay unquoted and spacing is
      // kept as given.
      Assert.Equal( N( "CALL p_AccountEndInitialization(2024,1, '2024-01-01')" ), R( "EXEC p_AccountEndInitialization 2024,1, '2024-01-01'" ) );
      // 017/036: #temp tables, ISNULL, GETDATE, NEWID, N'..'.
      Assert.Equal( N( "DROP TEMPORARY TABLE IF EXISTS [#T]; CREATE TEMPORARY TABLE [#T] (FID int); INSERT INTO [#T](FID)   SELECT IFNULL(id,0) FROM [t]; "
        + "SELECT *, NOW(), UUID(), 'x' FROM [#T]; DROP TEMPORARY TABLE IF EXISTS [#T]" ),
        R( " IF OBJECT_ID('tempdb..#T') IS NOT NULL \n DROP TABLE #T \n CREATE TABLE #T (FID int)\n INSERT INTO #T(FID) \n SELECT ISNULL(id,0) FROM [t] \n SELECT *, GETDATE(), NEWID(), N'x' FROM #T \n DROP TABLE #T " ) );
      // SELECT … INTO #E becomes CREATE TEMPORARY TABLE … AS SELECT.
      Assert.Equal( N( "CREATE TEMPORARY TABLE [#E] AS SELECT a, SUM(IFNULL(q,0)) AS q  FROM [t] GROUP BY a" ), R( "SELECT a, SUM(ISNULL(q,0)) AS q INTO #E FROM [t] GROUP BY a" ) );
      // Literals are left as they are, backslashes kept as T-SQL reads them.
      Assert.Equal( N( "select val from [config] where name='it''s ISNULL( #x TOP 5 N' and val='C:\\\\d'" ), R( "select val from [config] where name='it''s ISNULL( #x TOP 5 N' and val='C:\\d'" ) );
    }

    [Fact]
    public void SqlServerConnectionStringsPointAtMariaDbOnThisMachine()
    {
      // "(local)" here and "." below both point at 127.0.0.1. A master catalog gives an empty
      // Database, and other keys pass through unchanged.
      var connection = new SqlServerConnection { ConnectionString = "Initial Catalog=master;Data Source=(local);User ID=sa;password=;Connection Reset=False;Connection Lifetime=5;Max Pool Size=300" };
      Assert.Equal( "127.0.0.1", connection.DataSource );
      Assert.Equal( "", connection.Database );
      Assert.Contains( "Connection Reset=False", connection.ConnectionString );   // as given
      Assert.Equal( "001", new SqlServerConnection { ConnectionString = "Initial Catalog=001;Data Source=.;Integrated Security=True" }.Database );
      // The factory is registered under the invariant name "SqlServer", which is how
      // provider-based code finds it.
      Assert.IsType<SqlServerFactory>( System.Data.Common.DbProviderFactories.GetFactory( "SqlServer" ) );
    }
  }
}
