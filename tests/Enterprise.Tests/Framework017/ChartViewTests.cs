/*
 * Tests the chart views that the report menu opens over the account set's bills, driving them as a
 * user would. Each test gets a fresh workbench from the constructor, and the bench is closed in
 * Dispose. Open clicks a report menu item and returns the active view's control. Chart finds the
 * chart inside that control. Settings and Menu use reflection to reach the chart's private command
 * delegate and menu field, in place of real clicks. Every dialog follows the same order: a Modal
 * is made before the call that shows it, and checked after. Printouts are checked through their
 * extracted text and word boxes in WholeOnThePage.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Xunit;
using static Enterprise.Tests.Framework017.PrintoutTests;

namespace Enterprise.Tests.Framework017
{
  // 017: the 报表 menu of 017.report.addin opens the chart views over the account set's bills; the charts'
  // 图表属性 command opens their settings dialog. The charts print whole with their text from 打印预览... and
  // 打印...; their context menu lists only what it serves, 另存为图像文件... and 复制图表 give the chart's picture.
  [Collection( "Kernel" )]
  public class ChartViewTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The workbench form built for each test instance; Dispose closes it.
    /// </summary>
    readonly Form bench;
    /// <summary>
    /// The fixture's account set number, kept so the employee-sales test can pass it to Connect.
    /// </summary>
    readonly string number;

    public ChartViewTests( Database.AccountSetTests.AccountSet accountSet )
    {
      number = accountSet.Number;
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Workbench/ToolBar/Record", "017.addin" }, new[] { "/Framework/Workbench/MainMenu/Report", "017.report.addin" } );
      // Runs in the constructor, and xUnit builds a new instance for each test, so the bills are
      // written again before every test.
      ReportTests.Bills();
    }

    public void Dispose() { Ui.Close( bench ); }

    static Control Open( string view )
    {
      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Report", view ).PerformClick();
      // Pumps the message queue so the view the click opens is the active one before its control
      // is read.
      Application.DoEvents();
      return WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    /// <summary>
    /// Searches all descendants, because the second argument is true; Single throws unless exactly
    /// one Chart named chart1 exists.
    /// </summary>
    static Chart Chart( Control view ) => view.Controls.Find( "chart1", true ).OfType<Chart>().Single();

    /// <summary>
    /// Each point becomes "label=first Y value", for example "螺丝=94". Any further Y values are
    /// ignored.
    /// </summary>
    internal static string[] Points( Series series ) => series.Points.Cast<DataPoint>().Select( p => p.AxisLabel + "=" + p.YValues[0] ).ToArray();

    /// <summary>Chooses 图表属性 as the chart's context menu does.</summary>
    static void Settings( Chart chart )
    {
      // Reads the chart's private event delegate. It is non-null only when a handler is
      // subscribed, which this call requires.
      var fired = (MulticastDelegate)typeof( Chart ).GetField( "CommandFired", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( chart );
      // The args type has no public constructor, so it is built through its nonpublic one. It
      // wraps the single command with that ID, and Single throws if the chart's UI lacks it.
      var args = (CommandFiredArgs)Activator.CreateInstance( typeof( CommandFiredArgs ), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { chart.UI.Commands.Single( c => c.CommandID == 300 ) }, null );
      // Calls every subscribed handler with the chart as sender, as a menu choice would.
      fired.DynamicInvoke( chart, args );
    }

    /// <summary>The chart's context menu as a right-click shows it.</summary>
    static ContextMenuStrip Menu( Chart chart )
    {
      // Calls the protected OnMouseUp directly with a right-button event at (20, 20), so no real
      // mouse input is needed to make the chart fill its menu.
      typeof( Control ).GetMethod( "OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( chart, new object[] { new MouseEventArgs( MouseButtons.Right, 1, 20, 20, 0 ) } );
      var menu = (ContextMenuStrip)typeof( Chart ).GetField( "menu", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( chart );
      // Closes the menu so it does not stay shown; its Items remain readable for the callers.
      menu.Close();
      return menu;
    }

    /// <summary>
    /// Matches the exact text; Single throws when the item is absent or appears twice.
    /// </summary>
    static ToolStripMenuItem Item( ToolStripItemCollection items, string text ) => items.OfType<ToolStripMenuItem>().Single( i => i.Text == text );

    static string[] Texts( ToolStripItemCollection items ) => items.Cast<ToolStripItem>().Select( i => i.Text ).ToArray();

    /// <summary>The printout holds those words, and all its words lie within the page's margins (an inch).</summary>
    static void WholeOnThePage( string pdf, params string[] words )
    {
      string text = Text( pdf ), box = Text( pdf, "-bbox" );
      foreach ( string w in words ) Assert.Contains( w, text );
      // Parses with the invariant culture so a value such as "612.5" reads the same under any
      // current culture.
      Func<Group, double> at = g => double.Parse( g.Value, CultureInfo.InvariantCulture );
      Match page = Regex.Match( box, "<page width=\"([\\d.]+)\" height=\"([\\d.]+)\"" );
      // Every word box must lie more than 70 points from each edge. On a page 612 wide and 792
      // high, xMin must exceed 70, xMax must be under 542, and yMax must be under 722.
      foreach ( Match w in Regex.Matches( box, "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">([^<]*)<" ) )
        Assert.True( at( w.Groups[1] ) > 70 && at( w.Groups[2] ) > 70 && at( w.Groups[3] ) < at( page.Groups[1] ) - 70 && at( w.Groups[4] ) < at( page.Groups[2] ) - 70, w.Groups[5].Value + " off the page's margins: " + box );
    }

    /// <summary>业务员销售图（连接） opens the connection DundasChart of the program's config, here to the account set's database.</summary>
    internal static void Connect( string number )
    {
      ConnectionStringSettingsCollection settings = ConfigurationManager.ConnectionStrings;
      // Clears the collection's read-only flag so that Remove and Add below do not throw.
      typeof( ConfigurationElement ).GetField( "readOnly", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( settings, false );   // Mono's
      // Removes first, so Add does not meet an existing entry of the same name.
      settings.Remove( "DundasChart" );
      // The connection string is made from the account set number by the DAO service, with
      // provider name "SqlServer".
      settings.Add( new ConnectionStringSettings( "DundasChart", Framework.CommunicationContext.DefaultHttpApplication.Container.Resolve<Framework.Service.DaoServiceEx>().MakeConnectionString( number ), "SqlServer" ) );
    }

    [Fact]
    public void TheSingleSeriesChartShowsTheAmountPerItemAndItsDialogRenamesIt()
    {
      var view = (SingleSeriesChartView)Open( "chart_stockbill_amount" );
      Assert.Equal( new[] { "螺丝=94", "螺母=8" }, Points( Chart( view ).Series[0] ) );
      // The dialog's action types the title and presses OK; Check after Settings confirms the
      // dialog was handled.
      var dialog = new Modal<SingleSeriesSetForm>( form => {
        form.Controls.Find( "txtChartTitle", true ).Single().Text = "金额";
        ( (Button)form.Controls.Find( "btnOK", true ).Single() ).PerformClick();
      } );
      Settings( Chart( view ) );
      dialog.Check();
      // Reads the title back from the chart control among the view's direct children.
      Assert.Equal( "金额", view.Controls.OfType<SingleSeriesChart>().Single().ChartTitle );
    }

    [Fact]
    public void TheAxisTitlesTypedInTheDialogPrintBesideTheirAxes()
    {
      // The stand-in kept the titles the dialog wrote and drew none of them.
      var view = (SingleSeriesChartView)Open( "chart_stockbill_amount" );
      // The tick count makes the title differ from run to run; PrintedFile is given this title.
      string title = "Axes" + DateTime.Now.Ticks;
      var dialog = new Modal<SingleSeriesSetForm>( form => {
        form.Controls.Find( "txtChartTitle", true ).Single().Text = title;
        form.Controls.Find( "txtXAxisTitle", true ).Single().Text = "ItemName";
        form.Controls.Find( "txtYAxisTitle", true ).Single().Text = "AmountYuan";
        ( (Button)form.Controls.Find( "btnOK", true ).Single() ).PerformClick();
      } );
      Settings( Chart( view ) );
      dialog.Check();
      // The menu click runs inside Answer("Print", …), so the print dialog is answered. The check
      // covers both axis titles, one label and its value.
      WholeOnThePage( PrintedFile( title, () => PrintSizeAndPreviewTests.Answer( "Print", () => Item( Menu( Chart( view ) ).Items, "打印..." ).PerformClick() ) ), "ItemName", "AmountYuan", "螺丝", "94" );
    }

    [Fact]
    public void TheMultiSeriesChartShowsQuantityAndAmountPerItemAndOpensItsDialog()
    {
      Chart chart = Chart( Open( "chart_stockbill_items" ) );
      Assert.Equal( new[] { "数量", "金额" }, chart.Series.Cast<Series>().Select( s => s.Name ).ToArray() );
      // These quantities, 17 and 4, are the same ones the gauge test divides by 50.
      Assert.Equal( new[] { "螺丝=17", "螺母=4" }, Points( chart.Series["数量"] ) );
      var dialog = new Modal<MutilSeriesSetForm>( form => { } );
      Settings( chart );
      dialog.Check();
    }

    [Fact]
    public void ASeriesChartTypePickedInTheMultiSeriesDialogIsDrawn()
    {
      Chart chart = Chart( Open( "chart_stockbill_items" ) );
      var dialog = new Modal<MutilSeriesSetForm>( form => {
        ( (TabControl)form.Controls.Find( "tabCtlChart", true ).Single() ).SelectedIndex = 1;
        // In this grid, row 0 is the 数量 series and row 1 is 金额, as the asserts at the end show.
        var grid = (DataGridView)form.Controls.Find( "dgViewSeries", true ).Single();
        grid.CurrentCell = grid[2, 0];
        grid.BeginEdit( true );
        Application.DoEvents();
        // Fails if the edit has ended and no ComboBox editor is left.
        var box = Assert.IsAssignableFrom<ComboBox>( grid.EditingControl );   // Mono ended the edit as its editor opened
        Assert.Equal( "圆柱", box.Text );
        box.SelectedItem = "折线";
        grid.EndEdit();   // as the click on 确定, taking the focus, does
        // Column 2 sets the chart type and column 7 sets the label style, both on row 1 (金额).
        foreach ( int col in new[] { 2, 7 } ) {   // 金额 drawn as columns, their labels upright
          grid.CurrentCell = grid[col, 1];
          grid.BeginEdit( true );
          Application.DoEvents();
          ( (ComboBox)grid.EditingControl ).SelectedItem = col == 2 ? "圆柱" : "垂直方向";
          grid.EndEdit();
        }
        ( (Button)form.Controls.Find( "btnOK", true ).Single() ).PerformClick();
      } );
      Settings( chart );
      dialog.Check();
      // 折线 chosen in the grid arrives as the chart type "Line".
      Assert.Equal( "Line", chart.Series["数量"].ChartType );
      // 垂直方向 arrives as the custom attribute ColumnLabelStyle = "Vertical".
      Assert.Equal( "Vertical", chart.Series["金额"]["ColumnLabelStyle"] );
    }

    [Fact]
    public void TheChartsPrintWholeOnThePageWithTheirTitleLegendItemsAndFigures()
    {
      // 物料金额图 from 打印预览...: the preview's print button.
      Chart chart = Chart( Open( "chart_stockbill_amount" ) );
      string title = "Amount" + DateTime.Now.Ticks;
      ( (SingleSeriesChart)chart.Parent ).ChartTitle = title;
      // The preview dialog is answered by pressing its print button.
      var preview = new Modal<PrintPreviewDialog>( PrintSizeAndPreviewTests.PrintButton );
      // Series1 is checked because it appears in the printed legend.
      WholeOnThePage( PrintedFile( title, () => Item( Menu( chart ).Items, "打印预览..." ).PerformClick() ), "Series1", "螺丝", "螺母", "94" );
      preview.Check();

      // 物料数量金额图 from 打印...: OK in the print dialog.
      chart = Chart( Open( "chart_stockbill_items" ) );
      title = "Items" + DateTime.Now.Ticks;
      ( (MutilSeriesChart)chart.Parent ).ChartTitle = title;
      WholeOnThePage( PrintedFile( title, () => PrintSizeAndPreviewTests.Answer( "Print", () => Item( Menu( chart ).Items, "打印..." ).PerformClick() ) ), "数量", "金额", "螺丝", "螺母", "94" );
    }

    [Fact]
    public void TheChartsItemNamesPrintWholeUnderTheirColumns()
    {
      // A long item name was cut to 100 pixels under its column; it takes its point's share of the axis, wrapped.
      const string name = "冷轧镀锌钢板ChartSteelSheetExtraLong";
      // Adds item 903 with one entry (qty 3, amount 30); the finally block removes both rows so
      // other tests' figures are unchanged.
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO item (id, number, name) VALUES (903, 'R03', '" + name + "')" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO ICStockBillEntry (parent_id, item_id, qty, amount) VALUES (903, 903, 3, 30)" );
      try {
        Chart chart = Chart( Open( "chart_stockbill_items" ) );
        string title = "Names" + DateTime.Now.Ticks;
        ( (MutilSeriesChart)chart.Parent ).ChartTitle = title;
        string pdf = PrintedFile( title, () => PrintSizeAndPreviewTests.Answer( "Print", () => Item( Menu( chart ).Items, "打印..." ).PerformClick() ) );
        // Whitespace is stripped from the raw text, so a name wrapped over several lines still
        // matches as one string.
        Assert.Contains( name, Regex.Replace( Text( pdf, "-raw" ), "\\s", "" ) );
      } finally {
        ActiveRecordset.ExecuteNonQuery( "DELETE FROM ICStockBillEntry WHERE item_id = 903" );
        ActiveRecordset.ExecuteNonQuery( "DELETE FROM item WHERE id = 903" );
      }
    }

    [Fact]
    public void TheChartsMenuListsWhatItServesAndSavesAndCopiesTheChartsPicture()
    {
      Chart chart = Chart( Open( "chart_stockbill_amount" ) );
      ContextMenuStrip menu = Menu( chart );
      // Checks the exact items and their order.
      Assert.Equal( new[] { "保存...", "复制图表", "打印...", "打印预览...", "图表属性" }, Texts( menu.Items ) );
      ToolStripMenuItem save = Item( menu.Items, "保存..." );
      Assert.Equal( new[] { "另存为图像文件..." }, Texts( save.DropDownItems ) );
      var shown = new Bitmap( chart.Width, chart.Height );
      // Keeps the chart as shown, to compare with the saved file.
      chart.DrawToBitmap( shown, new Rectangle( Point.Empty, chart.Size ) );

      // 另存为图像文件...: a PNG picture of the chart in the file named in the save dialog.
      string file = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".png" );
      EventHandler answer = delegate {
        // Runs on every idle and returns while no save dialog is visible.
        Form f = Application.OpenForms.Cast<Form>().FirstOrDefault( x => x.Visible && x.GetType().Name == "DialogForm" );   // Mono's SaveFileDialog
        if ( f == null ) return;
        // The dialog form's owner is the FileDialog, whose private name box and save button are
        // then set and clicked.
        object dialog = f.GetType().GetField( "owner", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( f );
        Func<string, object> field = name => typeof( FileDialog ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( dialog );
        ( (ComboBox)field( "fileNameComboBox" ) ).Text = file;
        ( (Button)field( "openSaveButton" ) ).PerformClick();
      };
      Application.Idle += answer;
      // The handler is removed in finally so later idle events do not type into other dialogs.
      try { Item( save.DropDownItems, "另存为图像文件..." ).PerformClick(); } finally { Application.Idle -= answer; }
      try {
        using ( var image = new Bitmap( file ) ) {
          Assert.Equal( ImageFormat.Png.Guid, image.RawFormat.Guid );
          Assert.Equal( chart.Size, image.Size );
          // Samples every fifth pixel in both directions; a 400×300 chart gives 80 × 60 = 4800
          // comparisons. This relies on the equal sizes asserted just above.
          for ( int x = 0; x < image.Width; x += 5 ) for ( int y = 0; y < image.Height; y += 5 ) Assert.Equal( shown.GetPixel( x, y ), image.GetPixel( x, y ) );
        }
      } finally { File.Delete( file ); }

      // 复制图表: a picture on the clipboard (Mono's clipboard gives none back to its own process to compare).
      Clipboard.SetText( "text" );
      Item( menu.Items, "复制图表" ).PerformClick();
      Assert.True( Clipboard.ContainsImage() );
    }

    [Fact]
    public void TheGaugeViewHasADialPerItemAtItsShareOfTheScale()
    {
      var gauge = Open( "chart_stockbill_gauge" ).Controls.OfType<GaugeChart>().Single();
      Assert.Equal( 2, gauge.Count );
      // Each dial's ratio is its quantity over 50: 17/50 = 0.34 and 4/50 = 0.08.
      Assert.Equal( new[] { 17 / 50.0, 4 / 50.0 }, new[] { gauge.Ratio( 0 ), gauge.Ratio( 1 ) } );
    }

    [Fact]
    public void TheEmployeeSalesChartsTotalEachEmployeesCheckedSales()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO [user] (id, number, name) VALUES (901, 'u901', '王五')" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO employee (id, user_id) VALUES (901, 901)" );
      // Only the bills with status CK are totalled: 100 + 50 = 150. The OP bill of 70 is left out.
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO bill (type, status, total, rep_id) VALUES ('SOUT', 'CK', 100, 901), ('SOUT', 'CK', 50, 901), ('SOUT', 'OP', 70, 901)" );
      Chart chart = Chart( Open( "chart_employee_sales" ) );
      chart.DrawToBitmap( new System.Drawing.Bitmap( 100, 100 ), new System.Drawing.Rectangle( 0, 0, 100, 100 ) );
      Assert.Equal( new[] { "王五=150" }, Points( chart.Series["Series1"] ) );
      var zed = Open( "chart_employee_sales_zedgraph" ).Controls.OfType<ZedGraph.ZedGraphControl>().Single();
      // The pie holds one slice, for the one employee, with the same 150.
      Assert.Equal( 150, ( (ZedGraph.PieItem)zed.GraphPane.CurveList.Single() ).Value );

      Connect( number );
      // This view reads through the DundasChart connection that Connect has just pointed at the
      // account set.
      Assert.Equal( new[] { "王五=150" }, Points( Chart( Open( "chart_employee_sales_oledb" ) ).Series["Default"] ) );
      // They set up no context menu: a right-click shows none (it showed an empty one).
      typeof( Control ).GetMethod( "OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( chart, new object[] { new MouseEventArgs( MouseButtons.Right, 1, 20, 20, 0 ) } );
      Assert.Null( typeof( Chart ).GetField( "menu", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( chart ) );
    }
  }
}
