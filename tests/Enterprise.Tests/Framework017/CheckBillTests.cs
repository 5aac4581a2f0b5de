/*
 * Covers stock checks on a workbench with the production add-ins. A run snapshots a stock, its
 * count card takes the counted quantities, and gain and loss bills picked from the run move stock
 * and flag it; uncheck undoes both. The constructor seeds two items, stock K3 and their inventory
 * once per account set, then opens today's period. GainOrLoss drives a journal's 新增 through the
 * filter and pickup dialogs, and Stock reads K3 back as number|qty. A further test posts an
 * inspection's quantities to the purchase receipt PI01's lines and takes them back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using static Enterprise.Tests.Framework017.ProductionBillTests;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Rails.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017 stock-check counts and their gain/loss bills, and the purchase inspection's posting, as
  // 017.production.addin registers them; 019's CheckStatusParser, PyinStatusParser, PkoutStatusParser, QcpurStatusParser.
  [Collection( "Kernel" )]
  public class CheckBillTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public CheckBillTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      // Item C01 marks the seed as done, so the shared account set gets it only once and the tests
      // that change stock put it back.
      if ( Scalar( "SELECT COUNT(*) FROM item WHERE number = 'C01'" ) > 0 ) return;
      // Two items in one stock, a batch each, the current period.
      Exec( "INSERT INTO item (number, name, unit_id, secUnit_id, secCoefficient, unitCost) VALUES ('C01', '螺母', 1, 0, 0, 2), ('C02', '垫片', 1, 0, 0, 3)" );
      Exec( "INSERT INTO stock (number, name) VALUES ('K3', '五金仓')" );
      // Every item in the table gets batch A of 6 in K3 at its own unit cost, e.g. 6 × 2 = 12 for
      // C01.
      Exec( "INSERT INTO inventory (stock_id, item_id, batchNo, unit_id, qty, storeUnit_id, auxQty, secUnit_id, secQty, unitCost, amount) SELECT s.id, i.id, 'A', 1, 6, 1, 6, 0, 0, i.unitCost, 6 * i.unitCost FROM stock s, item i WHERE s.number = 'K3'" );
      TodaysPeriod();
    }

    public void Dispose() { Ui.Close( bench ); }



    static Journal Journal( string id )
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", id ).PerformClick();
      return Assert.IsType<Journal>( Ui.Active );
    }

    /// <summary>
    /// Rows joins each row's columns with |, so K3 reads as C01|6 and C02|6.
    /// </summary>
    static string[] Stock() => Rows( "SELECT i.number, v.qty FROM inventory v JOIN item i ON i.id = v.item_id JOIN stock s ON s.id = v.stock_id WHERE s.number = 'K3' ORDER BY i.number" );

    /// <summary>新增 of the bill's journal: the bill numbered, 源单类型 盘点单, 选单 (the filter, then every line listed: the
    /// counted lines over or under the snapshot), saved; the lines it got.</summary>
    static CardView GainOrLoss( string list, string number )
    {
      Click( Journal( list ), "ButtonNew" );
      CardView card = (CardView)Ui.Active;
      card.Controls.Find( "TextboxNumber", true )[0].Text = number;
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      ( (DropDownControl)card.Controls.Find( "selTranType_id", true )[0] ).EditValue = 1004;
      // Both answers are armed before ButtonPickUp, which opens the filter and then the pickup
      // list.
      var filter = new Modal<FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      var pick = new Modal<PickupNotice>( p => {
        NoticeList rows = p.Controls.Find( "panel", true )[0].Controls.OfType<NoticeList>().Single();
        // Row 0 is the header, so the selection from row 1 to the last row picks every listed
        // line.
        rows.Grid.Select( 1, 0, rows.Grid.Rows.Count - 1, 0, false );
        rows.PickUpBill( null, EventArgs.Empty );
      } );
      Click( card, "ButtonPickUp" );
      filter.Check();
      pick.Check();
      Assert.True( card.SaveRecord(), Ui.Status );
      return card;
    }

    [Fact]
    public void ARunsCountGivesAGainBillIntoStockAndALossBillOutOfItAndEachFlagsTheRun()
    {
      // Snapshot must report 仓库备份已完成; the run it creates is the newest ICCheckBill.
      Assert.Contains( "仓库备份已完成", Snapshot( CheckProcess(), "K3" ) );
      int run = Scalar( "SELECT MAX(id) FROM ICCheckBill" );
      // 物料盘点单: the run's 修改 opens its count card; 8 of C01 counted, 4 of C02.
      Journal checks = Journal( "checkList" );
      // The search for the run's id starts below the header row, and Single fails unless the run
      // is listed exactly once.
      checks.Grid.Row = Enumerable.Range( 1, checks.Grid.Rows.Count - 1 ).Single( r => Convert.ToInt32( checks.Grid[r, "id"] ) == run );
      Click( checks, "ButtonEdit" );
      CardView count = Assert.IsType<CardView>( Ui.Active );
      foreach ( DataRow line in count.DataSet.Tables["ICCheckBillEntry"].Rows ) line["checkQty"] = Convert.ToInt32( line["item_id"] ) == Scalar( "SELECT id FROM item WHERE number = 'C01'" ) ? 8 : 4;
      Assert.True( count.SaveRecord(), Ui.Status );
      Assert.Equal( new[] { "C01|6|8", "C02|6|4" }, Rows( "SELECT i.number, e.actQty, e.checkQty FROM ICCheckBillEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + run + " ORDER BY i.number" ) );

      // 盘盈入库 picks the line over the snapshot (2 of C01 into the run's stock); 审核 posts it and flags the run.
      CardView gain = GainOrLoss( "pyinList", "PY01" );
      Assert.Equal( new[] { "PYIN|1041|" + Scalar( "SELECT id FROM stock WHERE number = 'K3'" ) }, Rows( "SELECT type, tranType, DCStock_id FROM ICStockBill WHERE number = 'PY01'" ) );
      // The gain line points back to the run and its first line through the source fields.
      Assert.Equal( new[] { "C01|A|2|1004|" + run + "|1" }, Rows( "SELECT i.number, e.batchNo, e.qty, e.sourceTranType, e.sourceInterID, e.sourceEntryID FROM ICStockBillEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + gain.Id ) );
      Assert.Empty( Ui.Boxes( () => Click( gain, "ToolStripCheckBill" ) ) );
      // Checking the gain bill raises C01 from 6 to 6 + 2 = 8 and leaves C02 at 6.
      Assert.Equal( new[] { "C01|8", "C02|6" }, Stock() );
      // 盘亏毁损 picks the line under it (2 of C02 out of the stock).
      CardView loss = GainOrLoss( "pkoutList", "PK01" );
      Assert.Equal( new[] { "C02|A|2" }, Rows( "SELECT i.number, e.batchNo, e.qty FROM ICStockBillEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + loss.Id ) );
      Assert.Empty( Ui.Boxes( () => Click( loss, "ToolStripCheckBill" ) ) );
      // Checking the loss bill lowers C02 from 6 to 6 − 2 = 4.
      Assert.Equal( new[] { "C01|8", "C02|4" }, Stock() );
      Assert.Equal( new[] { "True|True" }, Rows( "SELECT PYFlag, PKFlag FROM ICCheckBill WHERE id = " + run ) );

      // 反审核 of either puts its stock back and clears its flag.
      Assert.Empty( Ui.Boxes( () => Click( gain, "ToolStripUnCheckBill" ) ) );
      Assert.Empty( Ui.Boxes( () => Click( loss, "ToolStripUnCheckBill" ) ) );
      // Unchecking both bills brings K3 back to its seeded 6 of each item.
      Assert.Equal( new[] { "C01|6", "C02|6" }, Stock() );
      Assert.Equal( new[] { "False|False" }, Rows( "SELECT PYFlag, PKFlag FROM ICCheckBill WHERE id = " + run ) );
    }

    [Fact]
    public void TheRunsListCountsItsRunsAndTheCountCardItOpensMovesOnToTheNextRun()
    {
      CheckProcessList runs = CheckProcess();
      Snapshot( runs, "K3" );
      Snapshot( runs, "K3" );
      // last is the second snapshot's run and last − 1 the first.
      int last = Scalar( "SELECT MAX(id) FROM ICCheckBill" ), all = Scalar( "SELECT COUNT(*) FROM ICCheckBill" );
      Journal checks = Journal( "checkList" );
      // The title counts every run in the table, both as bills and as records.
      Assert.Equal( "合计:" + all + "张单据," + all + "条记录", Ui.Find<Framework.WinControls.PaneControl.TitlePane>( checks, "Title" ).RecordInfo );
      checks.Grid.Row = Enumerable.Range( 1, checks.Grid.Rows.Count - 1 ).Single( r => Convert.ToInt32( checks.Grid[r, "id"] ) == last - 1 );
      Click( checks, "ButtonEdit" );
      CardView count = Assert.IsType<CardView>( Ui.Active );
      // 下一张 on the toolbar that holds Save moves the open card from run last − 1 to run last.
      WorkbenchSingleton.Workbench.ToolBars.Single( b => b.Items.ContainsKey( "Save" ) ).Items["MoveNext"].PerformClick();   // 下一张
      Assert.Equal( last, count.Id );
      Exec( "DELETE e, b FROM ICCheckBill b JOIN ICCheckBillEntry e ON e.parent_id = b.id WHERE b.id >= " + ( last - 1 ) );   // uncounted, they'd be picked as losses
    }

    [Fact]
    public void APurchaseInspectionsCheckPostsItsQuantitiesToTheReceiptsLinesOfItsItemAndUncheckTakesThemBack()
    {
      Exec( "INSERT INTO POInStock (number) VALUES ('PI01')" );
      // PI01 gets a line of 100 for every item, C01 and C02 among them.
      Exec( "INSERT INTO POInStockEntry (parent_id, item_id, auxQty) SELECT p.id, i.id, 100 FROM POInStock p, item i WHERE p.number = 'PI01'" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "qcpurList" ).PerformClick();
      Click( Ui.Active, "ButtonNew" );
      QCBillCardView card = Assert.IsType<QCBillCardView>( Ui.Active );
      card.Controls.Find( "TextboxNumber", true )[0].Text = "QC11";
      card.Controls.Find( "TextboxDate", true )[0].Text = DateTime.Today.ToString( "yyyy-MM-dd" );
      card.Controls.Find( "TextboxSelBillNo", true )[0].Text = "PI01";
      Pick( card, "item_id", "螺母" );
      Calc( card, "checkQty" ).Value = 80;
      Calc( card, "passQty" ).Value = 70;
      // Of 80 checked, 70 pass and 10 fail.
      Calc( card, "notPassQty" ).Value = 10;
      Assert.True( card.SaveRecord(), Ui.Status );
      string lines = "SELECT i.number, e.auxQCheckQty, e.auxUnQCheckQty, e.auxPassQty, e.auxNotPassQty FROM POInStockEntry e JOIN item i ON i.id = e.item_id ORDER BY i.number";
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      // Only the line of the picked item 螺母 (C01) changes: checked 80, unchecked 100 − 80 = 20,
      // passed 70, failed 10.
      Assert.Equal( new[] { "C01|80|20|70|10", "C02|0|0|0|0" }, Rows( lines ) );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripUnCheckBill" ) ) );
      // Uncheck returns all 100 to unchecked and zeroes the other three quantities.
      Assert.Equal( new[] { "C01|0|100|0|0", "C02|0|0|0|0" }, Rows( lines ) );
    }
  }
}
