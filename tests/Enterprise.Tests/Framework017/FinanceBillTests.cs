using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // 017 finance bills as 017.production.addin registers them: a receipt spread over open sales issues and a
  // cost-sharing bill spreading its fees over production-costing lines, both posted on 审核 through 019's parsers.
  [Collection( "Kernel" )]
  public class FinanceBillTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;
    static readonly System.Collections.Generic.List<string> said = new System.Collections.Generic.List<string>();

    /// <summary>Answers yes to the message boxes shown (Mono's box keeps its text in msgbox_text), noting what they said.</summary>
    static void Answer( object sender, EventArgs e )
    {
      foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) {
        said.Add( (string)box.GetType().GetField( "msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue( box ) );
        box.DialogResult = DialogResult.Yes;
      }
    }

    public FinanceBillTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      said.Clear();
      // The current period (checking refuses bills of closed ones).
      TodaysPeriod();
      Application.Idle += Answer;
    }

    public void Dispose()
    {
      Application.Idle -= Answer;
      Ui.Close( bench );
    }




    static System.Collections.Generic.IEnumerable<Control> AllControls( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( AllControls( x ) ) );

    /// <summary>供应链's journal of the menu item, its 新增, the new card numbered and dated, and 选单 from the source type
    /// (the filter as it is, every listed row picked, or the source bill numbered only).</summary>
    internal static T NewBill<T>( string list, string number, int sourceType, string only = null ) where T : CardView
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", list ).PerformClick();
      Click( Active, "ButtonNew" );
      T card = Assert.IsType<T>( Active );
      card.Controls.Find( "TextboxNumber", true )[0].Text = number;
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      ( (DropDownControl)card.Controls.Find( "selTranType_id", true )[0] ).EditValue = sourceType;
      var filter = new Modal<FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      var pick = new Modal<PickupNotice>( p => {
        NoticeList rows = AllControls( p ).OfType<NoticeList>().Single();
        int[] picked = Enumerable.Range( 1, rows.Grid.Rows.Count - 1 ).Where( r => only == null || (string)rows.Grid[r, "number"] == only ).ToArray();
        rows.Grid.Select( picked.First(), 0, picked.Last(), 0, false );
        rows.PickUpBill( null, EventArgs.Empty );
      } );
      Click( card, "ButtonPickUp" );
      filter.Check();
      pick.Check();
      return card;
    }

    static string[] Lines( CardView card, string table, params string[] columns ) =>
      card.DataSet.Tables[table].Rows.Cast<DataRow>().Select( r => string.Join( "|", columns.Select( c => r[c] is decimal d ? d.ToString( "0.##" ) : r[c].ToString() ) ) ).ToArray();

    /// <summary>The card's 币别 picked (written to its bill as leaving the box does).</summary>
    static void Currency( CardView card, int id )
    {
      var currency = (DropDownControl)card.Controls.Find( "currency_id", true )[0];
      currency.EditValue = id;
      currency.DataBindings[0].WriteValue();
    }

    static string[] Written() => Rows( "SELECT number, COALESCE(checkAmount, 0) FROM ICStockBill WHERE type = 'XOUT' ORDER BY number" ).Select( r => r.Replace( ".00", "" ) ).ToArray();

    [Fact]
    public void AReceiptSpreadOverTwoOpenSalesIssuesWritesThemOffOnCheck()
    {
      // Two sales issues of 5 and 3 (at 1 a piece) typed on the 销售出库 card out of a receipt's stock, in 人民币 (币别 on
      // the card, saved again), checked.
      Exec( "INSERT INTO currency (number, name, exchangeRate) VALUES ('RMB', '人民币', 1)" );
      int rmb = Scalar( "SELECT MAX(id) FROM currency" );
      StockBillTests.Data();
      InBillCardView receipt = StockBillTests.Receipt( StockBillTests.PurchaseOrder() );
      Click( receipt, "ToolStripCheckBill" );
      foreach ( double qty in new[] { 5.0, 3.0 } ) {
        OutBillCardView issue = StockBillTests.Issue( new object[] { "B01", StockBillTests.Batch( receipt, "B01" ), qty } );
        Currency( issue, rmb );
        Assert.True( issue.SaveRecord(), Status );
        Click( issue, "ToolStripCheckBill" );
      }
      RPBillCardView card = NewBill<RPBillCardView>( "rpskdList", "SK01", 21 );
      Assert.Equal( new[] { "1|XOUT0001|5|" + rmb, "2|XOUT0002|3|" + rmb }, Lines( card, "RPBillEntry", "entryID", "sourceBillNo", "FSrcUnCheckAmount", "InvCry_id" ) );
      Currency( card, rmb );
      // 6 received in full (收款比例 100%), spread smallest open amount first: 3 to XOUT0002, the other 3 to XOUT0001.
      Ui.Find<XSpinEdit>( card, "FAmount" ).Value = 6;
      Assert.Equal( new[] { 6m, 0m }, new[] { "FReceiveAmount", "FDiscountAmount" }.Select( c => Ui.Find<XSpinEdit>( card, c ).Value ) );
      Click( card, "ToolStripShare" );
      Assert.Equal( new[] { "XOUT0001|3|3", "XOUT0002|3|3" }, Lines( card, "RPBillEntry", "sourceBillNo", "FCurrentCheckAmount", "FCurrentCheckAmountFor" ) );
      Assert.True( card.SaveRecord(), Status + string.Join( ";", said ) );
      Click( card, "ToolStripCheckBill" );
      Assert.Empty( said );
      Assert.Equal( new[] { "XOUT0001|3", "XOUT0002|3" }, Written() );
      Click( card, "ToolStripUnCheckBill" );
      Assert.Equal( new[] { "XOUT0001|0", "XOUT0002|0" }, Written() );
    }

    [Fact]
    public void APaymentSpreadOverACheckedPurchaseReceiptWritesItOffOnCheck()
    {
      // A purchase receipt of 60 (10 at 5, 4 at 2.5) picked up on the 外购入库 card, in 人民币 (币别 on the card), checked.
      Exec( "INSERT INTO currency (number, name, exchangeRate) VALUES ('RMB', '人民币', 1)" );
      int rmb = Scalar( "SELECT MAX(id) FROM currency" );
      StockBillTests.Data();
      InBillCardView receipt = StockBillTests.Receipt( StockBillTests.PurchaseOrder() );
      Currency( receipt, rmb );
      Assert.True( receipt.SaveRecord(), Status );
      Click( receipt, "ToolStripCheckBill" );
      string win = (string)receipt.DataSet.Tables["ICStockBill"].Rows[0]["number"];
      RPBillCardView card = NewBill<RPBillCardView>( "rpfkdList", "FK01", 1, win );
      Assert.Equal( new[] { win + "|60|" + rmb }, Lines( card, "RPBillEntry", "sourceBillNo", "FSrcUnCheckAmount", "InvCry_id" ) );
      Currency( card, rmb );
      Ui.Find<XSpinEdit>( card, "FAmount" ).Value = 40;
      Click( card, "ToolStripShare" );
      Assert.True( card.SaveRecord(), Status + string.Join( ";", said ) );
      Click( card, "ToolStripCheckBill" );
      Assert.Empty( said );
      string[] paid() => Rows( "SELECT number, checkAmount FROM ICStockBill WHERE COALESCE(checkAmount, 0) <> 0" );
      Assert.Equal( new[] { win + "|40.00" }, paid() );
      Click( card, "ToolStripUnCheckBill" );
      Assert.Empty( paid() );
    }

    [Fact]
    public void AReceiptWhoseEmptyCurrencyListWasClickedIsRefusedForItsMissingCurrency()
    {
      // No currency yet: 币别's list opens empty and a click in it empties the box (EditValue null).
      Exec( "DELETE FROM currency" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "rpskdList" ).PerformClick();
      Click( Active, "ButtonNew" );
      RPBillCardView card = Assert.IsType<RPBillCardView>( Active );
      var currency = (DropDownControl)card.Controls.Find( "currency_id", true )[0];
      currency.OpenDropDown();
      var list = currency.DropDownForm.Controls.OfType<C1.Win.C1FlexGrid.C1FlexGrid>().Single();
      typeof( Control ).GetMethod( "OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( list, new object[] { EventArgs.Empty } );
      Assert.False( card.SaveRecord() );
      Assert.Equal( new[] { "保存失败！表头币别不能为空，请检查！" }, said );   // was "Object reference not set …" in the status bar
    }

    static string[] Costs() => Rows( "SELECT entryID, ROUND(costPrice, 2), ROUND(costAuxPrice, 2), ROUND(costAmount, 2), fydSelbillFlag FROM MOTransactionEntry ORDER BY entryID" );

    [Fact]
    public void ACostSharingBillSpreadsItsFeesByQuantityAndCheckingCostsTheCostingLines()
    {
      // A checked production-costing bill of two lines: quantities 10 and 30, material costs 100 and 200.
      Exec( "INSERT INTO MOTransaction (number, bill_on, type, tranType, status) VALUES ('HS01', CURDATE(), 'MOTRAN', 721, 'CK')" );
      Exec( "INSERT INTO MOTransactionEntry (parent_id, entryID, item_id, qty, auxCoefficient, materialCost, workTime, fydSelbillFlag) SELECT id, 1, 0, 10, 2, 100, 5, 0 FROM MOTransaction UNION ALL SELECT id, 2, 0, 30, 2, 200, 5, 0 FROM MOTransaction" );
      FYFTDCardView card = NewBill<FYFTDCardView>( "fyftdList", "FT01", 721 );
      Ui.Find<ComboBox>( card, "shareType" ).Text = "按产品数量";
      Ui.Find<XSpinEdit>( card, "totalWorkerFee" ).Value = 400;
      Ui.Find<XSpinEdit>( card, "totalOtherFee" ).Value = 80;
      Click( card, "ToolStripShare" );
      Assert.Equal( new[] { "1|100|20|220|22", "2|300|60|560|18.67" }, Lines( card, "FYFTDEntry", "entryID", "workFee", "otherFee", "productCost", "productUnitCost" ) );
      Assert.True( card.SaveRecord(), Status + string.Join( ";", said ) );
      Click( card, "ToolStripCheckBill" );
      Assert.Empty( said );
      Assert.Equal( new[] { "1|22.00|44.00|220.00|1", "2|18.67|37.33|560.00|1" }, Costs() );
      Click( card, "ToolStripUnCheckBill" );
      Assert.Equal( new[] { "1|0.00|0.00|0.00|0", "2|0.00|0.00|0.00|0" }, Costs() );
    }
  }
}
