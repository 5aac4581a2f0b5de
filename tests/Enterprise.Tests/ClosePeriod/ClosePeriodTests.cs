/*
 * Runs the two period-end wizards from the main menu against a small stock ledger, then checks the
 * configured period and the inventoryBal rows they leave. The constructor loads the wizards'
 * add-in paths only if no add-in has been loaded yet. It signs in, empties the stock bill and
 * balance tables, adds the twelve periods if they are missing, and opens the workbench that
 * carries the menu. Dispose closes the workbench after each test. Each test sets the start and
 * current period in the configuration, adds bills with Bill and runs a wizard with Run, which
 * returns every step's title and outcome. Ledger writes the balance rows in a fixed order, so
 * whole periods can be compared as string arrays.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using System.Xml;
using Enterprise.Tests.BasicDataImport;
using Enterprise.Tests.Database;
using Framework;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.ClosePeriod
{
  // 003: 期末 > 结束初始化 ends the ledger's initialisation or undoes it; 002: 期末 > 期末结帐 closes
  // the current inventory period or reopens the previous one. Both wizards run their steps on the step list.
  [Collection( "Kernel" )]
  public class ClosePeriodTests : IClassFixture<AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The workbench hosts the Period menu the wizards are opened from.
    /// </summary>
    readonly Form bench;

    public ClosePeriodTests( AccountSetTests.AccountSet accountSet )
    {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      if ( AddInTree.GetTreeNode( "/Framework/Wizards/ClosePeriod", false ) == null ) {
        // Client.Program.Start loads every add-in file and a second load would double them, so without an
        // earlier start only the wizards' paths of 000.Enterprise.addin are loaded.
        var addIn = new XmlDocument();
        addIn.Load( Path.Combine( dir, "AddIns", "000.Enterprise.addin" ) );
        // The XPath keeps only the Path elements whose name starts with /Framework/Wizards/. The
        // trimmed document is saved to a temp file because AddInTree.Load takes a file path.
        foreach ( XmlElement path in addIn.SelectNodes( "/AddIn/Path[not(starts-with(@name, '/Framework/Wizards/'))]" ) ) path.ParentNode.RemoveChild( path );
        string file = Path.GetTempFileName();
        addIn.Save( file );
        AddInTree.Load( file );
        File.Delete( file );
        // The resource service resolves the button captions that Button matches against, so it
        // must be initialised before any wizard is driven.
        ResourceService.InitializeService( Path.Combine( dir, "data", "resources" ) );
      }
      // The tests expect no error text from signing in as admin.
      Assert.Null( Client.LoginDialog.SignIn( accountSet.Number, "admin", "admin" ) );
      // The entries are cleared first because they point at their bills through parent_id.
      // Emptying inventoryBal lets Ledger show only the rows the wizard under test writes.
      foreach ( string table in new[] { "ICStockBillEntry", "ICStockBill", "inventoryBal" } ) ActiveRecordset.ExecuteNonQuery( "DELETE FROM [" + table + "]" );
      // The periods persist in the shared account set, so they are added only when that year has
      // none.
      if ( new ActiveRecordset( "ds_period" ).Count( "[year]=2030" ) == 0 ) {
        var periods = new ActiveRecordset( "ds_period" );
        // Find with a condition that is never true loads the table's schema with no rows, so the
        // Save below only inserts.
        periods.Find( "1=0" );
        for ( int month = 1; month <= 12; month++ ) {
          DataRow row = periods.New();
          // The end date is the first of the next month less one day, so each period ends on its
          // month's last day, 28 to 31 days after the start.
          row["year"] = 2030; row["period"] = month; row["start_on"] = new DateTime( 2030, month, 1 ); row["end_on"] = new DateTime( 2030, month, 1 ).AddMonths( 1 ).AddDays( -1 );
          periods.Add( row );
        }
        periods.Save();
      }
      // Created after sign-in and shown, so the menu clicks below have a workbench to act on.
      bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test opens and closes its own workbench.
    /// </summary>
    public void Dispose() { bench.Close(); }

    static IConfigService Config => ServiceRepository.Instance.GetService<IConfigService>();

    /// <summary>The start and current period as the period page keeps them.</summary>
    static void Periods( int startYear, int startPeriod, int currentYear, int currentPeriod )
    {
      // A current period of 0/0 is how these tests mark a ledger that has not ended
      // initialisation.
      Config.Set( "Period.StartYear", startYear.ToString() ); Config.Set( "Period.StartPeriod", startPeriod.ToString() );
      Config.Set( "Period.CurrentYear", currentYear.ToString() ); Config.Set( "Period.CurrentPeriod", currentPeriod.ToString() );
    }

    /// <summary>
    /// Gives year/period as the wizard's config step leaves them, for example 0/0 after
    /// initialisation is undone.
    /// </summary>
    static string Current() => Config.Get( "Period.CurrentYear" ) + "/" + Config.Get( "Period.CurrentPeriod" );

    /// <summary>A stock bill with lines { item, qty, amount, stock received into, stock sent from }.</summary>
    static void Bill( string status, DateTime on, params object[][] lines )
    {
      var bills = new ActiveRecordset( "ICStockBill" );
      bills.Find( "1=0" );
      DataRow bill = bills.New();
      // In these tests CK bills are posted and OP bills block a check in their own period, so OP
      // marks an unchecked bill.
      bill["status"] = status; bill["bill_on"] = on;
      bills.Add( bill );
      bills.Save();
      var entries = new ActiveRecordset( "ICStockBillEntry" );
      entries.Find( "1=0" );
      foreach ( object[] line in lines ) {
        DataRow entry = entries.New();
        entry["parent_id"] = bill["id"]; entry["item_id"] = line[0]; entry["qty"] = line[1]; entry["amount"] = line[2];
        // A non-zero DCStock_id receives the quantity into that stock and a non-zero SCStock_id
        // sends it from that stock; both set makes a transfer.
        entry["DCStock_id"] = line[3]; entry["SCStock_id"] = line[4]; entry["unit_id"] = 1; entry["batchNo"] = "";
        entries.Add( entry );
      }
      entries.Save();
    }

    /// <summary>inventoryBal as "year/period stock item: begQty begBal | received sent | endQty endAmount".</summary>
    static string[] Ledger() => ActiveRecordset.ExecuteDataSet( "SELECT [year], [period], [stock_id], [item_id], [begQty], [begBal], [receiveQty], [sendQty], [endQty], [endAmount] FROM [inventoryBal] ORDER BY [year], [period], [stock_id], [item_id]" )
      .Tables[0].Rows.Cast<DataRow>().Select( r => string.Format( "{0}/{1} {2} {3}: {4} {5} | {6} {7} | {8} {9}", r.ItemArray ) ).ToArray();

    /// <summary>
    /// The caption comes from the resource Global.&lt;name&gt;ButtonText, so buttons match in any
    /// resource language; Single fails if the panel's layout or captions change.
    /// </summary>
    static Button Button( Form wizard, string name ) => wizard.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single( b => b.Text == StringParser.Parse( "${res:Global." + name + "ButtonText}" ) );

    static void Press( Form wizard, string name )
    {
      // PerformClick does nothing on a disabled button, so asserting Enabled first makes a blocked
      // step fail the test by name.
      Assert.True( Button( wizard, name ).Enabled, name );
      Button( wizard, name ).PerformClick();
    }

    /// <summary>Opens the wizard from 期末 > menuId and hands it to act (then it is closed).</summary>
    static void Wizard( string menuId, Action<Form> act )
    {
      var wizard = new Modal<WizardDialog>( act );
      Ui.MenuItem( "000.Enterprise.addin", "/Framework/Workbench/MainMenu/Period", menuId ).PerformClick();
      wizard.Check();
    }

    /// <summary>Goes through the wizard (clicking radio on the choice page) to its step list and finishes it when it
    /// can; gives the steps as "title:outcome".</summary>
    static string[] Run( string menuId, string radio = null )
    {
      string[] steps = null;
      Wizard( menuId, w => {
        // The first Next leaves the opening page. The choice page may then get its radio clicked,
        // and two more Nexts reach the step list with each step's outcome.
        Press( w, "Next" );
        if ( radio != null ) Ui.Find<RadioButton>( w, radio ).PerformClick();
        Press( w, "Next" );
        Press( w, "Next" );
        ListView list = Ui.Find<ListView>( w, "ListViewInfo" );
        steps = list.Items.Cast<ListViewItem>().Select( i => i.Text + ":" + i.ImageKey ).ToArray();
        // Each step shows its outcome's picture (the configuration wizard's, shipped with the client too).
        Assert.All( list.Items.Cast<ListViewItem>(), i => Assert.Equal( 255, ( (Bitmap)list.SmallImageList.Images[i.ImageKey] ).GetPixel( 8, 8 ).A ) );
        // Finish is pressed only when it is enabled, so a run that stopped at a failed step closes
        // without finishing.
        if ( Button( w, "Finish" ).Enabled ) Press( w, "Finish" );
      } );
      return steps;
    }

    [Fact]
    public void EndingInitialisationOpensTheStartPeriodWithTheBillsBeforeItAndUndoingItTakesThemOut()
    {
      // Start period 2 with no current period: the ledger has not ended initialisation.
      Periods( 2030, 2, 0, 0 );
      Bill( "CK", new DateTime( 2030, 1, 10 ), new object[] { 7, 10, 100, 1, 0 } );
      // Before the start period, stock 1 receives 10 of item 7 worth 100 and sends 4 worth 40, so
      // it opens with 6 worth 60.
      Bill( "CK", new DateTime( 2030, 1, 20 ), new object[] { 7, 4, 40, 0, 1 } );
      Bill( "OP", new DateTime( 2030, 2, 5 ), new object[] { 7, 1, 10, 1, 0 } );   // in the start period: not opening stock

      Assert.Equal( new[] { "检查单据的审核状态:Success", "结束初始化结帐:Success", "设置配置参数:Success" }, Run( "ClosePeriod" ) );
      Assert.Equal( "2030/2", Current() );
      // Only the bills before the start period become opening stock; the OP bill in period 2 is
      // not counted.
      Assert.Equal( new[] { "2030/2 1 7: 6 60 | 0 0 | 0 0" }, Ledger() );

      Assert.Equal( new[] { "检查单据的审核状态:Success", "反结束初始化:Success", "设置配置参数:Success" }, Run( "ClosePeriod" ) );
      Assert.Equal( "0/0", Current() );
      // Undoing keeps the opening row but zeroes it, and the current period goes back to 0/0.
      Assert.Equal( new[] { "2030/2 1 7: 0 0 | 0 0 | 0 0" }, Ledger() );
    }

    [Fact]
    public void ClosingAPeriodPostsItsCheckedBillsAndOpensTheNextAndReopeningTakesThemBack()
    {
      // Start and current are both period 1, so the close choice is the one offered.
      Periods( 2030, 1, 2030, 1 );
      var opening = new ActiveRecordset( "inventoryBal" );
      opening.Find( "1=0" );
      DataRow row = opening.New();
      foreach ( DataColumn column in row.Table.Columns ) if ( column.DataType == typeof( double ) ) row[column] = 0.0;   // as the database's defaults
      row["year"] = 2030; row["period"] = 1; row["stock_id"] = 1; row["item_id"] = 7; row["batchNo"] = ""; row["unit_id"] = 1; row["begQty"] = 6.0; row["begBal"] = 60.0;
      opening.Add( row );
      opening.Save();
      Bill( "CK", new DateTime( 2030, 1, 10 ), new object[] { 7, 5, 50, 1, 0 }, new object[] { 8, 2, 20, 2, 0 } );
      // For stock 1, item 7 ends at 6 + 5 - 3 = 8 worth 60 + 50 - 30 = 80. Stock 2 receives 3 of
      // item 7 worth 30 through the transfer and 2 of item 8 worth 20.
      Bill( "CK", new DateTime( 2030, 1, 31 ), new object[] { 7, 3, 30, 2, 1 } );   // a transfer from stock 1 to 2
      Bill( "OP", new DateTime( 2030, 2, 3 ), new object[] { 7, 1, 10, 1, 0 } );    // the next period's

      string[] steps = { "检查单据的审核状态:Success", "期末结帐/反期末结帐:Success", "设置配置参数:Success" };
      Assert.Equal( steps, Run( "CloseFiscalPeriod" ) );
      Assert.Equal( "2030/2", Current() );
      // Period 2 opens with each period-1 closing quantity and amount. The OP bill dated in period
      // 2 is not posted.
      Assert.Equal( new[] { "2030/1 1 7: 6 60 | 5 3 | 8 80", "2030/1 2 7: 0 0 | 3 0 | 3 30", "2030/1 2 8: 0 0 | 2 0 | 2 20",
        "2030/2 1 7: 8 80 | 0 0 | 0 0", "2030/2 2 7: 3 30 | 0 0 | 0 0", "2030/2 2 8: 2 20 | 0 0 | 0 0" }, Ledger() );

      // Picking the reopen choice clears period 1's received, sent and closing figures and leaves
      // no period-2 rows.
      Assert.Equal( steps, Run( "CloseFiscalPeriod", "radioButtonUnCheck" ) );
      Assert.Equal( "2030/1", Current() );
      Assert.Equal( new[] { "2030/1 1 7: 6 60 | 0 0 | 0 0", "2030/1 2 7: 0 0 | 0 0 | 0 0", "2030/1 2 8: 0 0 | 0 0 | 0 0" }, Ledger() );
    }

    [Fact]
    public void AnUncheckedBillInThePeriodStopsBothWizardsAtTheirCheckAndNothingChanges()
    {
      // The unchecked bill lies before start period 2, and then in current period 1, so it blocks
      // both wizards' checks.
      Bill( "OP", new DateTime( 2030, 1, 15 ), new object[] { 7, 1, 10, 1, 0 } );
      Periods( 2030, 2, 0, 0 );
      // Only the check step is listed, with the outcome key Faile; the steps after it never run.
      Assert.Equal( new[] { "检查单据的审核状态:Faile" }, Run( "ClosePeriod" ) );
      Assert.Equal( "0/0", Current() );
      Periods( 2030, 1, 2030, 1 );
      Assert.Equal( new[] { "检查单据的审核状态:Faile" }, Run( "CloseFiscalPeriod" ) );
      Assert.Equal( "2030/1", Current() );
      // Neither wizard wrote a balance row.
      Assert.Empty( Ledger() );
    }

    [Fact]
    public void TheChoicePageOffersOnlyWhatTheCurrentPeriodAllows()
    {
      // Each case: the start and current period, then whether the choices (close, reopen) are enabled and checked and
      // the page is the last one.
      void Choice( string menuId, int[] periods, string close, string reopen, string expected )
      {
        Periods( periods[0], periods[1], periods[2], periods[3] );
        Wizard( menuId, w => {
          Press( w, "Next" );
          // Gives "on" or "off" for Enabled and adds "+" when the radio is checked. For example,
          // "off on+" means close is disabled and reopen is enabled and picked.
          Func<string, string> state = name => ( Ui.Find<RadioButton>( w, name ).Enabled ? "on" : "off" ) + ( Ui.Find<RadioButton>( w, name ).Checked ? "+" : "" );
          Assert.Equal( expected, state( close ) + " " + state( reopen ) + ( Button( w, "Next" ).Enabled ? "" : " last" ) );
        } );
      }
      Choice( "CloseFiscalPeriod", new[] { 2030, 1, 0, 0 }, "radioButtonCheck", "radioButtonUnCheck", "off off last" );    // not initialised
      Choice( "CloseFiscalPeriod", new[] { 2030, 1, 2030, 1 }, "radioButtonCheck", "radioButtonUnCheck", "on+ off" );       // nothing closed yet
      // A current period after the start means a period has been closed, so both choices are
      // enabled and close is picked.
      Choice( "CloseFiscalPeriod", new[] { 2030, 1, 2030, 3 }, "radioButtonCheck", "radioButtonUnCheck", "on+ on" );
      Choice( "ClosePeriod", new[] { 2031, 1, 0, 0 }, "radioButtonClose", "radioButtonUnclose", "off off last" );           // no such period
      Choice( "ClosePeriod", new[] { 2030, 1, 0, 0 }, "radioButtonClose", "radioButtonUnclose", "on+ off" );
      // Current equals start: initialisation has ended, so only undoing it is offered, already
      // picked.
      Choice( "ClosePeriod", new[] { 2030, 1, 2030, 1 }, "radioButtonClose", "radioButtonUnclose", "off on+" );
      Choice( "ClosePeriod", new[] { 2030, 1, 2030, 2 }, "radioButtonClose", "radioButtonUnclose", "off off last" );      // the start period is closed
    }

    [Fact]
    public void TheConfigStepWritesTheYearAndPeriodInOneTransaction()
    {
      Periods( 2030, 1, 2030, 1 );
      var next = new Properties();
      next.Set( "nextYear", "2031" );
      next.Set( "nextPeriod", "2" );
      // The scope is disposed without Complete, so its work rolls back. If the year and period
      // were not written in the same transaction, one of them would survive and show up in
      // Current.
      using ( new TransactionScope() ) new IxmeTor.CloseFiscalPeriod.Actions.SetConfigAction().Do( next );   // not completed
      Assert.Equal( "2030/1", Current() );
      // Outside a transaction scope the same call keeps both values.
      new IxmeTor.CloseFiscalPeriod.Actions.SetConfigAction().Do( next );
      Assert.Equal( "2031/2", Current() );
    }
  }
}
