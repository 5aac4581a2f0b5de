using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Rails;
using Framework.Rails.Gui;
using Ixmetor.Hk.Print;
using Nii.JSON;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;

namespace Enterprise.Tests.Framework017
{
  // Printouts and previews carry their text (read back from the stand-in printer's PDFs), page setup's
  // landscape reaches the preview, the pivot report's headers and totals, the template designer's property grid;
  // the pivot's printout shows whole item names and whole column captions; a card too wide for the page keeps its figures whole;
  // a journal too wide for the page prints its last columns on a page across.
  [Collection( "Kernel" )]
  public class PrintoutTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public PrintoutTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" },
        new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/Workbench/MainMenu/Report", "017.report.addin" },
        new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    internal static ToolStripSplitButton Print => (ToolStripSplitButton)WorkbenchSingleton.Workbench.ToolBars.Single( b => b.Items.ContainsKey( "Save" ) ).Items["Print"];

    /// <summary>The stand-in printer's new finished PDF whose text holds marker, after print (other sessions print into ~/PDF too).</summary>
    internal static string PrintedFile( string marker, Action print )
    {
      string folder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), "PDF" );
      Directory.CreateDirectory( folder );
      var before = new HashSet<string>( Directory.GetFiles( folder ) );
      print();
      // Ghostscript writes the file page by page: only a finished one (its %%EOF) is read.
      for ( int i = 0; i < 60; i++, Thread.Sleep( 500 ) )
        foreach ( string f in Directory.GetFiles( folder ).Where( f => !before.Contains( f ) && File.ReadAllText( f ).TrimEnd().EndsWith( "%%EOF" ) ) )
          if ( Text( f ).Contains( marker ) ) return f;
      throw new Xunit.Sdk.XunitException( "no printout holds " + marker );
    }

    internal static string Text( string pdf, string how = "-layout" )
    {
      var p = Process.Start( new ProcessStartInfo( "pdftotext", how + " \"" + pdf + "\" -" ) { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 } );
      string text = p.StandardOutput.ReadToEnd();
      p.WaitForExit();
      return text;
    }

    /// <summary>The text of that printout.</summary>
    static string Printed( string marker, Action print ) => Text( PrintedFile( marker, print ) );

    /// <summary>Runs open, answering Mono's page setup dialog it shows (Landscape or Portrait ticked if asked) with OK.</summary>
    static void PageSetup( Action open, string orientation = null )
    {
      bool shown = false;
      EventHandler idle = delegate {
        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault( f => f.Visible && f.Text == "Page Setup" );
        if ( dialog == null ) return;
        shown = true;
        if ( orientation != null ) All( dialog ).OfType<RadioButton>().Single( r => r.Text.Replace( "&", "" ) == orientation ).Checked = true;
        All( dialog ).OfType<Button>().Single( b => b.Text == "OK" ).PerformClick();
      };
      Application.Idle += idle;
      try { open(); } finally { Application.Idle -= idle; }
      Assert.True( shown, "no page setup" );
    }

    /// <summary>What the print button of the tool bar's preview (Mono's dialog, its first button) prints.</summary>
    static string PreviewPrinted( string marker )
    {
      var preview = new Modal<PrintPreviewDialog>( d => {
        ToolBar tools = d.Controls.OfType<ToolBar>().Single();
        typeof( ToolBar ).GetMethod( "OnButtonClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( tools, new object[] { new ToolBarButtonClickEventArgs( tools.Buttons[0] ) } );
      } );
      string printed = Printed( marker, () => Print.DropDownItems["Preview"].PerformClick() );
      preview.Check();
      return printed;
    }

    static IEnumerable<Control> All( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( All( x ) ) );

    [Fact]
    public void ACardAndAJournalPrintTheirCaptionsAndValues()
    {
      Exec( "INSERT INTO department (number, name) VALUES ('Q25', '打样部')" );
      ViewService.Show( "search_department", new JSONObject().put( "id", Scalar( "SELECT id FROM department WHERE number = 'Q25'" ) ), ViewOpenType.NewWindow );
      string card = Printed( "Q25", () => Print.PerformButtonClick() );
      Assert.Contains( "打样部", card );
      Assert.Contains( "number", card );
      Assert.Contains( "打样部", PreviewPrinted( "Q25" ) );

      // The purchase orders' journal prints its grid (the C1 replacement) after the page setup.
      string number = Rows( "SELECT number FROM POOrder WHERE id = " + StockBillTests.PurchaseOrder() )[0];
      var filter = new Modal<FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      Ui.MenuItem( "017.bill.addin", "/Framework/Workbench/MainMenu/Bill", "poordList" ).PerformClick();
      filter.Check();
      string journal = Printed( number, () => PageSetup( () => Print.PerformButtonClick() ) );
      Assert.Contains( "钢厂", journal );
    }

    [Fact]
    public void EachBarcodeLabelReadsItsItemAndBatchAndAFlowChartsBoxShowsItsText()
    {
      InBillCardView receipt = StockBillTests.Receipt( StockBillTests.PurchaseOrder() );
      string template = Path.Combine( Path.GetTempPath(), "issue25.PrintTemplate" ), run = "run" + DateTime.Now.Ticks;
      using ( var page = new PrnFormatDesigner { PageSize = new SizeF( 60, 30 ) } ) {
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 5, 3, 50, 10 ) { ValueColumn = "FItemNumber" } );
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 5, 15, 50, 10 ) { ValueColumn = "FBatchNo" } );
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 5, 25, 50, 5 ) { TextValue = run } );
        Ixmetor.Hk.Print.IO.InOutPut.SaveFile( page, template );
      }
      string b01 = StockBillTests.Batch( receipt, "B01" ), b02 = StockBillTests.Batch( receipt, "B02" );
      var setting = new Modal<BarCodePrintConfig>( c => {
        c.TemplateFileConfigPath = template;
        All( c ).OfType<Button>().Single( b => b.Text == "打印" ).PerformClick();
      } );
      string[] labels = Printed( run, () => Ui.Click( receipt, "ToolStripBarcode" ) ).Split( '\f' ).Where( t => t.Trim() != "" ).ToArray();
      setting.Check();
      Assert.Equal( 2, labels.Length );
      Assert.Contains( labels, l => l.Contains( "B01" ) && l.Contains( b01 ) );   // a page a line, in the lines' order
      Assert.Contains( labels, l => l.Contains( "B02" ) && l.Contains( b02 ) );

      // 038's box on a surface in millimetres, as the flow chart draws it: its text is inside the box.
      using ( var surface = new Bitmap( 300, 200 ) )
      using ( Graphics g = Graphics.FromImage( surface ) ) {
        g.Clear( Color.White );
        g.PageUnit = GraphicsUnit.Millimeter;
        new Ixmetor.DrawShapeLib.ShapeItem.RelationRectangle( 10, 10, 40, 15 ) { Text = "采购" }.Draw( g );
        // 10..50 mm across, 10..25 mm down at 96 dpi; the border aside.
        int ink = 0;
        for ( int x = 42; x < 185; x++ ) for ( int y = 42; y < 90; y++ ) if ( surface.GetPixel( x, y ).R < 128 ) ink++;
        Assert.True( ink > 20, ink + " dark pixels in the box" );
      }
    }

    /// <summary>The 报表 menu's pivot of the stock bills of 2031.</summary>
    static Report Pivot()
    {
      ReportTests.Bills();
      var filter = new Modal<FilterDialog>( d => {
        var asked = (System.Data.DataTable)Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>( d, "flexGrid" ).DataSource;
        asked.Rows[1]["values"] = "2031-01-01";
        asked.Rows[2]["values"] = "2031-12-31";
        ( (Button)d.AcceptButton ).PerformClick();
      } );
      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Report", "report_stockbill" ).PerformClick();
      filter.Check();
      return (Report)Ui.Active;
    }

    [Fact]
    public void ThePivotReportHeadsItsQuartersAtOnceSumsItsRowsAndColumnsAndPrintsThem()
    {
      Report report = Pivot();
      ToolStrip bar = Ui.Find<ToolStrip>( report, "ToolBar" );
      DataGridView grid = report.PivotGrid.Controls.OfType<DataGridView>().Single();
      bar.Items["ByQuarter"].PerformClick();
      string[] heads = grid.Columns.Cast<DataGridViewColumn>().Select( c => c.HeaderText ).ToArray();
      Assert.Equal( new[] { "物料代码", "物料名称", "第 1 季度 数量", "第 1 季度 金额", "总计 数量", "总计 金额" }, heads.Where( h => !h.StartsWith( "第" ) || h.StartsWith( "第 1 " ) ) );
      Assert.Contains( "R01 螺丝 17 94", ReportTests.Shown( report )[0] );
      Assert.StartsWith( "总计", ReportTests.Shown( report ).Last() );
      bar.Items["ByYear"].PerformClick();
      Assert.Contains( "2031 数量", grid.Columns.Cast<DataGridViewColumn>().Select( c => c.HeaderText ) );

      // 打印 of the record tool bar, and the preview's own print button.
      string printed = Printed( "2031", () => Print.PerformButtonClick() );
      Assert.Contains( "R01", printed );
      Assert.Contains( "总计", printed );
      Assert.Contains( "94", printed );
      Assert.Contains( "R02", PreviewPrinted( "2031" ) );
    }

    [Fact]
    public void ThePivotByQuarterPrintsItsItemNamesAndCaptionsWhole()
    {
      Exec( "INSERT INTO item (id, number, name) VALUES (903, 'R03', '冷轧钢板PrnSteel')" );
      Exec( "INSERT INTO ICStockBill (id, status, bill_on) VALUES (904, 'OP', '2031-05-10'), (905, 'OP', '2031-08-10')" );
      Exec( "INSERT INTO ICStockBillEntry (parent_id, item_id, qty, amount) VALUES (904, 903, 3, 600), (905, 903, -2, -400)" );
      Report report = Pivot();
      Ui.Find<ToolStrip>( report, "ToolBar" ).Items["ByQuarter"].PerformClick();
      string[] printed = Printed( "R03", () => Print.PerformButtonClick() ).Split( (char[])null, StringSplitOptions.RemoveEmptyEntries );
      Assert.Contains( "冷轧钢板PrnSteel", printed );
      // Every caption's words (each quarter's 数量 and 金额 wrapped under it) print whole, apart from their neighbours'.
      var words = report.PivotGrid.Controls.OfType<DataGridView>().Single().Columns.Cast<DataGridViewColumn>().SelectMany( c => c.HeaderText.Split( ' ' ) );
      foreach ( var w in words.GroupBy( w => w ) ) Assert.True( printed.Count( p => p == w.Key ) >= w.Count(), w.Key + " in " + string.Join( " ", printed ) );
      Assert.Contains( "-400", printed );
    }

    /// <summary>The items' names lengthened while the act runs, then the seeded names again (钢板, 螺栓: what goes past the column's
    /// 50 characters is cut as stored, so the added text can't be taken off again).</summary>
    static void LongerNames( string longer, string items, Action act )
    {
      Exec( "UPDATE item SET name = CONCAT(name, '" + longer + "') WHERE number IN (" + items + ")" );
      try { act(); } finally { Exec( "UPDATE item SET name = LEFT(name, 2) WHERE number IN ('B01', 'B02')" ); }
    }

    [Fact]
    public void ACheckedOrdersFiguresPrintWholeBesideItsLongItemNames()
    {
      // The lines' values need more than the page: the figures print whole beside the long names (the columns that don't fit go below, in bands).
      const string longer = "HotDipGalvanizedEqualAngleSteelL50x5ForOutdoorFramesAndSupportsStainlessHexNutM12WithWashers";
      LongerNames( longer, "'B01', 'B02'", () => {
        int order = StockBillTests.PurchaseOrder();
        Assert.Empty( Ui.Boxes( () => Ui.Click( Ui.Active, "ToolStripCheckBill" ) ) );
        string printed = Printed( Rows( "SELECT number FROM POOrder WHERE id = " + order )[0], () => Print.PerformButtonClick() );
        var lines = new HashSet<string>( printed.Substring( printed.IndexOf( "POOrderEntry" ) ).Split( (char[])null, StringSplitOptions.RemoveEmptyEntries ) );
        Assert.Subset( lines, new HashSet<string> { "B01", "B02", "10", "5", "50", "4", "2.5", "False" } );
      } );
    }

    [Fact]
    public void AShortOrderPrintsItsLinesCaptionsInWholeWords()
    {
      // The lines' values fit the page but their captions' longest words don't: they go in bands, each caption whole.
      int order = StockBillTests.PurchaseOrder();
      string printed = Printed( Rows( "SELECT number FROM POOrder WHERE id = " + order )[0], () => Print.PerformButtonClick() );
      var lines = new HashSet<string>( printed.Substring( printed.IndexOf( "POOrderEntry" ) ).Split( (char[])null, StringSplitOptions.RemoveEmptyEntries ) );
      Assert.Subset( lines, new HashSet<string> { "parent_id", "item_number", "auxTaxPrice", "sourceEntryID", "B01", "B02", "10", "2.5" } );
    }

    [Fact]
    public void AJournalWidenedByALongNamePrintsItsLastColumnsOnAPageAcross()
    {
      const string longer = "ColdRolledSteelPlateForOutdoorFramesAndRacks";
      LongerNames( longer, "'B01'", () => {
        string number = Rows( "SELECT number FROM POOrder WHERE id = " + StockBillTests.PurchaseOrder() )[0];
        StockBillTests.OpenJournal( "poordList" );
        string printed = Printed( number, () => PageSetup( () => Print.PerformButtonClick(), "Portrait" ) );
        Assert.Contains( "已入库数量", printed );
      } );
    }

    [Fact]
    public void AReceiptTooWideForThePagePrintsItsCodesAndDatesWhole()
    {
      // The receipt's 26 columns need more than the page beside 45-character names: those that don't fit go on below, whole.
      const string longer = "GalvanizedAngleSteelL50x5ForOutdoorFrames";
      LongerNames( longer, "'B01', 'B02'", () => {
        int order = StockBillTests.PurchaseOrder();
        InBillCardView receipt = StockBillTests.Receipt( order );
        string number = Rows( "SELECT number FROM ICStockBill WHERE id = " + receipt.Id )[0];
        var printed = new HashSet<string>( Printed( "ICStockBillEntry", () => Print.PerformButtonClick() ).Split( (char[])null, StringSplitOptions.RemoveEmptyEntries ) );
        Assert.Subset( printed, new HashSet<string> { number, Rows( "SELECT number FROM POOrder WHERE id = " + order )[0], StockBillTests.Batch( receipt, "B01" ),
          StockBillTests.Batch( receipt, "B02" ), DateTime.Today.ToString( "d" ), "Administrator", "钢板" + longer, "螺栓" + longer } );
      } );
    }

    [Fact]
    public void AJournalsSeriatePrintPrintsTheFocusedBillWithAllItsLines()
    {
      // 连续打印 of the receipts' journal prints the bill of the focused line (print_dataset), not a line whose id is the bill's.
      InBillCardView receipt = StockBillTests.Receipt( StockBillTests.PurchaseOrder() );
      string number = Rows( "SELECT number FROM ICStockBill WHERE id = " + receipt.Id )[0];
      Journal list = StockBillTests.OpenJournal( "winList" );
      list.Grid.Select( Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).First( r => (int)list.Grid[r, "parent_id"] == receipt.Id ), 0 );
      string printed = Printed( number, () => Print.DropDownItems["ListPreview"].PerformClick() );
      Assert.Contains( "钢板", printed );
      Assert.Contains( "螺栓", printed );
    }

    [Fact]
    public void ATemplateOpenedInTheDesignerOfAViewPrintsTheViewsValues()
    {
      // 设计报表 on a card, 打开模板 of a saved template, 打印: its text shows the card's number, not "列：number".
      string template = Path.Combine( Path.GetTempPath(), "j148.PrintTemplate" );
      using ( var page = new PrnFormatDesigner() ) {
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 5, 5, 60, 10 ) { ValueColumn = "number" } );
        Ixmetor.Hk.Print.IO.InOutPut.SaveFile( page, template );
      }
      Exec( "INSERT INTO department (number, name) VALUES ('J148D', '模板部')" );
      ViewService.Show( "search_department", new JSONObject().put( "id", Scalar( "SELECT id FROM department WHERE number = 'J148D'" ) ), ViewOpenType.NewWindow );
      Print.DropDownItems["Design"].PerformClick();
      PrintTemplateDesign designer = Application.OpenForms.OfType<PrintTemplateDesign>().Single();
      try {
        Ui.Find<PrintControl>( designer, "printControl1" ).OpenFile( template );
        Printed( "J148D", () => Ui.Find<ToolStrip>( designer, "Maintoolstrip" ).Items["toolButton_Print"].PerformClick() );
      } finally { designer.Close(); }
    }

    [Fact]
    public void ThePivotByMonthPrintsEachCaptionWhole()
    {
      // Six months of a long-named item's small figures need more than the page: each caption prints all the lines
      // its column breaks it into, drawn in turn.
      Exec( "INSERT INTO item (id, number, name) VALUES (906, 'R06', 'ColdRolledSteelSheetForCabinetsAndFramesOf2mmGrey')" );
      Exec( "INSERT INTO ICStockBill (id, status, bill_on) VALUES (911, 'OP', '2031-07-10'), (912, 'OP', '2031-08-10'), (913, 'OP', '2031-09-10'), (914, 'OP', '2031-10-10'), (915, 'OP', '2031-11-10'), (916, 'OP', '2031-12-10')" );
      Exec( "INSERT INTO ICStockBillEntry (parent_id, item_id, qty, amount) VALUES (911, 906, 1, 10), (912, 906, 2, 20), (913, 906, 3, 30), (914, 906, 4, 40), (915, 906, 5, 50), (916, 906, 6, 60)" );
      try {
        Report report = Pivot();
        string printed = Text( PrintedFile( "R06", () => Print.PerformButtonClick() ), "-raw" );
        foreach ( DataGridViewColumn c in report.PivotGrid.Controls.OfType<DataGridView>().Single().Columns )
          Assert.Contains( c.HeaderText.Replace( " ", "" ), string.Concat( printed.Where( p => !char.IsWhiteSpace( p ) ) ) );
      } finally { Exec( "DELETE FROM ICStockBillEntry WHERE item_id = 906" ); Exec( "DELETE FROM ICStockBill WHERE id BETWEEN 911 AND 916" ); Exec( "DELETE FROM item WHERE id = 906" ); }
    }

    [Fact]
    public void ALandscapePageSetupTurnsTheNextPreviewsSheet()
    {
      Exec( "INSERT INTO department (number, name) VALUES ('L25', '横排部')" );
      ViewService.Show( "search_department", new JSONObject().put( "id", Scalar( "SELECT id FROM department WHERE number = 'L25'" ) ), ViewOpenType.NewWindow );
      PageSetup( () => Print.DropDownItems["PrintOptions"].PerformClick(), "Landscape" );
      try {
        Size sheet = Size.Empty;
        // The sheet the preview draws its page on, as its control does.
        var preview = new Modal<PrintPreviewDialog>( d => {
          var pages = new PreviewPrintController();
          d.Document.PrintController = pages;
          d.Document.Print();
          sheet = pages.GetPreviewPageInfo()[0].Image.Size;
        } );
        Print.DropDownItems["Preview"].PerformClick();
        preview.Check();
        Assert.True( sheet.Width > sheet.Height, sheet.ToString() );
      } finally { PageSetup( () => Print.DropDownItems["PrintOptions"].PerformClick(), "Portrait" ); }
    }

    [Fact]
    public void TheDesignersPropertyGridShowsTheShapeDrawnAndClicked()
    {
      Exec( "INSERT INTO department (number, name) VALUES ('D25', '设计部')" );
      ViewService.Show( "search_department", new JSONObject().put( "id", Scalar( "SELECT id FROM department WHERE number = 'D25'" ) ), ViewOpenType.NewWindow );
      Print.DropDownItems["Design"].PerformClick();
      PrintTemplateDesign designer = Application.OpenForms.OfType<PrintTemplateDesign>().Single();
      try {
        Application.DoEvents();
        var page = Ui.Find<PrnFormatDesigner>( designer, "prnDesigner" );
        PropertyGrid grid = Ui.Find<PropertyGrid>( designer, "propertyGrid1" );
        // The 文本 tool, then a drag on the page; a click away and a click on the shape again.
        Ui.Find<ToolStrip>( designer, "drawToolBox1" ).Items.Cast<ToolStripItem>().Single( i => i.ToolTipText == "文本" ).PerformClick();
        Mouse( page, "OnMouseDown", 40, 40 );
        Mouse( page, "OnMouseMove", 200, 80 );
        Mouse( page, "OnMouseUp", 200, 80 );
        Mouse( page, "OnMouseDown", 300, 300 );
        Mouse( page, "OnMouseUp", 300, 300 );
        Mouse( page, "OnMouseDown", 60, 50 );
        Mouse( page, "OnMouseUp", 60, 50 );
        Application.DoEvents();
        Assert.IsType<Ixmetor.Hk.Print.ShapeItem.DrawText>( grid.SelectedObject );
        GridItem root = grid.SelectedGridItem;
        while ( root.Parent != null ) root = root.Parent;
        Assert.Contains( "文本", root.GridItems.Cast<GridItem>().SelectMany( c => c.GridItems.Cast<GridItem>() ).Select( i => i.Label ) );
      } finally { designer.Close(); }
    }

    static void Mouse( Control c, string what, int x, int y ) =>
      typeof( Control ).GetMethod( what, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( c, new object[] { new MouseEventArgs( MouseButtons.Left, 1, x, y, 0 ) } );
  }
}
