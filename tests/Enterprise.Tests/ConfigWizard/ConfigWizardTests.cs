/*
 * Drives the config wizard from xUnit. Each test runs CreateCommand with an argument array as its
 * Owner. Meanwhile WithWindows polls for visible forms every 100 ms and passes each one to a
 * callback, which fills wizard panels through their private fields, presses buttons by their
 * localized captions, or closes and records message boxes. The ServerFolder fixture must be built
 * first: it loads resources and the add-in tree, copies the program's webserver folder to a
 * temporary root and points FileUtility.RootPath there, so every test reads and writes the same
 * Ioc.config copy. Asked brackets a run with reads of the log named by WINDOWS_LOG to learn which
 * commands the run issued.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Framework.Base.Gui;
using Framework.Kernel;
using IxmeTor.ConfigWizard;
using IxmeTor.ConfigWizard.Actions;
using IxmeTor.ConfigWizard.Helpers;
using Xunit;

namespace Enterprise.Tests.ConfigWizard
{
  // 005's config wizard as its program (ConfigWizard/Program.cs) joins it: CreateCommand with the command line
  // as Owner, the panels of ConfigWizard/AddIns, the server's folder (webserver\Ioc.config) in a folder of its
  // own, IIS through the metabase stand-in (stubs/DirectoryServices), the database on MariaDB, the Windows host's programs
  // and registry through its stand-ins (run under stubs/Windows/run).
  [Collection( "Kernel" )]
  public class ConfigWizardTests : IClassFixture<ConfigWizardTests.ServerFolder>
  {
    /// <summary>
    /// xUnit builds this once for the class and shares it with every test. Its constructor sets
    /// process-wide state (resources, the add-in tree, FileUtility.RootPath), and Dispose clears
    /// the root path and deletes the copy.
    /// </summary>
    public class ServerFolder : IDisposable
    {
      /// <summary>
      /// A random eight-hex-digit suffix, such as "cw3f9a1c20" under the temp folder, keeps each
      /// run's copy apart from folders left by earlier runs.
      /// </summary>
      public readonly string Root = Path.Combine( Path.GetTempPath(), "cw" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 ) );

      public ServerFolder()
      {
        string program = AppDomain.CurrentDomain.BaseDirectory;
        while ( !File.Exists( Path.Combine( program, "Enterprise.sln" ) ) ) program = Path.GetDirectoryName( program.TrimEnd( Path.DirectorySeparatorChar ) );
        program = Path.Combine( program, "ConfigWizard" );
        ResourceService.InitializeService( Path.Combine( program, "data", "resources" ) );
        // The add-in tree outlives any one fixture, so the wizard's add-in is loaded only when its
        // node is not there yet.
        if ( AddInTree.GetTreeNode( "/Framework/Wizards/ConfigWizard", false ) == null ) AddInTree.Load( Path.Combine( program, "AddIns", "ConfigWizard.addin" ) );
        foreach ( string file in Directory.GetFiles( Path.Combine( program, "webserver" ), "*", SearchOption.AllDirectories ) ) {
          // The Substring cuts off the program folder, "webserver" and two separators, leaving the
          // path relative to webserver. For example, ".../ConfigWizard/webserver/db/config.yap" is
          // copied to Root/webserver/db/config.yap.
          string copy = Path.Combine( Root, "webserver", file.Substring( program.Length + "webserver".Length + 2 ) );
          Directory.CreateDirectory( Path.GetDirectoryName( copy ) );
          File.Copy( file, copy );
        }
        // File.Delete does not throw when the file is absent, so a first run gets through this
        // line too.
        File.Delete( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "metabase.xml" ) );
        // Parameter and the config.yap check read the copies under Root/webserver, the folder the
        // wizard writes through this root.
        FileUtility.RootPath = Root;
      }

      public void Dispose()
      {
        // The root is reset before the folder goes, so nothing resolves into a deleted tree. The
        // delete is recursive.
        FileUtility.RootPath = null;
        Directory.Delete( Root, true );
      }
    }

    readonly string root;

    public ConfigWizardTests( ServerFolder folder ) { root = folder.Root; }

    /// <summary>Runs the action; each window it opens goes to handle (on the UI loop) until it returns.</summary>
    static void WithWindows( Action run, Action<Form> handle )
    {
      // A Windows Forms timer ticks on the UI message loop, so handle runs while the wizard's
      // modal loop pumps messages. It never fires if run shows no window.
      Timer timer = new Timer { Interval = 100 };
      // ToList takes a snapshot because handle closes forms, which would change OpenForms during
      // enumeration. A form still open on the next tick is handled again, which is why the tests
      // guard their wizard branch with busy.
      timer.Tick += delegate { foreach ( Form form in Application.OpenForms.Cast<Form>().Where( f => f.Visible ).ToList() ) handle( form ); };
      timer.Start();
      // The timer is disposed even when run throws, as it does in the missing SQL Server test.
      try { run(); } finally { timer.Dispose(); }
    }

    /// <summary>A message box's text (the runtime's MessageBoxForm), else the window's type; the window is closed.</summary>
    static string Close( Form form )
    {
      // msgbox_text is a private field of the runtime's message box form. GetField returns null
      // for any other form type, and that form is then reported by its type name.
      FieldInfo text = form.GetType().GetField( "msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance );
      form.Close();
      return text != null ? (string)text.GetValue( form ) : form.GetType().Name;
    }

    /// <summary>The program's run with that command line; gives the windows it showed.</summary>
    static List<string> Run( params string[] args )
    {
      List<string> shown = new List<string>();
      // Every window, the wizard included, is closed as soon as it is seen, so this helper suits
      // only runs that need no answers from a dialog.
      WithWindows( () => new CreateCommand { Owner = args }.Run(), form => shown.Add( Close( form ) ) );
      return shown;
    }

    /// <summary>What the Windows stand-ins were asked (sorted) while the action ran; the programs the code starts without
    /// waiting are given a moment to reach count, and those an earlier run started without waiting a second of quiet before.</summary>
    static List<string> Asked( Action run, int count )
    {
      string log = Environment.GetEnvironmentVariable( "WINDOWS_LOG" );
      int before = -1;
      // before starts at -1, so the loop always runs once. It stops when the line count holds
      // still across one second, or after ten tries. Example: with counts 12, then 14, then 14,
      // before ends at 14 after two sleeps. Lines written late by programs from an earlier run are
      // then counted as old.
      for ( int i = 0; i < 10 && before != ( File.Exists( log ) ? File.ReadAllLines( log ).Length : 0 ); i++ ) {
        before = File.Exists( log ) ? File.ReadAllLines( log ).Length : 0;
        System.Threading.Thread.Sleep( 1000 );
      }
      run();
      List<string> asked = new List<string>();
      // Polls up to fifty times, 100 ms apart, until at least count new lines appear. The sleep
      // sits in the for's increment, so the first read happens at once. If too few arrive, the
      // short list is returned and the test's assertion fails on it.
      for ( int i = 0; i < 50 && asked.Count < count; i++, System.Threading.Thread.Sleep( 100 ) ) asked = File.ReadAllLines( log ).Skip( before ).ToList();
      // The ordinal sort makes the order in which the programs finish irrelevant. In
      // GrantAndRestart, "ASPNET…" sorts before "CACLS…", which sorts before "iisreset" because
      // uppercase sorts before lowercase.
      asked.Sort( StringComparer.Ordinal );
      return asked;
    }

    /// <summary>
    /// The expected commands, already in ordinal order. The double blank after ASPNET_REGIIS is
    /// compared as it stands. The two CACLS lines differ only after "/p ", where ':' (0x3A) sorts
    /// before 'U' (0x55).
    /// </summary>
    string[] GrantAndRestart { get { string web = Path.Combine( root, "webserver" ); return new[] { "ASPNET_REGIIS  -ga Users", "CACLS " + web + " /e /t /p :r", "CACLS " + web + " /e /t /p Users:c", "iisreset -restart" }; } }

    /// <summary>
    /// A wrong field name makes GetField return null, and the test then fails with a
    /// NullReferenceException.
    /// </summary>
    static T Field<T>( object o, string name ) { return (T)o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o ); }

    /// <summary>
    /// Depth-first, each control before its children, so buttons inside nested panels are found
    /// too.
    /// </summary>
    static IEnumerable<Control> All( Control parent ) { return parent.Controls.Cast<Control>().SelectMany( c => new[] { c }.Concat( All( c ) ) ); }

    /// <summary>
    /// Matches buttons by their resource caption; for example, "Next" looks up
    /// Global.NextButtonText. Single throws when no button, or more than one, has that text.
    /// </summary>
    static void Press( Form wizard, string button ) { All( wizard ).OfType<Button>().Single( b => b.Text == ResourceService.GetString( "Global." + button + "ButtonText" ) ).PerformClick(); }

    string Parameter( string name )
    {
      XmlDocument ioc = new XmlDocument();
      ioc.Load( Path.Combine( root, "webserver", "Ioc.config" ) );
      // SelectSingleNode takes the first matching parameter in document order. A missing name
      // fails with a NullReferenceException.
      return ioc.SelectSingleNode( "configuration/components/component/parameters/" + name ).InnerText;
    }

    [Fact]
    public void TheWizardMakesTheSiteTestsTheLoginAndWritesTheServersConfig()
    {
      List<string> panels = new List<string>(), shown = new List<string>();
      Dictionary<string, string> steps = new Dictionary<string, string>();
      bool busy = false;
      // The last argument, 4, is how many log lines Asked waits for: the four GrantAndRestart
      // commands.
      List<string> asked = Asked( () => WithWindows( () => new CreateCommand { Owner = new string[0] }.Run(), form => {
        if ( !( form is WizardDialog ) ) { shown.Add( Close( form ) ); return; }
        // A click can open a modal box whose message loop lets the timer tick again. busy keeps
        // those ticks from re-entering the wizard branch, while message boxes are still closed and
        // recorded above.
        if ( busy ) return;
        busy = true;
        AbstractWizardPanel panel = All( form ).OfType<AbstractWizardPanel>().Single();
        // A panel seen on many ticks is recorded only when it differs from the last one recorded.
        if ( panels.LastOrDefault() != panel.GetType().Name ) panels.Add( panel.GetType().Name );
        // Any message box means a step went wrong. The wizard is then cancelled, and the non-empty
        // shown list fails the first assertion.
        if ( shown.Count > 0 ) Press( form, "Cancel" );
        else if ( panel is VirtualDirectoryPanel ) {
          Field<RadioButton>( panel, "radioButtonNewWebSite" ).Checked = true;
          Field<ComboBox>( panel, "comboBoxNewWebSite" ).Text = "ErpWizard";
          Field<TextBox>( panel, "textBoxPort" ).Text = "8090";
        } else if ( panel is SQLServerPanel ) {
          Field<ComboBox>( panel, "comboBoxServerName" ).Text = "(local)";
          panel.GetType().GetMethod( "SetNextPanel", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( panel, null );
          Field<RadioButton>( panel, "radioButtonSqlServerValidate" ).Checked = true;
          Field<TextBox>( panel, "textBoxUser" ).Text = "sa";
        } else if ( panel is InfoListPanel ) {
          // Keeps each item's text with its image key; below, a key other than "Success" marks a
          // step that did not finish.
          foreach ( ListViewItem item in Field<ListView>( panel, "listViewInfoList" ).Items ) steps[item.Text] = item.ImageKey;
          Press( form, "Finish" );
        }
        // No Next after Finish or after a message box, so the run ends instead of moving on.
        if ( !( panel is InfoListPanel ) && shown.Count == 0 ) Press( form, "Next" );
        busy = false;
      } ), 4 );

      Assert.Empty( shown );
      Assert.Equal( new[] { "WelcomePanel", "VirtualDirectoryPanel", "SQLServerPanel", "InfoListPanel" }, panels );
      // Every step is done but MSDTC's (Mono's ServiceController can't reach a Windows service).
      Assert.Equal( 8, steps.Count );
      Assert.Equal( new[] { "启动 Microsoft MSDTC 服务" }, steps.Where( s => s.Value != "Success" ).Select( s => s.Key ) );
      Assert.Equal( GrantAndRestart, asked );
      foreach ( string profile in new[] { "DomainProfile", "StandardProfile" } )
      {
        // GetValue returns null for a missing value, so a port that was not opened fails the Equal
        // on both profiles.
        Microsoft.Win32.RegistryKey ports = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\" + profile + @"\GloballyOpenPorts\List" );
        Assert.Equal( new[] { "80:TCP:*:Enabled:Web服务器(HTTP)", "8889:TCP:*:Enabled:IxmeTor Socket Port" }, new[] { ports.GetValue( "80:TCP" ), ports.GetValue( "8889:TCP" ) } );
      }
      // The port typed on VirtualDirectoryPanel, read back from the IIS configuration by the
      // site's name.
      Assert.Equal( 8090, IisConfig.GetWebSitePort( IisConfig.GetWebsiteId( "ErpWizard" ) ) );
      // The server and user chosen on the SQL Server panel reach Ioc.config; the SQL login choice
      // shows as integrated "False".
      Assert.Equal( new[] { "(local)", "False", "sa", "*" }, new[] { Parameter( "server" ), Parameter( "integrated" ), Parameter( "uid" ), Parameter( "pwd" ) } );
      Nii.JSON.JSONObject config = new Nii.JSON.JSONObject( File.ReadAllText( Path.Combine( root, "webserver", "db", "config.yap" ) ) );
      Assert.Equal( "False", config.optString( "IsHk" ) );
      Assert.Equal( "http://" + System.Net.Dns.GetHostName() + ":8090/", config.optString( "Host" ) );   // the new site's address
    }

    [Fact]   // The database page opens on the server of webserver\Ioc.config, (local) shown by this machine's name.
    public void TheServerTheDatabasePageOpensOnIsTakenAsLocal()
    {
      List<string> panels = new List<string>(), shown = new List<string>();
      string server = null;
      bool busy = false;
      WithWindows( () => new CreateCommand { Owner = new string[0] }.Run(), form => {
        if ( !( form is WizardDialog ) ) { shown.Add( Close( form ) ); return; }
        if ( busy ) return;
        busy = true;
        AbstractWizardPanel panel = All( form ).OfType<AbstractWizardPanel>().Single();
        if ( panels.LastOrDefault() != panel.GetType().Name ) panels.Add( panel.GetType().Name );
        // From the fourth panel on, or after any message box, the handler only ends the run:
        // Finish on the info list, Cancel anywhere else.
        if ( panels.Count == 4 || shown.Count > 0 ) Press( form, panel is InfoListPanel ? "Finish" : "Cancel" );
        else {
          if ( panel is VirtualDirectoryPanel ) {
            Field<RadioButton>( panel, "radioButtonUseExistWebSite" ).Checked = true;
            Field<RadioButton>( panel, "radioButtonNewVirtualDirectory" ).Checked = true;
            Field<ComboBox>( panel, "comboBoxExist" ).Text = "erplocal";
          } else if ( panel is SQLServerPanel ) {
            // Read before this handler changes anything on the page, so it is the value the page
            // opened with.
            server = Field<ComboBox>( panel, "comboBoxServerName" ).Text;
            Field<RadioButton>( panel, "radioButtonSqlServerValidate" ).Checked = true;
            Field<TextBox>( panel, "textBoxUser" ).Text = "sa";
          }
          Press( form, "Next" );
        }
        busy = false;
      } );

      Assert.Equal( Environment.MachineName, server );
      Assert.Empty( shown );
      Assert.Equal( new[] { "WelcomePanel", "VirtualDirectoryPanel", "SQLServerPanel", "InfoListPanel" }, panels );
    }

    [Fact]   // A port that a site holds among its several bindings, with a later site on another port.
    public void ANewSiteOnAPortAnotherSiteHoldsAmongItsBindingsIsRefused()
    {
      // The site is first made on 8097; a second binding, ":8098:", is then added through
      // DirectoryEntry. Port 8098 is therefore held only as that site's second binding, and
      // ErpAfter on 8099 comes after it.
      Website two = IisConfig.CreateWebSite( "ErpTwoPorts", Path.Combine( root, "webserver" ), 8097, "", true, "2.0" );
      System.DirectoryServices.DirectoryEntry site = new System.DirectoryServices.DirectoryEntry( "IIS://localhost/w3svc/" + two.Id );
      site.Properties["ServerBindings"].Add( ":8098:" );
      site.CommitChanges();
      Website after = IisConfig.CreateWebSite( "ErpAfter", Path.Combine( root, "webserver" ), 8099, "", true, "2.0" );
      List<string> shown = new List<string>();
      bool busy = false;
      WithWindows( () => new CreateCommand { Owner = new string[0] }.Run(), form => {
        // SingleOrDefault, because a message box holds no wizard panel. Any form without one is
        // closed and recorded.
        AbstractWizardPanel panel = All( form ).OfType<AbstractWizardPanel>().SingleOrDefault();
        if ( panel == null ) shown.Add( Close( form ) );
        else if ( !busy ) {
          busy = true;
          // && binds tighter than ||, so Next is pressed on the welcome page, and on the site page
          // only while no warning has appeared; every other case gets Cancel.
          bool next = panel is WelcomePanel || panel is VirtualDirectoryPanel && shown.Count == 0;
          if ( next && panel is VirtualDirectoryPanel ) {
            Field<RadioButton>( panel, "radioButtonNewWebSite" ).Checked = true;
            Field<ComboBox>( panel, "comboBoxNewWebSite" ).Text = "ErpClash";
            Field<TextBox>( panel, "textBoxPort" ).Text = "8098";
          }
          // pressed outside the timer's tick, which Mono does not run again until it returns: a later tick closes the warning
          form.BeginInvoke( (Action)( () => { Press( form, next ? "Next" : "Cancel" ); busy = false; } ) );
        }
      } );
      // The sites are removed before the assertion runs, so a failed assertion does not leave them
      // for later tests.
      IisConfig.DeleteRoot( two.Id );
      IisConfig.DeleteRoot( after.Id );
      // The wizard always has a panel and never enters shown, so exactly one recorded window means
      // the port warning alone.
      Assert.Equal( new[] { ResourceService.GetString( "IxmeTor.ConfigWizard.PortError.Text" ) }, shown );
    }

    [Fact]
    public void TheSilentInstallMakesTheSiteGrantsRestartsAndWritesTheLoginOfTheServerItIsGiven()
    {
      XmlDocument ioc = new XmlDocument();
      ioc.Load( Path.Combine( root, "webserver", "Ioc.config" ) );
      // The server is set to another value first, so the last assertion shows that the silent
      // install wrote the -SERVER value.
      ioc.SelectSingleNode( "configuration/components/component/parameters/server" ).InnerText = "elsewhere";
      ioc.Save( Path.Combine( root, "webserver", "Ioc.config" ) );
      List<string> shown = null;
      // shown is assigned inside the lambda because Asked takes an Action and gives back only the
      // log lines.
      Assert.Equal( GrantAndRestart, Asked( () => shown = Run( "-I", "-S", "-SERVER:(local)", "-W:ErpSilent", "-P:8091" ), 4 ) );
      Assert.Empty( shown );
      Assert.Equal( 8091, IisConfig.GetWebSitePort( IisConfig.GetWebsiteId( "ErpSilent" ) ) );
      Assert.Equal( "(local)", Parameter( "server" ) );
    }

    [Fact]
    public void ASqlServerThatIsNotInstalledHereStopsTheRunBeforeAnyStep()
    {
      // Precondition: this machine's name is accepted, so the refusal below concerns the
      // ".\SQLEXPRESS" instance and not the host.
      Assert.True( SqlConfig.CheckSqlServerNameExists( Environment.MachineName ) );
      Exception stop = Assert.Throws<Exception>( () => Run( "-I", "-S", "-SERVER:.\\SQLEXPRESS", "-W:ErpNone" ) );
      Assert.Equal( ResourceService.GetString( "IxmeTor.ConfigWizard.SqlServerNameIsNotExists.Text" ), stop.Message );
      // No site exists afterwards, which shows the check ran before any step.
      Assert.False( IisConfig.CheckWebSiteName( "ErpNone" ) );
    }

    [Fact]
    public void UninstallDeletesTheNamedSiteOrWhatTheLastInstallMade()
    {
      Run( "-I", "-S", "-W:ErpGone", "-P:8092" );
      Assert.True( IisConfig.CheckWebSiteName( "ErpGone" ) );
      Assert.Empty( Run( "-U", "-W:ErpGone" ) );
      Assert.False( IisConfig.CheckWebSiteName( "ErpGone" ) );

      // The second half installs a virtual directory into site 1 by id; -U with no names must then
      // remove it.
      Run( "-I", "-S", "-WID:1", "-V:erpdir" );
      Assert.Contains( "erpdir", IisConfig.GetVirtualDirectorysName( 1 ).Cast<string>() );
      Assert.Empty( Run( "-U" ) );
      Assert.DoesNotContain( "erpdir", IisConfig.GetVirtualDirectorysName( 1 ).Cast<string>() );
    }

    [Fact]
    public void TheQuestionMarkShowsTheUsageAndNothingElse()
    {
      // Single also asserts that the usage is the only window shown.
      Assert.Contains( "-SERVER:sqlservername", Assert.Single( Run( "-?" ) ) );
    }

    [Fact]
    public void SwitchesTakeADashOrSlashInAnyCaseAndTheirValuesFollowAColon()
    {
      RegexArgs args = new RegexArgs( new[] { "/i", "-S", "-w:Erp", "/P:8080", "-h:erp.example", "-SERVER:(local)", "-uid:sa", "/PWD:pw" } );
      Assert.True( args.BoolI && args.BoolS && !args.BoolU );
      // A switch that was not given, here WID, reads as an empty string.
      Assert.Equal( new[] { "Erp", "8080", "erp.example", "(local)", "sa", "pw", "" }, new[] { args.StringW, args.Port, args.StringH, args.StringSERVER, args.StringUID, args.StringPWD, args.WID } );
    }

    [Fact]
    public void ANewSiteOnPortZeroIsBoundToTheFreePortItGets()
    {
      // Port 0 asks for any free port; the site must report that port, not 80, both on the
      // returned object and through IIS.
      Website site = IisConfig.CreateWebSite( "ErpFree", Path.Combine( root, "webserver" ), 0, "", true, "2.0" );
      Assert.NotEqual( 80, site.Port );
      Assert.Equal( site.Port, IisConfig.GetWebSitePort( site.Id ) );
      IisConfig.DeleteRoot( site.Id );
    }

    /// <summary>
    /// A minimal action: its id doubles as its title, NextId names a step to jump to, and Do throws
    /// when fails is set, so the controller's error path runs.
    /// </summary>
    class Step : ActionBase
    {
      readonly bool fails;

      public Step( string id, string next, bool fails = false ) : base( new Framework.Kernel.Properties() ) { Id = Title = id; NextId = next; this.fails = fails; }

      public override void Do() { if ( fails ) throw new InvalidOperationException( Id ); }
    }

    [Fact]
    public void TheInstallGoesOnAfterAFailedStepAndJumpsToTheNextIdAStepNames()
    {
      // The log goes under the fixture's root and is deleted with it.
      InstallerController controller = new InstallerController( Path.Combine( root, "test.log" ) );
      List<string> done = new List<string>();
      // Each entry holds the id, the index, "/", the total, and "!" when a message came with it.
      // For example, "a0/4!" is step a, failing at index 0 of 4.
      controller.Done += ( sender, e ) => done.Add( ( (IAction)sender ).Id + e.ActionIndex + "/" + e.TotalActions + ( string.IsNullOrEmpty( e.Message ) ? "" : "!" ) );
      foreach ( Step step in new[] { new Step( "a", null, true ), new Step( "b", "d" ), new Step( "c", null ), new Step( "d", null ) } ) controller.AddAction( step );
      controller.Install();
      Assert.True( controller.ErrorOccuredDuringInstallation );
      // a fails, yet the install goes on to b. b names d, so c (index 2) is skipped and d reports
      // index 3 of 4.
      Assert.Equal( new[] { "a0/4!", "b1/4", "d3/4" }, done );
    }
  }
}
