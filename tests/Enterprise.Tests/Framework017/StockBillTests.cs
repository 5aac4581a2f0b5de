using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Rails;
using Framework.Rails.Gui;
using Nii.JSON;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // 017 stock bills as 017.bill.addin registers them: a purchase order from the 供应链 menu's journal, a
  // receipt picked up from it (number by the numbering rule, biller, batch numbers by rule), checked into stock
  // (019 WinStatusParser), its barcode labels, a sales issue refused over stock, the journal's acts, paging.
  [Collection( "Kernel" )]
  public class StockBillTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public StockBillTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/Workbench/MainMenu/BaseData/BarcodeLabelDesigner", "035.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
      Data();
    }

    /// <summary>Items in a group whose batch numbers are 'L' + a 3-digit serial per item (037's rule), a stock, a supplier,
    /// a customer, numbering rules for the bill types, the current period (002's start); once an account set.</summary>
    internal static void Data()
    {
      if ( Scalar( "SELECT COUNT(*) FROM item WHERE number = 'B01'" ) > 0 ) return;
      Exec( "INSERT INTO itemGroup (number, name, itemClass_id, detail) VALUES ('G1', '原料', 4, 0)" );
      int group = Scalar( "SELECT MAX(id) FROM itemGroup" );
      Exec( "INSERT INTO item (number, name, itemGroup_id, batchManager, unit_id, secUnit_id, secCoefficient) VALUES ('B01', '钢板', " + group + ", 1, 1, 0, 0), ('B02', '螺栓', " + group + ", 1, 1, 0, 0)" );
      Exec( "INSERT INTO batchNoRule (levelNo, itemGroup_id, batchNoProp_id, format, length, serialNoBasis) VALUES (1, " + group + ", 8, 'L', 0, 0), (2, " + group + ", 7, '', 3, 0), (3, " + group + ", 5, '', 0, 1)" );
      Exec( "INSERT INTO stock (number, name) VALUES ('S1', '原料仓')" );
      Exec( "INSERT INTO supplier (number, name) VALUES ('V1', '钢厂')" );
      Exec( "INSERT INTO organization (number, name) VALUES ('C1', '客户甲')" );
      Exec( "INSERT INTO numbering (type, name, enable, prefix, next, length) VALUES ('POORD', '采购订单', 1, 'PO', 1, 4), ('WIN', '外购入库', 1, 'WIN', 1, 4), ('XOUT', '销售出库', 1, 'XOUT', 1, 4)" );
      TodaysPeriod();
    }

    public void Dispose() { Ui.Close( bench ); }


    /// <summary>The journal of the 供应链 menu (its filter dialog taken as it is).</summary>
    internal static Journal OpenJournal( string id )
    {
      var filter = new Modal<FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      Ui.MenuItem( "017.bill.addin", "/Framework/Workbench/MainMenu/Bill", id ).PerformClick();
      filter.Check();
      return Assert.IsType<Journal>( Active );
    }

    /// <summary>The status bar's text (what a refused act says).</summary>

    static int Item( string number ) => Scalar( "SELECT id FROM item WHERE number = '" + number + "'" );

    /// <summary>A purchase order of two rows, typed into the card the journal's 新增 opens, saved by the record tool bar.</summary>
    internal static int PurchaseOrder()
    {
      Journal list = OpenJournal( "poordList" );
      Click( list, "ButtonNew" );
      CardView card = Assert.IsType<CardView>( Active );
      DropDownControl supplier = (DropDownControl)card.Controls.Find( "supplier_id", true )[0];
      supplier.EditValue = Scalar( "SELECT id FROM supplier WHERE number = 'V1'" );
      supplier.DataBindings[0].WriteValue(); // as leaving the box does (the control has no change event)
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      DataTable lines = card.DataSet.Tables["POOrderEntry"];
      foreach ( object[] l in new[] { new object[] { 1, Item( "B01" ), 10.0, 5.0 }, new object[] { 2, Item( "B02" ), 4.0, 2.5 } } ) {
        // A new line of the grid, as the card's SubViewNewRecord makes it: the head's record set's row under the head.
        DataRow row = ( (ActiveRecordor)card.DataSet.ExtendedProperties["ActiveRecord"] ).New( card.DataSet.Tables["POOrder"].Rows[0], "POOrderEntry" );
        row["entryID"] = l[0]; row["item_id"] = l[1]; row["qty"] = l[2]; row["auxQty"] = l[2]; row["auxTaxPrice"] = l[3]; row["allAmount"] = (double)l[2] * (double)l[3];
        lines.Rows.Add( row );
      }
      Assert.True( card.SaveRecord(), Status );
      return card.Id;
    }

    [Fact]
    public void APurchaseOrderOfTwoRowsGetsItsNumberAndBiller()
    {
      int id = PurchaseOrder();
      Assert.Equal( new[] { "POORD|71|OP|Administrator" }, Rows( "SELECT type, tranType, status, billerName FROM POOrder WHERE id = " + id ) );
      Assert.Matches( "^PO\\d{4}$", Rows( "SELECT number FROM POOrder WHERE id = " + id )[0] ); // numbering's prefix PO, 4 digits
      Assert.Equal( 2, Scalar( "SELECT COUNT(*) FROM POOrderEntry WHERE parent_id = " + id ) );
      Assert.Equal( DateTime.Today, Convert.ToDateTime( ActiveRecordset.ExecuteScalar( "SELECT bill_on FROM POOrder WHERE id = " + id ) ).Date ); // the date picked
    }

    [Fact]
    public void CheckingAPurchaseOrderGivesItsPricesToTheItemAndTheSuppliersQuote()
    {
      int order = PurchaseOrder();
      int supplier = Scalar( "SELECT id FROM supplier WHERE number = 'V1'" );
      Exec( "DELETE FROM t_SupplyEntry" );
      Exec( "INSERT INTO t_SupplyEntry (FSupID, FItemID, FPType, FPrice, FStartQty, FEndQty, FUsed) VALUES (" + supplier + ", " + Item( "B01" ) + ", 1, 4, 0, 0, 1), (" + supplier + ", " + Item( "B02" ) + ", 1, 3, 5, 9, 1)" );
      // 审核 (019 PoordStatusParser): each line's price becomes its item's order price and the supplier's quote that holds its quantity.
      Assert.Empty( Ui.Boxes( () => Click( Active as CardView, "ToolStripCheckBill" ) ) );
      Assert.Equal( "CK", Rows( "SELECT status FROM POOrder WHERE id = " + order )[0] );
      Assert.Equal( new[] { "B01|5.000000", "B02|2.500000" }, Rows( "SELECT number, orderPrice FROM item WHERE number IN ('B01', 'B02') ORDER BY number" ) );
      Assert.Equal( new[] { "5.000000", "3.000000" }, Rows( "SELECT FPrice FROM t_SupplyEntry ORDER BY FItemID" ) );   // B02's 4 is outside its quote's 5..9
    }

    /// <summary>A receipt from the 外购入库 journal's 新增, its rows picked up from the purchase order (源单类型 采购订单,
    /// 选单: the filter, then the order's rows chosen in the source-bill list), into the stock chosen in the head.</summary>
    internal static InBillCardView Receipt( int order )
    {
      Journal list = OpenJournal( "winList" );
      Click( list, "ButtonNew" );
      InBillCardView card = Assert.IsType<InBillCardView>( Active );
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      ( (DropDownControl)card.Controls.Find( "selTranType_id", true )[0] ).EditValue = 71;
      var filter = new Modal<FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      var pick = new Modal<PickupNotice>( p => {
        NoticeList rows = AllControls( p ).OfType<NoticeList>().Single();
        int[] lines = Enumerable.Range( 1, rows.Grid.Rows.Count - 1 ).Where( r => (int)rows.Grid[r, "parent_id"] == order ).ToArray();
        rows.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
        rows.PickUpBill( null, EventArgs.Empty );
      } );
      Click( card, "ButtonPickUp" );
      filter.Check();
      pick.Check();
      DropDownControl stock = (DropDownControl)card.Controls.Find( "DCStock_id", true )[0];
      stock.EditValue = Scalar( "SELECT id FROM stock WHERE number = 'S1'" );
      stock.Text = "原料仓";
      Assert.True( card.SaveRecord(), Status );
      return card;
    }

    internal static System.Collections.Generic.IEnumerable<Control> AllControls( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( AllControls( x ) ) );

    /// <summary>The stock of an item in the stock S1 (the inventory rows of its batches).</summary>
    internal static double Stock( string item ) => Convert.ToDouble( ActiveRecordset.ExecuteScalar( "SELECT COALESCE(SUM(v.qty), 0) FROM inventory v JOIN stock s ON s.id = v.stock_id WHERE s.number = 'S1' AND v.item_id = " + Item( item ) ) );

    [Fact]
    public void AReceiptPickedUpFromTheOrderIsCheckedIntoStock()
    {
      int order = PurchaseOrder();
      double b01 = Stock( "B01" ), b02 = Stock( "B02" );
      InBillCardView card = Receipt( order );
      Assert.Equal( new[] { "WIN|1|OP|Administrator" }, Rows( "SELECT type, tranType, status, billerName FROM ICStockBill WHERE id = " + card.Id ) );
      Assert.Matches( "^WIN\\d{4}$", Rows( "SELECT number FROM ICStockBill WHERE id = " + card.Id )[0] );
      Assert.Equal( new[] { "B01|10|" + order + "|1", "B02|4|" + order + "|2" }, Rows( "SELECT i.number, e.qty, e.sourceInterID, e.sourceEntryID FROM ICStockBillEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + card.Id + " ORDER BY i.number" ) );
      // 037's rule of the items' group: 'L' and the item's serial, 3 digits.
      Assert.All( new[] { Batch( card, "B01" ), Batch( card, "B02" ) }, b => Assert.Matches( "^L\\d{3}$", b ) );
      // 审核 (019 WinStatusParser): the stock rises by the lines, the order's lines are executed and it closes.
      Click( card, "ToolStripCheckBill" );
      Assert.Equal( "CK", Rows( "SELECT status FROM ICStockBill WHERE id = " + card.Id )[0] );
      Assert.Equal( new[] { b01 + 10, b02 + 4 }, new[] { Stock( "B01" ), Stock( "B02" ) } );
      Assert.Equal( new[] { "CO|True" }, Rows( "SELECT status, children FROM POOrder WHERE id = " + order ) );
      Assert.Equal( new[] { "10|True", "4|True" }, Rows( "SELECT commitQty, mrpClosed FROM POOrderEntry WHERE parent_id = " + order + " ORDER BY entryID" ) );
    }

    // An order saved with no supplier is picked up whole: the head's supplier box looked up '[id] = ' (an SQL
    // syntax error was shown) and the order's lines were left out.
    [Fact]
    public void AReceiptPicksUpTheLinesOfAnOrderWithoutASupplier()
    {
      int order = PurchaseOrder();
      Exec( "UPDATE POOrder SET supplier_id = NULL WHERE id = " + order );
      InBillCardView card = null;
      Assert.Empty( Ui.Boxes( () => card = Receipt( order ) ) );
      Assert.Equal( new[] { "B01|10", "B02|4" }, Rows( "SELECT i.number, e.qty FROM ICStockBillEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + card.Id + " ORDER BY i.number" ) );
    }

    // A receipt's 收料仓库 picked after another receipt's card was opened gave its lines that card's stock
    // (CardView.BatchSetDCStockToEntry read the head picker of the last bill card made).
    [Fact]
    public void AReceiptsStockPickedAfterAnotherCardOpenedGoesIntoItsOwnLines()
    {
      if ( Scalar( "SELECT COUNT(*) FROM stock WHERE number = 'S2'" ) == 0 ) Exec( "INSERT INTO stock (number, name) VALUES ('S2', '成品仓')" );
      InBillCardView receipt = Receipt( PurchaseOrder() );
      Receipt( PurchaseOrder() );   // another receipt's card, into 原料仓
      DropDownControl stock = (DropDownControl)receipt.Controls.Find( "DCStock_id", true )[0];
      stock.EditValue = Scalar( "SELECT id FROM stock WHERE number = 'S2'" );
      stock.Text = "成品仓";
      Assert.True( receipt.SaveRecord(), Status );
      string s2 = Scalar( "SELECT id FROM stock WHERE number = 'S2'" ).ToString();
      Assert.Equal( new[] { s2, s2 }, Rows( "SELECT DCStock_id FROM ICStockBillEntry WHERE parent_id = " + receipt.Id ) );
    }

    [Fact]
    public void AReceiptsBatchNumbersTakeTheBillsDateByTheRule()
    {
      string rule = "UPDATE batchNoRule SET batchNoProp_id = {1} WHERE batchNoProp_id = {0} AND itemGroup_id = (SELECT itemGroup_id FROM item WHERE number = 'B01')";
      Exec( string.Format( rule, 5, 6 ) );   // 日期 in the place of 物料, still the serial's basis
      try {
        InBillCardView card = Receipt( PurchaseOrder() );
        Assert.Matches( "^L\\d{3}" + DateTime.Today.ToString( "yyyyMMdd" ) + "$", Batch( card, "B01" ) );
      }
      finally { Exec( string.Format( rule, 6, 5 ) ); }
    }

    [Fact]
    public void TheReceiptsBarcodeLabelsPrintOnThePrinter()
    {
      InBillCardView card = Receipt( PurchaseOrder() );
      // A label template (035): the item's number and the line's batch number.
      string template = Path.Combine( Path.GetTempPath(), "i15-label.PrintTemplate" );
      using ( var page = new Ixmetor.Hk.Print.PrnFormatDesigner { PageSize = new System.Drawing.SizeF( 60, 30 ) } ) {
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 2, 2, 50, 8 ) { ValueColumn = "FItemNumber" } );
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 2, 12, 50, 8 ) { ValueColumn = "FBatchNo" } );
        Ixmetor.Hk.Print.IO.InOutPut.SaveFile( page, template );
      }
      // 条码: the print setting of 035 on the bill's labelled lines; 打印 sends them to the default printer (.ci/printer).
      string pdf = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), "PDF" );
      Directory.CreateDirectory( pdf );
      string[] before = Directory.GetFiles( pdf );
      var setting = new Modal<Ixmetor.Hk.Print.BarCodePrintConfig>( c => {
        c.TemplateFileConfigPath = template;
        AllControls( c ).OfType<Button>().Single( b => b.Text == "打印" ).PerformClick();
      } );
      Click( card, "ToolStripBarcode" );
      setting.Check();
      string[] printed = null;
      for ( int i = 0; i < 60 && ( printed == null || printed.Length == 0 ); i++ ) {
        System.Threading.Thread.Sleep( 500 );
        printed = Directory.GetFiles( pdf ).Except( before ).ToArray();
      }
      // One label a line: two pages.
      Assert.Contains( printed, f => System.Text.RegularExpressions.Regex.Matches( File.ReadAllText( f, System.Text.Encoding.ASCII ), "/Type\\s*/Page[^s]" ).Count == 2 );
    }

    /// <summary>A sales issue typed into the card the 销售出库 journal's 新增 opens: its lines (item, batch, quantity) out of
    /// the stock chosen in the head, saved.</summary>
    internal static OutBillCardView Issue( params object[][] lines )
    {
      Journal list = OpenJournal( "xoutList" );
      Click( list, "ButtonNew" );
      OutBillCardView card = Assert.IsType<OutBillCardView>( Active );
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      DropDownControl customer = (DropDownControl)card.Controls.Find( "organization_id", true )[0];
      customer.EditValue = Scalar( "SELECT id FROM organization WHERE number = 'C1'" );
      customer.DataBindings[0].WriteValue();
      int n = 0;
      foreach ( object[] l in lines ) {
        DataRow row = ( (ActiveRecordor)card.DataSet.ExtendedProperties["ActiveRecord"] ).New( card.DataSet.Tables["ICStockBill"].Rows[0], "ICStockBillEntry" );
        row["entryID"] = ++n; row["item_id"] = Item( (string)l[0] ); row["batchNo"] = l[1]; row["qty"] = row["auxQty"] = l[2];
        row["unit_id"] = row["auxUnit_id"] = 1; row["secUnit_id"] = 0; row["secCoefficient"] = row["secQty"] = 0; row["auxTaxPrice"] = 1; row["allAmount"] = l[2];
        card.DataSet.Tables["ICStockBillEntry"].Rows.Add( row );
      }
      DropDownControl stock = (DropDownControl)card.Controls.Find( "SCStock_id", true )[0];
      stock.EditValue = Scalar( "SELECT id FROM stock WHERE number = 'S1'" );
      stock.Text = "原料仓";
      Assert.True( card.SaveRecord(), Status );
      return card;
    }

    internal static string Batch( CardView bill, string item ) => Rows( "SELECT batchNo FROM ICStockBillEntry WHERE parent_id = " + bill.Id + " AND item_id = " + Item( item ) )[0];

    static string State( CardView bill ) => Rows( "SELECT status FROM ICStockBill WHERE id = " + bill.Id )[0];

    [Fact]
    public void ASalesIssueOverTheStockIsRefusedOnCheck()
    {
      InBillCardView receipt = Receipt( PurchaseOrder() );
      Click( receipt, "ToolStripCheckBill" );
      double b01 = Stock( "B01" ), b02 = Stock( "B02" );
      OutBillCardView issue = Issue( new object[] { "B01", Batch( receipt, "B01" ), 6.0 } );
      Assert.Matches( "^XOUT\\d{4}$", Rows( "SELECT number FROM ICStockBill WHERE id = " + issue.Id )[0] );
      Click( issue, "ToolStripCheckBill" );
      Assert.Equal( "CK", State( issue ) );
      Assert.Equal( b01 - 6, Stock( "B01" ) );
      // A line over its batch's stock (4 received): 019's XoutStatusParser refuses the check (no negative stock,
      // Stock.UndownStock), the issue stays open and no stock moves.
      OutBillCardView over = Issue( new object[] { "B01", Batch( receipt, "B01" ), 1.0 }, new object[] { "B02", Batch( receipt, "B02" ), 5.0 } );
      Assert.Single( Ui.Boxes( () => Click( over, "ToolStripCheckBill" ) ) );
      Assert.Equal( "OP", State( over ) );
      Assert.Equal( new[] { b01 - 6, b02 }, new[] { Stock( "B01" ), Stock( "B02" ) } );
    }

    [Fact]
    public void AReceiptIsUncheckedOnlyWhileNoIssueUsesItsStock()
    {
      InBillCardView receipt = Receipt( PurchaseOrder() );
      Click( receipt, "ToolStripCheckBill" );
      double b01 = Stock( "B01" );
      OutBillCardView issue = Issue( new object[] { "B01", Batch( receipt, "B01" ), 6.0 } );
      Click( issue, "ToolStripCheckBill" );
      // 反审核 would leave the batch below nothing: refused (WinStatusParser), the receipt stays checked.
      Assert.Single( Ui.Boxes( () => Click( receipt, "ToolStripUnCheckBill" ) ) );
      Assert.Equal( "CK", State( receipt ) );
      // With the issue unchecked, the receipt is: its stock goes out again and its order reopens.
      Click( issue, "ToolStripUnCheckBill" );
      Click( receipt, "ToolStripUnCheckBill" );
      Assert.Equal( new[] { "OP", "OP" }, new[] { State( issue ), State( receipt ) } );
      Assert.Equal( b01 - 10, Stock( "B01" ) );
    }

    [Fact]
    public void TheJournalFiltersByDateAndStatusAndAuditsClosesLinksAndTracksABill()
    {
      int order = PurchaseOrder();
      InBillCardView receipt = Receipt( order );
      // 外购入库序时簿 with today's bills of a status (the filter dialog's rows: field, operator, value, logic, type); the
      // receipt's lines selected.
      Func<string, Journal> open = status => {
        var filter = new Modal<FilterDialog>( d => {
          var rows = (DataTable)( (global::DevExpress.XtraGrid.GridControl)d.Controls.Find( "gridWhere", true ).Single() ).DataSource;
          rows.Clear();
          rows.Rows.Add( "list_win.bill_on", "TODAY", "", "AND", "System.DateTime" );
          rows.Rows.Add( "list_win.status", "=", status, "AND", "System.String" );
          ( (Button)d.AcceptButton ).PerformClick();
        } );
        Ui.MenuItem( "017.bill.addin", "/Framework/Workbench/MainMenu/Bill", "winList" ).PerformClick();
        filter.Check();
        Journal journal = Assert.IsType<Journal>( Active );
        Assert.All( journal.DataSet.Tables[0].Rows.Cast<DataRow>(), r => Assert.Equal( status + "|" + DateTime.Today, r["status"] + "|" + ( (DateTime)r["bill_on"] ).Date ) );
        int[] lines = Enumerable.Range( 1, journal.Grid.Rows.Count - 1 ).Where( r => (int)journal.Grid[r, "parent_id"] == receipt.Id ).ToArray();
        Assert.Equal( 2, lines.Length );
        journal.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
        return journal;
      };
      // 审核 and 关闭 of the selected bill (each asks first); the journal then shows it no more among the open ones.
      Journal list = open( "OP" );
      Ui.Boxes( () => Click( list, "ButtonCheck" ) );
      Assert.True( State( receipt ) == "CK", Status );
      Assert.DoesNotContain( list.DataSet.Tables[0].Rows.Cast<DataRow>(), r => (int)r["parent_id"] == receipt.Id );
      list = open( "CK" );
      Ui.Boxes( () => Click( list, "ButtonClose" ) );
      Assert.True( State( receipt ) == "CO", Status );
      list = open( "CO" );
      // 联查: the linked bills' window; 跟踪: the line's way from the order (p_BillItemTracking).
      Click( list, "ButtonLink" );
      Form link = Application.OpenForms.OfType<LinkBillForm>().Single();
      link.Close();
      Click( list, "ButtonTrack" );
      BillTrackingForm track = Application.OpenForms.OfType<BillTrackingForm>().Single();
      var steps = (DataTable)AllControls( track ).OfType<DataGridView>().Single().DataSource;
      track.Close();
      Assert.Equal( new[] { Rows( "SELECT number FROM POOrder WHERE id = " + order )[0], Rows( "SELECT number FROM ICStockBill WHERE id = " + receipt.Id )[0] }.OrderBy( n => n ),
        steps.Rows.Cast<DataRow>().Select( r => r["单据编号"].ToString() ).OrderBy( n => n ) );   // the procedure's rows in no set order
    }

    [Fact]
    public void ABillOpenedFromItsJournalPagesThroughTheJournalsBills()
    {
      int[] made = { PurchaseOrder(), PurchaseOrder(), PurchaseOrder() };
      // The typed cards are closed first: ViewService hands an open card of the view just the id to show.
      var workbench = (DefaultWorkbench)WorkbenchSingleton.Workbench;
      foreach ( IViewContent open in workbench.ViewContentCollection.Where( v => v.Control is CardView ).ToArray() ) workbench.CloseWindow( (WorkbenchWindow)open.WorkbenchWindow );
      Journal list = OpenJournal( "poordList" );
      string[] bills = Rows( "SELECT CONCAT(id, '|', number) FROM POOrder ORDER BY number" );
      int[] lines = Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Where( r => (int)list.Grid[r, "parent_id"] == made[1] ).ToArray();
      list.Grid.Select( lines.First(), 0, lines.Last(), 0, false );
      Click( list, "ButtonEdit" );
      CardView card = Assert.IsType<CardView>( Active );
      Func<string> shown = () => card.Id + "|" + Ui.Find<TextBox>( card, "TextboxNumber" ).Text;
      int at = Array.IndexOf( bills, shown() );
      Assert.Equal( made[1] + "|", shown().Substring( 0, made[1].ToString().Length + 1 ) );
      Assert.Equal( "钢厂", Ui.Find<DropDownControl>( card, "supplier_id" ).Text );   // the picker shows its supplier_name
      Click( card, "ToolStripGotoNextBill" );
      Assert.Equal( bills[at + 1], shown() );
      Click( card, "ToolStripGotoEndBill" );
      Assert.Equal( bills.Last(), shown() );
      Click( card, "ToolStripGotoPreBill" );
      Assert.Equal( bills[bills.Length - 2], shown() );
      Click( card, "ToolStripGotoStartBill" );
      Assert.Equal( bills.First(), shown() );
      // Before the first there is none: the card stays and says so.
      Click( card, "ToolStripGotoPreBill" );
      Assert.Equal( bills.First(), shown() );
      Assert.Equal( "当前单据已是首张单据！", Status );
    }

    [Fact]
    public void AMessageIsSentFromABill()
    {
      int order = PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      string subject = "采购订单 " + Rows( "SELECT number FROM POOrder WHERE id = " + order )[0] + " " + Guid.NewGuid().ToString( "N" );
      // 消息: 033's dialog, to admin, sent.
      var dialog = new Modal<IxmeTor.Message.MessageDialog>( d => {
        TextBox[] boxes = d.Controls.OfType<TextBox>().ToArray();
        boxes[0].Text = "admin@user.com";
        boxes[1].Text = subject;
        boxes[2].Text = "请审核";
        d.Controls.OfType<Button>().Single( b => b.Text == "发送" ).PerformClick();
      } );
      Click( card, "ToolStripSendMessage" );
      dialog.Check();
      Assert.Equal( new[] { "admin@user.com|admin@user.com|请审核" }, Rows( "SELECT m.[to], e.owner, m.content FROM message m JOIN messageEntry e ON e.message_id = m.id WHERE m.subject = '" + subject + "'" ) );
    }

    [Fact]
    public void TheOrdersStatusControlShowsItsStatusAndOffersItsMoves()
    {
      int order = PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      var status = Ui.Find<Framework.Rails.Gui.Controls.StatusControl>( card, "status" );
      Assert.Equal( "OP", status.Value );
      Assert.Equal( "打开", status.ToString() );
      // Its buttons and the popup its image opens allow an open bill's moves only: 审核 and 作废.
      string Allowed( System.Collections.IEnumerable buttons ) => string.Join( ",", buttons.OfType<Framework.WinControls.RibbonButton>().Where( b => b.Enabled ).Select( b => b.Text ).OrderBy( t => t ) );
      Assert.Equal( "作废,审核", Allowed( status.Controls ) );
      Action<Control> click = c => typeof( Control ).GetMethod( "OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( c, new object[] { EventArgs.Empty } );
      click( status.Controls.OfType<Framework.WinControls.StatusImage>().Single() );
      Form shown = Application.OpenForms.Cast<Form>().Single( f => f.GetType().Name == "PopupForm" );
      Assert.Equal( "作废,审核", Allowed( AllControls( shown ) ) );
      shown.Close();
      // 审核 asks, then the card takes the new status (OnStatusChanging saves, OnStatusChanged locks its fields).
      Ui.Boxes( () => click( status.Controls.OfType<Framework.WinControls.RibbonButton>().Single( b => b.Text == "审核" ) ) );
      Assert.Equal( "CK", status.Value );
      Assert.Equal( "CK", Rows( "SELECT status FROM POOrder WHERE id = " + order )[0] );
      Assert.Equal( "=OP,CO", status.GetPropertyValue( "status" ) );
      Assert.True( Ui.Find<TextBox>( card, "TextboxNumber" ).ReadOnly );
    }

    [Fact]
    public void TheEmailFormOfABillTakesItsSchemesRecipientsFillsItsTemplatesAndSendsIt()
    {
      int order = PurchaseOrder();
      CardView card = Assert.IsType<CardView>( Active );
      // The signed-in user's employee with a mail account (邮件设置 keeps the password encrypted), the supplier's address,
      // and the user's scheme for purchase orders: title and body templates naming bill fields, the supplier to mail.
      int admin = Scalar( "SELECT id FROM [user] WHERE number = 'admin'" ), supplier = Scalar( "SELECT id FROM supplier WHERE number = 'V1'" );
      string number = Rows( "SELECT number FROM POOrder WHERE id = " + order )[0];
      if ( Scalar( "SELECT COUNT(*) FROM employee WHERE user_id = " + admin ) == 0 )
        Exec( "INSERT INTO employee (number, name, user_id, email1, mailServer, mailPort, mailPassword, mailDisplayName) VALUES ('E1', '采购员', " + admin + ", 'buyer@example.com', 'localhost', 25, '" + Framework.Stringencrypt.EncryptString( "secret" ) + "', '采购员')" );
      Exec( "UPDATE supplier SET email = 'steel@example.com' WHERE id = " + supplier );
      Exec( "DELETE FROM t_MessageSchemeDetail" );
      Exec( "DELETE FROM t_MessageScheme" );
      Exec( "INSERT INTO t_MessageScheme (user_id, billTypeID, emailTitle, emailContent) VALUES (" + admin + ", 71, '采购订单 [单据头.单据编号]', '[单据体.物料代码]: [单据体.数量]')" );
      Exec( "INSERT INTO t_MessageSchemeDetail (schemeID, linkManType, linkManID, isSelect) VALUES (" + Scalar( "SELECT MAX(id) FROM t_MessageScheme" ) + ", 'S', " + supplier + ", 1)" );
      // 邮件: 039's form (its recipients come from a T-SQL batch of DECLARE/WHILE/IF blocks, which the SQL Server
      // replacement runs as one compound statement).
      string[] recipients = null, text = null;
      string mail = null, mailbox = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "../../../../../bin/smtp/mail/new" );
      string[] before = Directory.GetFiles( mailbox );
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => {
        recipients = ( (DataTable)AllControls( f ).OfType<DataGridView>().Single( g => g.Name == "dgvReceiveDetail" ).DataSource ).Rows.Cast<DataRow>().Select( r => r["FReceiveManType"] + "|" + r["FName"] + "|" + r["FEmail"] ).ToArray();
        text = new[] { "txtTitle", "txtContent" }.Select( n => AllControls( f ).OfType<TextBox>().Single( t => t.Name == n ).Text.Trim() ).ToArray();
        // 发送: the form's worker sends it over SSL with the employee's login to .ci/smtp.
        AllControls( f ).OfType<Button>().Single( b => b.Name == "btnSend" ).PerformClick();
        for ( int i = 0; i < 300 && mail == null; i++, System.Threading.Thread.Sleep( 100 ) ) {
          Application.DoEvents();
          mail = Directory.GetFiles( mailbox ).Except( before ).Select( File.ReadAllText ).FirstOrDefault( m => m.Contains( "steel@example.com" ) );
        }
      } );
      var boxes = Ui.Boxes( () => Click( card, "ToolStripSendEMail" ) );
      form.Check();
      Assert.Equal( new[] { "供应商|钢厂|steel@example.com" }, recipients );
      Assert.Equal( new[] { "采购订单 " + number, "B01: 10" + Environment.NewLine + "B02: 4" }, text );
      Assert.True( mail != null, string.Join( "; ", boxes ) );
      Assert.Contains( "<buyer@example.com>\nTo: steel@example.com\n", mail );
      Assert.EndsWith( "B01: 10\nB02: 4", mail.Replace( "\r", "" ).Trim() );
      Assert.Contains( "邮件发送成功！", boxes );
    }
  }
}
