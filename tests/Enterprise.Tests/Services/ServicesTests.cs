/*
 * Exercises the framework's services as one shared Windsor container resolves them, with each test
 * fetching its services through ServiceRepository. The static constructor builds that container
 * from Ioc.config in the output folder, but only if no other class in the Kernel collection has
 * built it already. The tests cover container registration, settings lookup, model definitions, a
 * recordset of new parent and child rows, an object database file, membership kept in that
 * database, and log files written by the logger factory and read back by the company service.
 * Guid-based names keep reruns from meeting data that earlier runs left in the same folders.
 */
using System;
using System.IO;
using System.Linq;
using Framework;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Framework.Service;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.Services
{
  // The services as the client's start builds them: one Windsor container from the shipped Ioc.config,
  // with the shipped model/ folder. None of these needs a database.
  [Collection( "Kernel" )]
  public class ServicesTests
  {
    /// <summary>
    /// Runs once, before the first test; the null check keeps a container built by another class
    /// from being replaced.
    /// </summary>
    static ServicesTests()
    {
      if ( DefaultHttpApplication.Container == null )
        DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
    }

    static T Service<T>() => ServiceRepository.Instance.GetService<T>();

    [Fact]
    public void EveryRegisteredServiceResolvesThroughTheRepository()
    {
      var container = DefaultHttpApplication.Container;
      // GetAssignableHandlers(typeof(object)) matches every handler, and SelectMany flattens each
      // component's service list, so a component registered under several interfaces contributes
      // each of them.
      var services = container.Kernel.GetAssignableHandlers( typeof( object ) ).SelectMany( h => h.ComponentModel.Services ).ToList();
      Assert.Contains( typeof( ISystemService ), services );   // added by SystemFacility
      // A non-null resolve for each service shows that the dependencies of every registration can
      // be satisfied.
      foreach ( Type service in services ) Assert.NotNull( container.Resolve( service ) );
      // Assert.Same shows the repository returns the very instance the container resolves, not a
      // second one.
      Assert.Same( container.Resolve<IRailsService>(), Service<IRailsService>() );
    }

    [Fact]
    public void RegisterServiceReadsTheSettingsNodesOfIocConfig()
    {
      var register = Service<IRegisterService>();
      // The first argument is a slash path of nodes; the second names a sub-item under that node.
      Assert.Equal( "model", register.GetNodeSubItemValue( "/System/Services/RailsService", "Path" ) );
      // The ${root} placeholder comes back as written, unexpanded.
      Assert.Equal( "${root}backup-data", register.GetNodeSubItemValue( "/System/Services/CompanyService", "BackupPath" ) );
      // An unknown sub-item gives null rather than an exception.
      Assert.Null( register.GetNodeSubItemValue( "/System/Services/RailsService", "Missing" ) );
    }

    [Fact]
    public void RailsServiceOptimizesAndSortsADefinitionOnce()
    {
      var rails = Service<IRailsService>();
      // The shipped "config" table: each column takes its type, the type its sysType from "convert", and "id" is the key.
      var config = rails.Get( "table", "config" ).optJSONObject( "columns" );
      Assert.Equal( "nvarchar", config.optJSONObject( "val" ).optString( "dbType" ) );
      Assert.Equal( 255, config.optJSONObject( "val" ).optInt( "length" ) );
      Assert.Equal( "System.String", config.optJSONObject( "name" ).optString( "sysType" ) );
      Assert.Equal( "notnull", config.optJSONObject( "name" ).optJSONArray( "validates" ).optJSONObject( 0 ).optString( "type" ) );
      Assert.True( config.optJSONObject( "id" ).optBoolean( "pk" ) );
      // A dataset named like a table is made from it.
      var fields = rails.Get( "dataset", "config" ).optJSONObject( "tables" ).optJSONObject( "config" ).optJSONObject( "fields" );
      Assert.Equal( "System.Int32", fields.optJSONObject( "id" ).optString( "sysType" ) );
      Assert.Equal( "config.val", fields.optJSONObject( "val" ).optString( "column" ) );

      // "after" moves a key behind its sibling; inherit merges the base definition.
      rails.Get( "table" ).put( "t_sorted", new JSONObject( "{inherit:'config', columns:{id:{type:'int'}, b:{type:'bool', after:'c'}, c:{type:'decimal'}}}" ) );
      var sorted = rails.Get( "table", "t_sorted" );
      var columns = sorted.optJSONObject( "columns" );
      // The inherited config columns come first in their own order, and id stays in place. The new
      // keys were declared as b then c, but b's after:'c' moves it behind c, so the list ends with
      // c, b.
      Assert.Equal( new[] { "id", "name", "val", "caption", "category", "styleType", "IsComboList", "description", "c", "b" }, Enumerable.Range( 0, columns.Count ).Select( i => columns[i] ) );
      Assert.Equal( "System.Decimal", columns.optJSONObject( "c" ).optString( "sysType" ) );
      // Once the definition is optimized, the base's validates has been merged in and the inherit
      // key is gone.
      Assert.True( sorted.has( "validates" ) && !sorted.has( "inherit" ) );
      // The same object on a second Get shows that the optimized definition is kept and not
      // rebuilt.
      Assert.Same( sorted, rails.Get( "table", "t_sorted" ) );
    }

    [Fact]
    public void ActiveRecordsetKeysNewRowsAndTheirChildrenBeforeTheyAreSaved()
    {
      var rails = Service<IRailsService>();
      // put returns the table map, so the second table is chained onto the first.
      rails.Get( "table" ).put( "t_bill", new JSONObject( "{columns:{id:{type:'int'}, number:{type:'string', validate:{type:'notnull', message:'number?'}}}, relations:[{type:'has_many', table:'t_billEntry', dependent:true}]}" ) )
        .put( "t_billEntry", new JSONObject( "{columns:{id:{type:'int'}, t_bill_id:{type:'int'}, qty:{type:'decimal'}}, relations:[{type:'belongs_to', table:'t_bill', dependent:true}]}" ) );
      var ars = new ActiveRecordset( "t_bill" );
      var head = ars.New();
      ars.Add( head );
      var entry = ars.New( head, "t_billEntry" );
      ars.Add( entry );
      Assert.Same( ars, ars.DataSet.ExtendedProperties["ActiveRecord"] );
      // A new row gets a negative temporary key, which cannot clash with an identity the database
      // hands out.
      Assert.True( (int) head["id"] < 0 );
      Assert.Equal( head["id"], entry["t_bill_id"] );
      // Changing the parent's key carries over to the child's t_bill_id, so the child follows the
      // real id once the insert returns it.
      head["id"] = 7;   // what the insert's SCOPE_IDENTITY gives back
      Assert.Equal( 7, entry["t_bill_id"] );

      head.AcceptChanges();
      entry.AcceptChanges();
      // Duplicate turns the accepted rows back into Added rows with fresh negative keys, and the
      // child still points to the copied head.
      ars.Duplicate();
      var copy = ars.DataSet.Tables["t_bill"].Rows.Cast<System.Data.DataRow>().Single();
      Assert.Equal( System.Data.DataRowState.Added, copy.RowState );
      Assert.True( (int) copy["id"] < 0 );
      Assert.Equal( copy["id"], ars.DataSet.Tables["t_billEntry"].Rows[0]["t_bill_id"] );

      // Save validates first: a failing rule stops it before any data goes out.
      ars.VerifyService.AddValidator( "notnull", new NotNull() );
      // The head's number is DBNull, so the notnull rule fails, and its message is the only error
      // reported.
      var ex = Assert.Throws<ValidationException>( () => ars.Save() );
      Assert.Equal( new[] { "number?" }, ex.ValidationErrorMessages );
    }

    class NotNull : ValidatorBase
    {
      /// <summary>
      /// Only DBNull fails this check, so an empty string passes; the rule is kept in the inherited
      /// validation field.
      /// </summary>
      public override bool Perform( JSONObject validation, object fieldValue, System.Data.DataRow instance )
      {
        this.validation = validation;
        return !( fieldValue is DBNull );
      }
    }

    /// <summary>
    /// Plain fields plus a reference to another Item, so the database must store links between
    /// objects.
    /// </summary>
    class Item
    {
      public string Name;
      public int Qty;
      public Item Parent;
    }

    [Fact]
    public void ObjectDatabaseQueriesByExampleAndKeepsReferencesInItsFile()
    {
      string name = "Test" + Guid.NewGuid().ToString( "N" );
      var db = Service<IObjectDatabaseService>().OpenDatabase( name );
      var root = new Item { Name = "root" };
      db.Save( root );
      db.Save( new Item { Name = "a", Qty = 1, Parent = root } );
      db.Save( new Item { Name = "a", Qty = 2, Parent = root } );
      // Saving root a second time adds no copy, so three items are loaded: root and the two "a"
      // items.
      db.Save( root );
      Assert.Equal( 3, db.Load<Item>().Length );
      // Query by example: Qty 0 and a null Parent are ignored, so both "a" items match.
      Assert.Equal( 2, db.Load( new Item { Name = "a" } ).Length );           // null and 0 match anything
      Assert.Single( db.Load( new Item { Name = "a", Qty = 2 } ) );
      db.Delete( db.Load<Item>( i => i.Qty == 1 )[0] );

      string file = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "db", name + ".yap" );
      // A new service instance reads db/<name>.yap back from disk. The file is deleted before the
      // asserts, so a failing assert leaves no file behind.
      var reread = new ObjectDatabaseService().OpenDatabase( name ).Load<Item>();
      File.Delete( file );
      Assert.Equal( 2, reread.Length );
      // The loaded "a" item's Parent is the same object as the loaded root, so the reference
      // survives the file.
      Assert.Same( reread.Single( i => i.Name == "root" ), reread.Single( i => i.Name == "a" ).Parent );
    }

    [Fact]
    public void MembershipKeepsUsersAndRolesInTheObjectDatabase()
    {
      var membership = Service<IMembershipService>();
      Assert.True( membership.ValidateUser( "Admin", "admin" ) );
      string role = "R" + Guid.NewGuid().ToString( "N" ), user = "U" + Guid.NewGuid().ToString( "N" );
      membership.CreateRole( role, "test role" );
      membership.CreateUser( user, "Test User", "pw", new[] { role } );
      membership.AddFunctionToRole( "Bill.Check", role );
      // The user gets Bill.Check only through the role, so the function list comes from the user's
      // roles.
      Assert.Equal( new[] { "Bill.Check" }, Service<IInitializeService>().GetUserInfo( user ).Functions );
      // The user's information lists each of the roles, a description with '"' too.
      membership.CreateRole( role + "b", "a \"second\" role" );
      membership.AddUsersToRole( user, role + "b" );
      // GetUserInfo returns JSON text, and it parses only if the '"' in the description was
      // escaped.
      JSONArray roles = new JSONObject( membership.GetUserInfo( user ) ).optJSONArray( "roles" );
      Assert.Equal( new[] { role + "|test role", role + "b|a \"second\" role" }, Enumerable.Range( 0, roles.Count ).Select( i => roles.optJSONObject( i ).optString( "name" ) + "|" + roles.optJSONObject( i ).optString( "description" ) ) );

      // A second service over the same store (another run of the program) reads them back.
      var again = new MembershipService( Service<ILoggerFactory>(), new ObjectDatabaseService() );
      Assert.True( again.IsUserInRole( user, role ) );
      Assert.True( again.ValidateUser( user, "pw" ) );
      Assert.Equal( "Test User", again.GetUserDisplayName( user ) );
      membership.DeleteUser( user );
      membership.DeleteRole( role );
      membership.DeleteRole( role + "b" );
    }

    [Fact]
    public void LogWrittenThroughTheLoggerFactoryIsReadBackByCompanyService()
    {
      string mark = Guid.NewGuid().ToString();
      Service<ILoggerFactory>().CreateLogger<ServicesTests>( "Tests" ).Error( mark, new InvalidOperationException( "cause" ) );
      var company = Service<ICompanyService>();
      Assert.Contains( company.GetLogFiles(), r => (string) r["logFileName"] == "rolling-log.txt" );
      // Single requires exactly one ERROR entry that carries this run's Guid mark.
      var entry = company.GetLogs( "rolling-log.txt", "ERROR" ).Single( r => r["logmessage"].ToString().Contains( mark ) );
      // The exception's message is written into the same log entry as the text.
      Assert.Contains( "cause", entry["logmessage"].ToString() );
    }
  }
}
