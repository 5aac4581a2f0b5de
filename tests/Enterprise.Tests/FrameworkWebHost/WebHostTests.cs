using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Framework.Base.BrowserDisplayBinding;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.WebHost;
using Xunit;

namespace Enterprise.Tests.FrameworkWebHost
{
  /// <summary>A controller as an add-in would bring one: actions, and templates under Resources/Views/webhostdemo.</summary>
  [Controller( "webhostdemo" )]
  public class DemoController : ControllerBase
  {
    [Action( "index" ), MethodImpl( MethodImplOptions.NoInlining )]
    public void Index() { Properties["@title"] = "订单 " + Properties["@id"]; }

    [Action( "count" ), MethodImpl( MethodImplOptions.NoInlining )]
    public string Count()
    {
      // visits counts the calls. @visits_ ends in an underscore and is kept across controller
      // instances, while @scratch is not. On the first use the key is absent, so counting starts
      // at 0.
      IDictionary context = Properties;
      int visits = context["@visits_"] is int ? (int)context["@visits_"] : 0;
      context["@visits_"] = visits + 1;
      context["@scratch"] = visits;
      return visits.ToString();
    }
  }

  [Controller( "demopanel" )]
  public class DemoPanel : PanelController
  {
    /// <summary>
    /// This is the heading that the panel template renders above the edit and show parts.
    /// </summary>
    public override string Title { get { return "演示面板"; } }
  }

  [Collection( "Kernel" )]
  public class WebHostTests
  {
    /// <summary>
    /// AddInTree and the workbench are process-wide, so the one-time setup runs once per process.
    /// </summary>
    static bool started;

    /// <summary>What the client's start reads of 026 (its add-in file: the rails scheme and the helper), the workbench, and an
    /// add-in with the demo controllers and their templates. (A second Program.Start would load every add-in file twice.)</summary>
    static void Start()
    {
      if ( !started ) {
        AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", "026.addin" ) );
        if ( WorkbenchSingleton.Workbench == null ) WorkbenchSingleton.InitializeWorkbench();
        // The add-in file goes to a fresh temp folder; only its path is passed to AddInTree.Load.
        string addin = Path.Combine( NewFolder(), "demo.addin" );
        File.WriteAllText( addin, @"<AddIn><Path name='/Framework/WebHost/Controllers'>
  <Controller id='webhostdemo' class='Enterprise.Tests.FrameworkWebHost.DemoController' />
  <Controller id='demopanel' class='Enterprise.Tests.FrameworkWebHost.DemoPanel' />
</Path></AddIn>" );
        AddInTree.Load( addin );
        // @missing has no value and stays as written. link_to becomes an anchor whose onclick sets
        // window.location to the rails URL.
        Template( "webhostdemo", "index", "<html><head><title>@title</title></head><body><h1>@title</h1>@missing <%= link_to text:'明细',url:'webhostdemo/show' %></body></html>" );
        // button_to_desktop with update writes the result of window.external.Excute into the
        // element of that id, wrapped in confirm when one is given. popup makes link_to use
        // window.open, and render puts the action's output into the page while it is built.
        Template( "webhostdemo", "tools", "<%= button_to_desktop text:'刷新',url:'webhostdemo/count',update:'visits',confirm:'确定?' %>\n" +
          "<%= link_to text:'帮助',url:'http://localhost/help.htm',popup:true %>\n<span id=\"visits\"><%= render url:'webhostdemo/count' %></span>" );
        Template( "demopanel", "edit", "<b>edit</b>" );
        // @@_position_ is filled from the position argument that save_status receives.
        Template( "demopanel", "show", "<i>show @@_position_</i>" );
        started = true;
      }
      // The tests' process may have loaded 026.addin before: a controller may stand only once.
      HashSet<string> ids = new HashSet<string>();
      // HashSet.Add returns false for an id already seen, so RemoveAll keeps the first codon of
      // each id and drops the later ones.
      AddInTree.GetTreeNode( "/Framework/WebHost/Controllers" ).Codons.RemoveAll( c => !ids.Add( c.Id ) );
    }

    static void Template( string controller, string action, string text )
    {
      // Templates go to Resources/Views/<controller> beside the test assembly, one file per action
      // named <action>.vm.
      string dir = Path.Combine( Path.GetDirectoryName( typeof( DemoController ).Assembly.Location ), "Resources", "Views", controller );
      Directory.CreateDirectory( dir );
      File.WriteAllText( Path.Combine( dir, action + ".vm" ), text, Encoding.UTF8 );
    }

    static string NewFolder()
    {
      // The GUID name gives every call its own empty folder.
      string dir = Path.Combine( Path.GetTempPath(), "webhost-tests-" + Guid.NewGuid().ToString( "N" ) );
      Directory.CreateDirectory( dir );
      return dir;
    }

    static HtmlViewPane Open( string url )
    {
      // ShowView puts the pane in the workbench, and the pane loads the rails URL; HtmlViewPane
      // holds the rendered page.
      BrowserPane view = new BrowserPane( new Uri( url ) );
      WorkbenchSingleton.Workbench.ShowView( view );
      return view.HtmlViewPane;
    }

    [Fact]
    public void RailsPageRunsTheActionAndRendersItsTemplate()
    {
      Start();
      HtmlViewPane pane = Open( "rails://localhost/webhostdemo/index?@id=3" );

      // The page is the action's output written beside its template (the request's arguments follow a '?').
      string page = pane.Url.LocalPath.Split( '?' )[0];
      // The page file is named after the action, prefixed with two underscores and given the .htm
      // extension, and it holds exactly the text the pane shows.
      Assert.Equal( "__index.htm", Path.GetFileName( page ) );
      Assert.StartsWith( "<html><head><title>订单 3</title>", pane.DocumentText );
      Assert.Contains( "<h1>订单 3</h1>@missing ", pane.DocumentText );
      Assert.Contains( "onclick=\"{ ;window.location='rails://localhost/webhostdemo/show';; }\">明细</a>", pane.DocumentText );
      Assert.Equal( pane.DocumentText, File.ReadAllText( page ) );

      // "@" keys stay for the next run of the action; other keys don't.
      pane.Navigate( "rails://localhost/webhostdemo/index?note=x" );
      // The second request has no @id, yet the title still shows 3, because the earlier @id stayed
      // in the controller's properties.
      Assert.Contains( "<h1>订单 3</h1>", pane.DocumentText );
    }

    [Fact]
    public void TemplateHelpersBuildLinksButtonsAndDesktopCalls()
    {
      Start();
      HtmlViewPane pane = Open( "rails://localhost/webhostdemo/tools" );
      // ObjectForScripting is the object the page reaches as window.external.
      ScriptEngine page = (ScriptEngine)pane.WebBrowser.ObjectForScripting;

      Assert.Contains( "<input type=\"button\"   value=\"刷新\" onclick=\"if(confirm('确定?')){ ;document.getElementById('visits').innerHTML=window.external.Excute('webhostdemo/count');; }\" />", pane.DocumentText );
      Assert.Contains( "onclick=\"{ ;window.open('http://localhost/help.htm');; }\">帮助</a>", pane.DocumentText );
      // The number rendered into the visits span is the count when the page was built; Excute runs
      // count once more, so it returns one higher.
      int rendered = int.Parse( pane.DocumentText.Split( new[] { "<span id=\"visits\">" }, StringSplitOptions.None )[1].Split( '<' )[0] );
      // The page's window.external.Excute runs the action and hands back its result.
      Assert.Equal( ( rendered + 1 ).ToString(), page.Excute( "webhostdemo/count" ) );
    }

    [Fact]
    public void PanelsAreAddedShownAndRemoved()
    {
      Start();
      // The property service is pointed at a new folder, and the client's panel.vm is copied into
      // that folder's rails directory, where panel rendering reads it.
      PropertyService.InitializeService( NewFolder(), "Enterprise" );
      Directory.CreateDirectory( Path.Combine( PropertyService.DataDirectory, "rails" ) );
      File.Copy( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "data", "rails", "panel.vm" ), Path.Combine( PropertyService.DataDirectory, "rails", "panel.vm" ) );   // the client's

      // Removing the panel first puts it in the not-added list, whatever state earlier tests left.
      HtmlViewPane pane = Open( "rails://localhost/demopanel/remove" );
      Assert.True( PanelService.NotAddedPanels.ContainsKey( "demopanel" ) );
      pane.Navigate( "rails://localhost/demopanel/add" );
      Assert.True( PanelService.IsPanelAdded( "demopanel" ) );
      Assert.False( PanelService.NotAddedPanels.ContainsKey( "demopanel" ) );
      Assert.True( PanelService.AddedPanels.ContainsKey( "demopanel" ) );

      // save_status takes the panel's position and index, and position 2 then shows in the show
      // template.
      pane.Navigate( "rails://localhost/demopanel/save_status?position=2&index=1" );
      Assert.Equal( "<div class=\"panel\" id=\"demopanel\">\n<h3>演示面板</h3>\n<div class=\"edit\"><b>edit</b></div>\n<div class=\"show\"><i>show 2</i></div>\n</div>\n",
        PanelService.AllPanels["demopanel"].ToString() );

      pane.Navigate( "rails://localhost/demopanel/remove" );
      Assert.False( PanelService.IsPanelAdded( "demopanel" ) );
      Assert.True( PanelService.NotAddedPanels.ContainsKey( "demopanel" ) );
      Assert.False( PanelService.AddedPanels.ContainsKey( "demopanel" ) );
    }

    [Fact]
    public void ControllerStateEndingInUnderscoreIsKeptInTheControllersProperty()
    {
      // The same folder is initialized twice, so the second service reads what the first one
      // saved.
      string dir = NewFolder();
      PropertyService.InitializeService( dir, "Enterprise" );
      string last = null;
      // The controllers live in a thread that ends, so nothing keeps them alive. The two calls
      // leave @visits_ at 2, and last holds "1".
      InThread( () => { DemoController c = new DemoController(); c.Count(); last = c.Count(); } );
      // Two rounds of collecting and waiting for finalizers let the controllers' finalizers run
      // and save their state.
      Collect();

      // Initializing again reloads the saved properties from the folder.
      PropertyService.InitializeService( dir, "Enterprise" );
      string saved = PropertyService.Get( "controllers", new Properties() ).Get( "webhostdemo", "" );
      // The state is stored under the controller id, with each key written as action#key and
      // quotes escaped as &quot;.
      Assert.Contains( "&quot;count#@visits_&quot;", saved );
      Assert.DoesNotContain( "@scratch", saved );
      string next = null;
      InThread( () => next = new DemoController().Count() );
      Collect();
      // The new controller reads @visits_ back as 2, so it returns one more than last.
      Assert.Equal( ( int.Parse( last ) + 1 ).ToString(), next );
    }

    // The state is saved when a controller is finalized.
    static void InThread( ThreadStart run )
    {
      Thread thread = new Thread( run );
      thread.Start();
      thread.Join();
    }

    static void Collect()
    {
      for ( int i = 0; i < 2; i++ ) {
        GC.Collect();
        GC.WaitForPendingFinalizers();
      }
    }
  }
}
