/*
 * Drives the 017 production add-in's journals and cards on a workbench form opened for each test,
 * then reads the database back with Exec and Rows. A test inserts bill rows with plain SQL, opens
 * the journal from its menu item with the row that holds a given column value selected, and then
 * clicks a toolbar button or double-clicks the grid. Keyboard and mouse input reach the controls
 * through their protected On handlers, called by reflection, so no window needs focus. The picking
 * tests rely on the stock in batch A that ProductionBillTests.Seed provides.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // The inspection's and the receipt's journals' 审核/修改, the picking bill's quantities and names, the job
  // pay's 职员, the BOM journal and catalogue; on the production tests' items, stock and task MO1.
  [Collection( "Kernel" )]
  public class JournalAndPickingTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The bench is built with ProductionBillTests.AddIns and closed in Dispose, so each test's
    /// Active view comes from a fresh bench.
    /// </summary>
    readonly Form bench;

    public JournalAndPickingTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      // The items, stock and task are seeded after the bench exists, once for every test in the
      // class.
      ProductionBillTests.Seed();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>
    /// Calls a protected Control handler such as OnKeyPress or OnDoubleClick by reflection; the
    /// method is looked up on Control, but invoking a virtual method still runs the grid's or box's
    /// override.
    /// </summary>
    static void Invoke( Control c, string method, EventArgs e ) =>
      typeof( Control ).GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { e } );

    /// <summary>The text typed into the grid's cell, ended by Enter.</summary>
    static void Type( C1FlexGrid grid, int row, string col, string text )
    {
      grid.Select( row, grid.Cols[col].Index );
      // The first character, sent as a key press, makes the grid open its cell editor; that editor
      // must then be the grid's only TextBox child, or Single throws.
      Invoke( grid, "OnKeyPress", new KeyPressEventArgs( text[0] ) );
      TextBox box = grid.Controls.OfType<TextBox>().Single();
      // The whole text replaces whatever the key press put in the box, and Enter commits it to the
      // cell.
      box.Text = text;
      Invoke( box, "OnKeyDown", new KeyEventArgs( Keys.Enter ) );
    }

    /// <summary>The journal the menu item opens, with the row whose column holds that value selected.</summary>
    static Journal Journal( string addIn, string path, string id, string col, string value )
    {
      Ui.MenuItem( addIn, path, id ).PerformClick();
      Journal journal = Assert.IsAssignableFrom<Journal>( Active );
      var grid = (C1FlexGrid)journal.Grid;
      // Row 0 is the header, so data rows run from 1 to Count - 1; First throws if no row holds
      // the value, so the test fails at the journal rather than later.
      grid.Select( Enumerable.Range( 1, grid.Rows.Count - 1 ).First( r => Convert.ToString( grid[r, col] ) == value ), 1 );
      return journal;
    }

    const string Bill = "/Framework/Workbench/MainMenu/Bill";

    [Fact]
    public void AnInspectionIsEditedAndCheckedFromItsJournal()
    {
      // A purchase inspection QJ1 of 80 with 70 passed and 10 failed, in status OP and unchecked,
      // for item P01.
      Exec( "INSERT INTO ICQCBill (number, bill_on, type, tranType, status, checkStatus, rubric, children, item_id, selBillNo, checkQty, sampleBreakQty, passQty, notPassQty) SELECT 'QJ1', CURDATE(), 'QCPUR', 711, 'OP', 0, 0, 0, id, '', 80, 0, 70, 10 FROM item WHERE number = 'P01'" );
      // The edit button must open a QCBillCardView that shows QJ1 in its number box; the journal
      // is then opened again from its menu before the check button is clicked.
      ProductionBillTests.Click( Journal( "017.production.addin", Bill, "qcpurList", "number", "QJ1" ), "ButtonEdit" );
      Assert.Equal( "QJ1", Assert.IsType<QCBillCardView>( Active ).Controls.Find( "TextboxNumber", true )[0].Text );
      ProductionBillTests.Click( Journal( "017.production.addin", Bill, "qcpurList", "number", "QJ1" ), "ButtonCheck" );
      // Rows joins each row's columns with '|': checking sets status to CK and checkStatus to 1.
      Assert.Equal( "CK|1", Rows( "SELECT status, checkStatus FROM ICQCBill WHERE number = 'QJ1'" ).Single() );
    }

    [Fact]
    public void AReceiptIsOpenedForEditingFromItsJournal()
    {
      // A receipt header with no lines is enough for the journal to list it and for its card to
      // open.
      Exec( "INSERT INTO RPBill (number, bill_on, type, tranType, status, checkStatus, rubric, children) VALUES ('SK9', CURDATE(), 'RPSKD', 1005, 'OP', 0, 0, 0)" );
      ProductionBillTests.Click( Journal( "017.production.addin", Bill, "rpskdList", "number", "SK9" ), "ButtonEdit" );
      Assert.Equal( "SK9", Ui.Find<TextBox>( Assert.IsType<RPBillCardView>( Active ), "TextboxNumber" ).Text );
    }

    /// <summary>
    /// Each item's stock in batch A as "number|qty", ordered by item number.
    /// </summary>
    static string[] Stock() => Rows( "SELECT i.number, v.qty FROM inventory v JOIN item i ON i.id = v.item_id WHERE v.batchNo = 'A' ORDER BY i.number" );

    [Fact]
    public void APickingBillRefusesTheLastLineOverPickedAndTakesTheTypedQuantityOutOfStock()
    {
      // Both items start with 10 in batch A, so the end result of P01 2 and P02 5 shows that 8 and
      // 5 were taken out.
      Exec( "UPDATE inventory SET qty = 10, auxQty = 10 WHERE batchNo = 'A'" );
      ScoutCardView scout = ProductionBillTests.ConfirmedReleasedAndPicked();
      var grid = (C1FlexGrid)scout.Grid;
      // The picked bill asks for 10 on the first line and 5 on the second.
      Assert.Equal( new object[] { 10.0, 5.0 }, new[] { grid[1, "auxQtyMust"], grid[2, "auxQtyMust"] } );
      Type( grid, 1, "batchNo", "A" );
      Type( grid, 2, "batchNo", "A" );
      Type( grid, 1, "auxQty", "8" );
      Type( grid, 2, "auxQty", "6" );
      Assert.False( scout.SaveRecord() );
      Assert.Contains( "第 2行的实发数量大于申请数量", Status );
      Type( grid, 2, "auxQty", "5" );
      Assert.True( scout.SaveRecord(), Status );
      // Checking the bill must show no message box; the stock is expected to move only after this
      // check.
      Assert.Empty( Ui.Boxes( () => ProductionBillTests.Click( scout, "ToolStripCheckBill" ) ) );
      // 10 - 8 = 2 for P01 and 10 - 5 = 5 for P02.
      Assert.Equal( new[] { "P01|2", "P02|5" }, Stock() );
    }

    [Fact]
    public void ThePickingBillShowsItsStocksAndTheJobPayBillItsEmployeesByName()
    {
      ScoutCardView scout = ProductionBillTests.ConfirmedReleasedAndPicked();
      var grid = (C1FlexGrid)scout.Grid;
      // The SCStock_name column of both lines displays the stock's name.
      Assert.Equal( new[] { "成品仓", "成品仓" }, new[] { 1, 2 }.Select( r => grid.GetDataDisplay( r, grid.Cols["SCStock_name"].Index ) ) );

      Exec( "INSERT INTO employee (number, name) VALUES ('E9', '李四')" );
      Exec( "INSERT INTO ICJobPay (number, bill_on, type, tranType, status, checkStatus, rubric, children) VALUES ('JP9', CURDATE(), 'JOBPY', 700, 'OP', 0, 0, 0)" );
      // One job pay line whose employee_id points at employee E9; the card must display that
      // employee's name in employee_name.
      Exec( "INSERT INTO ICJobPayEntry (parent_id, entryID, procRtp_id, procRtpEntryID, procRtpNo, employee_id, item_id, processName, qty, price, amount) SELECT b.id, 1, 0, 1, 'GX9', e.id, 0, '切割', 1, 1, 1 FROM ICJobPay b, employee e WHERE b.number = 'JP9' AND e.number = 'E9'" );
      // A double-click on the journal's grid opens the card of the selected bill, JP9.
      Invoke( (Control)Journal( "017.production.addin", Bill, "jobpyList", "number", "JP9" ).Grid, "OnDoubleClick", EventArgs.Empty );
      var lines = (C1FlexGrid)Assert.IsType<JOBPYCardView>( Active ).Grid;
      Assert.Equal( "李四", lines.GetDataDisplay( 1, lines.Cols["employee_name"].Index ) );
    }

    /// <summary>The view's grid lies below its title, tool bar and head.</summary>
    static void Below( Control view, Control grid ) => Assert.All( view.Controls.Cast<Control>().Where( c => c != grid && c.Visible ), c => Assert.True( grid.Top >= c.Bottom, c.Name ) );

    [Fact]
    public void TheBomJournalShowsItsRowsBelowItsBarsAndOpensABomByDoubleClickAndTheCatalogueForgetsADeletedBom()
    {
      // BJC is the child item that both BOMs use, three of it to each.
      Exec( "INSERT INTO item (number, name, unit_id, secUnit_id, secCoefficient) VALUES ('BJC', '螺栓', 1, 0, 0)" );
      // Two BOMs, BJP01 and BJP02, one for each of the seeded items P01 and P02.
      Exec( "INSERT INTO ICBOM (number, type, tranType, item_id, useStatus, checkStatus, status, FStatus) SELECT CONCAT('BJ', number), 'ICBOM', 50, id, 0, 0, 'OP', 0 FROM item WHERE number IN ('P01', 'P02')" );
      Exec( "INSERT INTO ICBOMChild (parent_id, entryID, item_id, qty) SELECT b.id, 1, i.id, 3 FROM ICBOM b, item i WHERE b.number LIKE 'BJ%' AND i.number = 'BJC'" );
      Journal journal = Journal( "017.bom.addin", "/Framework/Workbench/MainMenu/BaseData/BOM", "icbomList", "number", "BJP02" );
      var grid = (Control)journal.Grid;
      // Every other visible control of the journal must end above the grid's top, so no bar or
      // head covers its rows.
      Below( journal, grid );
      Invoke( grid, "OnDoubleClick", EventArgs.Empty );
      // The double-click opens a plain CardView for the BOM that was selected, BJP02.
      CardView card = Assert.IsType<CardView>( Active );
      Assert.Equal( "BJP02", Ui.Find<TextBox>( card, "TextboxNumber" ).Text );
      Below( card, (Control)card.Grid );

      // BOM维护: after a BOM is deleted, the lower grid explodes the BOM now selected.
      Ui.MenuItem( "017.bom.addin", "/Framework/Workbench/MainMenu/BaseData/BOM", "BOMDataCatalog" ).PerformClick();
      // The catalogue's active view is a split container: a list of BOMs in the upper panel and
      // the explosion of the selected BOM in the lower one.
      var split = (SplitContainer)Active;
      UserControl1 top = (UserControl1)split.Panel1.Controls[0], down = (UserControl1)split.Panel2.Controls[0];
      var list = top.Grid;
      // Single also proves that BJP01 is listed only once.
      list.Select( Enumerable.Range( 1, list.Rows.Count - 1 ).Single( r => (string)list[r, "number"] == "BJP01" ), 1 );
      // The lower grid's first row holds level 0 and the number of the BOM's item.
      Assert.Equal( "0|P01", down.Grid[1, 0] + "|" + down.Grid[1, 1] );
      // Ui.Boxes answers the delete's message boxes; after the delete, another BOM is selected in
      // the list.
      Ui.Boxes( () => top.DeleteRecord() );
      // The itemNumber of the row now selected must differ from the deleted BOM's P01, and the
      // lower grid must follow that selection.
      string selected = (string)list[list.RowSel, "itemNumber"];
      Assert.NotEqual( "P01", selected );
      Assert.Equal( "0|" + selected, down.Grid[1, 0] + "|" + down.Grid[1, 1] );
    }
  }
}
