using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;
using static Enterprise.Tests.BasicDataImport.Ui;
using static Enterprise.Tests.Framework017.StockBillTests;

namespace Enterprise.Tests.Framework017
{
  // 审核 chosen in the order's status control, read-only and checked cards, the journal's 反结案 of a receipt,
  // BOM单 from the menu over a card holding a checked BOM; a bill opened from its journal is clean until edited;
  // a card's 下张/上张 lock the bill loaded as opening it does.
  [Collection( "Kernel" )]
  public class BillLockTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public BillLockTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
      Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    static void Call( Control c, string method, EventArgs e ) => typeof( Control ).GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { e } );

    /// <summary>A tool of the main window's record tool bar (保存, 刷新, ...).</summary>
    internal static void Tool( string id ) => AllControls( WorkbenchSingleton.MainForm ).OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == id ).PerformClick();

    /// <summary>The rows of a bill chosen in a journal.</summary>
    static Journal Chosen( string journal, int bill )
    {
      Journal list = OpenJournal( journal );
      int[] lines = Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Where( r => (int)list.Grid[r, "parent_id"] == bill ).ToArray();
      list.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
      return list;
    }

    /// <summary>The title pane's status mark: its picture while shown, else null.</summary>
    static object Mark( CardView card )
    {
      var mark = (PictureBox)Find<Framework.WinControls.PaneControl.TitlePane>( card, "Title" ).Controls["picBoxStatus"];
      return mark.Visible ? mark.Image : null;
    }

    /// <summary>A digit typed into a cell of the card's grid: whether the cell opened its editor (it is then left).</summary>
    static bool Takes( CardView card, int row, string col )
    {
      var grid = Find<C1FlexGrid>( card, "List" );
      grid.Select( row, grid.Cols[col].Index );
      Call( grid, "OnKeyPress", new KeyPressEventArgs( '7' ) );
      TextBox box = grid.Controls.OfType<TextBox>().SingleOrDefault();
      if ( box != null ) Call( box, "OnKeyDown", new KeyEventArgs( Keys.Escape ) );
      return box != null;
    }

    [Fact]
    public void CheckChosenInTheStatusControlPostsAsTheCardsCheckAndMarksTheTitle()
    {
      Exec( "UPDATE item SET orderPrice = 0" );
      int order = PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      var status = Find<Framework.Rails.Gui.Controls.StatusControl>( card, "status" );
      Control check = status.Controls.OfType<Framework.WinControls.RibbonButton>().Single( b => (string)b.Tag == "CK" );
      string[] asked = Boxes( () => Call( check, "OnClick", EventArgs.Empty ) );
      Assert.Equal( new[] { "确认审核该单据吗？" }, asked );
      Assert.Equal( "CK", status.Value );
      Assert.Equal( new[] { "CK|1" }, Rows( "SELECT status, checkStatus FROM POOrder WHERE id = " + order ) );
      Assert.Equal( new[] { "B01|5.000000", "B02|2.500000" }, Rows( "SELECT number, orderPrice FROM item WHERE number IN ('B01', 'B02') ORDER BY number" ) );
      Assert.Same( ResourceService.GetBitmap( "BillStatus.Check" ), Mark( card ) );
      // the journal's 结案, then 刷新 of the open card: the title shows the closed bill
      Boxes( () => Click( Chosen( "poordList", order ), "ButtonClose" ) );
      for ( Control c = card; c != null; c = c.Parent ) ( c as WorkbenchWindow )?.SelectWindow();   // its tab
      Assert.Same( card, Active );
      Tool( "RefreshData" );
      Assert.Same( ResourceService.GetBitmap( "BillStatus.Close" ), Mark( card ) );
    }

    [Fact]
    public void ADoubleClickedBillAndACheckedBillRefuseEditsAnEditedNumberIsSaved()
    {
      PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      // checked, the bill's lines take no typing
      Boxes( () => Click( card, "ToolStripCheckBill" ) );
      Assert.False( Takes( card, 1, "auxQty" ) );
      // a double-click in the journal views another bill in that card: read-only, its lines take no typing
      int order = PurchaseOrder();
      Call( Chosen( "poordList", order ).Grid, "OnDoubleClick", EventArgs.Empty );
      Assert.Same( card, Active );
      Assert.Equal( order, card.Id );
      Assert.False( Takes( card, 1, "auxQty" ) );
      // 修改 makes it editable: a line changed and saved, then its number changed and saved again
      Click( Chosen( "poordList", order ), "ButtonEdit" );
      Assert.True( Takes( card, 1, "auxQty" ) );
      TypedBillTests.Type( card, 1, "auxQty", "12" );
      Tool( "Save" );
      Find<TextBox>( card, "TextboxNumber" ).Text = "POX31";
      Tool( "Save" );
      Assert.Equal( new[] { "POX31|12" }, Rows( "SELECT o.number, e.auxQty FROM POOrder o JOIN POOrderEntry e ON e.parent_id = o.id WHERE e.entryID = 1 AND o.id = " + order ) );
    }

    [Fact]
    public void PagingLocksACheckedBillAndKeepsAViewedCardReadOnly()
    {
      int open = PurchaseOrder();
      PurchaseOrder();
      CardView card = (CardView)Active;
      Journal list = Chosen( "poordList", open );   // lists both bills open
      Boxes( () => Click( card, "ToolStripCheckBill" ) );
      // viewed from the journal (read-only), 下张 loads the bill checked since: locked; 上张 back: still read-only
      Call( list.Grid, "OnDoubleClick", EventArgs.Empty );
      card = Assert.IsType<CardView>( Active );
      Click( card, "ToolStripGotoNextBill" );
      Assert.False( Takes( card, 1, "auxQty" ) );
      Click( card, "ToolStripGotoPreBill" );
      Assert.False( Takes( card, 1, "auxQty" ) );
      // opened by 修改: the checked bill locked, the open one editable again
      Click( Chosen( "poordList", open ), "ButtonEdit" );
      card = Assert.IsType<CardView>( Active );
      Click( card, "ToolStripGotoNextBill" );
      Assert.False( Takes( card, 1, "auxQty" ) );
      Click( card, "ToolStripGotoPreBill" );
      Assert.True( Takes( card, 1, "auxQty" ) );
    }

    [Fact]   // A card opened by 新增 pages through the bills it saved; 上张 onto one checked since showed it open and took typing
    public void PagingFromANewBillLocksTheBillItSavedAndTheJournalChecked()
    {
      int order = PurchaseOrder();
      CardView card = (CardView)Active;
      Tool( "SaveAndNew" );
      Boxes( () => Click( Chosen( "poordList", order ), "ButtonCheck" ) );
      for ( Control c = card; c != null; c = c.Parent ) ( c as WorkbenchWindow )?.SelectWindow();   // its tab
      Click( card, "ToolStripGotoPreBill" );
      Assert.Equal( order, card.Id );
      Assert.Same( ResourceService.GetBitmap( "BillStatus.Check" ), Mark( card ) );
      Assert.False( Takes( card, 1, "auxQty" ) );
    }

    [Fact]   // After 保存新增, 上张 back onto the bill just saved left its 审核 disabled (as for the new bill), so it could not be checked there
    public void ABillPagedBackToAfterSaveAndNewIsCheckedFromItsCard()
    {
      int order = PurchaseOrder();
      CardView card = (CardView)Active;
      Tool( "SaveAndNew" );
      Click( card, "ToolStripGotoPreBill" );
      Assert.Equal( order, card.Id );
      Assert.True( Item( card, "ToolStripCheckBill" ).Enabled );
      Assert.Empty( Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      Assert.Equal( new[] { "CK" }, Rows( "SELECT status FROM POOrder WHERE id = " + order ) );
    }

    [Fact]   // 复制 of a checked order chosen in its journal gave a copy still checked (CK), saved so with nothing posted
    public void ACheckedOrderCopiedFromItsJournalIsSavedAsANewOpenOrder()
    {
      int order = PurchaseOrder();
      Boxes( () => Click( (CardView)Active, "ToolStripCheckBill" ) );
      Chosen( "poordList", order );
      Tool( "Duplicate" );
      CardView copy = Assert.IsAssignableFrom<CardView>( Active );
      Find<TextBox>( copy, "TextboxNumber" ).Text = "CP" + Guid.NewGuid().ToString( "N" ).Substring( 0, 6 );
      Tool( "Save" );
      Assert.NotEqual( order, copy.Id );
      Assert.Equal( new[] { "OP|0|2" }, Rows( "SELECT o.status, o.checkStatus, COUNT(e.id) FROM POOrder o JOIN POOrderEntry e ON e.parent_id = o.id WHERE o.id = " + copy.Id + " GROUP BY o.id" ) );
    }

    [Fact]
    public void ABillOpenedFromItsJournalIsMarkedUnsavedOnlyOnceEdited()
    {
      int order = PurchaseOrder();
      ( (CardView)Active ).Exit();
      Call( Chosen( "poordList", order ).Grid, "OnDoubleClick", EventArgs.Empty );
      CardView card = Assert.IsType<CardView>( Active );
      var view = (IViewContent)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent;
      Assert.Equal( "采购订单", view.TitleName );
      Click( Chosen( "poordList", order ), "ButtonEdit" );
      Find<TextBox>( card, "TextboxNumber" ).Text = "POX39";
      Assert.Equal( "采购订单*", view.TitleName );
      Tool( "Save" );
      Assert.Equal( "采购订单", view.TitleName );
    }

    [Fact]   // A bill reopened from its journal and saved went to the end of the list its paging runs through: 下张 said 当前单据已是最后一张单据！
    public void ABillSavedAfterReopeningFromItsJournalPagesOnToTheNextBill()
    {
      int order = PurchaseOrder(), next = PurchaseOrder();
      Click( Chosen( "poordList", order ), "ButtonEdit" );
      CardView card = Assert.IsType<CardView>( Active );
      Find<TextBox>( card, "TextboxNumber" ).Text = "PON" + order;
      Tool( "Save" );
      Click( card, "ToolStripGotoNextBill" );
      Assert.Equal( next, card.Id );
    }

    [Fact]   // 审核 on an order's copy not yet saved showed "There is no row at position 0."; 复制 left the copied bill's tools on
    public void CheckIsOffOnACopyNotYetSaved()
    {
      PurchaseOrder();
      CardView card = (CardView)Active;
      Tool( "Duplicate" );
      Assert.False( Item( card, "ToolStripCheckBill" ).Enabled );   // as for a new bill (Mono's PerformClick clicks a disabled item too)
    }

    [Fact]
    public void TheJournalUnclosesAClosedReceipt()
    {
      InBillCardView receipt = Receipt( PurchaseOrder() );
      Click( receipt, "ToolStripCheckBill" );
      Boxes( () => Click( Chosen( "winList", receipt.Id ), "ButtonClose" ) );
      Assert.Equal( "CO", Rows( "SELECT status FROM ICStockBill WHERE id = " + receipt.Id )[0] );
      Assert.Equal( new[] { "确认要反关闭所选单据吗？" }, Boxes( () => Click( Chosen( "winList", receipt.Id ), "ButtonUnClose" ) ) );
      Assert.Equal( "CK", Rows( "SELECT status FROM ICStockBill WHERE id = " + receipt.Id )[0] );
    }

    [Fact]
    public void BomFromTheMenuOverACheckedBomIsANewOne()
    {
      TodaysPeriod();
      int item = Scalar( "SELECT id FROM item WHERE number = 'B01'" );
      CardView card = Bom( "LKB1", item );
      Click( card, "ToolStripCheckBill" );
      Assert.Equal( new[] { "CK" }, Rows( "SELECT status FROM ICBOM WHERE number = 'LKB1'" ) );
      // BOM单 again: the same card, a new BOM typed and saved in it
      Assert.Same( card, Bom( "LKB2", item ) );
      Assert.Equal( new[] { "LKB2|" + item + "|OP" }, Rows( "SELECT number, item_id, status FROM ICBOM WHERE number = 'LKB2'" ) );
      Assert.Null( Mark( card ) );
    }

    /// <summary>基础资料 > BOM > BOM单: the number typed, the item picked, saved.</summary>
    static CardView Bom( string number, int item )
    {
      Ui.MenuItem( "017.bom.addin", "/Framework/Workbench/MainMenu/BaseData/BOM", "ICBOM" ).PerformClick();
      CardView card = Assert.IsType<CardView>( Active );
      var box = Find<TextBox>( card, "TextboxNumber" );
      Assert.False( box.ReadOnly );
      box.Text = number;
      var picker = Find<DropDownControl>( card, "item_id" );
      Assert.True( picker.Enabled );
      picker.EditValue = item;
      picker.DataBindings[0].WriteValue();
      Tool( "Save" );
      return card;
    }
  }
}
