using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Castle.MonoRail.Framework;
using Framework;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Nii.JSON;

namespace WebAdmin
{
  /// <summary>
  /// The web admin site: serves the MonoRail controllers of 041 ("~/[area/]controller/action.rails") and their
  /// views over HTTP with HttpListener, where an ASP.NET host with Global.asax (DefaultHttpApplication) would.
  /// </summary>
  public static class Program
  {
    const string SessionCookie = "WebAdmin.Session";
    static readonly Dictionary<string, Hashtable> sessions = new Dictionary<string, Hashtable>();

    static void Main( string[] args )
    {
      string url = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Url"];
      Start( AppDomain.CurrentDomain.BaseDirectory, url );
      IAlertService alerts = StartAlerts();
      EventHandler stop = delegate { if ( alerts != null ) alerts.Stop(); };
      AppDomain.CurrentDomain.ProcessExit += stop;
      Console.CancelKeyPress += delegate { stop( null, EventArgs.Empty ); };
      Console.WriteLine( "Web admin: " + url + "admin/index.rails" );
      Thread.Sleep( Timeout.Infinite );
    }

    /// <summary>Builds the services from folder/Ioc.config as Global.asax does (unless they are built), and answers
    /// requests under url (e.g. "http://127.0.0.1:8086/") with the controllers and folder/Views; Stop ends it.</summary>
    public static HttpListener Start( string folder, string url )
    {
      if ( DefaultHttpApplication.Container == null ) DefaultHttpApplication.Initialize( Path.Combine( folder, "Ioc.config" ) );
      // LogController's static fields read the application's folder from the ASP.NET request (HttpContext) that first
      // touches the type: it gets one here. The database providers are read from the config before, as the ASP.NET
      // config system that HttpContext brings in would read them twice.
      DbProviderFactories.GetFactoryClasses();
      AppDomain.CurrentDomain.SetData( ".appPath", DefaultHttpApplication.ServerPath );   // its logs: the server's log-data
      AppDomain.CurrentDomain.SetData( ".appVPath", "/" );
      HttpContext.Current = new HttpContext( new SimpleWorkerRequest( "/", DefaultHttpApplication.ServerPath, "", "", TextWriter.Null ) );
      RuntimeHelpers.RunClassConstructor( typeof( IxmeTor.Web.Admin.LogController ).TypeHandle );
      HttpContext.Current = null;
      RailsEngine engine = new RailsEngine( Path.Combine( folder, "Views" ), typeof( IxmeTor.Web.Admin.AdminController ).Assembly );
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add( url );
      listener.Start();
      new Thread( () => {
        try {
          while ( true ) { HttpListenerContext context = listener.GetContext(); ThreadPool.QueueUserWorkItem( _ => { try { Serve( engine, context ); } catch ( Exception ) { /* the browser has gone */ } } ); }
        }
        catch ( Exception ) when ( !listener.IsListening ) { }
      } ) { IsBackground = true }.Start();
      return listener;
    }

    /// <summary>As the site's Global.asax started the server's alert service: it checks the alert rules of the account set
    /// the server connects to, the first registered one, every Interval (Ioc.config). Gives the service, or null when no
    /// account set is registered or its rules can't be read.</summary>
    public static IAlertService StartAlerts()
    {
      ICompanyService companies = ServiceRepository.Instance.GetService<ICompanyService>();
      JSONObject registered = companies.GetList();
      if ( registered.Count == 0 ) return null;
      try {
        companies.Connect( registered[0] );
        IAlertService alerts = ServiceRepository.Instance.GetService<IAlertService>();
        alerts.Start();
        return alerts;
      }
      catch ( Exception e ) {
        Console.WriteLine( "Alerts of " + registered[0] + " not started: " + e.Message );
        return null;
      }
    }

    static void Serve( RailsEngine engine, HttpListenerContext http )
    {
      HttpListenerResponse response = http.Response;
      string text, type = "text/html; charset=utf-8";
      try {
        string path = http.Request.Url.AbsolutePath, form = new StreamReader( http.Request.InputStream, Encoding.UTF8 ).ReadToEnd();
        if ( path.EndsWith( "/RegisterService.asmx", StringComparison.OrdinalIgnoreCase ) ) {
          // The register web service has no server here: its stand-in refuses every call.
          response.StatusCode = 500;
          type = "text/xml; charset=utf-8";
          text = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
            + "<faultcode>soap:Server</faultcode><faultstring>没有注册服务器，注册被拒绝。</faultstring></soap:Fault></soap:Body></soap:Envelope>";
        }
        else {
          NameValueCollection parameters = HttpUtility.ParseQueryString( http.Request.Url.Query );
          parameters.Add( HttpUtility.ParseQueryString( form ) );
          RailsEngineContext context = new RailsEngineContext( "", path, parameters, Session( http ) );
          engine.Process( context );
          if ( context.RedirectedTo != null ) response.Redirect( context.RedirectedTo );
          text = context.Output.ToString();
        }
      }
      catch ( Exception e ) {
        response.StatusCode = e is FileNotFoundException ? 404 : 500;
        text = "<pre>" + HttpUtility.HtmlEncode( e.ToString() ) + "</pre>";
      }
      byte[] bytes = Encoding.UTF8.GetBytes( text );
      response.ContentType = type;
      response.ContentLength64 = bytes.Length;
      response.OutputStream.Write( bytes, 0, bytes.Length );
      response.Close();
    }

    /// <summary>The browser's session (by cookie), made on its first request.</summary>
    static Hashtable Session( HttpListenerContext http )
    {
      string id = http.Request.Cookies[SessionCookie]?.Value;
      lock ( sessions ) {
        Hashtable session;
        if ( id != null && sessions.TryGetValue( id, out session ) ) return session;
        id = Guid.NewGuid().ToString( "N" );
        http.Response.AppendCookie( new Cookie( SessionCookie, id, "/" ) );
        return sessions[id] = new Hashtable( StringComparer.OrdinalIgnoreCase );
      }
    }
  }
}
