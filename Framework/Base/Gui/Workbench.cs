using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Framework.Kernel;

namespace Framework.Base.Gui
{
  public static class WorkbenchSingleton
  {
    public static DefaultWorkbench Workbench { get; internal set; }

    public static Form MainForm { get { return (Form)Workbench; } }

    /// <summary>Runs the commands under /Framework/Workbench/AutoStart, then builds the main window.</summary>
    public static Form InitializeWorkbench()
    {
      foreach ( ICommand command in AddInTree.BuildItems( "/Framework/Workbench/AutoStart", null, false ) ) command.Run();
      Workbench = new DefaultWorkbench();
      return MainForm;
    }
  }

  public interface IWorkbench
  {
    MenuStrip TopMenu { get; }
    ToolStrip[] ToolBars { get; }
    IWorkbenchWindow ActiveWorkbenchWindow { get; }
    event EventHandler ActiveWorkbenchWindowChanged;
    List<IViewContent> ViewContentCollection { get; }
    void ShowView( IViewContent content );
    PadDescriptor GetPad( Type type );
  }

  public interface IWorkbenchWindow
  {
    IBaseViewContent ActiveViewContent { get; }
    string Title { get; set; }
    void SelectWindow();
  }

  /// <summary>
  /// The main window: menu from /Framework/Workbench/MainMenu, one toolbar per codon under
  /// /Framework/Workbench/ToolBar, views as tabs (double-click a tab to close it), pads from
  /// /Framework/Workbench/Pads in a docked tab strip below, and the status bar.
  /// </summary>
  public class DefaultWorkbench : Form, IWorkbench
  {
    readonly TabControl windows = new TabControl { Dock = DockStyle.Fill };
    readonly TabControl padArea = new TabControl { Dock = DockStyle.Bottom, Height = 200, Visible = false };
    readonly List<PadDescriptor> pads = new List<PadDescriptor>();
    IWorkbenchWindow lastActive;

    public MenuStrip TopMenu { get; private set; }
    public ToolStrip[] ToolBars { get; private set; }
    public List<IViewContent> ViewContentCollection { get; private set; }
    public event EventHandler ActiveWorkbenchWindowChanged;

    /// <summary>It is the singleton's workbench before its menus and toolbars are built, as their builders may subscribe to it.</summary>
    public DefaultWorkbench()
    {
      WorkbenchSingleton.Workbench = this;
      Text = StringParser.Parse( "${res:MainWindow.Title}" );
      Icon = ResourceService.GetIcon( "Icons.16x16.Main" );
      Size = new Size( 1024, 720 );
      ViewContentCollection = new List<IViewContent>();
      TopMenu = new MainMenu();
      TopMenu.Items.AddRange( MenuService.CreateItems( null, AddInTree.GetTreeNode( "/Framework/Workbench/MainMenu", false ), TopMenu ) );
      ToolBars = ToolbarService.CreateToolbars( null, "/Framework/Workbench/ToolBar" );
      StatusStrip status = new StatusStrip();
      StatusBarService.Attach( status );
      AddInTreeNode padNode = AddInTree.GetTreeNode( "/Framework/Workbench/Pads", false );
      if ( padNode != null )
        foreach ( Codon codon in padNode.Codons )
          pads.Add( new PadDescriptor( (AbstractPadContent)codon.BuildItem( this ), StringParser.Parse( codon.Properties.Get( "label", codon.Id ) ), padArea ) );
      Splitter splitter = new Splitter { Dock = DockStyle.Bottom };
      padArea.VisibleChanged += delegate { splitter.Visible = padArea.Visible; };
      Controls.AddRange( new Control[] { windows, splitter, padArea, status } );
      for ( int i = ToolBars.Length - 1; i >= 0; i-- ) Controls.Add( ToolBars[i] );
      Controls.Add( TopMenu );
      MainMenuStrip = TopMenu;
      windows.SelectedIndexChanged += delegate { OnActiveWindowChanged(); };
      windows.MouseDoubleClick += delegate( object s, MouseEventArgs e ) {
        for ( int i = 0; i < windows.TabCount; i++ )
          if ( windows.GetTabRect( i ).Contains( e.Location ) ) CloseWindow( (WorkbenchWindow)windows.TabPages[i] );
      };
    }

    /// <summary>The main menu takes its mnemonics with Alt alone, as Windows' does: Mono's opened a menu on a letter typed
    /// where no control takes it (a grid's read-only cell), and the next letters chose its items.</summary>
    class MainMenu : MenuStrip
    {
      protected override bool ProcessMnemonic( char charCode ) { return ( ModifierKeys & Keys.Alt ) != 0 && base.ProcessMnemonic( charCode ); }
    }

    public IWorkbenchWindow ActiveWorkbenchWindow { get { return windows.SelectedTab as IWorkbenchWindow; } }

    public void ShowView( IViewContent content )
    {
      WorkbenchWindow window = new WorkbenchWindow( content );
      ViewContentCollection.Add( content );
      windows.TabPages.Add( window );
      window.SelectWindow();
      OnActiveWindowChanged();
    }

    public void CloseWindow( WorkbenchWindow window )
    {
      if ( !SaveChanges( window.Content ) ) return;
      ViewContentCollection.Remove( window.Content );
      windows.TabPages.Remove( window );
      window.Content.Dispose();
      window.Dispose();
      OnActiveWindowChanged();
    }

    void OnActiveWindowChanged()
    {
      if ( ActiveWorkbenchWindow == lastActive ) return;
      lastActive = ActiveWorkbenchWindow;
      if ( ActiveWorkbenchWindowChanged != null ) ActiveWorkbenchWindowChanged( this, EventArgs.Empty );
    }

    public PadDescriptor GetPad( Type type )
    {
      return pads.Find( pad => type.IsInstanceOfType( pad.PadContent ) );
    }

    /// <summary>A changed view asks to be saved before it closes: yes saves it (false where the save is refused), no drops the changes.</summary>
    static bool SaveChanges( IViewContent content )
    {
      IModifable view = content.Control as IModifable;
      if ( view == null || !view.IsDirty ) return true;
      content.WorkbenchWindow.SelectWindow();
      return !MessageService.AskQuestion( "${res:MainWindow.SaveChangesMessage}" ) || view.SaveRecord();
    }

    /// <summary>File > Exit: each changed view is asked for; a refused save keeps the window open.</summary>
    protected override void OnFormClosing( FormClosingEventArgs e )
    {
      foreach ( IViewContent content in ViewContentCollection.ToArray() )
        if ( !e.Cancel && !SaveChanges( content ) ) e.Cancel = true;
      base.OnFormClosing( e );
    }

    protected override void OnFormClosed( FormClosedEventArgs e )
    {
      foreach ( IViewContent content in ViewContentCollection.ToArray() ) content.Dispose();
      base.OnFormClosed( e );
    }
  }

  /// <summary>A tab holding one view content.</summary>
  public class WorkbenchWindow : TabPage, IWorkbenchWindow
  {
    public readonly IViewContent Content;

    public WorkbenchWindow( IViewContent content )
    {
      Content = content;
      Title = content.TitleName;
      content.WorkbenchWindow = this;
      content.Control.Dock = DockStyle.Fill;
      Controls.Add( content.Control );
    }

    public IBaseViewContent ActiveViewContent { get { return Content; } }

    /// <summary>Shown parsed, so a title may hold ${res:...} tags.</summary>
    public string Title { get { return Text; } set { Text = StringParser.Parse( value ); } }

    public void SelectWindow()
    {
      TabControl tabs = Parent as TabControl;
      if ( tabs != null ) tabs.SelectedTab = this;
    }
  }

  public class PadDescriptor
  {
    public readonly AbstractPadContent PadContent;
    readonly TabPage page;

    public PadDescriptor( AbstractPadContent content, string title, TabControl area )
    {
      PadContent = content;
      page = new TabPage( title );
      content.Control.Dock = DockStyle.Fill;
      page.Controls.Add( content.Control );
      area.TabPages.Add( page );
    }

    public void BringPadToFront()
    {
      page.Parent.Visible = true;
      ( (TabControl)page.Parent ).SelectedTab = page;
    }
  }

  /// <summary>File > Exit: closes the main window.</summary>
  public class ExitCommand : AbstractMenuCommand
  {
    public override void Run() { WorkbenchSingleton.MainForm.Close(); }
  }
}
