/*
 * Exercises account sets on MariaDB through the client's services. The AccountSet fixture first
 * writes a test procedure model into model/test, so the new set also gets p_test_add, and then
 * creates one set per class with a random number starting with "t". Each test's constructor
 * connects to that set, so all tests share its rows. The row test deletes what it adds, and the
 * lock test unlocks again. Dispose removes the model folder, the set and the company-data files
 * named after it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.Database
{
  // Account sets on MariaDB (started by .ci/mariadb) through the SQL Server replacement, as the client's
  // services use them: made from the shipped models by CompanyService, read and written by ActiveRecordset.
  [Collection( "Kernel" )]
  public class AccountSetTests : IClassFixture<AccountSetTests.AccountSet>
  {
    static T Service<T>() => ServiceRepository.Instance.GetService<T>();

    /// <summary>One account set for the class, with a test procedure model beside the shipped ones.</summary>
    public class AccountSet : IDisposable
    {
      public readonly string Number = "t" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
      readonly string procedures = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "model", "test" );

      public AccountSet()
      {
        // The container is process-wide, so it is initialized only by whichever fixture gets there
        // first.
        if ( DefaultHttpApplication.Container == null )
          DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
        Directory.CreateDirectory( procedures );
        // The procedure is written in T-SQL form with bracketed names. The first test calls it as
        // EXEC p_test_add 2, 3 and expects 5.
        File.WriteAllText( Path.Combine( procedures, "test.mdl.procedure" ), "{ p_test_add: { script: 'CREATE PROCEDURE [p_test_add](a INT, b INT) SELECT a + b AS [value]' } }" );
        Service<ICompanyService>().Create( Number, "Test", "note", false );
      }

      public void Dispose()
      {
        Directory.Delete( procedures, true );
        Service<ICompanyService>().Delete( Number );
        // Deletes the files whose names contain "_" plus the number, such as
        // SqlScript_t1a2b3c4d_v1.0.0.sql, whose existence the first test checks.
        foreach ( string script in Directory.GetFiles( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "company-data" ), "*_" + Number + "*" ) ) File.Delete( script );
      }
    }

    readonly string number;

    public AccountSetTests( AccountSet accountSet )
    {
      number = accountSet.Number;
      // xUnit builds a new instance for every test, so each test reconnects. Another class in the
      // collection may have connected elsewhere in between.
      Service<ICompanyService>().Connect( number );
    }

    [Fact]
    public void AnAccountSetIsMadeFromTheModelsWithItsTablesRowsAndProcedures()
    {
      var companies = Service<ICompanyService>();
      Assert.True( companies.IsExist( number ) );
      Assert.Equal( "Test", companies.Get( number ).optString( "name" ) );
      Assert.Equal( "1.0.0|1.0.0", companies.Versions( number, VersionType.All ) );
      Assert.Null( companies.CheckUpgrade( number ) );
      Assert.True( File.Exists( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "company-data", "SqlScript_" + number + "_v1.0.0.sql" ) ) );

      // The tables, as the code looks them up, and their seed rows.
      foreach ( string table in new[] { "config", "user" } )
        Assert.Equal( 1L, Convert.ToInt64( ActiveRecordset.ExecuteScalar( "select count(*) from dbo.sysobjects where id = object_id(N'[" + table + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1" ) ) );
      // The seeded admin row, read back through ActiveRecordset. Its password is stored encrypted
      // and decrypts to "admin".
      DataRow admin = new ActiveRecordset( "user" ).Find( "[number]='admin'" ).Tables["user"].Rows.Cast<DataRow>().Single();
      Assert.Equal( "admin", Stringencrypt.DecryptString( (string)admin["password"] ) );
      Assert.False( (bool)admin["locked"] );
      Assert.Equal( 5L, Convert.ToInt64( ActiveRecordset.ExecuteScalar( "EXEC p_test_add 2, 3" ) ) );

      // A T-SQL batch with a #temp table, ISNULL and TOP runs as one command.
      DataTable names = ActiveRecordset.ExecuteDataSet( " IF OBJECT_ID('tempdb..#T') IS NOT NULL \n DROP TABLE #T \n CREATE TABLE #T (FName nvarchar(50))\n"
        + " INSERT INTO #T(FName) \n SELECT ISNULL([name], N'') FROM [config] \n SELECT TOP 1 FName FROM #T \n DROP TABLE #T " ).Tables[0];
      Assert.Equal( "Database.Version", names.Rows.Cast<DataRow>().Single()[0] );

      // Upgrading to the same version re-checks every table and column, and inserts no seed row twice.
      Assert.Equal( "1.0.0", companies.Upgrade( number ) );
      // Still one admin row after the upgrade, so the seed insert was skipped for the existing
      // key.
      Assert.Equal( 1, new ActiveRecordset( "user" ).Count( "[number]='admin'" ) );
    }

    [Fact]
    public void LockedAccountSetsLeaveTheListUntilUnlocked()
    {
      var companies = Service<ICompanyService>();
      // Locking hides the set from the default list; GetList(true) still lists it with locked
      // true.
      companies.Locked( number );
      Assert.False( companies.GetList().has( number ) );
      Assert.True( companies.GetList( true ).optJSONObject( number ).optBoolean( "locked" ) );
      // ChangeLockedState returns the new state: false here, after which the set is listed again.
      Assert.False( companies.ChangeLockedState( number ) );
      Assert.True( companies.GetList().has( number ) );
    }

    [Fact]
    public void SigningInChecksThePasswordAndSetsTheUserProperties()
    {
      // A wrong password and an unknown user give two different messages; null means the sign-in
      // succeeded.
      Assert.Equal( "用户名或者密码不正确，请重新输入。", Client.LoginDialog.SignIn( number, "admin", "wrong" ) );
      Assert.Equal( "用户名或者密码不存在，请重新输入。", Client.LoginDialog.SignIn( number, "nobody", "admin" ) );
      Assert.Null( Client.LoginDialog.SignIn( number, "admin", "admin" ) );
      // A successful sign-in stores the user as StringParser properties, so ${UserId} and the rest
      // resolve.
      Assert.Equal( "1", StringParser.Parse( "${UserId}" ) );
      Assert.Equal( "Administrator admin", StringParser.Parse( "${UserName} ${UserNumber}" ) );
      Assert.True( StringParser.PropertyObjects.ContainsKey( "permission" ) );
    }

    [Fact]
    public void ActiveRecordsetFindsNewSavesAndDeletesRows()
    {
      var ars = new ActiveRecordset( "config" );
      DataRow row = ars.New();
      row["name"] = "Test.Key";
      // The value mixes non-ASCII text and an apostrophe, so quoting must survive the round trip
      // to the database.
      row["val"] = "帐套 it's";
      ars.Add( row );
      Assert.False( ars.Save().ExtendedProperties.Contains( "error" ) );
      // Greater than 1 because the config seed already holds id 1.
      Assert.True( (int)row["id"] > 1 );   // the key the database gave

      var again = new ActiveRecordset( "config" );
      DataRow found = again.Find( "[name]='Test.Key'" ).Tables["config"].Rows.Cast<DataRow>().Single();
      Assert.Equal( new object[] { row["id"], "帐套 it's" }, new[] { found["id"], found["val"] } );
      found["val"] = "changed";
      Assert.False( again.Save().ExtendedProperties.Contains( "error" ) );
      Assert.Equal( "changed", new ActiveRecordset( "config" ).Find( (int)row["id"] ).Tables[0].Rows[0]["val"] );

      // Deletes the rows loaded by the Find above, leaving the table as this test found it.
      again.Destroy( again.DataSet.Tables["config"].Rows );
      Assert.Equal( 0, new ActiveRecordset( "config" ).Count( "[name]='Test.Key'" ) );
    }

    [Fact]
    public void ABackupIsRestoredAsANewAccountSet()
    {
      var companies = Service<ICompanyService>();
      // The copy is named by appending "b" to the number. The backup is written as "test-" plus
      // the number and restored from that name plus ".bak".
      string copy = number + "b", file = "test-" + number;
      companies.Backup( number, file, "before" );
      Assert.Equal( "before", companies.GetBackupFiles( number ).optJSONObject( "0" ).optString( "note" ) );
      companies.Restore( file + ".bak", copy, "Copy", "" );
      // The finally block removes the backup and the copy even when an assertion fails; the last
      // two checks then confirm both are gone.
      try {
        Assert.True( companies.IsExist( copy ) );
        companies.Connect( copy );
        Assert.Equal( 1, new ActiveRecordset( "user" ).Count( "[number]='admin'" ) );
        Assert.Equal( 5L, Convert.ToInt64( ActiveRecordset.ExecuteScalar( "EXEC p_test_add 2, 3" ) ) );
      }
      finally {
        companies.DeleteBackup( file + ".bak" );
        companies.Delete( copy );
      }
      Assert.False( companies.IsExist( copy ) );
      Assert.False( companies.GetList( true ).has( copy ) );
    }
  }
}
