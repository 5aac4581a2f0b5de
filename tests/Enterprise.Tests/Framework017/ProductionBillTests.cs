/*
 * Exercises the 017 production add-in through its workbench views against the account set's
 * database: stock-check runs, production tasks with their picking lists and picking bills,
 * purchase inspections and job-pay bills. Seed inserts shared items, stocks, a BOM and the task
 * MO1 once per database. Because the tests run in any order, each resets only the rows it depends
 * on. The helpers (CheckProcess, Snapshot, Task, Click, Pick, Calc) find controls by name and
 * drive them as a user would. The outcome is read back with SQL, each row compared as its column
 * values joined by "|".
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // 017 production, quality and finance bills and stock-check runs as 017.production.addin registers them.
  [Collection( "Kernel" )]
  public class ProductionBillTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// Each test instance builds a new bench into this field, and its Dispose closes it.
    /// </summary>
    static Form bench;

    /// <summary>The add-in files of the bill views: the main menu, 017's views, its stock and production bills, validators, filters.</summary>
    internal static readonly string[][] AddIns = { new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/Views/icmojournal", "017.production.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } };

    public ProductionBillTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, AddIns );
      Seed();
    }

    /// <summary>The items, stocks, BOM and planned task MO1 the production tests start from, once per account set.</summary>
    internal static void Seed()
    {
      // Returns when P01 exists, so the inserts run once per database. Later changes to MO1 and
      // the inventory persist, which is why tests reset what they rely on.
      if ( Scalar( "SELECT COUNT(*) FROM item WHERE number = 'P01'" ) > 0 ) return;
      // Two items, a stock holding both (one in two batches), the current period.
      Exec( "INSERT INTO item (number, name, unit_id, secUnit_id, secCoefficient, unitCost) VALUES ('P01', '钢管', 1, 0, 0, 2.5), ('P02', '法兰', 1, 0, 0, 4)" );
      Exec( "INSERT INTO stock (number, name) VALUES ('K1', '成品仓'), ('K2', '空仓')" );
      // The cross join with the two-row batch table keeps every item for batch A (quantity 6),
      // plus P01 for batch B (quantity 4). With P01 and P02 that gives P01 A 6, P01 B 4 and P02 A
      // 6. K2 gets no rows. P03 is inserted afterwards and so holds no stock.
      Exec( "INSERT INTO inventory (stock_id, item_id, batchNo, unit_id, qty, storeUnit_id, auxQty, secUnit_id, secQty, unitCost, amount) SELECT s.id, i.id, b.batchNo, 1, b.qty, 1, b.qty, 0, 0, 2.5, 0 FROM stock s, item i, (SELECT 'A' AS batchNo, 6 AS qty UNION ALL SELECT 'B', 4) b WHERE s.number = 'K1' AND (i.number = 'P01' OR b.batchNo = 'A')" );
      // A product made of two P01 and one P02 per piece (its BOM) and a planned task of 5 pieces.
      Exec( "INSERT INTO item (number, name, unit_id, secUnit_id, secCoefficient) VALUES ('P03', '支架', 1, 0, 0)" );
      Exec( "INSERT INTO ICBOM (number, type, item_id, useStatus, checkStatus, status, FStatus) SELECT 'BOM1', 'ICBOM', id, 1, 1, 'CK', 1 FROM item WHERE number = 'P03'" );
      Exec( "INSERT INTO ICBOMChild (parent_id, entryID, item_id, qty, unit_id, stock_id) SELECT b.id, IF(i.number = 'P01', 1, 2), i.id, IF(i.number = 'P01', 2, 1), 1, s.id FROM ICBOM b, item i, stock s WHERE b.number = 'BOM1' AND i.number IN ('P01', 'P02') AND s.number = 'K1'" );
      // MO1 starts at FStatus 1 and checkStatus 0, the state the task test resets it to before
      // confirming.
      Exec( "INSERT INTO ICMO (number, bill_on, type, tranType, status, FStatus, checkStatus, children, rubric, cancellation, item_id, qty, auxQty, icbom_id) SELECT 'MO1', CURDATE(), 'ICMO', 85, 'OP', 1, 0, 0, 0, 0, i.id, 5, 5, b.id FROM item i, ICBOM b WHERE i.number = 'P03' AND b.number = 'BOM1'" );
      TodaysPeriod();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>Clicks a tool-bar button of a view (a split button on its button part), answering yes/OK to the message boxes it shows.</summary>
    internal static void Click( Control view, string name ) => Ui.Boxes( () => { if ( Item( view, name ) is ToolStripSplitButton split ) split.PerformButtonClick(); else Item( view, name ).PerformClick(); } );

    /// <summary>The stock-check runs' window that 供应链 > 盘点流程 opens, and its list.</summary>
    internal static CheckProcessList CheckProcess()
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "CheckProcess" ).PerformClick();
      // Last takes the most recently opened runs' window when several are open; Single needs
      // exactly one list in it.
      return Application.OpenForms.OfType<CheckProcessForm>().Last().Controls.OfType<CheckProcessList>().Single();
    }

    /// <summary>新建 of the runs' list: the stocks ticked by number in the stock dialog, then 确定 and 退出 (posted to
    /// the dialog's own loop: Mono's idle comes before ShowDialog's loop starts); what 确定 said.</summary>
    internal static string Snapshot( CheckProcessList list, params string[] stocks )
    {
      string said = null;
      EventHandler idle = null;
      // The handler removes itself on the first idle pass that finds the visible stock dialog, so
      // it acts only once. Passes before the dialog appears return without doing anything.
      idle = delegate {
        SelCheckStockForm d = Application.OpenForms.OfType<SelCheckStockForm>().FirstOrDefault( f => f.Visible );
        if ( d == null ) return;
        Application.Idle -= idle;
        d.BeginInvoke( (Action)delegate {
          try {
            var grid = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>( d, "c1FlexGrid1" );
            // Row 0 is the header. Column 1 (the tick) is set true exactly when the row's number
            // in column 3 is one of the requested stocks, and every other row is cleared.
            for ( int r = 1; r < grid.Rows.Count; r++ ) grid[r, 1] = stocks.Contains( grid[r, 3].ToString() );
            // The last message box 确定 shows becomes the result. An exception's text is kept
            // instead, so the assertion shows the error.
            said = Ui.Boxes( () => Ui.Find<Button>( d, "btnOK" ).PerformClick() ).LastOrDefault();
          } catch ( Exception e ) { said = e.ToString(); }
          // 退出 is pressed outside the try, even after a failure, so ShowDialog returns and
          // ButtonNew's click finishes.
          Ui.Find<Button>( d, "btnExit" ).PerformClick();
        } );
      };
      Application.Idle += idle;
      Item( list, "ButtonNew" ).PerformClick();
      // said stays null when the dialog never appeared, and this assertion reports that case.
      Assert.NotNull( said );
      return said;
    }

    [Fact]
    public void AStockCheckRunSnapshotsTheStocksInventoryPerItemAndBatchAndIsDeletedWithItsLines()
    {
      CheckProcessList list = CheckProcess();
      Assert.Contains( "仓库备份已完成", Snapshot( list, "K1" ) );
      // The run just made is taken to be the newest ICCheckBill.
      int run = Scalar( "SELECT MAX(id) FROM ICCheckBill" );
      // The run's bill number equals its id, and its process name is the stock's number followed
      // by its name in brackets.
      Assert.Equal( new[] { run + "|K1(成品仓)|OP|CHECK|1004|False|False" }, Rows( "SELECT billNo, processName, status, type, tranType, PYFlag, PKFlag FROM ICCheckBill WHERE id = " + run ) );
      // One entry per item and batch held in K1. The unit cost comes from the item (P02's 4), not
      // from the inventory row's 2.5 that every seeded line carries.
      Assert.Equal( new[] { "P01|A|6|2.5", "P01|B|4|2.5", "P02|A|6|4" },
        Rows( "SELECT i.number, e.batchNo, e.actQty, e.unitCost FROM ICCheckBillEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + run + " ORDER BY i.number, e.batchNo" ) );
      // Entries are numbered from 1 with no gaps.
      Assert.Equal( new[] { "1", "2", "3" }, Rows( "SELECT entryID FROM ICCheckBillEntry WHERE parent_id = " + run + " ORDER BY entryID" ) );
      // The list's own data set already shows the new run without being reloaded.
      Assert.Contains( list.DataSet.Tables["ICCheckBill"].Rows.Cast<DataRow>(), r => (int)r["id"] == run );

      // A stock without inventory makes no run.
      Assert.Contains( "K2(空仓)", Snapshot( list, "K2" ) );
      // An unchanged maximum id shows that K2 added no bill.
      Assert.Equal( run, Scalar( "SELECT MAX(id) FROM ICCheckBill" ) );

      var grid = list.Grid;
      // Grid rows start at 1 after the header. Single fails when the run is missing from the grid
      // or appears in it twice.
      grid.Row = Enumerable.Range( 1, grid.Rows.Count - 1 ).Single( r => Convert.ToInt32( grid[r, "billNo"] ) == run );
      Click( list, "ButtonDelete" );
      // Both counts are summed, so the assertion holds only when the header and all its lines are
      // gone.
      Assert.Equal( 0, Scalar( "SELECT COUNT(*) FROM ICCheckBill WHERE id = " + run ) + Scalar( "SELECT COUNT(*) FROM ICCheckBillEntry WHERE parent_id = " + run ) );
    }



    /// <summary>The task MO1 (or another) picked in the journal of 供应链 > 生产任务 and one of its acts clicked (answered yes).</summary>
    internal static void Task( string act, string task = "MO1" )
    {
      // The journal is reopened through the menu on every call, so it lists the task's current
      // state and is the active view.
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "icmoList" ).PerformClick();
      IcmoJournal journal = Assert.IsType<IcmoJournal>( Active );
      var grid = (C1.Win.C1FlexGrid.C1FlexGrid)journal.Grid;
      // Single needs exactly one grid row with that task number.
      grid.Row = Enumerable.Range( 1, grid.Rows.Count - 1 ).Single( r => (string)grid[r, "number"] == task );
      Click( journal, act );
    }

    /// <summary>
    /// Single fails unless exactly one MO1 row exists; the columns come back joined by "|".
    /// </summary>
    static string Mo1( string columns ) => Rows( "SELECT " + columns + " FROM ICMO WHERE number = 'MO1'" ).Single();

    /// <summary>Confirmed, released and picked from its journal: the task makes its picking list and the picking bill opens.</summary>
    internal static ScoutCardView ConfirmedReleasedAndPicked()
    {
      // Removes MO1's picking bills that have lines, together with those lines, so picking below
      // makes a fresh bill.
      Exec( "DELETE e, b FROM ICStockBill b JOIN ICStockBillEntry e ON e.parent_id = b.id WHERE b.selBillNo = 'MO1'" );
      // FStatus 1 is confirmed to 2 and 2 is released to 3. Each step runs only from its own
      // state, so MO1 arrives released whatever earlier tests left it in. From 1 both steps run;
      // from 3 neither does.
      if ( Mo1( "FStatus" ) == "1" ) Task( "ToolStripConfirm" );
      if ( Mo1( "FStatus" ) == "2" ) Task( "ToolStripReleased" );
      Task( "ToolStripPickItem" );
      return Assert.IsType<ScoutCardView>( Active );
    }

    [Fact]
    public void AProductionTaskIsConfirmedReleasedAndPickedThroughItsPickingList()
    {
      // MO1 planned again, without its picking list and bills (the class's tests run in any order).
      Exec( "DELETE e, b FROM ICStockBill b JOIN ICStockBillEntry e ON e.parent_id = b.id WHERE b.selBillNo = 'MO1'" );
      // MO1's picking list goes too, since confirming creates it again.
      Exec( "DELETE e, b FROM PPBOM b JOIN PPBOMEntry e ON e.parent_id = b.id JOIN ICMO m ON m.id = b.ICMO_id WHERE m.number = 'MO1'" );
      Exec( "UPDATE ICMO SET FStatus = 1, checkStatus = 0 WHERE number = 'MO1'" );
      Task( "ToolStripReleased" );
      // Releasing is refused while the task is only planned, and Status shows the refusal.
      Assert.Contains( "只能下达处于“确认”状态", Status );
      Task( "ToolStripConfirm" );
      // Confirming sets FStatus 2 and checkStatus 1.
      Assert.Equal( "2|1", Mo1( "FStatus, checkStatus" ) );
      // Confirming makes the picking list from the BOM times the task's 5 pieces: P01 5 × 2 = 10,
      // P02 5 × 1 = 5. Its status is OP.
      Assert.Equal( new[] { "1|OP|P01|10", "2|OP|P02|5" }, Rows( "SELECT e.entryID, b.status, i.number, e.auxQtyMust FROM PPBOM b JOIN PPBOMEntry e ON e.parent_id = b.id JOIN item i ON i.id = e.item_id JOIN ICMO m ON m.id = b.ICMO_id WHERE m.number = 'MO1' ORDER BY e.entryID" ) );
      Task( "ToolStripReleased" );
      Assert.Equal( "3", Mo1( "FStatus" ) );
      // Releasing checks the picking list (CK).
      Assert.Equal( "CK", Rows( "SELECT b.status FROM PPBOM b JOIN ICMO m ON m.id = b.ICMO_id WHERE m.number = 'MO1'" ).Single() );

      ScoutCardView scout = ConfirmedReleasedAndPicked();
      // The picking bill points back to MO1, and each line's required and issued quantities both
      // start at the list's 10 and 5.
      Assert.Equal( new[] { "SCOUT|24|85|MO1|P01|10|10", "SCOUT|24|85|MO1|P02|5|5" }, Rows( "SELECT b.type, b.tranType, b.selTranType_id, b.selBillNo, i.number, e.auxQtyMust, e.auxQty FROM ICStockBill b JOIN ICStockBillEntry e ON e.parent_id = b.id JOIN item i ON i.id = e.item_id WHERE b.id = " + scout.Id + " ORDER BY e.entryID" ) );
      // Unconfirming is refused while the task has a picking bill.
      Task( "ToolStripUnReleased" );
      // The task is unreleased first, so the refusal that follows comes from the picking bill and
      // not from the task's released state.
      Task( "ToolStripUnConfirm" );
      Assert.Contains( "还存在关联的生产领料单", Status );
    }

    /// <summary>A checked sales order of that number with one line of P03 in that quantity; its id.</summary>
    static int OrderLine( string number, int qty )
    {
      // The order is made already checked (status CK, checkStatus 1) with tranType 81 and nothing
      // committed, so it can be picked from at once.
      Exec( "INSERT INTO SEOrder (number, bill_on, status, type, tranType, checkStatus, rubric, children) VALUES ('" + number + "', CURDATE(), 'CK', 'SEORD', 81, 1, 0, 0)" );
      Exec( "INSERT INTO SEOrderEntry (parent_id, entryID, item_id, qty, auxQty, commitQty) SELECT o.id, 1, i.id, " + qty + ", " + qty + ", 0 FROM SEOrder o, item i WHERE o.number = '" + number + "' AND i.number = 'P03'" );
      return Scalar( "SELECT id FROM SEOrder WHERE number = '" + number + "'" );
    }

    /// <summary>新增 in the journal of 供应链 > 生产任务: the new task's card, its number typed.</summary>
    static CardView NewTask( string number )
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "icmoList" ).PerformClick();
      Click( Active, "ButtonNew" );
      CardView card = Assert.IsType<CardView>( Active );
      // The number is typed into the card's number box, found anywhere among its controls.
      card.Controls.Find( "TextboxNumber", true )[0].Text = number;
      return card;
    }

    /// <summary>选单 on a task's card (源单类型 销售订单): the filter taken, the order's line chosen.</summary>
    static void PickOrderLine( CardView card, int order )
    {
      Pick( card, "selTranType_id", "销售订单" );
      // Both Modals are set up before ButtonPickUp opens the filter and then the pick list. The
      // filter is accepted with its default button.
      var filter = new Modal<Framework.Filter.FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      var pick = new Modal<PickupNotice>( p => {
        NoticeList rows = StockBillTests.AllControls( p ).OfType<NoticeList>().Single();
        // The order's line is chosen by its parent_id; Single fails unless exactly one row belongs
        // to that order.
        rows.Grid.Select( Enumerable.Range( 1, rows.Grid.Rows.Count - 1 ).Single( r => (int)rows.Grid[r, "parent_id"] == order ), 0 );
        // The dialog's pick handler is called directly with the chosen row selected.
        rows.PickUpBill( null, EventArgs.Empty );
      } );
      Click( card, "ButtonPickUp" );
      filter.Check();
      pick.Check();
    }

    [Fact]
    public void ATaskNewInItsJournalIsPickedFromACheckedSalesOrderLineAndItsConfirmTakesItsQuantityOntoTheLine()
    {
      int order = OrderLine( "SO49", 8 );
      CardView card = NewTask( "MO49" );
      // A new task without an item is refused, and Status names the missing item_id.
      Assert.False( card.SaveRecord() );   // no item
      Assert.Contains( "item_id", Status );
      // 选单 (源单类型 销售订单): the filter taken, the order's line chosen; its item, quantity and line fill the head.
      PickOrderLine( card, order );
      // The quantity comes from the order line's 8 and is then lowered to 5.
      Assert.Equal( 8m, Calc( card, "auxQty" ).Value );
      Calc( card, "auxQty" ).Value = 5;
      Pick( card, "icbom_id", "BOM1", "number" );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( "ICMO|85|OP|1|P03|5|81|" + order + "|1", Rows( "SELECT m.type, m.tranType, m.status, m.FStatus, i.number, m.auxQty, m.selTranType_id, m.selBillID, m.selBillEntryID FROM ICMO m JOIN item i ON i.id = m.item_id WHERE m.number = 'MO49'" ).Single() );
      // 确认 in the journal takes the task's 5 onto the order line, 反确认 gives them back.
      Task( "ToolStripConfirm", "MO49" );
      // Confirming takes 5 onto the order line: 5 committed and −5 uncommitted.
      Assert.Equal( "5|-5", Rows( "SELECT auxBCommitQty, auxBUnCommitQty FROM SEOrderEntry WHERE parent_id = " + order ).Single() );
      Task( "ToolStripUnConfirm", "MO49" );
      Assert.Equal( "0|0", Rows( "SELECT auxBCommitQty, auxBUnCommitQty FROM SEOrderEntry WHERE parent_id = " + order ).Single() );
    }

    [Fact]   // After 选单 and 保存新增 the next task's 物料 could not be picked
    public void TheTaskAfterOnePickedFromAnOrderLineAndSavedAndNewTakesItsOwnItem()
    {
      int order = OrderLine( "SO59", 3 );
      CardView card = NewTask( "MO59" );
      PickOrderLine( card, order );
      Pick( card, "icbom_id", "BOM1", "number" );
      // The SaveAndNew tool saves MO59 and leaves the card blank for the next task, whose item
      // picker must be enabled.
      BillLockTests.Tool( "SaveAndNew" );
      Assert.Single( Rows( "SELECT id FROM ICMO WHERE number = 'MO59'" ) );
      Assert.True( card.Controls.Find( "item_id", true )[0].Enabled );
      // Its list was limited to the order line's P03 still.
      card.Controls.Find( "TextboxNumber", true )[0].Text = "MO60";
      // Picking P01 only succeeds if the item list is no longer limited to the order line's P03.
      Pick( card, "item_id", "P01", "number" );
      Calc( card, "auxQty" ).Value = 1;
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( "P01", Rows( "SELECT i.number FROM ICMO m JOIN item i ON i.id = m.item_id WHERE m.number = 'MO60'" ).Single() );
    }

    [Fact]
    public void ATaskNumberedAsAnotherIsRefusedAndStoresNothing()
    {
      // The existing MO57 is inserted directly, already checked and released, so the card's save
      // meets a number already in use.
      Exec( "INSERT INTO ICMO (number, bill_on, type, tranType, status, FStatus, item_id, auxQty) SELECT 'MO57', CURDATE(), 'ICMO', 85, 'CK', 3, id, 1 FROM item WHERE number = 'P03'" );
      CardView card = NewTask( "MO57" );
      Pick( card, "item_id", "P03", "number" );
      Calc( card, "auxQty" ).Value = 2;
      // The second MO57 was saved, and deleting it named the first one's state.
      Assert.False( card.SaveRecord() );
      Assert.Contains( "1.单据编号已存在。", Status );
      // Only the directly inserted MO57 remains after the refused save.
      Assert.Single( Rows( "SELECT id FROM ICMO WHERE number = 'MO57'" ) );
      card.Controls.Find( "TextboxNumber", true )[0].Text = "MO58";
      // After renumbering, the same card saves with its P03 and quantity 2.
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( "P03|2", Rows( "SELECT i.number, m.auxQty FROM ICMO m JOIN item i ON i.id = m.item_id WHERE m.number = 'MO58'" ).Single() );
    }

    [Fact]
    public void APickingBillOverTheTasksListIsRefusedWhileTheSettingForbidsOverPicking()
    {
      ScoutCardView scout = ConfirmedReleasedAndPicked();
      DataRow line = scout.DataSet.Tables["ICStockBillEntry"].Select( "entryID = 1" ).Single();
      line["auxQty"] = Convert.ToDouble( line["auxQtyMust"] ) + 1;
      Assert.False( scout.SaveRecord() );
      Assert.Contains( "第 1行的实发数量大于申请数量", Status );
      // The setting is restored in finally, so other tests run with over-picking forbidden.
      Exec( "UPDATE config SET val = 'True' WHERE name = 'Stock.AllowOverPickItem'" );
      try { Assert.True( scout.SaveRecord(), Status ); }
      finally { Exec( "UPDATE config SET val = 'False' WHERE name = 'Stock.AllowOverPickItem'" ); }
      // Once allowed, the raised quantity is stored as entered.
      Assert.Equal( Convert.ToDouble( line["auxQtyMust"] ) + 1, Convert.ToDouble( ActiveRecordset.ExecuteScalar( "SELECT auxQty FROM ICStockBillEntry WHERE entryID = 1 AND parent_id = " + scout.Id ) ) );
    }

    [Fact]   // With 保存后新增 on, the blank picking bill that followed a saved one was saved as an empty bill
    public void ABlankPickingBillIsRefusedAndStoresNothing()
    {
      ScoutCardView scout = ConfirmedReleasedAndPicked();
      Exec( "UPDATE config SET val = 'True' WHERE name = 'Bill.SaveAndNew'" );
      try {
        // With save-and-new on, the first Save stores the picked bill and leaves a blank new one,
        // shown by Id 0.
        BillLockTests.Tool( "Save" );
        Assert.Equal( 0, scout.Id );
        int bills = Scalar( "SELECT COUNT(*) FROM ICStockBill" );
        // Saving the blank bill is refused, and the count proves no bill row was added.
        BillLockTests.Tool( "Save" );
        Assert.Contains( "生产领料单由系统自动生成，不能直接领料", Status );
        Assert.Equal( bills, Scalar( "SELECT COUNT(*) FROM ICStockBill" ) );
      } finally { Exec( "UPDATE config SET val = 'False' WHERE name = 'Bill.SaveAndNew'" ); }
    }

    /// <summary>
    /// Item, batch and quantity of every inventory row in K1, ordered by item and batch.
    /// </summary>
    static string[] Stock() => Rows( "SELECT i.number, v.batchNo, v.qty FROM inventory v JOIN item i ON i.id = v.item_id JOIN stock s ON s.id = v.stock_id WHERE s.number = 'K1' ORDER BY i.number, v.batchNo" );

    /// <summary>
    /// MO1's picking list status and, per line, the issued quantity, whether it is closed and the
    /// task's finishPickItem.
    /// </summary>
    static string[] PickingList() => Rows( "SELECT b.status, e.auxQty, e.mrpClosed, m.finishPickItem FROM PPBOM b JOIN PPBOMEntry e ON e.parent_id = b.id JOIN ICMO m ON m.id = b.ICMO_id WHERE m.number = 'MO1' ORDER BY e.entryID" );

    [Fact]
    public void ACheckedPickingBillTakesItsLinesOutOfStockOntoTheTasksListAndUncheckingPutsThemBack()
    {
      ScoutCardView scout = ConfirmedReleasedAndPicked();
      // The stock is read before the bill is checked, so unchecking can be compared with it. list
      // is read but never compared.
      string[] stock = Stock(), list = PickingList();
      foreach ( DataRow line in scout.DataSet.Tables["ICStockBillEntry"].Rows ) {
        line["batchNo"] = "A";
        line["qty"] = line["auxQty"] = (int)line["entryID"] == 1 ? 6 : 5;
      }
      Assert.True( scout.SaveRecord(), Status );
      // An empty result means checking showed no message box.
      Assert.Empty( Ui.Boxes( () => Click( scout, "ToolStripCheckBill" ) ) );
      Assert.Equal( new[] { "P01|A|0", "P01|B|4", "P02|A|1" }, Stock() );
      Assert.Equal( new[] { "CK|6|False|False", "CK|5|True|False" }, PickingList() );
      Assert.Empty( Ui.Boxes( () => Click( scout, "ToolStripUnCheckBill" ) ) );
      Assert.Equal( stock, Stock() );
      // Unchecking returns both lines to 0 issued and reopens them, and the bill's status goes
      // back to OP.
      Assert.Equal( new[] { "CK|0|False|False", "CK|0|False|False" }, PickingList() );
      Assert.Equal( "OP", Rows( "SELECT status FROM ICStockBill WHERE id = " + scout.Id ).Single() );
    }

    [Fact]
    public void CheckingAPickingBillPostsOntoItsOwnTasksListOnly()
    {
      ConfirmedReleasedAndPicked();
      string[] list = PickingList();
      // MO2 is a one-piece task of the same BOM, so its lines share MO1's entry numbers 1 and 2
      // but need 2 of P01 and 1 of P02.
      Exec( "INSERT INTO ICMO (number, bill_on, type, tranType, status, FStatus, checkStatus, children, rubric, cancellation, item_id, qty, auxQty, icbom_id) SELECT 'MO2', CURDATE(), 'ICMO', 85, 'OP', 1, 0, 0, 0, 0, i.id, 1, 1, b.id FROM item i, ICBOM b WHERE i.number = 'P03' AND b.number = 'BOM1'" );
      Task( "ToolStripConfirm", "MO2" );
      Task( "ToolStripReleased", "MO2" );
      Task( "ToolStripPickItem", "MO2" );
      ScoutCardView scout = Assert.IsType<ScoutCardView>( Active );
      // Only the batch is set, so the bill issues the quantities prefilled from MO2's list.
      foreach ( DataRow line in scout.DataSet.Tables["ICStockBillEntry"].Rows ) line["batchNo"] = "A";
      Assert.True( scout.SaveRecord(), Status );
      Assert.Empty( Ui.Boxes( () => Click( scout, "ToolStripCheckBill" ) ) );
      // MO2's lines 1 and 2 were posted onto MO1's lines of the same numbers too.
      Assert.Equal( list, PickingList() );
      Assert.Equal( new[] { "2", "1" }, Rows( "SELECT e.auxQty FROM PPBOM b JOIN PPBOMEntry e ON e.parent_id = b.id JOIN ICMO m ON m.id = b.ICMO_id WHERE m.number = 'MO2' ORDER BY e.entryID" ) );
      // Unchecking puts MO2's quantities back into batch A of K1.
      Assert.Empty( Ui.Boxes( () => Click( scout, "ToolStripUnCheckBill" ) ) );
    }

    [Fact]   // After 反审核 the bill's 编号 and 生产任务单 (read-only in its model) took typing
    public void APickingBillCheckedAndUncheckedIsSavedAgain()
    {
      ScoutCardView scout = ConfirmedReleasedAndPicked();
      // One unit of batch A on every line, so the bill saves and can be checked.
      foreach ( DataRow line in scout.DataSet.Tables["ICStockBillEntry"].Rows ) { line["batchNo"] = "A"; line["qty"] = line["auxQty"] = 1; }
      Assert.True( scout.SaveRecord(), Status );
      Assert.Empty( Ui.Boxes( () => Click( scout, "ToolStripCheckBill" ) ) );
      Assert.Empty( Ui.Boxes( () => Click( scout, "ToolStripUnCheckBill" ) ) );
      // After unchecking, the number and the source task stay read-only, while the date can be
      // edited.
      Assert.All( new[] { "TextboxNumber", "TextboxSelBillNo" }, name => Assert.True( Ui.Find<TextBox>( scout, name ).ReadOnly, name ) );
      Assert.False( Ui.Find<TextBox>( scout, "TextboxDate" ).ReadOnly );
      // Unlocked, its grid had gained a new-row template, whose empty 批号 failed the save.
      Assert.True( scout.SaveRecord(), Status );
    }

    /// <summary>The row of that name (or number) in the drop-down's list is clicked, as the user picks it.</summary>
    internal static void Pick( Control card, string picker, string name, string column = "name" )
    {
      var drop = (Framework.Picklist.DropDownControl)card.Controls.Find( picker, true )[0];
      // The drop-down is opened so its list grid exists. Single needs exactly one grid in the
      // drop-down form.
      drop.OpenDropDown();
      var list = drop.DropDownForm.Controls.OfType<C1.Win.C1FlexGrid.C1FlexGrid>().Single();
      // The row whose column matches is selected. Single fails when no row or more than one row
      // matches.
      list.Select( Enumerable.Range( 1, list.Rows.Count - 1 ).Single( r => (string)list.GetData( r, column ) == name ), 1 );
      // The protected OnClick of the list is invoked, as the click that commits a user's pick.
      typeof( Control ).GetMethod( "OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( list, new object[] { EventArgs.Empty } );
    }

    internal static Framework.Rails.Gui.Controls.XCalcEdit Calc( Control card, string name ) => (Framework.Rails.Gui.Controls.XCalcEdit)card.Controls.Find( name, true )[0];

    [Fact]
    public void APurchaseInspectionTakesItsItemsFromTheSchemeItsSampleFromTheStandardAndItsQuantitiesFromTheResult()
    {
      // The scheme and standard are inserted only when no scheme exists yet in the database.
      if ( Scalar( "SELECT COUNT(*) FROM ICQCScheme" ) == 0 ) {
        // A scheme of two inspection items (subMessage kinds: 10012 item, 10013 method, 10014 instrument, 10015 analysis)
        // and a sampling standard of three lot sizes.
        Exec( "INSERT INTO subMessage (subMesType_id, number, name) VALUES (10012, 'Q1', '外径'), (10012, 'Q2', '壁厚'), (10013, 'Q3', '抽检'), (10014, 'Q4', '卡尺'), (10015, 'Q5', '计量')" );
        Exec( "INSERT INTO ICQCScheme (number, name) VALUES ('S1', '钢管检验')" );
        // One scheme entry per inspection item kind, each sharing the one method, instrument and
        // analysis, with a target value of 20.
        Exec( "INSERT INTO ICQCSchemeEntry (parent_id, entryID, QCItem_id, QCMethod_id, QCInstrument_id, analysisMethod_id, targetValue) SELECT s.id, i.id, i.id, m.id, t.id, a.id, 20 FROM ICQCScheme s, subMessage i, subMessage m, subMessage t, subMessage a WHERE i.subMesType_id = 10012 AND m.number = 'Q3' AND t.number = 'Q4' AND a.number = 'Q5'" );
        Exec( "INSERT INTO QMSampStd (number, name, AQLValue) VALUES ('A1', 'GB2828', 0.65)" );
        // Lot sizes 50, 90 and 150 sample 8, 13 and 20 units, with accept and reject numbers 0/1,
        // 1/2 and 1/2.
        Exec( "INSERT INTO QMSampStdEntry (parent_id, entryID, LotSize, SampQty, AcQty, ReQty) SELECT id, 1, 50, 8, 0, 1 FROM QMSampStd UNION ALL SELECT id, 2, 90, 13, 1, 2 FROM QMSampStd UNION ALL SELECT id, 3, 150, 20, 1, 2 FROM QMSampStd" );
      }
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "qcpurList" ).PerformClick();
      Click( Active, "ButtonNew" );
      QCBillCardView card = Assert.IsType<QCBillCardView>( Active );
      card.Controls.Find( "TextboxNumber", true )[0].Text = "QC01";
      Calc( card, "checkQty" ).Value = 80;
      Pick( card, "QCScheme_id", "钢管检验" );
      DataTable lines = card.DataSet.Tables["ICQCBillEntry"];
      Assert.Equal( new[] { "1|外径|抽检|卡尺|计量", "2|壁厚|抽检|卡尺|计量" }, lines.Rows.Cast<DataRow>().Select( r => string.Join( "|", r["entryID"], r["QCItem_name"], r["QCMethod_name"], r["QCInstrument_name"], r["analysisMethod_name"] ) ) );
      // 80 checked: the lot size 90 is the smallest that covers it.
      Pick( card, "sampStd_id", "GB2828" );
      // From the 90 row: AQL 0.65 from the standard, accept 1, reject 2 and sample 13. Every line
      // takes the same sample of 13.
      Assert.Equal( new[] { 0.65m, 1, 2, 13 }, new[] { "AQL", "AcQty", "ReQty", "sampleQty" }.Select( c => Calc( card, c ).Value ) );
      Assert.All( lines.Rows.Cast<DataRow>(), r => Assert.Equal( 13m, Convert.ToDecimal( r["sampleQty"] ) ) );
      // 不合格: the unbroken units all fail; passed units then take theirs from the failed.
      Calc( card, "sampleBreakQty" ).Value = 2;
      Pick( card, "checkResult_id", "不合格" );
      // With 80 checked and 2 broken, 不合格 leaves 0 passed and 80 − 2 = 78 failed.
      Assert.Equal( new[] { 0m, 78m }, new[] { Calc( card, "passQty" ).Value, Calc( card, "notPassQty" ).Value } );
      Calc( card, "passQty" ).Value = 8;
      // Passing 8 leaves 80 − 2 − 8 = 70 failed.
      Assert.Equal( 70m, Calc( card, "notPassQty" ).Value );
      lines.Rows[0]["checkResult_name"] = "不合格";
      lines.Rows[1]["checkResult_name"] = "合格";
      // Checked must equal passed + failed + broken.
      Calc( card, "checkQty" ).Value = 90;
      // 90 checked against 8 + 70 + 2 = 80 is refused. Restoring 80 lets the bill save.
      Assert.False( card.SaveRecord() );
      Assert.Contains( "检验数量与合格数量+不合格数量+样本破坏数量之和不相等", Status );
      Calc( card, "checkQty" ).Value = 80;
      Assert.True( card.SaveRecord(), Status );
      // Every value that parses as a decimal is formatted "0.##", so stored trailing zeros do not
      // affect the comparison.
      Assert.Equal( new[] { "QCPUR|80|2|8|70|2|13" }, Rows( "SELECT type, checkQty, sampleBreakQty, passQty, notPassQty, checkResult_id, sampleQty FROM ICQCBill WHERE number = 'QC01'" ).Select( r => string.Join( "|", r.Split( '|' ).Select( v => decimal.TryParse( v, out decimal d ) ? d.ToString( "0.##" ) : v ) ) ) );
      Assert.Equal( 2, Scalar( "SELECT COUNT(*) FROM ICQCBillEntry e JOIN ICQCBill b ON b.id = e.parent_id WHERE b.number = 'QC01'" ) );
      Assert.Equal( new[] { "计量", "计量" }, Rows( "SELECT a.name FROM ICQCBillEntry e JOIN ICQCBill b ON b.id = e.parent_id LEFT JOIN subMessage a ON a.id = e.analysisMethod_id WHERE b.number = 'QC01'" ) );   // the analysis method's id kept with its name
    }

    [Fact]
    public void AnInspectionOfASchemeOfOneItemIsSavedAsPassedAndLoadedWithItsLinesSampleAsSaved()
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "qcpurList" ).PerformClick();
      Click( Active, "ButtonNew" );
      QCBillCardView card = Assert.IsType<QCBillCardView>( Active );
      // This test's scheme S9 and standard B9 are added once, each with a single row.
      if ( Scalar( "SELECT COUNT(*) FROM ICQCScheme WHERE number = 'S9'" ) == 0 ) {
        Exec( "INSERT INTO subMessage (subMesType_id, number, name) VALUES (10012, 'Q9', '长度')" );
        Exec( "INSERT INTO ICQCScheme (number, name) VALUES ('S9', '长度检验')" );
        Exec( "INSERT INTO ICQCSchemeEntry (parent_id, entryID, QCItem_id, targetValue) SELECT s.id, 1, i.id, 5 FROM ICQCScheme s, subMessage i WHERE s.number = 'S9' AND i.number = 'Q9'" );
        Exec( "INSERT INTO QMSampStd (number, name, AQLValue) VALUES ('B9', '长度抽样', 1)" );
        Exec( "INSERT INTO QMSampStdEntry (parent_id, entryID, LotSize, SampQty, AcQty, ReQty) SELECT id, 1, 50, 8, 0, 1 FROM QMSampStd WHERE number = 'B9'" );
      }
      Pick( card, "QCScheme_id", "长度检验" );
      Calc( card, "checkQty" ).Value = 40;
      Pick( card, "sampStd_id", "长度抽样" );
      TypedBillTests.Type( card, 1, "samplePassQty", "7" );
      card.Controls.Find( "TextboxNumber", true )[0].Text = "QC09";
      Pick( card, "checkResult_id", "合格" );
      // Its one line has no result of its own: it is not a line of 不合格 that would contradict the 合格.
      Ui.MenuItem( "017.addin", "/Framework/Workbench/ToolBar/Record", "Save" ).PerformClick();
      // The one saved line is the sign of success; otherwise Status explains the refusal.
      Assert.True( Scalar( "SELECT COUNT(*) FROM ICQCBillEntry e JOIN ICQCBill b ON b.id = e.parent_id WHERE b.number = 'QC09'" ) == 1, Status );
      // Closed and opened again by 修改 in the journal: its line keeps 7 of the 8 sampled passed, not the standard's 8.
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "qcpurList" ).PerformClick();
      var workbench = (DefaultWorkbench)WorkbenchSingleton.Workbench;
      // The card's window is closed through the workbench, so 修改 loads the bill again from the
      // database.
      workbench.CloseWindow( (WorkbenchWindow)workbench.ViewContentCollection.Single( v => v.Control == card ).WorkbenchWindow );
      var list = (C1.Win.C1FlexGrid.C1FlexGrid)( (Journal)Active ).Grid;
      // Single needs exactly one QC09 row in the journal.
      list.Row = Enumerable.Range( 1, list.Rows.Count - 1 ).Single( r => (string)list[r, "number"] == "QC09" );
      Click( Active, "ButtonEdit" );
      Assert.Equal( 7m, Convert.ToDecimal( Assert.IsType<QCBillCardView>( Active ).C1Grid.GetData( 1, "samplePassQty" ) ) );
    }

    [Fact]
    public void AJobPayBillPaysTheProcessReportLinesPickedAndCheckingMarksThemPaid()
    {
      // All process report lines are removed, so GX01's two lines are the only ones that can be
      // listed.
      Exec( "DELETE FROM SHProcRptEntry" );
      // The employee is inserted only when E1 is missing, so repeated runs do not duplicate it.
      Exec( "INSERT INTO employee (number, name) SELECT 'E1', '张三' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM employee WHERE number = 'E1')" );
      Exec( "INSERT INTO SHProcRpt (number, bill_on) VALUES ('GX01', CURDATE())" );
      // Two unpaid lines (serial 0): 10 × 1.5 = 15 for 切割 and 4 × 3 = 12 for 焊接.
      Exec( "INSERT INTO SHProcRptEntry (parent_id, entryID, employee_id, item_id, processName, qty, price, serial) SELECT r.id, 1, e.id, i.id, '切割', 10, 1.5, 0 FROM SHProcRpt r, employee e, item i WHERE r.number = 'GX01' AND e.number = 'E1' AND i.number = 'P01' UNION ALL SELECT r.id, 2, e.id, i.id, '焊接', 4, 3, 0 FROM SHProcRpt r, employee e, item i WHERE r.number = 'GX01' AND e.number = 'E1' AND i.number = 'P01'" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "jobpyList" ).PerformClick();
      Click( Active, "ButtonNew" );
      JOBPYCardView card = Assert.IsType<JOBPYCardView>( Active );
      card.Controls.Find( "TextboxNumber", true )[0].Text = "JP01";
      card.Controls.Find( "TextboxDate", true )[0].Text = DateTime.Today.ToString( "yyyy-MM-dd" );
      // 选单: both unpaid lines picked in the dialog of the procedure's view (posted to its own loop).
      int listed = 0;
      EventHandler idle = null;
      // Works like the handler in Snapshot: it removes itself once the pick dialog is visible and
      // posts its work into that dialog's own loop.
      idle = delegate {
        PickupNotice d = Application.OpenForms.OfType<PickupNotice>().FirstOrDefault( f => f.Visible );
        if ( d == null ) return;
        Application.Idle -= idle;
        d.BeginInvoke( (Action)delegate {
          NoticeList list = d.Controls.Find( "panel", true )[0].Controls.OfType<NoticeList>().Single();
          var grid = (C1.Win.C1FlexGrid.C1FlexGrid)list.Grid;
          // The header row is not counted among the listed lines.
          listed = grid.Rows.Count - 1;
          // Rows 1 to the last are selected in column 1, so both lines are picked at once.
          grid.Select( 1, 1, grid.Rows.Count - 1, 1, false );
          list.PickUpBill( list, EventArgs.Empty );
        } );
      };
      Application.Idle += idle;
      Click( card, "ButtonPickUp" );
      Assert.Equal( 2, listed );
      // Each picked line carries its report number, process, quantity and price, and its amount is
      // quantity times price.
      Assert.Equal( new[] { "1|GX01|切割|10|1.5|15", "2|GX01|焊接|4|3|12" }, card.DataSet.Tables["ICJobPayEntry"].Rows.Cast<DataRow>().Select( r => string.Join( "|", r["entryID"], r["procRtpNo"], r["processName"], Convert.ToDecimal( r["qty"] ).ToString( "0.##" ), Convert.ToDecimal( r["price"] ).ToString( "0.##" ), Convert.ToDecimal( r["amount"] ).ToString( "0.##" ) ) ) );
      Assert.Equal( "张三", ( (C1.Win.C1FlexGrid.C1FlexGrid)card.Grid ).GetDataDisplay( 1, ( (C1.Win.C1FlexGrid.C1FlexGrid)card.Grid ).Cols["employee_name"].Index ) );
      Assert.True( card.SaveRecord(), Status );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripCheckBill" ) ) );
      // Checking marks both report lines paid, with serial 1.
      Assert.Equal( new[] { "1", "1" }, Rows( "SELECT serial FROM SHProcRptEntry ORDER BY entryID" ) );
      // Once both lines are paid, p_MakeJOBPYBillByProcRptBillProc returns no rows.
      Assert.Empty( ActiveRecordset.ExecuteDataSet( "EXEC p_MakeJOBPYBillByProcRptBillProc" ).Tables[0].Rows );
      Assert.Empty( Ui.Boxes( () => Click( card, "ToolStripUnCheckBill" ) ) );
      // Unchecking resets both lines to serial 0.
      Assert.Equal( new[] { "0", "0" }, Rows( "SELECT serial FROM SHProcRptEntry ORDER BY entryID" ) );
    }
  }
}
