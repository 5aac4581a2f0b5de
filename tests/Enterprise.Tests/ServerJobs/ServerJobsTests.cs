/*
 * Exercises framework jobs that run without a database server, against services resolved from the
 * shipped Ioc.config. It covers the object-database query template and copy helper, DES encryption
 * and object hashing, licence info, session timeout, leveled logging, report layout storage, web
 * host config and the machine fingerprint. Every test gets its service through ServiceRepository
 * once the static constructor has built the shared container. Tests that create files or databases
 * use a fresh Guid-based name and delete what they wrote, so repeated runs start from the same
 * state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using Framework;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Framework.Service;
using Framework.Win32;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.ServerJobs
{
  // The server-side and library jobs that need no database, through the services of the shipped Ioc.config.
  [Collection( "Kernel" )]
  public class ServerJobsTests
  {
    /// <summary>
    /// Builds the container only if no other class in the Kernel collection has done so yet. The
    /// collection makes xUnit run those classes one after another, so they share one container
    /// instead of racing to initialize it.
    /// </summary>
    static ServerJobsTests()
    {
      if ( DefaultHttpApplication.Container == null )
        DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
    }

    static T Service<T>() => ServiceRepository.Instance.GetService<T>();
    static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>
    /// Mixes public fields with auto-properties and a reference to its own type, so the copy test
    /// can show which kinds of member CopyObject carries over.
    /// </summary>
    public class Doc
    {
      public string Number;
      public int Qty;
      public Doc Parent;
      public string Name { get; set; }
      public int Lines { get; set; }
    }

    [Fact]
    public void AQueryTemplateMatchesEveryStoredObjectAndCopiesTakeValuesOnly()
    {
      string name = "Test" + Guid.NewGuid().ToString( "N" );
      var db = Service<IObjectDatabaseService>().OpenDatabase( name );
      db.Save( new Doc { Name = "a", Lines = 1 } );
      db.Save( new Doc { Name = "b", Lines = 2 } );
      Doc template = Db4oTemplateHelper.CreateQueryTemplate( new Doc { Name = "a", Lines = 1 } );
      Assert.Null( template.Name );
      Assert.Equal( 2, db.Load( template ).Length );
      // Removes the database file under Base/db so the next run does not find these Docs; it runs
      // only if the assertions above passed.
      File.Delete( Path.Combine( Base, "db", name + ".yap" ) );

      var source = new Doc { Number = "PO1", Qty = 3, Parent = new Doc(), Name = "x" };
      var target = new Doc();
      Db4oTemplateHelper.CopyObject( source, target );
      // Of the four members only the string and int fields arrive; the Parent reference field and
      // the Name property stay null on the target.
      Assert.Equal( new object[] { "PO1", 3, null, null }, new object[] { target.Number, target.Qty, target.Parent, target.Name } );
    }

    [Fact]
    public void DesRoundTripsWithItsKeyAndHashesFollowTheContent()
    {
      string secret = SecurityHelper.DESEncrypt( "帐套 001", "key" );
      Assert.NotEqual( "帐套 001", secret );
      Assert.Equal( "帐套 001", SecurityHelper.DESDecrypt( secret, "key" ) );
      // Decrypting with a different key must fail with a CryptographicException rather than return
      // altered text.
      Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>( () => SecurityHelper.DESDecrypt( secret, "other" ) );
      Assert.Equal( SecurityHelper.HashObject( new[] { 1, 2 } ), SecurityHelper.HashObject( new[] { 1, 2 } ) );
      // The hash depends on element order, so {1,2} and {2,1} must give different values.
      Assert.NotEqual( SecurityHelper.HashObject( new[] { 1, 2 } ), SecurityHelper.HashObject( new[] { 2, 1 } ) );
      // Hashing null gives the same value as hashing typeof(void).
      Assert.Equal( SecurityHelper.HashObject( typeof( void ) ), SecurityHelper.HashObject( null ) );
    }

    [Fact]
    public void TheLicenceInfoOfAnUnregisteredCopy()
    {
      var info = Service<IProductService>().GetInfo();
      // Expects the test machine to carry no licence, and the SID in the info to match the one
      // Computer reports.
      Assert.Equal( "Unregister", info["Status"] );
      Assert.Equal( Computer.SID, info["SID"] );
      Assert.True( DateTime.Parse( info["SystemTime"] ) > new DateTime( 2000, 1, 1 ) );
    }

    [Fact]
    public void ASessionTimesOutByReadsAndKeepsItsSignInWhenCleared()
    {
      var values = new Hashtable { { "Framework.SessionService.SessionID", "s1" }, { "DATABASE_NAME", "001" } };
      var session = new SessionState( 2, values );
      int changes = 0;
      session.ValueChanged += delegate { changes++; };
      // With a limit of 2, each read of IsTimeouted counts: the first two reads return false and
      // the third returns true.
      Assert.Equal( new[] { false, false, true }, new[] { session.IsTimeouted, session.IsTimeouted, session.IsTimeouted } );
      // Activate resets the count, so the next read is false again.
      session.Activate();
      Assert.False( session.IsTimeouted );
      session["OPERATOR_NUMBER"] = "admin";
      // RemoveAll clears every value except the session ID key. Together with the assignment
      // above, it raises ValueChanged twice in total.
      session.RemoveAll();
      Assert.Equal( "s1", session["Framework.SessionService.SessionID"] );
      Assert.Null( session["DATABASE_NAME"] );
      Assert.Equal( 2, changes );
    }

    [Fact]
    public void WarningsAreListedUnderTheirOwnLevel()
    {
      string mark = Guid.NewGuid().ToString();
      var logger = Service<ILoggerFactory>().CreateLogger<ServerJobsTests>( "Tests" );
      logger.Error( "before " + mark );
      // The Error line carries no exception and the Warn line does, so the ERROR record must not
      // contain the exception text.
      logger.Warn( mark, new InvalidOperationException( "cause" ) );
      var company = Service<ICompanyService>();
      // Single requires exactly one WARN record with the mark, and the exception text "cause" must
      // be part of that record's message.
      Assert.Contains( "cause", company.GetLogs( "rolling-log.txt", "WARN" ).Single( r => r["logmessage"].ToString().Contains( mark ) )["logmessage"].ToString() );
      Assert.DoesNotContain( "cause", company.GetLogs( "rolling-log.txt", "ERROR" ).Single( r => r["logmessage"].ToString().Contains( "before " + mark ) )["logmessage"].ToString() );
    }

    [Fact]
    public void ReportLayoutsAreKeptPerNameAndType()
    {
      var reports = Service<IReportService>();
      // A non-ASCII prefix checks that such file names survive storage, and the Guid keeps runs
      // apart.
      string name = "入库单" + Guid.NewGuid().ToString( "N" );
      reports.Save( name, "win", "<XtraReport />" );
      // GetFiles for a type lists each layout as its name, then ".", then that type.
      Assert.Contains( name + ".win", reports.GetFiles( "win" ) );
      reports.ReName( name, name + "2", "win" );
      Assert.Equal( "<XtraReport />", reports.Open( name + "2", "win" ) );
      reports.Delete( name + "2", "win" );
      // GetFiles with no type must not list the deleted layout either.
      Assert.DoesNotContain( name + "2.win", reports.GetFiles() );
      File.WriteAllText( Path.Combine( Base, "reports", "__DefaultXtraReport.repx" ), "<Default />" );
      // The layout under name was renamed and then deleted, so Open falls back to the default
      // report file in the reports folder.
      Assert.Equal( "<Default />", reports.Open( name, "win" ) );
      File.Delete( Path.Combine( Base, "reports", "__DefaultXtraReport.repx" ) );
    }

    [Fact]
    public void TheWebHostConfigIsWrittenAndReadAsJson()
    {
      var web = Service<IWebConfigService>();
      // Set accepts JSON with unquoted keys and single-quoted strings.
      web.Set( "{Host:'http://server/webserver',IsHk:true}" );
      var config = new JSONObject( web.Get() );
      // The config store file is deleted before the assertions, so a failed check still leaves no
      // file behind.
      File.Delete( Path.Combine( Base, "db", "config.yap" ) );
      Assert.Equal( "http://server/webserver", config.optString( "Host" ) );
      Assert.True( config.optBoolean( "IsHk" ) );
    }

    [Fact]   // Under Mono the WMI classes are not implemented; the rest works.
    public void TheMachineFingerprintHasWhatThisSystemGives()
    {
      Assert.Equal( Dns.GetHostName(), Computer.HostName );
      Assert.NotNull( IPAddress.Parse( Computer.HostIP ) );
      Assert.NotEmpty( Computer.SID );
      Assert.True( Computer.SystemTime > new DateTime( 2000, 1, 1 ) );
      // Type.GetType finds Mono.Runtime only under Mono, so every other runtime ends the test
      // here. The checks below therefore run only under Mono, where SystemType reports "unknow"
      // and CpuId throws NotImplementedException.
      if ( Type.GetType( "Mono.Runtime" ) == null ) return;
      Assert.Equal( "unknow", Computer.SystemType );
      Assert.Throws<NotImplementedException>( () => Computer.CpuId );
    }
  }
}
