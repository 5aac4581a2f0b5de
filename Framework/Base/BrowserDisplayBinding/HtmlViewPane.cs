/*
 * Hosts a WebBrowser behind a navigation toolbar and lets per-scheme extensions from the add-in
 * tree intercept navigations, handle Home and Search, and react when a document completes. Every
 * lookup goes through GetScheme, which searches the SchemeExtensions codons each time it is
 * called. Under Mono the browser is hidden and a read-only text box shows the page source instead.
 * There, MonoNavigation replaces the browser's private webHost field with a proxy whose Navigation
 * object routes Go and Reload to MonoNavigate, which repeats the same intercept and completion
 * steps on the pane.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Framework.Kernel;

namespace Framework.Base.BrowserDisplayBinding
{
  /// <summary>
  /// A scheme's own handling of the browser's navigations: codons under /Framework/Views/Browser/SchemeExtensions,
  /// attribute scheme (default: the codon id), class implementing this.
  /// </summary>
  public interface ISchemeExtension
  {
    /// <summary>
    /// Called from the browser's Navigating event, and under Mono from MonoNavigate, before the
    /// page loads; setting e.Cancel stops the navigation.
    /// </summary>
    void InterceptNavigate( HtmlViewPane pane, WebBrowserNavigatingEventArgs e );
    void DocumentCompleted( HtmlViewPane pane, WebBrowserDocumentCompletedEventArgs e );
    void GoHome( HtmlViewPane pane );
    void GoSearch( HtmlViewPane pane );
  }

  /// <summary>
  /// A WebBrowser with a navigation bar; every navigation first goes to the extension of its scheme.
  /// Mono's WebBrowser has no engine here (it needs libgluezilla): the pane then takes the browser's
  /// navigations itself and shows the page's HTML text.
  /// </summary>
  public class HtmlViewPane : UserControl
  {
    readonly WebBrowser webBrowser = new WebBrowser { Dock = DockStyle.Fill };
    readonly TextBox source = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
    readonly ToolStripTextBox address = new ToolStripTextBox { AutoSize = false, Width = 400 };
    /// <summary>
    /// Decided once per pane by whether the Mono.Runtime type exists; it picks which control is
    /// visible and where Url and DocumentText come from.
    /// </summary>
    readonly bool mono = Type.GetType( "Mono.Runtime" ) != null;
    /// <summary>
    /// The page last navigated to; only Url reads it, and only under Mono.
    /// </summary>
    Uri url;

    public HtmlViewPane()
    {
      ToolStrip bar = new ToolStrip();
      bar.Items.Add( Button( "Back", delegate { webBrowser.GoBack(); } ) );
      bar.Items.Add( Button( "Forward", delegate { webBrowser.GoForward(); } ) );
      bar.Items.Add( Button( "Refresh", delegate { webBrowser.Refresh(); } ) );
      // Home and Search ask the extension of the current page's scheme first and fall back to the
      // browser's own action only when there is none.
      bar.Items.Add( Button( "Home", delegate { Scheme( e => e.GoHome( this ), () => webBrowser.GoHome() ); } ) );
      bar.Items.Add( Button( "Search", delegate { Scheme( e => e.GoSearch( this ), () => webBrowser.GoSearch() ); } ) );
      bar.Items.Add( address );
      bar.Items.Add( Button( "Go", delegate { Navigate( address.Text ); } ) );
      address.KeyDown += delegate( object s, KeyEventArgs e ) { if ( e.KeyCode == Keys.Enter ) Navigate( address.Text ); };
      webBrowser.Navigating += delegate( object s, WebBrowserNavigatingEventArgs e ) { OnNavigating( e ); };
      webBrowser.Navigated += delegate( object s, WebBrowserNavigatedEventArgs e ) { url = e.Url; address.Text = e.Url.ToString(); };
      // DocumentCompleted has no fallback, so pages whose scheme has no extension get no further
      // handling.
      webBrowser.DocumentCompleted += delegate( object s, WebBrowserDocumentCompletedEventArgs e ) { Scheme( x => x.DocumentCompleted( this, e ), null ); };
      webBrowser.Visible = !mono;
      source.Visible = mono;
      if ( mono ) MonoNavigation.Attach( this );
      // Docking runs from the last control added, so the toolbar takes the top edge before the
      // browser or text box fills the rest.
      Controls.AddRange( new Control[] { webBrowser, source, bar } );
    }

    ToolStripButton Button( string name, EventHandler click )
    {
      // The button text comes from the resource Framework.Base.BrowserDisplayBinding.<name>, and
      // the item's Name is the plain name, e.g. "Back".
      return new ToolStripButton( StringParser.Parse( "${res:Framework.Base.BrowserDisplayBinding." + name + "}" ), null, click, name );
    }

    public WebBrowser WebBrowser { get { return webBrowser; } }

    /// <summary>The page shown (under Mono the last one navigated to).</summary>
    public Uri Url { get { return mono ? url : webBrowser.Url; } }

    public string DocumentText { get { return mono ? source.Text : webBrowser.DocumentText; } }

    /// <summary>
    /// The string must be an absolute URI, otherwise the Uri constructor throws UriFormatException;
    /// this also holds for text entered in the address box.
    /// </summary>
    public void Navigate( string url ) { Navigate( new Uri( url ) ); }

    public void Navigate( Uri url ) { webBrowser.Navigate( url ); }

    void OnNavigating( WebBrowserNavigatingEventArgs e )
    {
      ISchemeExtension extension = GetScheme( e.Url.Scheme );
      if ( extension != null ) extension.InterceptNavigate( this, e );
    }

    void Scheme( Action<ISchemeExtension> action, Action otherwise )
    {
      // The scheme comes from the page currently shown, not from a target, so before any page is
      // loaded only the fallback runs.
      ISchemeExtension extension = Url == null ? null : GetScheme( Url.Scheme );
      if ( extension != null ) action( extension );
      else if ( otherwise != null ) otherwise();
    }

    static ISchemeExtension GetScheme( string scheme )
    {
      AddInTreeNode node = AddInTree.GetTreeNode( "/Framework/Views/Browser/SchemeExtensions", false );
      if ( node != null )
        foreach ( Codon codon in node.Codons )
          if ( string.Equals( codon.Properties.Get( "scheme", codon.Id ), scheme, StringComparison.OrdinalIgnoreCase ) ) return (ISchemeExtension)codon.BuildItem( null );
      return null;
    }

    /// <summary>Under Mono: a navigation the browser was asked for (a local file's "?query" is not part of its name).</summary>
    void MonoNavigate( string target )
    {
      Uri uri = new Uri( target );
      WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs( uri, "" );
      OnNavigating( e );
      if ( e.Cancel ) return;
      // The query is cut only for the file name to read; url and the address box keep the full
      // target, and a missing file shows an empty source.
      string file = uri.IsFile ? target.Split( '?' )[0] : null;
      // url is set before Scheme is called, so the completion goes to the extension of the new
      // page's scheme.
      url = uri;
      address.Text = target;
      source.Text = file != null && File.Exists( file ) ? File.ReadAllText( file ) : "";
      Scheme( x => x.DocumentCompleted( this, new WebBrowserDocumentCompletedEventArgs( uri ) ), null );
    }

    /// <summary>Stands in the Mono WebBrowser's engine (its private webHost): Navigation.Go and Reload come to the pane, the rest goes on to the engine.</summary>
    sealed class MonoNavigation : RealProxy
    {
      readonly object host;
      readonly HtmlViewPane pane;

      MonoNavigation( Type type, object host, HtmlViewPane pane ) : base( type ) { this.host = host; this.pane = pane; }

      internal static void Attach( HtmlViewPane pane )
      {
        FieldInfo field = typeof( WebBrowserBase ).GetField( "webHost", BindingFlags.NonPublic | BindingFlags.Instance );
        // Without a webHost field the browser is left as it is.
        if ( field != null ) field.SetValue( pane.webBrowser, new MonoNavigation( field.FieldType, field.GetValue( pane.webBrowser ), pane ).GetTransparentProxy() );
      }

      public override IMessage Invoke( IMessage msg )
      {
        IMethodCallMessage call = (IMethodCallMessage)msg;
        MethodInfo method = (MethodInfo)call.MethodBase;
        object result = null;
        // Reading Navigation yields a second proxy with no host, so every call on that object
        // lands in the last branch instead of reaching the engine.
        if ( method.Name == "get_Navigation" ) {
          result = new MonoNavigation( method.ReturnType, null, pane ).GetTransparentProxy();
        } else if ( host != null ) {
          try {
            // Other members go to the real host; an exception it throws is unwrapped from
            // TargetInvocationException and returned as the call's exception.
            result = method.Invoke( host, call.Args );
          } catch ( TargetInvocationException e ) {
            return new ReturnMessage( e.InnerException, call );
          }
        } else {
          if ( method.Name == "Go" ) pane.MonoNavigate( (string)call.Args[0] );
          // Reload re-navigates to the address text, and only once a page has been shown.
          if ( method.Name == "Reload" && pane.url != null ) pane.MonoNavigate( pane.address.Text );
          // Calls not handled here return the default of a value type, e.g. false or 0, and null
          // for anything else.
          if ( method.ReturnType.IsValueType && method.ReturnType != typeof( void ) ) result = Activator.CreateInstance( method.ReturnType );
        }
        return new ReturnMessage( result, null, 0, null, call );
      }
    }
  }
}
