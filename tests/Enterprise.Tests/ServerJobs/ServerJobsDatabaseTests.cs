/*
 * Runs the server-side services against the fixture's account set, reaching them as the client
 * does: through ServiceRepository, or through ActiveRecordset with 012.addin's parsers and
 * validators loaded. Each test builds on a signed-in admin session made in the constructor. Table
 * registers ad-hoc models and creates their tables, Add saves one row and fails on any reported
 * error, and One reads back exactly one row. Some tests change shared state (the model's version,
 * Ioc.config, the sign-in, the VLBillType list) and restore only what their finally blocks put
 * back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Enterprise.Tests.Database;
using Framework;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.ClientComponents;
using Framework.Kernel;
using Framework.Service;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.ServerJobs
{
  // The server-side jobs on an account set made from the shipped models, reached as the program reaches
  // them: services of Ioc.config, ActiveRecordset with the value parsers and validators of AddIns/012.addin.
  [Collection( "Kernel" )]
  public class ServerJobsDatabaseTests : IClassFixture<AccountSetTests.AccountSet>
  {
    /// <summary>
    /// Resolves from the same ServiceRepository singleton the program uses, so tests see its
    /// configured instances.
    /// </summary>
    static T Service<T>() => ServiceRepository.Instance.GetService<T>();
    /// <summary>
    /// The output folder, which holds AddIns, Ioc.config, backup-data and company-data as the tests
    /// use them.
    /// </summary>
    static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// The fixture's account set number; the sync test declares a local of the same name that hides
    /// it.
    /// </summary>
    readonly string number;

    public ServerJobsDatabaseTests( AccountSetTests.AccountSet accountSet )
    {
      number = accountSet.Number;
      // Loads 012.addin only when its value-parser path is missing from the tree, so the add-in is
      // loaded at most once however many test classes construct this.
      if ( AddInTree.GetTreeNode( "/Framework/ActiveRecord/ValueParser", false ) == null ) AddInTree.Load( Path.Combine( Base, "AddIns", "012.addin" ) );
      // SignIn returns null on success; the admin session it opens supplies user id 1, "admin" and
      // "Administrator" to the user defaults checked later.
      Assert.Null( Client.LoginDialog.SignIn( number, "admin", "admin" ) );
    }

    /// <summary>Defines the tables in the models (name, definition as JSON, ...) and makes them in the account set.</summary>
    static void Table( params string[] definitions )
    {
      // Arguments come in name/definition pairs, so an odd count fails at definitions[i + 1].
      // Every model is registered in this first pass before the second pass builds and runs any
      // creation script.
      for ( int i = 0; i < definitions.Length; i += 2 ) Service<IRailsService>().Get( "table" ).put( definitions[i], new JSONObject( definitions[i + 1] ) );
      for ( int i = 0; i < definitions.Length; i += 2 )   // DDL: outside a transaction
        ActiveRecordset.ExecuteNonQuery( Service<BuildSqlService>().CreationScripts( definitions[i] ), new System.Data.IDbDataParameter[0] );
    }

    /// <summary>
    /// Values are column/value pairs. Save reports failure through the DataSet's "error" extended
    /// property rather than an exception, so it is asserted here with the message shown. The
    /// returned row carries the values filled during the save, such as id and numbers.
    /// </summary>
    static DataRow Add( string model, params object[] values )
    {
      var ars = new ActiveRecordset( model );
      DataRow row = ars.New();
      for ( int i = 0; i < values.Length; i += 2 ) row[(string)values[i]] = values[i + 1];
      ars.Add( row );
      DataSet saved = ars.Save();
      Assert.False( saved.ExtendedProperties.Contains( "error" ), (string)saved.ExtendedProperties["error"] );
      return row;
    }

    /// <summary>
    /// Single throws when none or several rows match, so each caller's where must pick exactly one
    /// row.
    /// </summary>
    static DataRow One( string model, string where ) => new ActiveRecordset( model ).Find( where ).Tables[0].Rows.Cast<DataRow>().Single();

    /// <summary>
    /// Defaults shared by the order models: Number is filled on the client, numberServer during the
    /// save, the creator fields come from the signed-in user, and checker_id takes the user id only
    /// when status becomes CK.
    /// </summary>
    const string Order = "{columns:{id:{type:'int'}, type:{type:'string'}, status:{type:'string'}, number:{type:'string', default:{type:'Number'}}, billNo:{type:'string', default:{type:'numberServer'}},"
      + " creator_id:{type:'int', default:{type:'UserId'}}, creator:{type:'string', default:{type:'UserName'}}, creatorNumber:{type:'string', default:{type:'UserNumber'}},"
      + " checker_id:{type:'int', default:{type:'UserId', scope:'status', if:'CK'}}}}";

    [Fact]
    public void AnOperationIsWrittenToTheLog()
    {
      string operation = "删除单据 " + Guid.NewGuid();
      // The Guid makes the operation text unique, so One finds only this entry even if the log
      // already holds others.
      Service<IOperateLoggerService>().Writer( 1, "admin", "Administrator", operation );
      DataRow entry = One( "logger", "[operation]='" + operation + "'" );
      Assert.Equal( new object[] { 1, "admin", "Administrator" }, new[] { entry["user_id"], entry["user_number"], entry["user_name"] } );
      Assert.True( DateTime.Now - (DateTime)entry["operate_at"] < TimeSpan.FromMinutes( 1 ) );
    }

    [Fact]   // Number on the client, numberServer in ActiveRecordService.Save, from one rule.
    public void NewBillsAreNumberedByTheRuleOfTheirType()
    {
      Table( "t_order", Order );
      // Rule: prefix PO, next 7, length 4, suffix -A. number takes 7 and is padded to PO0007-A,
      // billNo takes 8 as PO0008-A, and the rule's next is left at 9.
      Add( "ds_numbering", "type", "TO", "enable", true, "prefix", "PO", "next", 7, "length", 4, "suffix", "-A" );
      DataRow bill = Add( "t_order", "type", "TO" );
      Assert.Equal( new object[] { "PO0007-A", "PO0008-A" }, new[] { bill["number"], bill["billNo"] } );
      Assert.Equal( 9, One( "ds_numbering", "[type]='TO'" )["next"] );
      // A number already given is kept rather than replaced by the rule.
      Assert.Equal( "given", Add( "t_order", "type", "TO", "number", "given" )["number"] );
    }

    [Fact]   // a bill whose field the server numbers is deleted (its deleted row is not numbered again)
    public void ABillNumberedOnTheServerIsDeleted()
    {
      Table( "t_order3", Order );
      DataRow bill = Add( "t_order3", "status", "OP" );
      var ars = new ActiveRecordset( "t_order3" );
      ars.Find( "[id]=" + bill["id"] );
      // Destroy takes the rows loaded by Find into the recordset's DataSet.
      ars.Destroy( ars.DataSet.Tables["t_order3"].Rows );
      Assert.Equal( 0, new ActiveRecordset( "t_order3" ).Count( "[id]=" + bill["id"] ) );
    }

    [Fact]
    public void TheSignedInUserFillsTheUserFieldsAndTheCheckerOnApproval()
    {
      Table( "t_order2", Order );
      var ars = new ActiveRecordset( "t_order2" );
      DataRow bill = ars.New();
      bill["status"] = "OP";
      ars.Add( bill );
      ars.Save();
      // After the first save with status OP the creator fields are filled and checker_id stays
      // null, because its default applies only for CK.
      Assert.Equal( new object[] { 1, "Administrator", "admin", DBNull.Value }, new[] { bill["creator_id"], bill["creator"], bill["creatorNumber"], bill["checker_id"] } );
      bill["status"] = "CK";
      // Saving the same recordset again writes the status change, and that update fills checker_id
      // with admin's id.
      ars.Save();
      Assert.Equal( 1, One( "t_order2", "[id]=" + bill["id"] )["checker_id"] );
    }

    [Fact]
    public void ATypeHasOneNumberingRule()
    {
      Add( "ds_numbering", "type", "UQ", "enable", true );
      var ars = new ActiveRecordset( "ds_numbering" );
      DataRow again = ars.New();
      again["type"] = "UQ";
      ars.Add( again );
      // A duplicate type is refused by a validator that throws ValidationException from Save,
      // unlike the error property Add checks.
      Assert.Equal( new[] { "该单据类型已有编码规则。" }, Assert.Throws<ValidationException>( () => ars.Save() ).ValidationErrorMessages );
    }

    [Fact]   // The master's condition is joined to the model's without cutting its letters.
    public void AConditionBeginningWithNotSelectsTheOtherRows()
    {
      // The NOT must survive being joined to the model's own condition: Stock.* names are excluded
      // while others such as Database.Version remain.
      var rows = new ActiveRecordset( "config" ).Find( "NOT [name] LIKE 'Stock.%'" ).Tables[0].Rows.Cast<DataRow>();
      Assert.DoesNotContain( rows, r => (string)r["name"] == "Stock.UndownStock" );
      Assert.Contains( rows, r => (string)r["name"] == "Database.Version" );
    }

    [Fact]   // Bill types without their own handler post stock by VLBillType's inventory direction.
    public void ApprovingABillPostsItsStockAndUnapprovingTakesItBack()
    {
      Table( "t_in", "{columns:{id:{type:'int'}, type:{type:'string'}, status:{type:'string'}, rubric:{type:'bool'}, children:{type:'int'}, DCStock_id:{type:'int'}, SCStock_id:{type:'int'}},"
        + " relations:[{type:'has_many', table:'t_inEntry', foreign_key:'parent_id', dependent:true}]}",
        "t_inEntry", "{columns:{id:{type:'int'}, parent_id:{type:'int'}, entryID:{type:'int'}, item_id:{type:'int'}, batchNo:{type:'string'}, DCStock_id:{type:'int'}, SCStock_id:{type:'int'},"
        + " unit_id:{type:'int'}, auxUnit_id:{type:'int'}, secUnit_id:{type:'int'}, qty:{type:'float'}, auxQty:{type:'float'}, secQty:{type:'float'}, secCoefficient:{type:'float'},"
        + " auxTaxPrice:{type:'float'}, allAmount:{type:'float'}, sourceInterID:{type:'int'}, sourceTranType:{type:'int'}, sourceEntryID:{type:'int'}},"
        + " relations:[{type:'belongs_to', table:'t_in', foreign_key:'parent_id', dependent:true}]}" );
      JSONObject lists = Service<IRailsService>().Get( "valuelist" );
      // Adds the VLBillType list to the loaded models only when absent; the two bill types added
      // below stay in it after the test.
      if ( !lists.has( "VLBillType" ) ) lists.put( "VLBillType", new JSONObject( "{items:[]}" ) );
      Service<IRailsService>().Get( "valuelist", "VLBillType" ).optJSONArray( "items" ).put( new JSONObject( "{value:'TIN', inventory:1}" ) ).put( new JSONObject( "{value:'TOUT', inventory:-1}" ) );
      // Both test bill types map to the same head and entry tables.
      foreach ( string type in new[] { "TIN", "TOUT" } ) Add( "ICTransactionType", "billType", type, "datasetName", "t_in", "headTable", "t_in", "entryTable", "t_inEntry" );
      int item = (int)Add( "item", "number", "I-1", "name", "螺栓" )["id"];

      // Builds and saves, at status OP, a bill with one entry of 5 units at 2.5 (amount 12.5),
      // with both warehouse fields set to the given stock.
      Func<string, int, ActiveRecordset> bill = ( type, stock ) => {
        var ars = new ActiveRecordset( "t_in" );
        DataRow head = ars.New();
        foreach ( var v in new Dictionary<string, object> { { "type", type }, { "status", "OP" }, { "rubric", false }, { "DCStock_id", stock }, { "SCStock_id", stock } } ) head[v.Key] = v.Value;
        ars.Add( head );
        DataRow entry = ars.New( head, "t_inEntry" );
        foreach ( var v in new Dictionary<string, object> { { "entryID", 1 }, { "item_id", item }, { "batchNo", "" }, { "DCStock_id", stock }, { "SCStock_id", stock }, { "unit_id", 1 }, { "auxUnit_id", 1 },
          { "secUnit_id", 0 }, { "qty", 5.0 }, { "auxQty", 5.0 }, { "secQty", 0.0 }, { "secCoefficient", 0.0 }, { "auxTaxPrice", 2.5 }, { "allAmount", 12.5 } } ) entry[v.Key] = v.Value;
        ars.Add( entry );
        ars.Save();
        return ars;
      };
      ActiveRecordset receipt = bill( "TIN", 3 );
      // Sets the head's status and saves with true; failures come back in the returned DataSet's
      // "error" property.
      Func<string, DataSet> status = s => { receipt.DataSet.Tables["t_in"].Rows[0]["status"] = s; return receipt.Save( true ); };

      Assert.False( status( "CK" ).ExtendedProperties.Contains( "error" ) );
      DataRow stock = One( "inventory", "[item_id]=" + item );
      // TIN has inventory 1, so approving adds stock: 5 units into warehouse 3 at a unit cost of
      // 2.5, amounting to 12.5.
      Assert.Equal( new object[] { 3, 5.0, 2.5, 12.5 }, new[] { stock["stock_id"], stock["qty"], stock["unitCost"], stock["amount"] } );
      Assert.False( status( "OP" ).ExtendedProperties.Contains( "error" ) );
      // Back to OP reverses the posting; the inventory row remains with qty 0.
      Assert.Equal( 0.0, One( "inventory", "[item_id]=" + item )["qty"] );

      // Out of a warehouse without the stock: refused while negative stock is not allowed, and nothing is kept.
      ActiveRecordset issue = bill( "TOUT", 4 );
      issue.DataSet.Tables["t_in"].Rows[0]["status"] = "CK";
      // TOUT has inventory -1 and warehouse 4 holds nothing, so approval would go negative and is
      // refused.
      Assert.StartsWith( "系统设置为不允许负库存", (string)issue.Save( true ).ExtendedProperties["error"] );
      Assert.Equal( 0, new ActiveRecordset( "inventory" ).Count( "[stock_id]=4" ) );
      // The in-memory head still says CK, but the stored bill stays OP and no inventory row was
      // made for warehouse 4.
      Assert.Equal( "OP", One( "t_in", "[id]=" + issue.DataSet.Tables["t_in"].Rows[0]["id"] )["status"] );
    }

    [Fact]   // A table without a key.
    public void ATableWithoutAKeyIsMade()
    {
      Table( "t_nokey", "{columns:{code:{type:'string'}, qty:{type:'int'}}}" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO [t_nokey] ([code], [qty]) VALUES ('a', 2)" );
      // Convert.ToInt64 keeps the assertion independent of the numeric type the provider returns
      // for SUM.
      Assert.Equal( 2L, Convert.ToInt64( ActiveRecordset.ExecuteScalar( "SELECT SUM([qty]) FROM [t_nokey]" ) ) );
    }

    [Fact]   // The database is newer than the model in a later part of its version only.
    public void AnUpgradeIsOfferedOnlyForANewerModel()
    {
      var companies = Service<ICompanyService>();
      JSONObject version = Service<IRailsService>().Get( "model", "property" ).getJSONObject( "version" );
      ActiveRecordset.ExecuteNonQuery( "UPDATE [config] SET [val]='2.0.0' WHERE [name]='Database.Version'" );
      try {
        // The model becomes 1.2.0 against a database at 2.0.0: older in major, newer only in
        // minor, so no upgrade is offered.
        version.put( "minor", 2 );
        Assert.Null( companies.CheckUpgrade( number ) );
        version.put( "major", 2 ).put( "minor", 0 ).put( "build", 1 );
        // The model at 2.0.1 is newer, and CheckUpgrade returns the database version followed by
        // the model version.
        Assert.Equal( new[] { "2.0.0", "2.0.1" }, companies.CheckUpgrade( number ) );
      }
      finally {
        // Puts the model and the config row back at 1.0.0 for the other tests.
        version.put( "major", 1 ).put( "minor", 0 ).put( "build", 0 );
        ActiveRecordset.ExecuteNonQuery( "UPDATE [config] SET [val]='1.0.0' WHERE [name]='Database.Version'" );
      }
    }

    [Fact]   // A file that is no backup of ours leaves the others listed; so does a database folder set alone.
    public void BackupsAreListedBesideOtherFiles()
    {
      var companies = Service<ICompanyService>();
      // A file in backup-data that is not a backup, named with this account set's number, placed
      // beside the real one.
      string foreign = Path.Combine( Base, "backup-data", "0-foreign-" + number + ".bak" ), file = "list-" + number;
      File.WriteAllText( foreign, "not a backup" );
      companies.Backup( number, file, "listed" );
      try {
        JSONObject list = companies.GetBackupFiles( number );
        // Backups are keyed by position; entry "0" is the one just made, whose note shows it was
        // listed despite the foreign file.
        Assert.Equal( "listed", list.optJSONObject( "0" ).optString( "note" ) );

        // Ioc.config giving the database folder alone leaves the backups where they were.
        string config = Path.Combine( Base, "Ioc.config" );
        // Keeps the exact bytes so the finally can restore the file unchanged.
        byte[] given = File.ReadAllBytes( config );
        File.WriteAllText( config, File.ReadAllText( config ).Replace( "<dbPath></dbPath>", "<dbPath>" + Path.Combine( Base, "company-data" ) + "</dbPath>" ) );
        try {
          // Built after the rewrite so it reads the changed database folder; the repository's
          // instance is left as it was.
          var external = new CompanyService( Service<ILoggerFactory>(), new ObjectDatabaseService(), Service<DaoServiceEx>(), Service<IRailsService>(), Service<IRegisterService>(), Service<BuildSqlService>() );
          // The ?. turns a missing entry into a null mismatch instead of an exception.
          Assert.Equal( "listed", external.GetBackupFiles( number ).optJSONObject( "0" )?.optString( "note" ) );
        }
        finally { File.WriteAllBytes( config, given ); }
      }
      finally {
        File.Delete( foreign );
        companies.DeleteBackup( file + ".bak" );
      }
    }

    [Fact]
    public void ChangedRowsAreDownloadedWithTheirChangeAndUploadedRowsAdded()
    {
      // Unique per run so the Single below finds only this test's filter row.
      string number = "F-" + Guid.NewGuid().ToString( "N" );
      int id = (int)Add( "filter", "number", number, "name", "我的过滤", "user_id", 1, "filter", "{where:'[qty]>0'}" )["id"];
      // A sync record marking the new filter row as inserted, which Download picks up.
      Add( "sync", "sid", id, "changeType", "I", "tableName", "filter", "updated_at", DateTime.Now );
      DataSet changes = Service<ISyncService>().Download( 100 );
      DataRow row = changes.Tables["filter"].Rows.Cast<DataRow>().Single( r => (int)r["sid"] == id );
      Assert.Equal( new object[] { "I", number, "我的过滤" }, new[] { row["changeType"], row["number"], row["name"] } );
      // On download every changed row carries its changeType, and the set carries a TimeStamp
      // property, 0 here.
      Assert.Equal( 0, changes.ExtendedProperties["TimeStamp"] );

      // Another database's changes come in through tempFilter and are added to filter under new ids,
      // with a row added there since.
      string added = "F-" + Guid.NewGuid().ToString( "N" );
      // A second row for upload: a copy of the downloaded one under a new number.
      changes.Tables["filter"].Rows.Add( row.ItemArray )["number"] = added;
      Service<ISyncService>().Upload( changes );
      // Two rows now share the original number: the original and the uploaded copy under a new id;
      // tempFilter is emptied afterwards.
      Assert.Equal( 2, new ActiveRecordset( "filter" ).Count( "[number]='" + number + "' AND [name]='我的过滤'" ) );
      Assert.Equal( 1, new ActiveRecordset( "filter" ).Count( "[number]='" + added + "'" ) );
      Assert.Equal( 0, new ActiveRecordset( "tempFilter" ).Count( "1=1" ) );
    }

    [Fact]   // A rule whose condition holds sends one message, then waits its frequency of checks.
    public void AnOpenAlertSendsItsMessageOncePerFrequency()
    {
      string subject = "库存预警 " + Guid.NewGuid().ToString( "N" );
      Add( "alert", "opened", true, "to", "admin@user.com", "subject", subject, "content", "请检查库存。", "condition", "SELECT COUNT(*) FROM [user] WHERE [number]='admin'", "frequency", 1000 );
      // A separate AlertService checking every 50 ms, so the repository's own instance is
      // untouched.
      var alerts = new AlertService( Service<ILoggerFactory>(), Service<IMessageService>(), new RegisterService( new Dictionary<string, string> { { "/System/Services/AlertService/Interval", "50" } } ) );
      Func<int> sent = () => new ActiveRecordset( "message" ).Count( "[subject]='" + subject + "'" );
      alerts.Start();
      try {
        // Polls up to 100 times at 50 ms for the first message, then waits 400 ms more, which
        // allows several further checks that must not send again while the frequency runs.
        for ( int i = 0; i < 100 && sent() == 0; i++ ) Thread.Sleep( 50 );
        Thread.Sleep( 400 );
      }
      finally { alerts.Stop(); }
      Assert.Equal( 1, sent() );
      Assert.Equal( "AL", One( "message", "[subject]='" + subject + "'" )["type"] );
    }

    [Fact]   // The caller's where holds for every keyword.
    public void PickListKeywordsAreNarrowedByTheWhere()
    {
      var picklist = Service<IPicklistService>();
      // The locked=1 condition excludes admin for every keyword, so the "ids" table is empty.
      Assert.Empty( picklist.Query( "user", "adm nobody", "[locked]=1" ).Tables["ids"].Rows );
      Assert.Equal( "admin", picklist.Query( "user", "adm nobody", "[locked]=0" ).Tables[1].Rows[0]["number"] );
    }

    [Fact]   // The signed-in client's connection is listed by another program over the server folder until sign-out
    public void TheSignedInClientIsListedByTheWebAdminUntilItSignsOut()
    {
      // A separate connection service over a new session, standing for the web admin program.
      var webAdmin = new ConnectService( Service<ILoggerFactory>(), new SessionService() );
      Assert.Contains( "\"number\":\"" + number + "\",\"userNumber\":\"admin\",", webAdmin.GetConnects( number ) );
      Assert.True( (bool)One( "user", "[number]='admin'" )["logging"] );
      Client.LoginDialog.SignOut();
      // After sign-out the account set no longer appears in the full connection list.
      Assert.DoesNotContain( number, webAdmin.GetConnects() );
      // Connecting again without signing in leaves the logging flag that sign-out cleared.
      Service<ICompanyService>().Connect( number );
      Assert.False( (bool)One( "user", "[number]='admin'" )["logging"] );
    }

    [Fact]
    public void ASecondLoggingOfAUserIsReportedAndLogoutClearsIt()
    {
      // Cast to the concrete class to reach its ForceLogging event.
      var users = (UserService)Service<IUserService>();
      string forced = null;
      // The event's sender is the computer name of the login that displaced the earlier one.
      EventHandler<CommonEventArgs<string>> force = ( sender, e ) => forced = (string)sender;
      users.ForceLogging += force;
      try {
        users.Logging( "admin", "pc-1", "10.0.0.1" );
        users.Logging( "admin", "pc-2", "10.0.0.2" );
        Assert.Equal( "pc-2", forced );
        // The user row keeps logging true and records the latest computer.
        Assert.Equal( new object[] { true, "pc-2" }, new[] { One( "user", "[number]='admin'" )["logging"], One( "user", "[number]='admin'" )["computer"] } );
        users.Logout( "admin" );
        Assert.False( (bool)One( "user", "[number]='admin'" )["logging"] );
      }
      finally { users.ForceLogging -= force; }
    }
  }
}
