/*
 * Drives bill cards on a workbench built with the production add-ins, over stock data that
 * StockBillTests.Data seeds in the constructor. One test types lines on receipt and issue cards
 * before the head's stock is picked, and checks that the quantities fill and the stock reaches the
 * lines. Another seeds a unit, an advance receipt and a costing line with SQL, then checks that
 * three cards show names where ids are stored. The last saves and checks a receipt line typed
 * without a price.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // Bill lines: a line typed before the head's stock is picked, names shown where ids were, a typed line without a price.
  [Collection( "Kernel" )]
  public class BillLineTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The field is static and reassigned by each test's constructor; Dispose closes the workbench
    /// the current test opened.
    /// </summary>
    static Form bench;

    public BillLineTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    [Fact]
    public void ALineTypedBeforeTheHeadsStockIsFilledAndTakesTheStockPickedLater()
    {
      CardView card = TypedBillTests.New( "winList" );
      TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
      TypedBillTests.Type( card, 1, "qty", "4" );
      TypedBillTests.Type( card, 1, "auxTaxPrice", "2" );
      // Status is the workbench's status text. A null-reference message there fails the test even
      // when the cells look filled.
      Assert.DoesNotContain( "Object reference", Status );
      // Typing qty 4 at tax price 2 gives auxQty 4 and allAmount 4 × 2 = 8, read back joined with
      // |.
      Assert.Equal( "4|4|8", TypedBillTests.Line( card, 1, "qty,auxQty,allAmount" ) );
      ProductionBillTests.Pick( card, "DCStock_id", "原料仓" );
      TypedBillTests.Type( card, 2, "item_id", TypedBillTests.Item( "B02" ).ToString() );
      string stock = Scalar( "SELECT id FROM stock WHERE number = 'S1'" ).ToString();
      // The line typed before the pick and the one typed after it must both hold stock S1's id, so
      // picking the head's stock also updates lines already present.
      Assert.Equal( new[] { stock, stock }, new[] { 1, 2 }.Select( r => TypedBillTests.Line( card, r, "DCStock_id" ) ) );
      // An issue's line typed before its 发料仓库 too.
      card = TypedBillTests.New( "xoutList" );
      TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
      TypedBillTests.Type( card, 1, "auxQty", "3" );
      Assert.DoesNotContain( "Object reference", Status );
      // On the issue card, typing auxQty 3 fills qty with 3 as well.
      Assert.Equal( "3|3", TypedBillTests.Line( card, 1, "qty,auxQty" ) );
    }

    /// <summary>The text shown in the visible column of that caption on a line of the grid.</summary>
    static string Shown( C1.Win.C1FlexGrid.C1FlexGrid grid, int row, string caption ) =>
      Convert.ToString( grid[row, grid.Cols.Cast<C1.Win.C1FlexGrid.Column>().Single( c => c.Visible && c.Caption == caption ).Index] );

    [Fact]
    public void TheOrderWriteOffAndCostSharingCardsShowNamesWhereIdsWere()
    {
      // A unit 件 for the items' unit 1, a currency, a customer's checked advance receipt, a checked costing line of B01.
      Exec( "INSERT INTO measureUnit (id, number, name) SELECT 1, 'J', '件' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM measureUnit WHERE id = 1)" );
      // The name is read back because an existing unit 1 keeps its own name rather than 件.
      string unit = Rows( "SELECT name FROM measureUnit WHERE id = 1" ).Single();
      string currency = TypedBillTests.Currency();
      Exec( "INSERT INTO ARAPBill (number, bill_on, type, tranType, extFlag, status, organization_id, currency_id, amount, checkAmount) SELECT 'YS01', CURDATE(), 'RPYSK', 1013, 0, 'CK', id, 1, 100, 0 FROM organization WHERE number = 'C1'" );
      Exec( "INSERT INTO MOTransaction (number, bill_on, type, tranType, status) VALUES ('HS01', CURDATE(), 'MOTRAN', 721, 'CK')" );
      // MAX(id) attaches the entry to the costing bill inserted just before.
      Exec( "INSERT INTO MOTransactionEntry (parent_id, entryID, item_id, qty, auxCoefficient, materialCost, workTime, fydSelbillFlag) SELECT MAX(id), 1, " + TypedBillTests.Item( "B01" ) + ", 10, 1, 100, 5, 0 FROM MOTransaction" );

      // 采购订单: 单位 of a typed line.
      CardView card = TypedBillTests.New( "poordList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
      TypedBillTests.Type( card, 1, "auxQty", "2" );
      // The 单位 column must show the unit's name, not its id 1.
      Assert.Equal( unit, Shown( Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>( card, "List" ), 1, "单位" ) );

      // 往来核销: 币别 of the advance receipt picked into the upper grid.
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "wlhxdList" ).PerformClick();
      Click( Active, "ButtonNew" );
      // The cast fails the test if 新增 opened any card other than the write-off card.
      WLHXDCardView writeOff = Assert.IsType<WLHXDCardView>( Active );
      Ui.Find<ComboBox>( writeOff, "classTypeID" ).SelectedIndex = 0;
      ProductionBillTests.Pick( writeOff, "organization_id", "客户甲" );
      ProductionBillTests.Pick( writeOff, "currency_id", currency );
      // PickUp returns the numbers of the bills it brought into the upper grid; only YS01 is
      // expected.
      Assert.Equal( new[] { "YS01" }, WriteOffTests.PickUp( writeOff, "chkTopGridBill", "rdoTop2" ) );
      // The bill stores currency id 1, but 币别 must show the currency's name.
      Assert.Equal( currency, Shown( writeOff.TopC1Grid, 1, "币别" ) );

      // 费用分摊: 物料 of the picked costing line; the journal's 分摊方式 of the saved bill.
      FYFTDCardView sharing = FinanceBillTests.NewBill<FYFTDCardView>( "fyftdList", "FT01", 721 );
      Assert.Equal( "钢板", Shown( Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>( sharing, "List" ), 1, "物料" ) );
      Ui.Find<ComboBox>( sharing, "shareType" ).SelectedIndex = 2;   // 按工时 picked from the list
      // Status is passed as the message, so a failed save reports the workbench's own text.
      Assert.True( sharing.SaveRecord(), Status );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "fyftdList" ).PerformClick();
      // The reopened journal's first row must show the share type's name under 分摊方式.
      Assert.Equal( "按工时", Shown( Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>( Assert.IsType<Journal>( Active ), "List" ), 1, "分摊方式" ) );
    }

    [Fact]
    public void ATypedReceiptLineWithoutAPriceIsChecked()
    {
      CardView card = TypedBillTests.New( "winList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      ProductionBillTests.Pick( card, "DCStock_id", "原料仓" );
      TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "B02" ).ToString() );
      TypedBillTests.Type( card, 1, "qty", "6" );
      Assert.True( card.SaveRecord(), Status );
      // Ui.Boxes collects the message boxes shown during the click; checking must pass without
      // any.
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      // The bill is checked (CK) with qty 6, while the price and amount stay 0.
      Assert.Equal( new[] { "CK|6|0|0" }, Rows( "SELECT b.status, e.qty, e.auxTaxPrice, e.allAmount FROM ICStockBill b JOIN ICStockBillEntry e ON e.parent_id = b.id WHERE b.id = " + card.Id ) );
    }
  }
}
