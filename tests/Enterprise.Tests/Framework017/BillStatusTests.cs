using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;
using static Enterprise.Tests.BasicDataImport.Ui;
using static Enterprise.Tests.Framework017.StockBillTests;

namespace Enterprise.Tests.Framework017
{
  // The order's status control, 审核 on the card after saves and 修改, the journal's 结案, 联查 and status
  // filter, the main tool bar's 库存 (物料数量) on a card's line.
  [Collection( "Kernel" )]
  public class BillStatusTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public BillStatusTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
      Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>Selects the rows of a bill in a journal.</summary>
    static void Select( Journal list, int bill )
    {
      int[] lines = Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Where( r => (int)list.Grid[r, "parent_id"] == bill ).ToArray();
      list.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
    }

    /// <summary>A journal of the 供应链 menu, its filter dialog's rows (field, operator, value, logic, type) set to rows;
    /// the dialog keeps the last rows per journal.</summary>
    static Journal Open( string id, params object[][] rows )
    {
      var filter = new Modal<FilterDialog>( d => {
        var where = (DataTable)( (global::DevExpress.XtraGrid.GridControl)d.Controls.Find( "gridWhere", true ).Single() ).DataSource;
        where.Clear();
        foreach ( object[] row in rows ) where.Rows.Add( row );
        foreach ( RadioButton all in AllControls( d ).OfType<RadioButton>().Where( r => r.Text == "全部" ) ) all.Checked = true;
        ( (Button)d.AcceptButton ).PerformClick();
      } );
      Ui.MenuItem( "017.bill.addin", "/Framework/Workbench/MainMenu/Bill", id ).PerformClick();
      filter.Check();
      return Assert.IsType<Journal>( Active );
    }

    static bool CheckEnabled( Control card ) => Item( card, "ToolStripCheckBill" ).Enabled;

    [Fact]
    public void TheOrdersStatusShowsOnceSavedAndTurnsCheckedOnCheck()
    {
      Click( Open( "poordList" ), "ButtonNew" );
      var status = Find<Framework.Rails.Gui.Controls.StatusControl>( Active, "status" );
      Assert.False( status.Visible );   // a new bill has no status yet
      PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      status = Find<Framework.Rails.Gui.Controls.StatusControl>( card, "status" );
      Assert.True( status.Visible && status.IsHandleCreated );
      Assert.Equal( "打开", status.ToString() );
      var picture = status.Controls.OfType<Framework.WinControls.StatusImage>().Single();
      System.Drawing.Image open = picture.Image;
      Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) );
      Assert.Equal( "CK", status.Value );
      Assert.True( status.Visible );
      Assert.NotSame( open, picture.Image );
      // the title pane's status picture sits at its right edge, clear of the centred title
      var title = Find<Framework.WinControls.PaneControl.TitlePane>( card, "Title" );
      Control mark = title.Controls["picBoxStatus"];
      Assert.True( mark.Visible );
      Assert.Equal( title.Width, mark.Right );
      Assert.True( mark.Left > title.Width / 2 - 62 + TextRenderer.MeasureText( title.Title, title.Font ).Width );
      // the shipped status pictures are opaque and differ per status
      foreach ( string set in new[] { "Icons.24x24.Status.", "BillStatus." } ) {
        var colours = new[] { "Open", "Check", "Close", "Cancel" }.Select( s => Pixel( set + s ) ).ToList();
        Assert.All( colours, c => Assert.Equal( 255, c.A ) );
        Assert.Equal( 4, colours.Distinct().Count() );
      }
    }

    // 作废 in the order's status control marks the card's title at once, as its 审核 does (not only after 刷新).
    [Fact]
    public void VoidingAnOrderInItsStatusControlMarksItsTitle()
    {
      PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      var status = Find<Framework.Rails.Gui.Controls.StatusControl>( card, "status" );
      Control mark = Find<Framework.WinControls.PaneControl.TitlePane>( card, "Title" ).Controls["picBoxStatus"];
      Assert.False( mark.Visible );
      Control voiding = status.Controls.OfType<Framework.WinControls.RibbonButton>().Single( b => b.Text == "作废" );
      Ui.Boxes( () => typeof( Control ).GetMethod( "OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( voiding, new object[] { EventArgs.Empty } ) );
      Assert.Equal( "CE", status.Value );
      Assert.True( mark.Visible );
    }

    static System.Drawing.Color Pixel( string image )
    {
      using ( var b = new System.Drawing.Bitmap( System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "data", "resources", image + ".png" ) ) )
        return b.GetPixel( b.Width / 2, b.Height / 2 );
    }

    // 删除 in the journal on two orders, the focused one open and the other checked, deletes neither.
    [Fact]
    public void DeleteInTheJournalRefusesASelectionHoldingACheckedOrder()
    {
      int open = PurchaseOrder();
      int done = PurchaseOrder();
      Ui.Boxes( () => Click( Active, "ToolStripCheckBill" ) );
      Journal list = Open( "poordList" );
      int[] lines = Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Where( r => (int)list.Grid[r, "parent_id"] == open || (int)list.Grid[r, "parent_id"] == done ).ToArray();
      list.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
      Ui.Boxes( Ui.MenuItem( "017.addin", "/Framework/Workbench/ToolBar/Record", "Delete" ).PerformClick );
      Assert.Equal( 2L, Convert.ToInt64( Scalar( "SELECT COUNT(*) FROM POOrder WHERE id IN (" + open + "," + done + ")" ) ) );
    }

    [Fact]
    public void CheckOnTheCardFollowsHowTheBillWasOpened()
    {
      int order = PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      Assert.True( CheckEnabled( card ) );   // saved once
      Assert.True( card.SaveRecord(), Status );
      Assert.True( CheckEnabled( card ) );   // saved twice
      // 修改 from the journal reuses the open card: editable, 审核 on.
      Journal list = Open( "poordList" );
      Select( list, order );
      Click( list, "ButtonEdit" );
      Assert.Same( card, Active );
      Assert.True( CheckEnabled( card ) );
      Assert.False( card.ReadOnly );
      // A double-click only views the bill: read-only, 审核 off (the journal's 审核 acts on it).
      list = Open( "poordList" );
      Select( list, order );
      typeof( Control ).GetMethod( "OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( list.Grid, new object[] { EventArgs.Empty } );
      Assert.Same( card, Active );
      Assert.True( card.ReadOnly );
      Assert.False( CheckEnabled( card ) );
      // 修改 again makes it editable with 审核 on.
      Select( list, order );
      Click( list, "ButtonEdit" );
      Assert.False( card.ReadOnly );
      Assert.True( CheckEnabled( card ) );
    }

    [Fact]
    public void ClosingACheckedReceiptKeepsWhatItsCheckPosted()
    {
      int order = PurchaseOrder();
      InBillCardView receipt = Receipt( order );
      Click( receipt, "ToolStripCheckBill" );
      double b01 = Stock( "B01" );
      Journal list = Open( "winList" );
      Select( list, receipt.Id );
      Ui.Boxes( () => Click( list, "ButtonClose" ) );
      Assert.Equal( "CO", Rows( "SELECT status FROM ICStockBill WHERE id = " + receipt.Id )[0] );
      Assert.Equal( b01, Stock( "B01" ) );
      Assert.Equal( new[] { "CO|10" }, Rows( "SELECT o.status, e.commitQty FROM POOrder o JOIN POOrderEntry e ON e.parent_id = o.id WHERE e.entryID = 1 AND o.id = " + order ) );
    }

    /// <summary>The bill ids of the journals the 联查 window shows, by its tab's caption.</summary>
    static Dictionary<string, int[]> Linked( Journal list, int bill )
    {
      Select( list, bill );
      Click( list, "ButtonLink" );
      Form link = Application.OpenForms.OfType<LinkBillForm>().Single();
      Assert.All( AllControls( link ).OfType<Journal>(), j => Assert.Equal( j.Parent.ClientSize, j.Size ) );   // each list fills its pane
      var shown = AllControls( link ).OfType<Journal>().ToDictionary( j => j.Parent.Parent.Text, j => j.DataSet.Tables[0].Rows.Cast<DataRow>().Select( r => (int)r["parent_id"] ).Distinct().ToArray() );
      link.Close();
      return shown;
    }

    [Fact]
    public void LinkedBillsOfAnOrderAndOfAReceipt()
    {
      int order = PurchaseOrder();
      InBillCardView receipt = Receipt( order );
      Assert.Equal( new[] { receipt.Id }, Linked( Open( "poordList" ), order )["外购入库单"] );
      Assert.Equal( new[] { order }, Linked( Open( "winList" ), receipt.Id )["采购订单"] );
    }

    [Fact]   // 联查 of an order received in two receipts listed only the first (Journal took the first receipt found)
    public void LinkedBillsOfAnOrderReceivedInTwoReceiptsAreBoth()
    {
      int order = PurchaseOrder();
      int first = Receipt( order ).Id, second = Receipt( order ).Id;
      Assert.Equal( new[] { first, second }, Linked( Open( "poordList" ), order )["外购入库单"].OrderBy( id => id ) );
    }

    [Fact]
    public void TheJournalFiltersByStatus()
    {
      int open = PurchaseOrder();
      int check = PurchaseOrder();
      Ui.Boxes( () => Click( Active, "ToolStripCheckBill" ) );
      // 过滤: the status field is offered (the field list, and the dialog's 单据状态 choice over it); 已审核 chosen.
      var filter = new Modal<FilterDialog>( d => {
        var grid = (global::DevExpress.XtraGrid.GridControl)d.Controls.Find( "gridWhere", true ).Single();
        var fields = ( (global::DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView ).Columns.Cast<global::DevExpress.XtraGrid.Columns.GridColumn>()
          .Select( c => c.ColumnEdit ).OfType<global::DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit>().First().DataSource as IEnumerable<ItemData<Nii.JSON.JSONObject>>;
        Assert.Contains( "状态", fields.Select( f => f.Caption ) );
        ( (DataTable)grid.DataSource ).Clear();
        AllControls( d ).OfType<RadioButton>().Single( r => r.Text == "已审核" ).PerformClick();
        ( (Button)d.AcceptButton ).PerformClick();
      } );
      Ui.MenuItem( "017.bill.addin", "/Framework/Workbench/MainMenu/Bill", "poordList" ).PerformClick();
      filter.Check();
      Journal list = Assert.IsType<Journal>( Active );
      int[] bills = list.DataSet.Tables[0].Rows.Cast<DataRow>().Select( r => (int)r["parent_id"] ).ToArray();
      Assert.Contains( check, bills );
      Assert.DoesNotContain( open, bills );
      Assert.All( list.DataSet.Tables[0].Rows.Cast<DataRow>(), r => Assert.Equal( "CK", r["status"] ) );
      Open( "poordList" );   // the dialog next shows all bills again
    }

    [Fact]
    public void BeforeInitialisationEndsBillsAreCheckedOnTheCardAndInTheJournal()
    {
      Exec( "UPDATE config SET val = '0' WHERE name IN ('Period.CurrentYear', 'Period.CurrentPeriod')" );   // a new account set's
      try {
        int journal = PurchaseOrder();
        int card = PurchaseOrder();
        Assert.Empty( Ui.Boxes( () => Click( Active, "ToolStripCheckBill" ) ) );
        Journal list = Open( "poordList" );
        Select( list, journal );
        Ui.Boxes( () => Click( list, "ButtonCheck" ) );
        Assert.Equal( new[] { "CK", "CK" }, new[] { card, journal }.Select( id => Rows( "SELECT status FROM POOrder WHERE id = " + id )[0] ) );
      }
      finally { TodaysPeriod(); }
    }

    [Fact]
    public void TheStockToolShowsTheStockOfTheCurrentLinesItem()
    {
      InBillCardView receipt = Receipt( PurchaseOrder() );
      Click( receipt, "ToolStripCheckBill" );
      var grid = Find<Framework.Rails.Gui.Controls.FlexGrid>( receipt, "List" );
      int line = Enumerable.Range( 1, grid.Rows.Count - 1 ).First( r => grid[r, "item_number"] as string == "B01" );
      grid.Select( line, 0 );
      // 库存 on the main tool bar (SearchItemQtyCount).
      ToolStripItem tool = AllControls( WorkbenchSingleton.MainForm ).OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == "SearchItemQtyCount" );
      string[] shown = Ui.Boxes( () => tool.PerformClick() );
      Assert.Single( shown );
      Assert.Contains( "B01", shown[0] );
      Assert.Contains( "原料仓: " + Stock( "B01" ), shown[0] );
    }
  }
}
