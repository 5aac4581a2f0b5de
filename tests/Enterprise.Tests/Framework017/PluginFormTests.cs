/*
 * Opens forms from the report add-in's Period and File menus on a bench with only the main menu
 * loaded, fills their fields, presses their buttons, and reads the results back through
 * ActiveRecordset queries. Message boxes raised by a button are answered Yes from an
 * Application.Idle handler, which still runs while a modal box waits for input.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017: the plug-in forms of 017.report.addin's Period and File menus.
  [Collection( "Kernel" )]
  public class PluginFormTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public PluginFormTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>Runs the menu item and answers yes/OK to the message boxes it shows; the form it opened.</summary>
    static T Run<T>( string path, string id ) where T : Form
    {
      Ui.MenuItem( "017.report.addin", path, id ).PerformClick();
      // Last picks the newest open form of that type, the one this click opened.
      return Application.OpenForms.OfType<T>().Last();
    }

    static void Click( Form form, string button )
    {
      // Every visible form of type MessageBoxForm gets DialogResult.Yes, which closes it; the list
      // is copied first because closing a form changes OpenForms.
      EventHandler yes = delegate {
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) box.DialogResult = DialogResult.Yes;
      };
      Application.Idle += yes;
      // The handler is removed in finally, so boxes shown in later tests are left alone.
      try { ( (Button)form.Controls.Find( button, true ).Single() ).PerformClick(); } finally { Application.Idle -= yes; }
    }

    /// <summary>
    /// Reads one column of entry 913, the period's issue.
    /// </summary>
    static double Issued( string column ) => Convert.ToDouble( ActiveRecordset.ExecuteScalar( "SELECT " + column + " FROM ICStockBillEntry WHERE id = 913" ) );

    [Fact]
    public void ThePeriodsIssueTakesTheWeightedAverageOfTheOpeningStockAndItsTwoReceipts()
    {
      // One period with an opening balance for item 901 in stock 1 of 5 units worth 40, followed
      // by four checked stock bills.
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO period ([year], [period], start_on, end_on) VALUES (2032, 3, '2032-03-01', '2032-03-31')" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO inventoryBal ([year], [period], stock_id, item_id, begQty, begBal) VALUES (2032, 3, 1, 901, 5, 40)" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO ICStockBill (id, status, bill_on) VALUES (911, 'CK', '2032-03-02'), (912, 'CK', '2032-03-05'), (913, 'CK', '2032-03-31'), (914, 'CK', '2032-04-01')" );
      // Entries 911 and 912 are receipts into stock 1 (DCStock_id), 10 for 100 and 5 for 100; 913
      // issues 8 from that stock on the period's last day, and 914 issues 1 after the period ends.
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO ICStockBillEntry (id, parent_id, item_id, qty, amount, DCStock_id, SCStock_id) VALUES "
        + "(911, 911, 901, 10, 100, 1, NULL), (912, 912, 901, 5, 100, 1, NULL), (913, 913, 901, 8, 0, NULL, 1), (914, 914, 901, 1, 0, NULL, 1)" );

      var cost = Run<CalcProductCostForm>( "/Framework/Workbench/MainMenu/Period", "InventoryCostCalculate" );
      ( (NumericUpDown)cost.Controls.Find( "numYear", true ).Single() ).Value = 2032;
      ( (NumericUpDown)cost.Controls.Find( "numPeriod", true ).Single() ).Value = 3;
      // The cost is calculated for the year and period set above, with any confirmation answered
      // yes.
      Click( cost, "btnCalc" );
      Assert.Equal( 8 * 240 / 20.0, Issued( "amount" ), 6 );                      // (40 + 100 + 100) / (5 + 10 + 5) = 12 each
      Assert.Equal( 0, Convert.ToDouble( ActiveRecordset.ExecuteScalar( "SELECT amount FROM ICStockBillEntry WHERE id = 914" ) ) );   // April's stays

      var price = Run<UpdateProductSendCostForm>( "/Framework/Workbench/MainMenu/Period", "UpdateProductSendCostPrice" );
      ( (NumericUpDown)price.Controls.Find( "numYear", true ).Single() ).Value = 2032;
      ( (NumericUpDown)price.Controls.Find( "numPeriod", true ).Single() ).Value = 3;
      Click( price, "btnUpdate" );
      // The price update writes the unit cost, 240 / 20 = 12, into the issue's price.
      Assert.Equal( 12, Issued( "price" ), 6 );
    }

    [Fact]
    public void ClearingEmptiesOnlyTheTablesChosenAndTheTestFormOpens()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO bill (type, status, total) VALUES ('SOUT', 'CK', 1)" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO ICStockBill (id, status) VALUES (921, 'OP')" );
      var clear = Run<ClearDataForm>( "/Framework/Workbench/MainMenu/File", "ClearSystemData" );
      var list = (CheckedListBox)clear.Controls.Find( "listTables", true ).Single();
      // Only bill is checked; ICStockBill is not, so its row 921 must remain.
      list.SetItemChecked( list.Items.IndexOf( "bill" ), true );
      Click( clear, "btnClear" );
      Assert.Equal( 0L, Convert.ToInt64( ActiveRecordset.ExecuteScalar( "SELECT COUNT(*) FROM bill" ) ) );
      Assert.Equal( 1L, Convert.ToInt64( ActiveRecordset.ExecuteScalar( "SELECT COUNT(*) FROM ICStockBill WHERE id = 921" ) ) );

      // The File menu's test form opens with this caption.
      Assert.Equal( "测试临时窗体", Run<TempTestForm>( "/Framework/Workbench/MainMenu/File", "TestForm" ).Text );
    }
  }
}
