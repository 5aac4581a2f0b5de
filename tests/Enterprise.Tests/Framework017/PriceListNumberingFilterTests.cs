/*
 * Covers the price lists, a numbering rule, the filter dialog's sort tab, a duplicate unit number
 * and the calculator edit, on a MasterDataTests instance (alias M) that holds the bench and is
 * disposed after each test. Suppliers, customers, items and units are saved through
 * ActiveRecordset or plain SQL, the price catalogue is driven by clicks on its tree and toolbar,
 * and each card is handled by a Modal callback set up before the click that shows it. Some tests
 * load 017.bill.addin only when /Framework/Views/journal is missing, and tests that change config
 * or prices set them back at the end because later tests read them.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.ActiveRecord;
using Framework.Picklist;
using Framework.Rails.Gui;
using Xunit;
using M = Enterprise.Tests.Framework017.MasterDataTests;

namespace Enterprise.Tests.Framework017
{
  // The price lists (a price given in the editor is a typed order line's), a numbering rule made in 单据编码, the filter dialog's sort,
  // a refused duplicate number's message, the calculator of XCalcEdit.
  [Collection( "Kernel" )]
  public class PriceListNumberingFilterTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The bench is a MasterDataTests for the account set and is disposed after each test.
    /// </summary>
    readonly M bench;

    public PriceListNumberingFilterTests( Database.AccountSetTests.AccountSet accountSet ) { bench = new M( accountSet ); }

    public void Dispose() { bench.Dispose(); }

    /// <summary>
    /// Saves one row with only a number and a name; used for suppliers, items, customers
    /// (organization) and units.
    /// </summary>
    static void Record( string table, string number, string name )
    {
      var records = new ActiveRecordset( table );
      DataRow record = records.New();
      record["number"] = number; record["name"] = name;
      records.Add( record );
      records.Save();
    }

    /// <summary>The rows of the price list in view: supplier, item and price as the grid shows them.</summary>
    static string[] Shown( Control catalog )
    {
      // Of the catalogue's BusinessDataList controls, the one still attached to a parent is the
      // list in view.
      var grid = M.All( catalog ).OfType<BusinessDataList>().Single( l => l.Parent != null ).Grid;
      // Columns 1 to 3 of each data row, as displayed text, joined with '|'.
      return Enumerable.Range( 1, grid.Rows.Count - 1 ).Select( r => string.Join( "|", Enumerable.Range( 1, 3 ).Select( c => grid.GetDataDisplay( r, c ) ) ) ).ToArray();
    }

    [Fact]
    public void EachSuppliersPricesAreListedUnderItWithNamesAndFullPrices()
    {
      Record( "supplier", "K61", "东方机械" );
      Record( "supplier", "K62", "西部钢厂" );
      Record( "item", "K61", "轴承" );
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData/PriceData", "POPriceData" ).PerformClick();
      Control catalog = Ui.Active;
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      // For each supplier, its tree node is clicked and a new price card is filled in: K61 at 12.5
      // and K62 at 20, both for item K61.
      foreach ( string[] price in new[] { new[] { "K61", "12.5" }, new[] { "K62", "20" } } ) {
        M.Click( tree, tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == price[0] ), MouseButtons.Left );
        // The card's callback picks the supplier and the item, types the price, commits it with
        // ValidateChildren and saves.
        var modal = new Modal<BusinessDataForm>( form => {
          M.Pick( (DropDownControl)form.Controls.Find( "Sup", true )[0], price[0] );
          M.Pick( (DropDownControl)form.Controls.Find( "Item", true )[0], "K61" );
          form.Controls.Find( "Price", true )[0].Text = price[1];
          form.ValidateChildren();
          M.Button( form.BusinessDataDetailControl, "toolStripButtonSave" ).PerformClick();
        } );
        // The catalogue's New button shows the card; Check follows.
        catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick();
        modal.Check();
      }
      // K61 lists its own price, with the names and the whole price in view.
      M.Click( tree, tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "K61" ), MouseButtons.Left );
      // The price is shown with six decimals: 12.5 appears as 12.500000.
      Assert.Equal( new[] { "东方机械|轴承|12.500000" }, Shown( catalog ) );
      var grid = M.All( catalog ).OfType<BusinessDataList>().Single( l => l.Parent != null ).Grid;
      // The text, measured in the grid's font, must be narrower than the price column, so it is
      // not cut off.
      Assert.True( TextRenderer.MeasureText( grid.GetDataDisplay( 1, 3 ), grid.Font ).Width < grid.Cols[3].WidthDisplay );
      // Its card shows the supplier's name.
      grid.Select( 1, 1 );
      // Edit on the selected row opens the card with the supplier's name in Sup, not its number.
      var card = new Modal<BusinessDataForm>( form => Assert.Equal( "东方机械", form.Controls.Find( "Sup", true )[0].Text ) );
      catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonEdit"].PerformClick();
      card.Check();
      // 所有供应商 lists both, with their names.
      M.Click( tree, tree.Nodes[0], MouseButtons.Left );
      Assert.Equal( new[] { "东方机械|轴承|12.500000", "西部钢厂|轴承|20.000000" }, Shown( catalog ) );
    }

    [Fact]
    public void DeleteWithNoSupplierPickedYetShowsNoError()
    {
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData/PriceData", "POPriceData" ).PerformClick();
      Control catalog = Ui.Active;
      // Delete with the catalogue just opened and no tree node clicked must show no message box.
      Assert.Empty( Ui.Boxes( () => catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonDelete"].PerformClick() ) );
      // The status bar, with null treated as empty, must not carry a null-reference message.
      Assert.DoesNotContain( "Object reference", Ui.Status ?? "" );
    }

    [Fact]
    public void DeleteRemovesTheSelectedPriceFromTheListOnlyWhenAnsweredYes()
    {
      Record( "supplier", "K66", "北方机械" );
      Record( "item", "K66", "螺母" );
      // The cross join with the two-row price table gives K66 two entries for the same item, at 1
      // and 2.
      Exec( "INSERT INTO t_SupplyEntry (FSupID, FItemID, FPrice) SELECT s.id, i.id, p.price FROM supplier s, item i, (SELECT 1 AS price UNION SELECT 2) p WHERE s.number = 'K66' AND i.number = 'K66'" );
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData/PriceData", "POPriceData" ).PerformClick();
      Control catalog = Ui.Active;
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      M.Click( tree, tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "K66" ), MouseButtons.Left );
      M.All( catalog ).OfType<BusinessDataList>().Single( l => l.Parent != null ).Grid.Select( 1, 1 );
      ToolStripItem delete = catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonDelete"];
      // Answering No to the single confirmation keeps both rows; the second call, without
      // DialogResult.No, deletes the selected row.
      Assert.Single( Ui.Boxes( delete.PerformClick, DialogResult.No ) );
      Assert.Equal( 2, Shown( catalog ).Length );
      Assert.Single( Ui.Boxes( delete.PerformClick ) );
      // Row 1, the price of 1, is gone from both the grid and the table, and 2 remains.
      Assert.Equal( new[] { "北方机械|螺母|2.000000" }, Shown( catalog ) );
      Assert.Equal( new[] { "2.000000" }, Rows( "SELECT e.FPrice FROM t_SupplyEntry e JOIN supplier s ON s.id = e.FSupID WHERE s.number = 'K66'" ) );
      Exec( "DELETE FROM t_SupplyEntry WHERE FPrice = 2" );   // 所有供应商 lists every price in the other tests
    }

    [Fact]
    public void AfterSaveTheCardsNewTakesAnotherPriceFromItsPickers()
    {
      Record( "organization", "K63", "北方商店" );
      Record( "item", "K63", "齿轮" );
      Record( "item", "K64", "链条" );
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData/PriceData", "SAPriceData" ).PerformClick();
      Control catalog = Ui.Active;
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      M.Click( tree, tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "K63" ), MouseButtons.Left );
      // One card saves two prices: after each save the customer box must show the customer's name,
      // and New empties the card for the next price.
      var modal = new Modal<BusinessDataForm>( form => {
        foreach ( string[] price in new[] { new[] { "K63", "3" }, new[] { "K64", "4" } } ) {
          M.Pick( (DropDownControl)form.Controls.Find( "Cust", true )[0], "K63" );   // emptied by 新增: its list opens again
          M.Pick( (DropDownControl)form.Controls.Find( "Item", true )[0], price[0] );
          form.Controls.Find( "Price", true )[0].Text = price[1];
          form.ValidateChildren();
          M.Button( form.BusinessDataDetailControl, "toolStripButtonSave" ).PerformClick();
          Assert.Equal( "北方商店", form.Controls.Find( "Cust", true )[0].Text );
          M.Button( form.BusinessDataDetailControl, "toolStripButtonNew" ).PerformClick();
        }
      } );
      catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick();
      modal.Check();
      // Both prices are in t_OrganizationEntry, one row per item.
      Assert.Equal( new[] { "K63|3.000000", "K64|4.000000" }, Rows( "SELECT i.number, e.FPrice FROM t_OrganizationEntry e JOIN item i ON i.id = e.FItemID ORDER BY i.number" ) );
    }

    [Fact]
    public void APriceGivenInTheEditorIsTheTypedOrderLinesPrice()
    {
      // The bill add-in is loaded only if its journal views are not yet in the add-in tree, so it
      // is never loaded twice in a run.
      if ( Framework.Kernel.AddInTree.GetTreeNode( "/Framework/Views/journal", false ) == null ) Framework.Kernel.AddInTree.Load( System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", "017.bill.addin" ) );
      foreach ( string table in new[] { "measureUnit", "supplier", "organization" } ) Record( table, "K65", "南方" + table );
      Exec( "INSERT INTO item (number, name, unit_id) SELECT 'K65', '垫圈', id FROM measureUnit WHERE number = 'K65'" );
      // The purchase price source becomes 供应商报价 and the sale source 客户报价, so order lines take
      // their prices from these lists; both are set back at the end of the test.
      Exec( "UPDATE config SET val = CASE name WHEN 'Purchase.POPriceSource' THEN '供应商报价' ELSE '客户报价' END WHERE name IN ('Purchase.POPriceSource', 'Sale.SOPriceSource')" );
      // Each entry holds the price menu item, the party picker, the order journal, the order's
      // party column, the party's name as picked, and the expected price.
      foreach ( string[] list in new[] { new[] { "POPriceData", "Sup", "poordList", "supplier_id", "南方supplier", "6.5" }, new[] { "SAPriceData", "Cust", "seordList", "organization_id", "南方organization", "8.5" } } ) {
        Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData/PriceData", list[0] ).PerformClick();
        Control catalog = Ui.Active;
        TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
        M.Click( tree, tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "K65" ), MouseButtons.Left );
        // The party, item, unit and price given, the disable date a year on; the rest as the card shows it.
        var modal = new Modal<BusinessDataForm>( form => {
          // Party, item and unit are all picked by K65, the one number shared by all four records.
          foreach ( string picker in new[] { list[1], "Item", "Unit" } ) M.Pick( (DropDownControl)form.Controls.Find( picker, true )[0], "K65" );
          form.Controls.Find( "Price", true )[0].Text = list[5];
          ( (DateTimePicker)form.Controls.Find( "DisableDate", true )[0] ).Value = DateTime.Today.AddYears( 1 );
          form.ValidateChildren();
          M.Button( form.BusinessDataDetailControl, "toolStripButtonSave" ).PerformClick();
        } );
        catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick();
        modal.Check();
        // A new order card from that journal, its party picked by name, then one line for K65 with
        // a quantity of 3.
        CardView card = TypedBillTests.New( list[2] );
        ProductionBillTests.Pick( card, list[3], list[4] );
        TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "K65" ).ToString() );
        TypedBillTests.Type( card, 1, "auxQty", "3" );
        // The line's auxTaxPrice must show the list price as typed: 6.5 on the purchase order and
        // 8.5 on the sales order.
        Assert.Equal( list[5], TypedBillTests.Line( card, 1, "auxTaxPrice" ) );
      }
      // The config is set back so that later tests price their lines from the items.
      Exec( "UPDATE config SET val = '物料基本资料' WHERE name IN ('Purchase.POPriceSource', 'Sale.SOPriceSource')" );
    }

    [Fact]
    public void ARuleMadeInTheNumberingCardNumbersTheNextOrder()
    {
      Control numbering = M.Open( "Numbering" );
      TreeView tree = (TreeView)numbering.Controls.Find( "treeView", true )[0];
      M.Click( tree, tree.Nodes[0], MouseButtons.Left );
      // CheckEnable must start ticked on the new card; the rule is for type POORD, with prefix NR,
      // next 7 and length 3.
      M.Add( numbering, form => Assert.True( Ui.Find<CheckBox>( form, "CheckEnable" ).Checked ), "TextboxType", "POORD", "TextboxName", "采购订单", "TextboxPrefix", "NR", "TextboxNext", "7", "TextboxLength", "3" );
      // The order typed into the card of 供应链's journal gets the rule's number; its next goes up.
      if ( Framework.Kernel.AddInTree.GetTreeNode( "/Framework/Views/journal", false ) == null ) Framework.Kernel.AddInTree.Load( System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", "017.bill.addin" ) );
      Exec( "INSERT INTO supplier (number, name) VALUES ('V1', '钢厂')" );
      Exec( "INSERT INTO item (number, name) VALUES ('B01', '钢板'), ('B02', '螺栓')" );
      int order = StockBillTests.PurchaseOrder();
      // Prefix NR followed by 7 padded to length 3 gives NR007.
      Assert.Equal( new[] { "NR007" }, Rows( "SELECT number FROM POOrder WHERE id = " + order ) );
      // The rule's next moves from 7 to 8 once the order has been numbered.
      Assert.Equal( new[] { "8" }, Rows( "SELECT next FROM numbering WHERE type = 'POORD'" ) );
    }

    /// <summary>A click of the mouse on the cell of the filter dialog's grid (a DataGridView in the stand-in).</summary>
    static void Click( DataGridView grid, int column, int row )
    {
      // A point 5 pixels inside the cell's top-left corner is pressed and released through
      // Control's protected mouse handlers.
      System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle( column, row, false );
      var at = new MouseEventArgs( MouseButtons.Left, 1, cell.Left + 5, cell.Top + 5, 0 );
      foreach ( string m in new[] { "OnMouseDown", "OnMouseUp" } ) typeof( Control ).GetMethod( m, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( grid, new object[] { at } );
    }

    [Fact]
    public void AFilterSortsTheListByAFieldPickedOnTheSortTab()
    {
      Control catalog = M.Items( "Q1", "Q01", "扳手", "Q02", "钳子" );
      // Message boxes shown inside the dialog are kept here and checked to be empty after Check.
      string[] told = null;
      var filter = new Modal<Framework.Filter.FilterDialog>( dialog => told = Ui.Boxes( () => {
        M.All( dialog ).OfType<TabControl>().Single().SelectedIndex = 1;   // 排序
        var grid = (global::DevExpress.XtraGrid.GridControl)dialog.Controls.Find( "gridOrder", true ).Single();
        DataGridView cells = grid.Controls.OfType<DataGridView>().Single();
        // The new row clicked once adds one row; clicked again, its field is typed into the editor laid over it.
        Click( cells, 0, 0 );
        Assert.Equal( 1, ( (global::DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView ).RowCount );
        Click( cells, 0, 0 );
        grid.Controls.OfType<global::DevExpress.XtraEditors.LookUpEdit>().Single().Text = "代码";
        Click( cells, 1, 0 );
        Click( cells, 1, 0 );
        // The direction editor laid over the row starts at 升序 and is switched to 降序.
        grid.Controls.OfType<global::DevExpress.XtraEditors.ButtonEdit>().Single( e => e.Visible && e.Text == "升序" ).Text = "降序";
        // The sort table now holds a single row: field item.number, direction DESC.
        Assert.Equal( new[] { "item.number|DESC" }, ( (DataTable)grid.DataSource ).Rows.Cast<DataRow>().Select( r => r[0] + "|" + r[1] ).ToArray() );
        ( (Button)dialog.AcceptButton ).PerformClick();
      } ) );
      catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonFilter"].PerformClick();
      filter.Check();
      Assert.Empty( told );
      ItemCatalogList list = M.List( catalog );
      // The list is sorted by number in descending order, Q02 before Q01.
      Assert.Equal( new object[] { "Q02", "Q01" }, Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Select( r => list.Grid[r, "number"] ).ToArray() );
    }

    [Fact]
    public void ADuplicateUnitNumberIsRefusedWithItsMessageLeftInTheStatusBar()
    {
      Control catalog = M.Open( "MeasureUnit" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      M.Click( tree, tree.Nodes[0], MouseButtons.Left );
      M.Add( catalog, "MU1", "千克" );
      // The second unit has the same number, MU1, as the first.
      M.Add( catalog, "MU1", "公斤" );
      Assert.Equal( "1.代码已存在。", Ui.Status );
      // Only the first unit, 千克, is stored.
      Assert.Equal( new[] { "千克" }, Rows( "SELECT name FROM measureUnit WHERE number = 'MU1'" ) );
    }

    [Fact]
    public void TheCalcEditOfThePurchaseInspectionCardCalculatesFromItsButton()
    {
      // Loads every production add-in file whose tree path is missing; each entry is a tree path
      // and a file name under AddIns.
      foreach ( string[] file in ProductionBillTests.AddIns )
        if ( Framework.Kernel.AddInTree.GetTreeNode( file[0], false ) == null ) Framework.Kernel.AddInTree.Load( System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", file[1] ) );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "qcpurList" ).PerformClick();
      Ui.Click( Ui.Active, "ButtonNew" );
      Control card = Ui.Active;
      // ProductionBillTests.Calc finds the card's calculator edit bound to checkQty; its only
      // Button opens the calculator form.
      var calc = ProductionBillTests.Calc( card, "checkQty" );
      calc.Controls.OfType<Button>().Single().PerformClick();
      Form calculator = Application.OpenForms.Cast<Form>().Single( f => f.Name == "Calculator" && f.Visible );
      // 1, 2, *, 3 and = give 12 × 3 = 36, and pressing = hides the calculator.
      foreach ( string key in new[] { "1", "2", "*", "3", "=" } ) ( (Button)calculator.Controls.Find( key, true )[0] ).PerformClick();
      Assert.False( calculator.Visible );
      Assert.Equal( 36m, calc.Value );
      // The value reaches the card's ICQCBill row as well as the edit.
      Assert.Equal( 36m, Convert.ToDecimal( ( (DefaultView)card ).DataSet.Tables["ICQCBill"].Rows[0]["checkQty"] ) );
    }
  }
}
