/*
 * Drives the workbench's print paths end to end and reads what was printed back as text. Each test
 * starts a print or preview through the real controls. The helpers click dialog buttons from
 * Application.Idle (Answer), press a preview's first tool-bar button (PrintButton) or send Escape
 * through the form's key handling. PrintedFile is given a text the output must contain and the
 * action that prints, and Text reads its result. The constructor builds a bench with the listed
 * add-ins and seeds stock-bill data, and Dispose closes that bench.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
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
using static Enterprise.Tests.Framework017.PrintoutTests;

namespace Enterprise.Tests.Framework017
{
  // Printed text at its font's size with whole values (card, journal), the journal's and a catalogue's previews
  // print and close, the label preview prints, a designer text shape bound to a column prints the card's value.
  [Collection( "Kernel" )]
  public class PrintSizeAndPreviewTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// xUnit makes a new instance for each test, so every test opens its own bench and Dispose
    /// closes it.
    /// </summary>
    readonly Form bench;

    public PrintSizeAndPreviewTests( Database.AccountSetTests.AccountSet accountSet )
    {
      // Each pair is an extension path and the add-in file loaded there; the label designer's path
      // carries 035.addin for the label test.
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" },
        new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/Views/businessdataedit", "017.basedata.addin" },
        new[] { "/Framework/Workbench/MainMenu/BaseData/BarcodeLabelDesigner", "035.addin" },
        new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>Answers each of Mono's dialogs of that title that act shows with its OK button.</summary>
    internal static void Answer( string title, Action act )
    {
      // Application.Idle also fires while act is pumping a modal dialog's loop, so this handler
      // reaches dialogs that act itself is blocked on.
      EventHandler idle = delegate {
        // ToList copies the matching forms first, because clicking OK closes a form and changes
        // OpenForms during the loop. First throws when a dialog of that title has no OK button.
        // The "&" is removed so a mnemonic such as "&OK" still matches.
        foreach ( Form f in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.Text == title ).ToList() )
          All( f ).OfType<Button>().First( b => b.Text.Replace( "&", "" ) == "OK" ).PerformClick();
      };
      Application.Idle += idle;
      // The handler is removed even when act throws, so it never clicks dialogs shown by later
      // tests.
      try { act(); } finally { Application.Idle -= idle; }
    }

    /// <summary>
    /// Yields every descendant control depth first, each control ahead of its own children.
    /// </summary>
    static IEnumerable<Control> All( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( All( x ) ) );

    internal static void PrintButton( PrintPreviewDialog d )
    {
      ToolBar tools = d.Controls.OfType<ToolBar>().Single();
      // The first button of the preview's single ToolBar is treated as its print button. It is
      // pressed by invoking the protected OnButtonClick, the handler a real click reaches.
      typeof( ToolBar ).GetMethod( "OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( tools, new object[] { new ToolBarButtonClickEventArgs( tools.Buttons[0] ) } );
    }

    /// <summary>
    /// Escape goes through the protected ProcessDialogKey, the path a pressed key takes to the
    /// dialog's cancel handling.
    /// </summary>
    static void Escape( Form f ) => typeof( Form ).GetMethod( "ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( f, new object[] { Keys.Escape } );

    [Fact]
    public void APurchaseOrderAndItsJournalPrintEachValueWholeAtTheFontsSize()
    {
      int order = StockBillTests.PurchaseOrder();
      string number = Rows( "SELECT number FROM POOrder WHERE id = " + order )[0];
      // The card (PrintService, 9 pt): the number whole, its words about 9 pt high (they were 4/3 of that).
      string card = PrintedFile( number, () => Print.PerformButtonClick() );
      // The -bbox text gives every word with its box. Group 1 is yMin and group 2 is yMax of the
      // word that equals the order number, which shows the number was printed whole.
      Match word = Regex.Match( Text( card, "-bbox" ), "yMin=\"([\\d.]+)\" xMax=\"[\\d.]+\" yMax=\"([\\d.]+)\">" + number + "<" );
      Assert.True( word.Success, Text( card ) );
      // The word's height, yMax − yMin, must lie between 7 and 10. A 9 pt word passes, while 12
      // (4/3 of 9) fails. The invariant culture makes the dot parse as a decimal point.
      Assert.InRange( double.Parse( word.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture ) - double.Parse( word.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture ), 7, 10 );
      // The journal (the C1 grid's print, after its page setup): the number and the date whole.
      StockBillTests.OpenJournal( "poordList" );
      // The journal's print shows a Page Setup dialog first, and Answer confirms it with OK while
      // the click runs.
      string journal = Text( PrintedFile( number, () => Answer( "Page Setup", () => Print.PerformButtonClick() ) ) );
      Assert.Contains( DateTime.Today.ToString( "yyyy-MM-dd" ), journal );
    }

    [Fact]
    public void TheJournalsAndACataloguesPreviewsPrintAndClose()
    {
      int order = StockBillTests.PurchaseOrder();
      string number = Rows( "SELECT number FROM POOrder WHERE id = " + order )[0];
      StockBillTests.OpenJournal( "poordList" );
      // 打印预览 of the journal: its print button (through the print dialog the journal asks for), then Escape.
      bool closed = false;
      // The Modal is built before the click that opens the preview. Its action prints through the
      // Print dialog the journal shows, sends Escape, then records whether the dialog is hidden.
      var preview = new Modal<PrintPreviewDialog>( d => { Answer( "Print", () => PrintButton( d ) ); Escape( d ); closed = !d.Visible; } );
      PrintedFile( number, () => Print.DropDownItems["Preview"].PerformClick() );
      preview.Check();
      Assert.True( closed, "Escape left the journal's preview open" );

      // 预览 of the 物料 catalogue on its root: its print button, then its close button.
      Control catalog = MasterDataTests.Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      MasterDataTests.Click( tree, tree.Nodes[0], MouseButtons.Left );
      preview = new Modal<PrintPreviewDialog>( d => { PrintButton( d ); All( d ).OfType<Button>().Single().PerformClick(); closed = !d.Visible; } );
      // closed is reset after the first check and before the catalogue's preview opens, so the
      // second assertion reflects only that preview.
      closed = false;
      // Single fails unless exactly one split button named toolStripSplitButtonPreview exists
      // among all of the catalogue's tool strips.
      Assert.Contains( "B01", Text( PrintedFile( "全称", () => All( catalog ).OfType<ToolStrip>().SelectMany( b => b.Items.OfType<ToolStripSplitButton>() ).Single( i => i.Name == "toolStripSplitButtonPreview" ).PerformClick() ) ) );
      preview.Check();
      Assert.True( closed, "the catalogue's preview stayed open" );
    }

    [Fact]
    public void TheLabelPreviewPrintsTheLabels()
    {
      InBillCardView receipt = StockBillTests.Receipt( StockBillTests.PurchaseOrder() );
      // The clock ticks make a marker unique to this run, so the printed labels found are this
      // run's and not an older file's.
      string template = Path.Combine( Path.GetTempPath(), "issue33.PrintTemplate" ), run = "run" + DateTime.Now.Ticks;
      // The page is 60 × 30 with two text shapes: one bound to the FBatchNo column, one holding
      // the fixed marker.
      using ( var page = new PrnFormatDesigner { PageSize = new System.Drawing.SizeF( 60, 30 ) } ) {
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 5, 3, 50, 10 ) { ValueColumn = "FBatchNo" } );
        page.Items.Add( new Ixmetor.Hk.Print.ShapeItem.DrawText( 5, 15, 50, 10 ) { TextValue = run } );
        Ixmetor.Hk.Print.IO.InOutPut.SaveFile( page, template );
      }
      // PrintButton is the preview's action, so it prints as soon as the label settings open it.
      var preview = new Modal<PrintPreviewDialog>( PrintButton );
      var setting = new Modal<BarCodePrintConfig>( c => {
        c.TemplateFileConfigPath = template;
        All( c ).OfType<Button>().Single( b => b.Text == "打印预览" ).PerformClick();
      } );
      string labels = Text( PrintedFile( run, () => Ui.Click( receipt, "ToolStripBarcode" ) ) );
      setting.Check();
      preview.Check();
      // The batch column's value for the receipt's B01 line must appear in the printed labels.
      Assert.Contains( StockBillTests.Batch( receipt, "B01" ), labels );
    }

    [Fact]
    public void ADesignerTextShapeBoundToNamePrintsTheCardsName()
    {
      Exec( "INSERT INTO department (number, name) VALUES ('D33', 'Dept33')" );
      // The new department's card opens in its own window, and its Print menu then offers Design.
      ViewService.Show( "search_department", new JSONObject().put( "id", Scalar( "SELECT id FROM department WHERE number = 'D33'" ) ), ViewOpenType.NewWindow );
      Print.DropDownItems["Design"].PerformClick();
      PrintTemplateDesign designer = Application.OpenForms.OfType<PrintTemplateDesign>().Single();
      try {
        // Pending messages are processed so the designer's controls exist before they are searched
        // by name.
        Application.DoEvents();
        var page = Ui.Find<PrnFormatDesigner>( designer, "prnDesigner" );
        // The 文本 tool, a drag on the page, then 列名 name in the property grid.
        Ui.Find<ToolStrip>( designer, "drawToolBox1" ).Items.Cast<ToolStripItem>().Single( i => i.ToolTipText == "文本" ).PerformClick();
        // With the text tool chosen, a left-button drag from (40, 40) to (300, 80) draws the
        // shape. The protected mouse handlers are invoked by reflection in press, move, release
        // order.
        Mouse( page, "OnMouseDown", 40, 40 );
        Mouse( page, "OnMouseMove", 300, 80 );
        Mouse( page, "OnMouseUp", 300, 80 );
        PropertyGrid grid = Ui.Find<PropertyGrid>( designer, "propertyGrid1" );
        GridItem root = grid.SelectedGridItem;
        while ( root.Parent != null ) root = root.Parent;
        // Searches the children of every category; Single fails unless exactly one property is
        // labelled 列名.
        GridItem column = root.GridItems.Cast<GridItem>().SelectMany( c => c.GridItems.Cast<GridItem>() ).Single( i => i.Label == "列名" );
        // The value is set through the property's descriptor on the selected shape, as an edit in
        // the grid would do.
        column.PropertyDescriptor.SetValue( grid.SelectedObject, "name" );
        string printed = Text( PrintedFile( "Dept33", () => All( designer ).OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == "toolButton_Print" ).PerformClick() ) );
        Assert.DoesNotContain( "列：", printed );
      } finally { designer.Close(); }
    }

    static void Mouse( Control c, string what, int x, int y ) =>
      typeof( Control ).GetMethod( what, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { new MouseEventArgs( MouseButtons.Left, 1, x, y, 0 ) } );
  }
}
