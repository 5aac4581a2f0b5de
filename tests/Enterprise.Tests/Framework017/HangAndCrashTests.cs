using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // BOM where-used on an item whose id is its group's id, the stock-check dialog collected after it closed,
  // and a click on 反确认 in the list of the production tasks' 确认 and on the first item of the main tool bar's 新增 list;
  // BOM合法性检查's 嵌套检查 where no BOM nests.
  [Collection( "Kernel" )]
  public class HangAndCrashTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public HangAndCrashTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      ProductionBillTests.Seed();
    }

    public void Dispose() { Ui.Close( bench ); }

    static T Field<T>( object o, string name ) => (T)o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );

    /// <summary>Runs act on this (the windows') thread, failing it if it has not ended within the seconds given.</summary>
    static void Within( int seconds, Action act )
    {
      Thread ui = Thread.CurrentThread;
      object gate = new object();
      bool done = false, late = false;
      using ( new System.Threading.Timer( _ => { lock ( gate ) if ( !done ) { late = true; ui.Abort(); } }, null, seconds * 1000, Timeout.Infinite ) ) {
        try { act(); lock ( gate ) done = true; } catch ( ThreadAbortException ) { Thread.ResetAbort(); }
      }
      Assert.False( late, "still running after " + seconds + " s" );
    }

    /// <summary>The where-used view: the menu item opens it, or its 过滤 filters it again; its criteria dialog given the
    /// groups picked and the number range.</summary>
    static Control WhereUsed( string id, Control view, string groups, string first, string last )
    {
      var modal = new Modal<BomSLevelUnQueryFilterForm>( form => {
        BomTests.Set( form, "_lstItemCatalogIds", new StringBuilder( groups ) );
        BomTests.Set( form, "_strFirstItemNumber", first );
        BomTests.Set( form, "_strLastItemNumber", last );
        Ui.Find<Button>( form, "btnOK" ).PerformClick();
      } );
      if ( view == null ) BomTests.Run( id ); else Ui.Click( view, "tsBtnFilter" );
      modal.Check();
      return WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    static DataTable Grid( Control view, string grid ) => (DataTable)Field<C1FlexGrid>( view, grid ).DataSource;

    /// <summary>A left click on the tree's node of that number; the BOMs the detail grid lists.</summary>
    static string[] Click( Control view, string number )
    {
      TreeView tree = Field<TreeView>( view, "treeViewLeft" );
      TreeNode node = tree.Nodes.Find( number, true ).Single();
      view.GetType().GetMethod( "NodeItemClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( view, new object[] { tree, new TreeNodeMouseClickEventArgs( node, MouseButtons.Left, 1, 0, 0 ) } );
      return Grid( view, "c1FlexGridDetail" )?.Rows.Cast<DataRow>().Select( r => r["BOM单编号"].ToString() ).ToArray();
    }

    [Fact]
    public void WhereUsedBuildsItsTreeOnceWhereAnItemHasItsGroupsId()
    {
      // Group HG and its item HGC share one id; HGP's BOM holds HGC.
      int id = 1 + Math.Max( Scalar( "SELECT ISNULL(MAX(id), 0) FROM item" ), Scalar( "SELECT ISNULL(MAX(id), 0) FROM itemGroup" ) );
      Exec( "INSERT INTO itemGroup (id, number, name, parentID, detail, itemClass_id) VALUES (" + id + ", 'HG', '组', 0, 0, 4)" );
      Exec( "INSERT INTO item (id, number, name, itemGroup_id, erpCls_id) VALUES (" + id + ", 'HGC', '子项', " + id + ", 0), (" + ( id + 1 ) + ", 'HGP', '父项', " + id + ", 0)" );
      BomTests.Bom( "HGB", id + 1, id );
      foreach ( string where in new[] { "BomSLevelWhereUseCheck", "BomMLevelWhereUseCheck" } ) {
        Control view = null;
        foreach ( string[] criteria in new[] { new[] { "", "", "" }, new[] { id.ToString(), "", "" }, new[] { "", "HGC", "HGC" } } ) {
          Within( 60, () => view = WhereUsed( where, view, criteria[0], criteria[1], criteria[2] ) );
          TreeNode item = Field<TreeView>( view, "treeViewLeft" ).Nodes.Find( "HGC", true ).Single();
          Assert.Equal( "HG", item.Parent.Name );
          // The group's node is no item: a click on it changes nothing; a click on the item shows the BOM holding it.
          Field<C1FlexGrid>( view, "c1FlexGridMain" ).DataSource = null;
          Assert.Null( Click( view, "HG" ) );
          Assert.Null( Grid( view, "c1FlexGridMain" ) );
          Assert.Equal( new[] { "HGB" }, Click( view, "HGC" ) );
          Assert.Equal( "HGC", Grid( view, "c1FlexGridMain" ).Rows[0]["物料代码"] );
          Field<C1FlexGrid>( view, "c1FlexGridDetail" ).DataSource = null;
        }
      }
    }

    [Fact]
    public void TheNestingCheckOfBomsNestingNoneShowsItsMessageAndEmptyGrids()
    {
      // This class's BOMs (Seed's BOM1, HGB) nest nothing.
      BomTests.Check<NestedCheckForm>( "rdBtnNestedCheck", form => {
        Assert.Equal( "嵌套检查未发现存在嵌套的BOM单。", Field<Label>( form, "lblResultInfo" ).Text );
        Assert.Equal( new[] { 0, 0 }, new[] { "gridMaster", "gridDetail" }.Select( g => Field<DataGridView>( form, g ).Rows.Count ) );
      } );
    }

    [Fact]
    public void TheStockCheckDialogIsDisposedOnceClosedSoACollectionLeavesTheClientAlive()
    {
      SelCheckStockForm shown = null;
      EventHandler idle = delegate { shown = shown ?? Application.OpenForms.OfType<SelCheckStockForm>().FirstOrDefault(); };
      Application.Idle += idle;
      try { ProductionBillTests.Snapshot( ProductionBillTests.CheckProcess(), "K2" ); } finally { Application.Idle -= idle; }
      // Left undisposed, the dialog stays among the main window's owned forms until the finalizer resets its Owner.
      Assert.True( shown.IsDisposed );
      Assert.DoesNotContain( shown, bench.OwnedForms );
      GC.Collect();
      GC.WaitForPendingFinalizers();
      Application.DoEvents();
    }

    static void Send( Control c, int message, Point at ) =>
      typeof( Control ).GetMethod( "WndProc", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { Message.Create( c.Handle, message, message == 0x0201 ? (IntPtr)1 : IntPtr.Zero, (IntPtr)( at.Y << 16 | at.X ) ) } );

    /// <summary>The pointer comes onto the button's arrow, presses it, and takes its time (the tool bar's tips come after
    /// 500 ms) to the item in the opened list, which it clicks once: no tip may lie there to take the click.</summary>
    static void ClickSlowly( ToolStripSplitButton button, ToolStripItem item )
    {
      var arrow = new Point( button.Bounds.Right - 4, button.Bounds.Y + button.Height / 2 );
      Cursor.Position = button.Owner.PointToScreen( arrow );
      foreach ( int message in new[] { 0x0200, 0x0201, 0x0202 } ) Send( button.Owner, message, arrow );
      DateTime until = DateTime.Now.AddSeconds( 1.5 );
      while ( DateTime.Now < until ) { Application.DoEvents(); Thread.Sleep( 20 ); }
      Assert.True( button.DropDown.Visible );
      ToolTip tips = Field<ToolTip>( button.Owner, "tooltip_window" );
      Assert.False( tips != null && Field<Control>( tips, "tooltip_window" ).Visible, "a tip lies over the opened list" );
      var at = new Point( item.Bounds.X + 10, item.Bounds.Y + item.Height / 2 );
      foreach ( int message in new[] { 0x0200, 0x0201, 0x0202 } ) Send( button.DropDown, message, at );
      Application.DoEvents();
    }

    [Fact]
    public void UnconfirmInTheConfirmsListTakesTheFirstClick()
    {
      Exec( "INSERT INTO item (number, name, unit_id, secUnit_id, secCoefficient) VALUES ('T32', '支架', 1, 0, 0)" );
      Exec( "INSERT INTO ICMO (number, bill_on, type, tranType, status, FStatus, checkStatus, children, rubric, cancellation, item_id, qty, auxQty) SELECT 'MO32', CURDATE(), 'ICMO', 85, 'OP', 2, 1, 0, 0, 0, id, 5, 5 FROM item WHERE number = 'T32'" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "icmoList" ).PerformClick();
      IcmoJournal journal = Assert.IsType<IcmoJournal>( Ui.Active );
      var grid = (C1FlexGrid)journal.Grid;
      grid.Row = Enumerable.Range( 1, grid.Rows.Count - 1 ).Single( r => (string)grid[r, "number"] == "MO32" );
      Ui.Boxes( () => ClickSlowly( (ToolStripSplitButton)Ui.Item( journal, "ToolStripConfirm" ), Ui.Item( journal, "ToolStripUnConfirm" ) ) );
      Assert.Equal( "1", Rows( "SELECT FStatus FROM ICMO WHERE number = 'MO32'" ).Single() );
    }

    [Fact]
    public void TheFirstItemOfNewsListTakesTheFirstClick()
    {
      var create = (ToolStripSplitButton)WorkbenchSingleton.Workbench.ToolBars.Single( b => b.Items.ContainsKey( "Save" ) ).Items["NewRecord"];
      string tip = create.ToolTipText;
      ToolStripItem first = create.DropDownItems[0];
      ClickSlowly( create, first );
      // The item opened its view, which the button now repeats; closed, the button has its tip again.
      Assert.False( create.DropDown.Visible );
      Assert.Equal( first.Text, create.Text );
      Assert.NotNull( WorkbenchSingleton.Workbench.ActiveWorkbenchWindow );
      Assert.Equal( tip, create.ToolTipText );
    }
  }
}
