using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Framework;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Framework.Service;
using Xunit;

namespace Enterprise.Tests.WebAdmin
{
  // The web admin (041) through its host: HTTP requests to the MonoRail controllers, with the client's services
  // (the seeded membership user Admin/admin, account sets on MariaDB).
  [Collection( "Kernel" )]
  public class WebAdminTests : IClassFixture<WebAdminTests.Site>, IClassFixture<Database.AccountSetTests.AccountSet>
  {
    /// <summary>The site in this process, or (inProcess false) WebAdmin.exe started as its own program.</summary>
    public class Site : IDisposable
    {
      public readonly string Url;
      readonly HttpListener listener;
      readonly System.Diagnostics.Process program;

      public Site() : this( true ) { }

      internal Site( bool inProcess )
      {
        TcpListener free = new TcpListener( IPAddress.Loopback, 0 );
        free.Start();
        Url = "http://127.0.0.1:" + ( (IPEndPoint)free.LocalEndpoint ).Port + "/";
        free.Stop();
        if ( !inProcess ) {
          program = System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( "mono", "WebAdmin.exe " + Url ) { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true } );
          program.StandardOutput.ReadLine();   // "Web admin: ..." once it answers
          return;
        }
        if ( DefaultHttpApplication.Container == null )
          DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
        listener = global::WebAdmin.Program.Start( AppDomain.CurrentDomain.BaseDirectory, Url );
      }

      public void Dispose() { if ( program != null ) program.Kill(); else listener.Stop(); }
    }

    readonly Site site;
    readonly string url;
    readonly CookieContainer cookies = new CookieContainer();
    readonly Database.AccountSetTests.AccountSet accountSet;

    public WebAdminTests( Site site, Database.AccountSetTests.AccountSet accountSet ) { this.site = site; url = site.Url; this.accountSet = accountSet; }

    static T Service<T>() => ServiceRepository.Instance.GetService<T>();

    /// <summary>The page at path (POSTed with form when given), or "→ location" for a redirect.</summary>
    string Open( string path, string form = null )
    {
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create( url + path );
      request.CookieContainer = cookies;
      request.AllowAutoRedirect = false;
      if ( form != null ) {
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        byte[] bytes = Encoding.UTF8.GetBytes( form );
        using ( Stream body = request.GetRequestStream() ) body.Write( bytes, 0, bytes.Length );
      }
      using ( HttpWebResponse response = (HttpWebResponse)request.GetResponse() )
        return response.StatusCode == HttpStatusCode.Found ? "→ " + response.Headers["Location"] : new StreamReader( response.GetResponseStream(), Encoding.UTF8 ).ReadToEnd();
    }

    /// <summary>The page at path and those its 下一页 links lead on to, one after the other.</summary>
    string AllPages( string path )
    {
      string page = Open( path ), pages = page;
      for ( System.Text.RegularExpressions.Match next; ( next = System.Text.RegularExpressions.Regex.Match( page, "href=\"/([^\"]*)\">下一页" ) ).Success; ) pages += page = Open( next.Groups[1].Value );
      return pages;
    }

    void SignIn() { Assert.Equal( "→ /home/index.rails", Open( "admin/login.rails", "username=Admin&password=admin" ) ); }

    [Fact]
    public void AdminPagesNeedASignedInUser()
    {
      Assert.Equal( "→ /admin/index.rails", Open( "home/index.rails" ) );
      Assert.Equal( "→ /admin/index.rails", Open( "admin/login.rails", "username=Admin&password=wrong" ) );
      Assert.Contains( "用户名或密码错误", Open( "admin/index.rails" ) );
      SignIn();
      Assert.Contains( "<p>Administrator |", Open( "home/index.rails" ) );
      Assert.Equal( "→ /admin/index.rails", Open( "admin/logout.rails" ) );
      Assert.Equal( "→ /admin/index.rails", Open( "system/log/index.rails" ) );
    }

    [Fact]   // The client, another program over the same server folder, sees the account set the site makes
    public void AnAccountSetIsCreatedListedLockedAndDeleted()
    {
      string number = "W" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 ).ToUpperInvariant();
      var client = new CompanyService( Service<ILoggerFactory>(), new ObjectDatabaseService(), Service<DaoServiceEx>(), Service<IRailsService>(), Service<IRegisterService>(), Service<BuildSqlService>() );
      SignIn();
      Assert.DoesNotContain( "数据库已经存在", Open( "account/accountnew/check.rails", "number=" + number + "&name=" + Uri.EscapeDataString( "网页帐套" ) + "&note=" ) );
      Open( "account/accountnew/create.rails", "" );
      Assert.Contains( "acctnumber=" + number + "\">" + number + "</a></td><td>网页帐套</td>", Open( "account/index.rails?page=1000" ) );   // the last page
      Assert.True( client.GetList().has( number ) );
      Assert.DoesNotContain( number.ToLowerInvariant(), Open( "account/accountopt/selectdb.rails" ) );   // registered: not offered again
      Open( "account/accountlock/pagelock.rails?number=" + number + "&pageidx=1" );
      Assert.Contains( "<tr><th>状态</th><td>锁定", Open( "account/accountopt/index.rails?acctnumber=" + number ) );
      Assert.False( client.GetList().has( number ) );
      Assert.Equal( "→ /account/Index.rails", Open( "account/accountdel/delete.rails?number=" + number ) );
      Assert.DoesNotContain( number, Open( "account/index.rails?page=1000" ) );
      Assert.Null( client.Get( number ) );
      Assert.False( Service<ICompanyService>().IsExist( number ) );
      foreach ( string script in Directory.GetFiles( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "company-data" ), "*_" + number + "*" ) ) File.Delete( script );
    }

    [Fact]   // The set restored from the site's 备份 (恢复 into a new number) gives new rows the next ids
    public void ARestoredAccountSetGivesNewRowsTheIdsAfterItsOwn()
    {
      string copy = accountSet.Number + "r", file = "test-" + copy;
      SignIn();
      Open( "account/accountopt/backupfile.rails", "number=" + accountSet.Number + "&backupFile=" + file + "&note=" );
      // A second backup under the same name is refused: no account page as after a backup made.
      Assert.Equal( "", Open( "account/accountopt/backupfile.rails", "number=" + accountSet.Number + "&backupFile=" + file + "&note=" ) );
      Open( "account/accountopt/restore.rails", "file=" + file + ".bak&number=" + copy + "&name=Copy&note=" );
      try {
        Service<ICompanyService>().Connect( copy );
        int last = Convert.ToInt32( Framework.ActiveRecord.ActiveRecordset.ExecuteScalar( "select max([id]) from [config]" ) );
        var config = new Framework.ActiveRecord.ActiveRecordset( "config" );
        System.Data.DataRow first = config.New(), second = config.New();
        foreach ( var row in new[] { first, second } ) { row["name"] = "Test.Restored"; config.Add( row ); }
        Assert.False( config.Save().ExtendedProperties.Contains( "error" ) );
        Assert.True( (int)first["id"] > last && (int)second["id"] > (int)first["id"] );
      }
      finally {
        Service<ICompanyService>().DeleteBackup( file + ".bak" );
        Service<ICompanyService>().Delete( copy );
        Service<ICompanyService>().Connect( accountSet.Number );
      }
    }

    [Fact]   // A stock quantity of a third (a line in a coarser unit) comes back from 备份 and 恢复 with all its digits
    public void ARestoredAccountSetKeepsItsQuantitiesExactly()
    {
      string copy = accountSet.Number + "q", file = "test-" + copy;
      Service<ICompanyService>().Connect( accountSet.Number );
      var inventory = new Framework.ActiveRecord.ActiveRecordset( "inventory" );
      System.Data.DataRow row = inventory.New();
      row["qty"] = 1.0 / 3;
      inventory.Add( row );
      Assert.False( inventory.Save().ExtendedProperties.Contains( "error" ) );
      SignIn();
      Open( "account/accountopt/backupfile.rails", "number=" + accountSet.Number + "&backupFile=" + file + "&note=" );
      Open( "account/accountopt/restore.rails", "file=" + file + ".bak&number=" + copy + "&name=Copy&note=" );
      try {
        Service<ICompanyService>().Connect( copy );
        Assert.Equal( 1.0 / 3, Convert.ToDouble( Framework.ActiveRecord.ActiveRecordset.ExecuteScalar( "select [qty] from [inventory] where [id]=" + row["id"] ) ) );
      }
      finally {
        Service<ICompanyService>().DeleteBackup( file + ".bak" );
        Service<ICompanyService>().Delete( copy );
        Service<ICompanyService>().Connect( accountSet.Number );
      }
    }

    [Fact]   // A backup whose note has quotes is listed (and the others with it) for 恢复
    public void ABackupWhoseNoteHasQuotesIsListed()
    {
      string file = "test-q" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
      SignIn();
      Open( "account/accountopt/backupfile.rails", "number=" + accountSet.Number + "&backupFile=" + file + "&note=" + Uri.EscapeDataString( "before \"year end\" C:\\x" ) );
      try { Assert.Contains( "<td>" + file + ".bak</td><td>" + accountSet.Number + "</td>", Open( "account/accountopt/backuplist.rails" ) ); }
      finally { Service<ICompanyService>().DeleteBackup( file + ".bak" ); }
    }

    [Fact]   // A backup whose file name has a comma is listed (and the others with it)
    public void ABackupWhoseFileNameHasACommaIsListed()
    {
      string file = "year end, " + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
      SignIn();
      Open( "account/accountopt/backupfile.rails", "number=" + accountSet.Number + "&backupFile=" + Uri.EscapeDataString( file ) + "&note=" );
      try { Assert.Contains( "<td>" + file + ".bak</td><td>" + accountSet.Number + "</td>", Open( "account/accountopt/backuplist.rails" ) ); }
      finally { Service<ICompanyService>().DeleteBackup( file + ".bak" ); }
    }

    [Fact]   // Past the first ten backups, 备份 pages on to the others (to restore or delete them)
    public void BackupsPastTheFirstTenArePagedTo()
    {
      string[] files = Enumerable.Range( 0, 11 ).Select( i => "test-p" + i + Guid.NewGuid().ToString( "N" ).Substring( 0, 6 ) ).ToArray();
      foreach ( string file in files ) Service<ICompanyService>().Backup( accountSet.Number, file, "" );
      try {
        SignIn();
        string pages = AllPages( "account/accountopt/backuplist.rails" );
        Assert.All( files, file => Assert.Contains( "<td>" + file + ".bak</td>", pages ) );
      }
      finally { foreach ( string file in files ) Service<ICompanyService>().DeleteBackup( file + ".bak" ); }
    }

    [Fact]   // Past the newest twenty log files, the log page pages on to the older ones
    public void LogFilesPastTheFirstTwentyArePagedTo()
    {
      string[] files = Enumerable.Range( 1, 21 ).Select( d => Path.Combine( DefaultHttpApplication.ServerPath, "log-data", "rolling-log.txt200001" + d.ToString( "00" ) ) ).ToArray();
      foreach ( string file in files ) File.WriteAllText( file, "" );
      try {
        SignIn();
        Assert.Contains( "<td>rolling-log.txt20000101</td>", AllPages( "system/log/index.rails" ) );
      }
      finally { foreach ( string file in files ) File.Delete( file ); }
    }

    [Fact]   // An e-mail saved with a '"' in it leaves the user able to sign in
    public void AnEMailWithAQuoteLeavesTheUserAbleToSignIn()
    {
      SignIn();
      try {
        Assert.Contains( "您的用户信息已被修改", Open( "system/user/saveuserinfo.rails", "name=Admin&pass=admin&display_name=Administrator&email=" + Uri.EscapeDataString( "a\"b@mailhost.example" ) ) );
        SignIn();
      }
      finally { Service<IMembershipService>().ChangeEmail( "Admin", "" ); }
    }

    [Fact]   // The log page offers each level the server's logs are read by, WARN too
    public void WarningsAreListedUnderTheirLevel()
    {
      string message = "web admin warning " + Guid.NewGuid();
      Service<ILoggerFactory>().CreateLogger<WebAdminTests>( "Test" ).WarnFormat( message );
      SignIn();
      Assert.Contains( "level=WARN\">WARN</a>", Open( "system/log/index.rails" ) );
      Assert.Contains( message, Open( "system/log/loglist.rails?file=rolling-log.txt&level=WARN" ) );
    }

    [Fact]
    public void LogsAreListedByLevelConnectionsShownAndTheLicenceRefused()
    {
      string message = "web admin " + Guid.NewGuid();
      Service<ILoggerFactory>().CreateLogger<WebAdminTests>( "Test" ).Error( message );
      Service<IConnectService>().RegisterConnect( "web-admin-test", "001", "admin", "Administrator" );
      SignIn();
      Assert.Contains( "level=ERROR\">ERROR</a>", Open( "system/log/index.rails" ) );
      Assert.Contains( message, Open( "system/log/loglist.rails?file=rolling-log.txt&level=ERROR" ) );
      Assert.DoesNotContain( message, Open( "system/log/loglist.rails?file=rolling-log.txt&level=INFO" ) );
      Assert.Contains( "<td>web-admin-test</td><td>001</td><td>admin</td>", Open( "system/connect/index.rails" ) );
      Assert.Contains( "注册失败", Open( "license/getcode.rails", "name=a&phone=1&address=a&email=a%40b.c&email1=&serial=S-1&type=3&SID=x" ) );
    }

    [Fact]   // The site's own session, connected by its start for the alerts, is no client's connection
    public void TheSitesOwnSessionIsNotListedAsAConnection()
    {
      ISessionState own = Service<ISessionService>().CurrentSession;
      own.RemoveAll();   // as in the site's own process, where no one signs in
      IAlertService alerts = global::WebAdmin.Program.StartAlerts();
      alerts?.Stop();
      SignIn();
      Assert.DoesNotContain( "<td>" + own["Framework.SessionService.SessionID"] + "</td>", Open( "system/connect/index.rails" ) );
    }

    [Fact]   // From the site's own start (its process and App.config): the new password goes to the user's address on .ci/smtp
    public void ANewPasswordIsMailedToTheUsersAddress()
    {
      string address = "admin" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 ) + "@mailhost.example", server = Path.GetFullPath( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "../../../../bin/server" ) );
      if ( Directory.Exists( server ) ) Directory.Delete( server, true );   // the site's server folder (ServerPath), seeded afresh
      var site = new WebAdminTests( new Site( false ), null );
      try {
        site.SignIn();
        Assert.Contains( "您没有设置邮箱", site.Open( "admin/mailpassword.rails?userName=Admin" ) );
        Assert.Contains( "您的用户信息已被修改", site.Open( "system/user/saveuserinfo.rails", "name=Admin&pass=admin&display_name=Administrator&email=" + Uri.EscapeDataString( address ) ) );
        Assert.Contains( "新密码已被发送到您的邮箱", site.Open( "admin/mailpassword.rails?userName=Admin" ) );
        string mail = Directory.GetFiles( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "../../../../../bin/smtp/mail/new" ) )
          .Select( File.ReadAllText ).Single( m => m.Contains( "To: " + address ) );
        string body = Encoding.UTF8.GetString( Convert.FromBase64String( mail.Substring( mail.IndexOf( "\n\n" ) ).Trim() ) );
        string password = System.Text.RegularExpressions.Regex.Match( body, "修改为:(\\w+)," ).Groups[1].Value;
        Assert.Equal( "→ /admin/index.rails", site.Open( "admin/login.rails", "username=Admin&password=admin" ) );
        Assert.Equal( "→ /home/index.rails", site.Open( "admin/login.rails", "username=Admin&password=" + password ) );
      }
      finally { site.site.Dispose(); }
    }

    [Fact]   // The site's start runs the alert service over the first registered account set
    public void TheSitesStartRunsTheAlertsOfTheFirstAccountSet()
    {
      string first = Service<ICompanyService>().GetList()[0];
      IAlertService alerts = global::WebAdmin.Program.StartAlerts();
      try {
        Assert.Same( Service<IAlertService>(), alerts );
        Assert.True( ( (System.Timers.Timer)typeof( AlertService ).GetField( "_timer", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( alerts ) ).Enabled );
        Assert.Contains( "Initial Catalog=" + first + ";", Service<ISessionService>().CurrentSession["CONNECTION_STRING"].ToString() );
      }
      finally { alerts?.Stop(); }
    }
  }
}
