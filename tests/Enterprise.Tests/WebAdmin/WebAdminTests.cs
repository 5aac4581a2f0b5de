using System;
using System.IO;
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
  public class WebAdminTests : IClassFixture<WebAdminTests.Site>
  {
    public class Site : IDisposable
    {
      public readonly string Url;
      readonly HttpListener listener;

      public Site()
      {
        TcpListener free = new TcpListener( IPAddress.Loopback, 0 );
        free.Start();
        Url = "http://127.0.0.1:" + ( (IPEndPoint)free.LocalEndpoint ).Port + "/";
        free.Stop();
        if ( DefaultHttpApplication.Container == null )
          DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
        listener = global::WebAdmin.Program.Start( AppDomain.CurrentDomain.BaseDirectory, Url );
      }

      public void Dispose() { listener.Stop(); }
    }

    readonly string url;
    readonly CookieContainer cookies = new CookieContainer();

    public WebAdminTests( Site site ) { url = site.Url; }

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

    [Fact]
    public void AnAccountSetIsCreatedListedLockedAndDeleted()
    {
      string number = "w" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
      SignIn();
      Assert.DoesNotContain( "数据库已经存在", Open( "account/accountnew/check.rails", "number=" + number + "&name=" + Uri.EscapeDataString( "网页帐套" ) + "&note=" ) );
      Open( "account/accountnew/create.rails", "" );
      Assert.Contains( "acctnumber=" + number + "\">" + number + "</a></td><td>网页帐套</td>", Open( "account/index.rails?page=1000" ) );   // the last page
      Open( "account/accountlock/pagelock.rails?number=" + number + "&pageidx=1" );
      Assert.Contains( "<tr><th>状态</th><td>锁定", Open( "account/accountopt/index.rails?acctnumber=" + number ) );
      Assert.Equal( "→ /account/Index.rails", Open( "account/accountdel/delete.rails?number=" + number ) );
      Assert.DoesNotContain( number, Open( "account/index.rails?page=1000" ) );
      Assert.False( Service<ICompanyService>().IsExist( number ) );
      foreach ( string script in Directory.GetFiles( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "company-data" ), "*_" + number + "*" ) ) File.Delete( script );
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
  }
}
