using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // Bills typed by hand on their cards: lines typed into the card's entry grid, pickers picked as the user does.
  [Collection( "Kernel" )]
  public class TypedBillTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public TypedBillTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    static void Call( Control c, string method, EventArgs e ) => typeof( Control ).GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { e } );

    /// <summary>Text typed into a cell of the card's grid and taken with Enter.</summary>
    internal static void Type( CardView card, int row, string col, string text )
    {
      var grid = Ui.Find<C1FlexGrid>( card, "List" );
      grid.Select( row, grid.Cols[col].Index );
      Call( grid, "OnKeyPress", new KeyPressEventArgs( text[0] ) );
      TextBox box = grid.Controls.OfType<TextBox>().Single();
      box.Text = text;
      Call( box, "OnKeyDown", new KeyEventArgs( Keys.Enter ) );
    }

    internal static int Item( string number ) => Scalar( "SELECT id FROM item WHERE number = '" + number + "'" );

    /// <summary>新增 in the journal of the 供应链 menu: the bill's card.</summary>
    internal static CardView New( string journal )
    {
      Click( StockBillTests.OpenJournal( journal ), "ButtonNew" );
      return Assert.IsAssignableFrom<CardView>( Active );
    }

    /// <summary>A purchase order whose two lines are typed into its grid (物料ID, 数量), its supplier picked, saved.</summary>
    internal static CardView Order()
    {
      CardView card = New( "poordList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      Type( card, 1, "item_id", Item( "B01" ).ToString() );
      Type( card, 1, "auxQty", "10" );
      Type( card, 2, "item_id", Item( "B02" ).ToString() );
      Type( card, 2, "auxQty", "4" );
      Assert.True( card.SaveRecord(), Status );
      return card;
    }

    [Fact]   // 邮件 put a fresh copy of the bill into the card's record set, so a change typed after it was not saved
    public void ALineChangedAfterTheMailFormWasClosedIsSaved()
    {
      CardView card = Order();
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => f.Close() );
      Ui.Boxes( () => Click( card, "ToolStripSendEMail" ) );
      form.Check();
      Type( card, 1, "auxQty", "7" );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( new[] { "7", "4" }, Rows( "SELECT qty FROM POOrderEntry WHERE parent_id = " + card.Id + " ORDER BY entryID" ) );
    }

    [Fact]   // A quantity typed before the line's item was saved without its 辅助数量, and the line without its 金额
    public void AQuantityTypedBeforeTheItemGivesTheLineItsAmount()
    {
      CardView card = New( "poordList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      Type( card, 1, "qty", "4" );
      Type( card, 1, "item_id", Item( "B01" ).ToString() );
      Type( card, 1, "auxTaxPrice", "5" );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( new[] { "4|4|20" }, Rows( "SELECT qty, auxQty, allAmount FROM POOrderEntry WHERE parent_id = " + card.Id ) );
    }

    internal static string Line( CardView card, int row, string cols ) => string.Join( "|", cols.Split( ',' ).Select( c => Convert.ToString( Ui.Find<C1FlexGrid>( card, "List" )[row, c] ) ) );

    [Fact]
    public void LinesTypedIntoTheGridAreTheBillsAndNumbered()
    {
      CardView card = Order();
      Assert.Equal( new[] { "1|B01|10", "2|B02|4" }, Rows( "SELECT e.entryID, i.number, e.qty FROM POOrderEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + card.Id + " ORDER BY e.entryID" ) );
      Assert.Contains( StockBillTests.OpenJournal( "poordList" ).DataSet.Tables[0].Rows.Cast<DataRow>(), r => (int)r["parent_id"] == card.Id );
    }

    // A line typed into a receipt after another bill's card was opened took that card's head stock (an issue's card
    // has none: the line's stock was 0, and 审核 put it into no warehouse); SubView read the last bill card's pickers.
    [Fact]
    public void ALineTypedAfterAnotherBillsCardOpenedTakesItsOwnCardsStock()
    {
      CardView receipt = New( "winList" );
      ProductionBillTests.Pick( receipt, "supplier_id", "钢厂" );
      ProductionBillTests.Pick( receipt, "DCStock_id", "原料仓" );
      New( "xoutList" );
      Type( receipt, 1, "item_id", Item( "B01" ).ToString() );
      Type( receipt, 1, "auxQty", "4" );
      Assert.True( receipt.SaveRecord(), Status );
      Assert.Equal( new[] { Scalar( "SELECT id FROM stock WHERE number = 'S1'" ).ToString() }, Rows( "SELECT DCStock_id FROM ICStockBillEntry WHERE parent_id = " + receipt.Id ) );
    }

    [Fact]   // The batch numbers 保存 gives a receipt's picked lines read the head of the bill card opened last
    public void APickedReceiptSavedAfterAnotherCardOpenedNumbersItsBatchesByItsOwnStock()
    {
      if ( Scalar( "SELECT COUNT(*) FROM item WHERE number = 'B81'" ) == 0 ) {
        Exec( "INSERT INTO itemGroup (number, name, itemClass_id, detail) VALUES ('G81', '按仓', 4, 0)" );
        int group = Scalar( "SELECT MAX(id) FROM itemGroup" );
        Exec( "INSERT INTO item (number, name, itemGroup_id, batchManager, unit_id, secUnit_id, secCoefficient) VALUES ('B81', '角钢', " + group + ", 1, 1, 0, 0)" );
        Exec( "INSERT INTO batchNoRule (levelNo, itemGroup_id, batchNoProp_id, format, length, serialNoBasis) VALUES (1, " + group + ", 4, '', 0, 0), (2, " + group + ", 7, '', 3, 0), (3, " + group + ", 5, '', 0, 1)" );
      }
      CardView order = New( "poordList" );
      ProductionBillTests.Pick( order, "supplier_id", "钢厂" );
      Type( order, 1, "item_id", Item( "B81" ).ToString() );
      Type( order, 1, "auxQty", "5" );
      Assert.True( order.SaveRecord(), Status );
      CardView receipt = PickedUp( order.Id, c => ProductionBillTests.Pick( c, "DCStock_id", "原料仓" ) );
      New( "xoutList" );
      Assert.True( receipt.SaveRecord(), Status );
      Assert.StartsWith( "S1", Rows( "SELECT batchNo FROM ICStockBillEntry WHERE parent_id = " + receipt.Id )[0] );
    }

    [Fact]
    public void TypingALinesItemFillsItsColumnsPriceAndAmount()
    {
      Exec( "UPDATE item SET orderPrice = 2.5 WHERE number = 'B02'" );
      Exec( "UPDATE config SET val = '物料基本资料' WHERE name = 'Purchase.POPriceSource'" );
      Currency();
      CardView card = New( "poordList" );
      Type( card, 1, "item_id", Item( "B02" ).ToString() );
      Type( card, 1, "auxQty", "4" );
      // The item's number and name, its order price (in currency 1), 金额 = 数量 × 单价.
      Assert.Equal( "B02|螺栓|4|4|2.5|10", Line( card, 1, "item_number,item_name,qty,auxQty,auxTaxPrice,allAmount" ) );
      Type( card, 1, "auxTaxPrice", "3" );
      Assert.Equal( "12", Line( card, 1, "allAmount" ) );
    }

    /// <summary>A new sales order, numbered, its customer picked, a line of B02 typed (物料ID, 数量).</summary>
    static CardView SalesOrder( string qty )
    {
      Currency();
      CardView card = New( "seordList" );
      Ui.Find<TextBox>( card, "TextboxNumber" ).Text = "SO" + Guid.NewGuid().ToString( "N" ).Substring( 0, 6 );
      ProductionBillTests.Pick( card, "organization_id", "客户甲" );
      Type( card, 1, "item_id", Item( "B02" ).ToString() );
      Type( card, 1, "auxQty", qty );
      return card;
    }

    [Fact]   // the sales order's card had no entry sub-view, and its price look-up no currency (none on the card)
    public void TypingASalesOrdersLineFillsItsColumnsPriceAndAmount()
    {
      Exec( "UPDATE item SET salePrice = 4 WHERE number = 'B02'" );
      Exec( "UPDATE config SET val = '物料基本资料' WHERE name = 'Sale.SOPriceSource'" );
      Assert.Equal( "B02|螺栓|5|5|4|20", Line( SalesOrder( "5" ), 1, "item_number,item_name,qty,auxQty,auxTaxPrice,allAmount" ) );
    }

    [Fact]   // an item never sold (no salePrice, which its card can't type) gave "Object cannot be cast from DBNull" and no price
    public void ASalesOrdersLineOfAnItemWithoutSalePriceTakesPriceNought()
    {
      Exec( "UPDATE item SET salePrice = NULL WHERE number = 'B02'" );
      Exec( "UPDATE config SET val = '物料基本资料' WHERE name = 'Sale.SOPriceSource'" );
      Assert.Equal( "B02|3|0|0", Line( SalesOrder( "3" ), 1, "item_number,auxQty,auxTaxPrice,allAmount" ) );
      Assert.DoesNotContain( "DBNull", Status );
    }

    [Fact]   // 019 SeordStatusParser read the lines' secCoefficient and source columns, which they lacked, and the price as taxPrice
    public void ASalesOrderTypedOnItsCardIsCheckedAndGivesItsPriceToTheItem()
    {
      CardView card = SalesOrder( "2" );
      Type( card, 1, "auxTaxPrice", "6" );
      Assert.True( card.SaveRecord(), Status );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      Assert.Equal( new[] { "CK|6" }, Rows( "SELECT o.status, ROUND(i.salePrice) FROM SEOrder o JOIN SEOrderEntry e ON e.parent_id = o.id JOIN item i ON i.id = e.item_id WHERE o.id = " + card.Id ) );
    }

    [Fact]
    public void ANewBillsDateIsTheDayShownAndABomTypedOnItsCardIsChecked()
    {
      Ui.MenuItem( "017.bom.addin", "/Framework/Workbench/MainMenu/BaseData/BOM", "ICBOM" ).PerformClick();
      CardView card = Assert.IsType<CardView>( Active );
      string number = "TB" + Guid.NewGuid().ToString( "N" ).Substring( 0, 6 );
      Ui.Find<TextBox>( card, "TextboxNumber" ).Text = number;
      ProductionBillTests.Pick( card, "item_id", "钢板" );
      Assert.True( Ui.Find<C1FlexGrid>( card, "List" ).Top >= Ui.Find<Panel>( card, "Head" ).Bottom );   // the lines below the head
      Type( card, 1, "item_id", Item( "B02" ).ToString() );
      Type( card, 1, "qty", "4" );
      Type( card, 2, "item_id", Item( "B01" ).ToString() );
      Type( card, 2, "qty", "1" );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( new[] { DateTime.Today.ToString( "yyyy-MM-dd" ) + "|2" }, Rows( "SELECT DATE_FORMAT(b.bill_on, '%Y-%m-%d'), COUNT(c.id) FROM ICBOM b JOIN ICBOMChild c ON c.parent_id = b.id WHERE b.number = '" + number + "' GROUP BY b.id" ) );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      Assert.Equal( new[] { "CK|1" }, Rows( "SELECT status, FStatus FROM ICBOM WHERE number = '" + number + "'" ) );
    }

    static double Stock( string item ) => Convert.ToDouble( Framework.ActiveRecord.ActiveRecordset.ExecuteScalar( "SELECT COALESCE(SUM(v.qty), 0) FROM inventory v JOIN stock s ON s.id = v.stock_id WHERE s.number = 'S1' AND v.item_id = " + Item( item ) ) );

    /// <summary>选单 on a new receipt (外购入库): 源单类型 采购订单 picked, the filter taken, the order's lines chosen.</summary>
    internal static CardView PickedUp( int order, Action<CardView> head, string journal = "winList", string source = "采购订单" )
    {
      CardView card = New( journal );
      head( card );
      ProductionBillTests.Pick( card, "selTranType_id", source );
      var filter = new Modal<Framework.Filter.FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      var pick = new Modal<PickupNotice>( p => {
        NoticeList rows = StockBillTests.AllControls( p ).OfType<NoticeList>().Single();
        int[] lines = Enumerable.Range( 1, rows.Grid.Rows.Count - 1 ).Where( r => (int)rows.Grid[r, "parent_id"] == order ).ToArray();
        rows.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
        rows.PickUpBill( null, EventArgs.Empty );
      } );
      Click( card, "ButtonPickUp" );
      filter.Check();
      pick.Check();
      return card;
    }

    [Fact]
    public void TheStockPickedInTheHeadReachesTheReceiptsLinesAndTheReceiptIsChecked()
    {
      int order = Order().Id;
      double b01 = Stock( "B01" );
      // The stock picked before 选单 reaches the picked lines.
      CardView card = PickedUp( order, c => ProductionBillTests.Pick( c, "DCStock_id", "原料仓" ) );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( new[] { "原料仓|10", "原料仓|4" }, Rows( "SELECT s.name, e.qty FROM ICStockBillEntry e JOIN stock s ON s.id = e.DCStock_id WHERE e.parent_id = " + card.Id + " ORDER BY e.qty DESC" ) );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      Assert.Equal( b01 + 10, Stock( "B01" ) );
    }

    /// <summary>The order checked, two bills of 3 and 2 (of the batch given) picked up from its first line, checked, the second unchecked.</summary>
    static void TwoPickedUpAndOneUnchecked( CardView order, string journal, string source, Action<CardView> head, string batch = null )
    {
      Assert.Empty( Ui.Boxes( () => Click( order, "ToolStripCheckBill" ) ) );
      CardView[] bills = new[] { "3", "2" }.Select( q => {
        CardView c = PickedUp( order.Id, head, journal, source );
        Type( c, 1, "qty", q );
        if ( batch != null ) Type( c, 1, "batchNo", batch );
        Assert.True( c.SaveRecord(), Status );
        Assert.Empty( Ui.Boxes( () => Click( c, "ToolStripCheckBill" ) ) );
        return c;
      } ).ToArray();
      Assert.Empty( Ui.Boxes( () => Click( bills[1], "ToolStripUnCheckBill" ) ) );
    }

    [Fact]   // 019 WinStatusParser marked the order without later bills (children 0) on unchecking any one of its receipts
    public void AnOrderKeepsItsCheckedReceiptAfterAnotherIsUnchecked()
    {
      CardView order = Order();
      TwoPickedUpAndOneUnchecked( order, "winList", "采购订单", h => ProductionBillTests.Pick( h, "DCStock_id", "原料仓" ) );
      Assert.Equal( new[] { "CK|True" }, Rows( "SELECT status, children FROM POOrder WHERE id = " + order.Id ) );   // the journal refuses its 反审核
    }

    [Fact]   // the same in 019 XoutStatusParser, a sales order and its issues
    public void ASalesOrderKeepsItsCheckedIssueAfterAnotherIsUnchecked()
    {
      Exec( "INSERT INTO inventory (stock_id, item_id, batchNo, unit_id, qty, storeUnit_id, auxQty, secUnit_id, secQty, unitCost, amount) SELECT s.id, i.id, 'T6', 1, 5, 1, 5, 0, 0, 1, 5 FROM stock s, item i WHERE s.number = 'S1' AND i.number = 'B02'" );
      CardView order = SalesOrder( "5" );
      Assert.True( order.SaveRecord(), Status );
      TwoPickedUpAndOneUnchecked( order, "xoutList", "销售订单", h => ProductionBillTests.Pick( h, "SCStock_id", "原料仓" ), "T6" );
      Assert.Equal( new[] { "CK|True" }, Rows( "SELECT status, children FROM SEOrder WHERE id = " + order.Id ) );
    }

    [Fact]
    public void PickingUpAnOrderLeavesNoErrorInTheStatusBar()
    {
      int order = Order().Id;
      CardView card = PickedUp( order, c => { } );
      Assert.DoesNotContain( "Object reference", Status );   // the pick-up's list has no title to count its bills on
      // The stock picked after 选单 reaches the lines too.
      ProductionBillTests.Pick( card, "DCStock_id", "原料仓" );
      string stock = Scalar( "SELECT id FROM stock WHERE number = 'S1'" ).ToString();
      Assert.Equal( new[] { stock, stock }, new[] { 1, 2 }.Select( r => Line( card, r, "DCStock_id" ) ) );
    }

    [Fact]
    public void ASalesIssueOfATypedLineGetsTheItemsUnitsAndIsChecked()
    {
      Exec( "DELETE FROM inventory WHERE batchNo = 'T5'" );
      Exec( "INSERT INTO inventory (stock_id, item_id, batchNo, unit_id, qty, storeUnit_id, auxQty, secUnit_id, secQty, unitCost, amount) SELECT s.id, i.id, 'T5', 1, 20, 1, 20, 0, 0, 1, 20 FROM stock s, item i WHERE s.number = 'S1' AND i.number = 'B01'" );
      double b01 = Stock( "B01" );
      CardView card = New( "xoutList" );
      ProductionBillTests.Pick( card, "organization_id", "客户甲" );
      ProductionBillTests.Pick( card, "SCStock_id", "原料仓" );
      Type( card, 1, "item_id", Item( "B01" ).ToString() );
      Assert.Equal( "原料仓", Line( card, 1, "SCStock_name" ) );   // the head's stock
      Type( card, 1, "batchNo", "T5" );
      Type( card, 1, "auxQty", "3" );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( new[] { "1|1|0|0|3|3" }, Rows( "SELECT unit_id, auxUnit_id, secUnit_id, secCoefficient, qty, auxQty FROM ICStockBillEntry WHERE parent_id = " + card.Id ) );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      Assert.Equal( b01 - 3, Stock( "B01" ) );
    }

    /// <summary>The currency of id 1 (the price look-up's default), made when missing; its name.</summary>
    internal static string Currency()
    {
      Exec( "INSERT INTO currency (id, number, name, exchangeRate) SELECT 1, 'BWB', '本位币', 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM currency WHERE id = 1)" );
      return Rows( "SELECT name FROM currency WHERE id = 1" ).Single();
    }

    [Fact]
    public void ThePickedNamesStayShownAfterSaving()
    {
      CardView card = Order();
      Assert.Equal( "钢厂", Ui.Find<Framework.Picklist.DropDownControl>( card, "supplier_id" ).Text );
      // An advance receipt (预收款单, the generic card): its customer and currency too.
      string currency = Currency();
      Exec( "INSERT INTO numbering (type, name, enable, prefix, next, length) SELECT 'RPYSK', '预收款单', 1, 'YS', 1, 2 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM numbering WHERE type = 'RPYSK')" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "rpyskList" ).PerformClick();
      Click( Active, "ButtonNew" );
      card = Assert.IsType<CardView>( Active );
      ProductionBillTests.Pick( card, "organization_id", "客户甲" );
      ProductionBillTests.Pick( card, "currency_id", currency );
      Ui.Find<TextBox>( card, "amount" ).Text = "5";
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( "客户甲|" + currency, string.Join( "|", new[] { "organization_id", "currency_id" }.Select( n => Ui.Find<Framework.Picklist.DropDownControl>( card, n ).Text ) ) );
    }

    [Fact]   // a letter typed into a read-only cell goes up to the main window, whose menu takes only Alt's mnemonics
    public void ALetterTypedIntoAReadOnlyCellOpensNoMenu()
    {
      ToolStripItem file = Framework.Base.Gui.WorkbenchSingleton.Workbench.TopMenu.Items[0];
      file.Text = "文件(&F)";   // the client's text (the tests' resources leave the key)
      CardView card = New( "poordList" );
      var grid = Ui.Find<C1FlexGrid>( card, "List" );
      grid.Select( 1, grid.Cols["item_number"].Index );
      typeof( Control ).GetMethod( "ProcessDialogChar", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( grid, new object[] { 'f' } );
      Assert.False( ( (ToolStripMenuItem)file ).DropDown.Visible );
    }

    [Fact]   // the list (a form of its own) closes on a click on the tabs and goes with its card closed while open
    public void APickersListClosesOnAClickOnTheTabsAndWithItsCard()
    {
      var drop = Ui.Find<Framework.Picklist.DropDownControl>( New( "poordList" ), "supplier_id" );
      var bench = (Framework.Base.Gui.DefaultWorkbench)Framework.Base.Gui.WorkbenchSingleton.Workbench;
      drop.OpenDropDown();
      bench.Controls.OfType<TabControl>().First().Focus();
      Assert.False( drop.DroppedDown );
      drop.OpenDropDown();
      Form list = drop.DropDownForm;
      bench.CloseWindow( (Framework.Base.Gui.WorkbenchWindow)bench.ActiveWorkbenchWindow );   // as a double-click on its tab
      Assert.True( list.IsDisposed );
    }
  }
}
