/*
 * Checks that the stock-bill report menu asks for its filter values first and then opens a pivot
 * of bill lines by item and month. The constructor builds a workbench with the main menu, record
 * toolbar, report menu and filter add-ins, and Dispose closes it after each test. Bills seeds a
 * fixed set of items and bills that other test classes reuse, and Shown flattens the pivot's grid
 * into one string per row. The filter dialog is answered by a Modal callback that must be set up
 * before the menu click opens the dialog. filter.Check is then called to confirm the callback ran.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Filter.Generic;
using Framework.Kernel;
using Framework.Rails.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017: the 报表 menu of 017.report.addin opens the pivot report of the stock bills after its parameters.
  [Collection( "Kernel" )]
  public class ReportTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public ReportTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Workbench/ToolBar/Record", "017.addin" }, new[] { "/Framework/Workbench/MainMenu/Report", "017.report.addin" }, new[] { "/Framework/Filters", "014.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>Items R01, R02 and three bills: two in January 2031, one in February.</summary>
    internal static void Bills()
    {
      // Returns early when R01 already exists, so the seeding runs only once per database. Without
      // this, the fixed ids 901–903 would collide on a second insert from this class or from
      // another class sharing the account set.
      if ( ActiveRecordset.ExecuteDataSet( "SELECT id FROM item WHERE number = 'R01'" ).Tables[0].Rows.Count > 0 ) return;
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO item (id, number, name) VALUES (901, 'R01', '螺丝'), (902, 'R02', '螺母')" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO ICStockBill (id, status, bill_on) VALUES (901, 'OP', '2031-01-05'), (902, 'OP', '2031-01-20'), (903, 'OP', '2031-02-10')" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO ICStockBillEntry (parent_id, item_id, qty, amount) VALUES (901, 901, 10, 50), (901, 902, 4, 8), (902, 901, 5, 30), (903, 901, 2, 14)" );
    }

    /// <summary>
    /// Joins every cell of a row with single spaces. An empty cell, such as the item-name cell of
    /// the total row, therefore shows up as a double space, as in "总计  19".
    /// </summary>
    internal static string[] Shown( Report report ) =>
      report.PivotGrid.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
        .Select( r => string.Join( " ", r.Cells.Cast<DataGridViewCell>().Select( c => c.Value ) ) ).ToArray();

    [Fact]
    public void TheMenuOpensThePivotOfTheBillsByItemAndMonthWithinTheDatesAsked()
    {
      Bills();
      var filter = new Modal<FilterDialog>( dialog => {
        var rows = (DataTable)( (C1FlexGrid)dialog.Controls.OfType<ReportFilterPanel>().Single().Controls.Find( "flexGrid", true ).Single() ).DataSource;
        Assert.Equal( new[] { "物料代码", "日期(从)", "日期(至)" }, rows.Rows.Cast<DataRow>().Select( r => r["caption"] ).ToArray() );
        // Rows 1 and 2 are the date-from and date-to parameters, in the caption order asserted
        // just above. Row 0, the item code, is left empty, so every item is included.
        rows.Rows[1]["values"] = "2031-01-01";
        rows.Rows[2]["values"] = "2031-01-31";
        ( (Button)dialog.AcceptButton ).PerformClick();
      } );
      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Report", "report_stockbill" ).PerformClick();
      filter.Check();
      // The report is read from the active view content, so this only works after the menu click
      // and the filter callback have finished.
      var report = (Report)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
      // Only the two January bills fall inside the dates. For R01 the quantity is 10 + 5 = 15 and
      // the amount is 50 + 30 = 80. R02 has only the line with 4 and 8, so the total row is 19 and
      // 88. The last pair on each row repeats the row totals.
      Assert.Equal( new[] { "R01 螺丝 15 80 15 80", "R02 螺母 4 8 4 8", "总计  19 88 19 88" }, Shown( report ) );

      // The tool bar regroups the dates; all the bills of 2031 in one year.
      report.RefreshData( "", "[bill_on]" );
      // With no date filter, the February bill adds a second month column. There R01 has 2 and 14,
      // so its row total is 15 + 2 = 17 and 80 + 14 = 94, and the grand total is 21 and 102.
      Assert.Equal( new[] { "R01 螺丝 15 80 2 14 17 94", "R02 螺母 4 8 0 0 4 8", "总计  19 88 2 14 21 102" }, Shown( report ) );
      ( (ToolStrip)report.Controls.Find( "ToolBar", true ).Single() ).Items["ByYear"].PerformClick();
      // Grouping by year folds both months into one 2031 column, so each row shows the same pair
      // twice: the year column and the row total.
      Assert.Equal( new[] { "R01 螺丝 17 94 17 94", "R02 螺母 4 8 4 8", "总计  21 102 21 102" }, Shown( report ) );
    }
  }
}
