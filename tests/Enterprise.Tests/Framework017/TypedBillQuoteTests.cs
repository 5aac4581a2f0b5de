/*
 * Checks that typed purchase lines take their price from the supplier's quote table once the
 * configured price source is set to quotes. The tests insert quote rows into t_SupplyEntry for
 * supplier V1 and then type items and quantities into a new order card. Line reads the resulting
 * field values, joined by "|". A third test checks that picking up an order copies its supplier
 * onto the receipt card. Currency, New, Type, Item, Order and PickedUp come from TypedBillTests
 * through the static import.
 */
using System;
using Enterprise.Tests.BasicDataImport;
using Framework.Picklist;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;
using static Enterprise.Tests.Framework017.TypedBillTests;

namespace Enterprise.Tests.Framework017
{
  // Typed bills, second round: the supplier's quote as a line's price, the picked order's supplier on the receipt.
  [Collection( "Kernel" )]
  public class TypedBillQuoteTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static System.Windows.Forms.Form bench;

    public TypedBillQuoteTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    [Fact]
    public void WithTheSuppliersQuoteAsPriceSourceATypedLineGetsTheQuote()
    {
      Currency();
      // Sets the configured price source for purchase orders to the supplier's quote, which the
      // card consults when a line's item is typed.
      Exec( "UPDATE config SET val = '供应商报价' WHERE name = 'Purchase.POPriceSource'" );
      // One quote of 3.5 for supplier V1 and item B02 in its own unit. A 0 to 0 quantity range and
      // a validity window that covers any test date make it apply to every line.
      Exec( "INSERT INTO t_SupplyEntry (FSupID, FItemID, FUnitID, FCyID, FPType, FPrice, FStartQty, FEndQty, FQuoteTime, FDisableDate, FUsed) SELECT s.id, i.id, i.unit_id, 1, 1, 3.5, 0, 0, '2000-01-01', '2999-01-01', 1 FROM supplier s, item i WHERE s.number = 'V1' AND i.number = 'B02'" );
      CardView card = New( "poordList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      Type( card, 1, "item_id", Item( "B02" ).ToString() );
      Assert.Equal( "1|3.5", Line( card, 1, "auxUnit_id,auxTaxPrice" ) );   // the item's unit, its quote for a line of no quantity yet
      Type( card, 1, "auxQty", "4" );
      // 4 × 3.5 gives an amount of 14.
      Assert.Equal( "14", Line( card, 1, "allAmount" ) );
    }

    [Fact]   // the price by quantity followed only 辅助数量 (auxQty), not 数量 (qty), which sets it
    public void TheQuoteFollowsTheQuantityTypedInto数量()
    {
      Currency();
      Exec( "UPDATE config SET val = '供应商报价' WHERE name = 'Purchase.POPriceSource'" );
      Exec( "DELETE FROM t_SupplyEntry WHERE FItemID = " + Item( "B01" ) );
      // Two quotes for B01: price 4 with range 0 to 0, and price 3 for quantities 5 to 100. The
      // existing B01 quotes are deleted first, so only these two apply.
      Exec( "INSERT INTO t_SupplyEntry (FSupID, FItemID, FUnitID, FCyID, FPType, FPrice, FStartQty, FEndQty, FQuoteTime, FDisableDate, FUsed) SELECT s.id, i.id, i.unit_id, 1, 1, q.p, q.a, q.b, '2000-01-01', '2999-01-01', 1 FROM supplier s, item i, (SELECT 4 p, 0 a, 0 b UNION ALL SELECT 3, 5, 100) q WHERE s.number = 'V1' AND i.number = 'B01'" );
      CardView card = New( "poordList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      Type( card, 1, "item_id", Item( "B01" ).ToString() );
      Type( card, 1, "qty", "10" );
      // Typing 10 into qty also sets auxQty to 10, which falls in the 5 to 100 band: price 3,
      // amount 10 × 3 = 30.
      Assert.Equal( "10|3|30", Line( card, 1, "auxQty,auxTaxPrice,allAmount" ) );   // the quote for 5 to 100
    }

    [Fact]
    public void AfterPickingUpAnOrderTheReceiptShowsItsSupplier()
    {
      int order = Order().Id;
      // The empty callback leaves the picked-up receipt unchanged, so only the copying from the
      // order is checked.
      CardView card = PickedUp( order, c => { } );
      Assert.Equal( "钢厂", Ui.Find<DropDownControl>( card, "supplier_id" ).Text );
    }
  }
}
