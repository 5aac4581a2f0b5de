/*
 * Exercises the print-template designer and printer end to end. A template is drawn with the tool
 * box on the design page, saved, reopened and compared. A saved template is printed from a DataSet
 * by calling the print document's handlers on bitmaps. The setting dialog, the amount-in-capitals
 * routine and text formatting are also checked. Dialogs hooks Application.Idle so that modal forms
 * opened during a call get handled and closed, while Mouse, Drag, Find and PickTool drive the
 * designer through protected mouse handlers and named child controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Kernel;
using Ixmetor.Hk.Print;
using Ixmetor.Hk.Print.Control;
using Ixmetor.Hk.Print.IO;
using Ixmetor.Hk.Print.ShapeItem;
using Ixmetor.Hk.Print.ToolBox;
using Xunit;

namespace Enterprise.Tests.IxmetorHkPrint
{
  [Collection( "Kernel" )]
  public class PrintTemplateTests
  {
    /// <summary>
    /// This folder is shared by the tests, and each test that writes a template creates it first.
    /// </summary>
    static readonly string Folder = Path.Combine( Path.GetTempPath(), "hkprint-tests" );

    /// <summary>Inside the modal loops started meanwhile, runs act on each visible form that match picks and
    /// closes it, counting them.</summary>
    sealed class Dialogs : IDisposable
    {
      /// <summary>
      /// The delegate is kept so that Dispose unhooks the very handler it added.
      /// </summary>
      readonly EventHandler idle;
      /// <summary>
      /// An exception from act is held here rather than thrown inside the idle handler, and it
      /// reaches the test when Dispose rethrows it; if several throw, only the last is kept.
      /// </summary>
      Exception error;
      public int Count;

      public Dialogs( Func<Form, bool> match, Action<Form> act = null )
      {
        idle = delegate {
          // ToList snapshots the matching forms, because closing them changes
          // Application.OpenForms while it is being enumerated.
          foreach ( Form form in Application.OpenForms.Cast<Form>().Where( f => f.Visible && match( f ) ).ToList() ) {
            // A form counts and is closed even when act throws on it.
            Count++;
            try { if ( act != null ) act( form ); } catch ( Exception e ) { error = e; }
            form.Close();
          }
        };
        // Idle fires whenever a message loop runs out of messages, modal loops included, so the
        // handler runs while ShowDialog blocks the test.
        Application.Idle += idle;
      }

      public void Dispose()
      {
        Application.Idle -= idle;
        if ( error != null ) throw new Exception( "in a dialog", error );
      }
    }

    /// <summary>
    /// A message box is recognised only by its runtime type's name.
    /// </summary>
    static bool IsMessageBox( Form form ) { return form.GetType().Name == "MessageBoxForm"; }

    static void Mouse( System.Windows.Forms.Control control, string what, int x, int y, MouseButtons button = MouseButtons.Left )
    {
      // The handler is looked up on Control but invoked virtually, so a control's override runs;
      // the click count is always 1.
      typeof( System.Windows.Forms.Control ).GetMethod( "OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance )
        .Invoke( control, new object[] { new MouseEventArgs( button, 1, x, y, 0 ) } );
    }

    static void Drag( PrnFormatDesigner page, int x1, int y1, int x2, int y2 )
    {
      // A drag is a press, one move to the midpoint, one move to the end, and a release reporting
      // no button.
      Mouse( page, "Down", x1, y1 );
      Mouse( page, "Move", ( x1 + x2 ) / 2, ( y1 + y2 ) / 2 );
      Mouse( page, "Move", x2, y2 );
      Mouse( page, "Up", x2, y2, MouseButtons.None );
    }

    static T Find<T>( System.Windows.Forms.Control parent, string name ) where T : System.Windows.Forms.Control
    {
      // The search covers all descendants, and Single demands exactly one control of that name.
      return (T)parent.Controls.Find( name, true ).Single();
    }

    static void PickTool( DrawToolBox box, string description )
    {
      // Tools are told apart by tooltip; every item must be a ToolStripButton, or Cast throws.
      box.Items.Cast<ToolStripButton>().Single( b => b.ToolTipText == description ).PerformClick();
    }

    [Fact]
    public void TemplateDesignedFromTheMenuIsSavedAndReopenedEqual()
    {
      Directory.CreateDirectory( Folder );
      string file = Path.Combine( Folder, "label.PrintTemplate" );
      File.Delete( file );
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      if ( AddInTree.GetTreeNode( "/Framework/Workbench/MainMenu/BaseData/BarcodeLabelDesigner", false ) == null ) {
        // Client.Program.Start loads every add-in file and a second start would double them, so without an
        // earlier start only 035's file is loaded, under 000's menus (loaded here unless a test loaded them).
        if ( AddInTree.GetTreeNode( "/Framework/Workbench/MainMenu", false ) == null ) AddInTree.Load( Path.Combine( dir, "AddIns", "000.Enterprise.addin" ) );
        AddInTree.Load( Path.Combine( dir, "AddIns", "035.addin" ) );
        ResourceService.InitializeService( Path.Combine( dir, "data", "resources" ) );
      }
      Form bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
      ToolStripMenuItem baseData = (ToolStripMenuItem)WorkbenchSingleton.Workbench.TopMenu.Items["BaseData"];
      // The click opens the designer as a form owned by the workbench, which the next lines check.
      baseData.DropDownItems["BarcodeLabelDesigner"].PerformClick();
      PrintTemplateDesign design = Application.OpenForms.OfType<PrintTemplateDesign>().Single();
      try {
        Assert.Same( bench, design.Owner );
        PrintControl control = design.Controls.OfType<PrintControl>().Single();
        PrnFormatDesigner page = Find<PrnFormatDesigner>( control, "prnDesigner" );
        DrawToolBox box = Find<DrawToolBox>( control, "drawToolBox1" );
        Assert.Equal( new[] { "选择", "直线", "文本", "表格", "中文金额" }, box.Items.Cast<ToolStripItem>().Select( b => b.ToolTipText ) );
        Assert.IsType<ToolPointer>( page.ActiveTool );

        // A text box dragged with the text tool and typed into; the designer goes back to the pointer.
        PickTool( box, "文本" );
        Assert.IsType<ToolText>( page.ActiveTool );
        // Dragging with the text tool draws a text box, after which the page falls back to the
        // pointer tool.
        Drag( page, 38, 38, 189, 76 );
        Assert.IsType<ToolPointer>( page.ActiveTool );
        Assert.Equal( CheckState.Indeterminate, ( (ToolStripButton)box.Items[0] ).CheckState );
        Assert.True( page.textBox.Visible );
        // Typing into the page's edit box sets the new shape's TextValue.
        page.textBox.Text = "品名";
        DrawText text = Assert.IsType<DrawText>( page.Items.Single() );
        Assert.Equal( "品名", text.TextValue );
        Assert.Same( text, page.Items.GetSelectItem( 0 ) );

        PickTool( box, "直线" );
        Drag( page, 38, 113, 302, 113 );
        PickTool( box, "表格" );
        // Two table drags, one of zero size, leave a single grid. The list holds the newest shape
        // first, so the text drawn first ends at index 2.
        Drag( page, 38, 151, 38, 151 );
        PickTool( box, "表格" );
        Drag( page, 200, 151, 220, 160 );
        Assert.Equal( new[] { typeof( DrawGrid2 ), typeof( DrawLine ), typeof( DrawText ) }, page.Items.Select( s => s.GetType() ) );
        DrawGrid2 grid = (DrawGrid2)page.Items[0];
        grid.Cols[0].ColumnName = "FItemName";
        grid.Cols[1].ColumnName = "FQty";
        grid.Cols[1].bTotal = true;
        grid.PrintTotal = true;
        text.ValueColumn = "FBillNo";

        // The pointer moves the text 10 px to the right.
        PickTool( box, "选择" );
        RectangleF before = text.Rectangle;
        Drag( page, 100, 50, 110, 50 );
        Assert.Same( text, page.Items.GetSelectItem( 0 ) );
        // Rectangles are in millimetres, so 10 px at DpiX dots per inch is 10 * 25.4 / DpiX mm,
        // for example 2.54 mm at 100 dpi, compared to 3 decimals.
        Assert.Equal( before.X + 10 * 25.4f / page.CreateGraphics().DpiX, text.Rectangle.X, 3 );
        Assert.True( page.ChangeFlage );

        using ( Dialogs saved = new Dialogs( IsMessageBox ) ) {
          // Saving shows exactly one message box, which Dialogs closes; the save also clears
          // ChangeFlage.
          control.Save( file );
          Assert.Equal( 1, saved.Count );
        }
        Assert.False( page.ChangeFlage );

        using ( PrintTemplateDesign reopened = new PrintTemplateDesign( file ) ) {
          PrnFormatDesigner again = Find<PrnFormatDesigner>( reopened, "prnDesigner" );
          Assert.Equal( page.PageSize, again.PageSize );
          Assert.Equal( page.Items.Select( s => s.GetType() ), again.Items.Select( s => s.GetType() ) );
          DrawGrid2 grid2 = (DrawGrid2)again.Items[0];
          Assert.Equal( new[] { "FItemName", "FQty" }, grid2.Cols.Select( c => c.ColumnName ) );
          Assert.True( grid2.Cols[1].bTotal && grid2.PrintTotal );
          Assert.Equal( grid.Rectangle(), grid2.Rectangle() );
          DrawLine line = (DrawLine)page.Items[1], line2 = (DrawLine)again.Items[1];
          Assert.Equal( line.StartPoint, line2.StartPoint );
          Assert.Equal( line.EndPoint, line2.EndPoint );
          // The line was drawn with both ends at y 113, and it stays level through save and
          // reopen.
          Assert.Equal( line.StartPoint.Y, line.EndPoint.Y );
          DrawText text2 = (DrawText)again.Items[2];
          Assert.Equal( text.Rectangle, text2.Rectangle );
          Assert.Equal( "品名", text2.TextValue );
          Assert.Equal( "FBillNo", text2.ValueColumn );
          Assert.Equal( "打印模板设计---" + file, reopened.Text );
        }
      }
      finally {
        // Both forms are closed even when an assertion fails.
        design.Close();
        bench.Close();
      }
    }

    /// <summary>
    /// Bill 1 has ten entries with quantities 1 to 10, totalling 55, and an amount of 1004.5. Bill
    /// 2 has three entries of 100, totalling 300.
    /// </summary>
    static DataSet Bills()
    {
      DataSet data = new DataSet();
      DataTable master = data.Tables.Add( "Master" );
      master.Columns.Add( "BillID", typeof( decimal ) );
      master.Columns.Add( "FBillNo", typeof( string ) );
      master.Columns.Add( "FAmount", typeof( decimal ) );
      DataTable entry = data.Tables.Add( "Entry" );
      entry.Columns.Add( "BillID", typeof( decimal ) );
      entry.Columns.Add( "FItemName", typeof( string ) );
      entry.Columns.Add( "FQty", typeof( decimal ) );
      master.Rows.Add( 1m, "IN-001", 1004.5m );
      master.Rows.Add( 2m, "IN-002", 12m );
      for ( int i = 1; i <= 10; i++ ) entry.Rows.Add( 1m, "物料" + i, (decimal)i );
      for ( int i = 1; i <= 3; i++ ) entry.Rows.Add( 2m, "零件" + i, 100m );
      return data;
    }

    [Fact]
    public void PrintSettingKeepsTheTemplateChosenForTheBillData()
    {
      PrintManager manager = new PrintManager();
      IDataSetAdapter adapter = manager.BarCodeDataSetAdapter;
      Assert.True( adapter.AddColumn( 0, "FItemName", Ixmetor.Hk.Print.DataType.文本 ) );
      Assert.False( adapter.AddColumn( 0, "BillID", Ixmetor.Hk.Print.DataType.数值 ) );
      int row = adapter.AddNewRow( 0 );
      // SetValue converts to the column's type: "7" becomes decimal 7 in BillID, and 12 becomes
      // "12" in the text column.
      adapter.SetValue( 0, row, "BillID", "7" );
      adapter.SetValue( 0, row, "FItemName", 12 );
      DataTable master = manager.BarCodeDataSetAdapter.RealDataSet.Tables["Master"];
      Assert.Equal( 7m, master.Rows[row]["BillID"] );
      Assert.Equal( "12", master.Rows[row]["FItemName"] );

      manager.TemplateFilePath = "a.PrintTemplate";
      string shown = null;
      // The dialog opens showing the manager's path, and the path it holds when closed becomes the
      // manager's TemplateFilePath.
      using ( Dialogs setting = new Dialogs( f => f is BarCodePrintConfig, f => {
        shown = ( (BarCodePrintConfig)f ).TemplateFileConfigPath;
        ( (BarCodePrintConfig)f ).TemplateFileConfigPath = "b.PrintTemplate";
      } ) ) {
        manager.PrintSetting();
        Assert.Equal( 1, setting.Count );
      }
      Assert.Equal( "a.PrintTemplate", shown );
      Assert.Equal( "b.PrintTemplate", manager.TemplateFilePath );
    }

    // The setting's 设计模板 opens the designer on the screen: centred on the small setting dialog (Mono, with no
    // window manager, does not maximize it) it stood off the screen's top and left, its tool bar out of reach.
    [Fact]
    public void TheSettingsDesignButtonOpensTheDesignerOnTheScreen()
    {
      Rectangle shown = Rectangle.Empty;
      bool clicked = false;
      using ( new Dialogs( f => f is PrintTemplateDesign, f => shown = f.Bounds ) )
      using ( new Dialogs( f => f is BarCodePrintConfig && !clicked, f => {
        clicked = true;
        f.Controls[0].Controls.OfType<Button>().Single( b => b.Text == "设计模板" ).PerformClick();
      } ) )
        new PrintManager().PrintSetting();
      // Only the designer's top-left corner has to lie in the primary screen's working area.
      Assert.True( Screen.PrimaryScreen.WorkingArea.Contains( shown.Location ), shown.ToString() );
    }

    [Fact]
    public void DataSetPrintsThroughASavedTemplatePageByPage()
    {
      Directory.CreateDirectory( Folder );
      string file = Path.Combine( Folder, "bill.PrintTemplate" );
      using ( PrnFormatDesigner page = new PrnFormatDesigner { PageSize = new SizeF( 120, 80 ) } ) {
        DrawGrid2 grid = new DrawGrid2( 5, 20, 1, 1 ) { LineCount = 6, PrintTotal = true };
        grid.Cols[0].ColumnName = "FItemName";
        grid.Cols[1].ColumnName = "FQty";
        grid.Cols[1].bTotal = true;
        page.Items.Add( new DrawText( 5, 5, 50, 8 ) { ValueColumn = "FBillNo" } );
        // The amount in capitals is bound to FAmount and shown in its display mode.
        page.Items.Add( new DrawChinaStyleAmount( 60, 5, 50, 8 ) { ValueColumn = "FAmount", DisplayMode = ShapeItemDisplayMode.最后一页 } );
        page.Items.Add( grid );
        page.Items.Add( new DrawPolygon( 5, 60, 20, 10 ) { LineColor = Color.Red, FillColor = Color.Red, RotateDegree = 90 } );
        InOutPut.SaveFile( page, file );
      }

      PrintDataSet print = new PrintDataSet();
      print.OpenTemplateFile( file );
      print.DataSource = Bills();
      // Print and PrintView count the pages in LoadPrintSetting; Mono gives no paper size without an installed
      // printer, so it may stop there, and the document's page handlers then draw the pages on bitmaps here.
      MethodInfo load = typeof( PrintDataSet ).GetMethod( "LoadPrintSetting", BindingFlags.NonPublic | BindingFlags.Instance );
      try { load.Invoke( print, null ); } catch ( TargetInvocationException e ) when ( e.InnerException is InvalidPrinterException ) { }
      // Handlers get a null sender, as Invoke below passes.
      Invoke( print, "pd_BeforePrint", new PrintEventArgs() );
      ShapeCollection items = print.Template.ItemList;
      DrawText billNo = (DrawText)items[0];
      DrawGrid2 table = (DrawGrid2)items[2];
      Assert.Equal( Color.Red.ToArgb(), ( (DrawPolygon)items[3] ).LineColor.ToArgb() );   // a shape keeps its base data
      using ( Bitmap turned = new Bitmap( 40, 90 ) ) {   // and is drawn turned upright: its top corner 10 above the centre
        using ( Graphics g = Graphics.FromImage( turned ) ) items[3].Draw( g );
        Assert.Equal( Color.Red.ToArgb(), turned.GetPixel( 15, 58 ).ToArgb() );
      }
      // The page ranges below rest on this count of 4 detail lines a page.
      Assert.Equal( 4, table.DataLineCountOfOnePage );
      List<string> pages = new List<string>();
      PrintPageEventArgs args;
      do {
        using ( Bitmap bitmap = new Bitmap( 480, 320 ) )
        using ( Graphics g = Graphics.FromImage( bitmap ) ) {
          Rectangle bounds = new Rectangle( 0, 0, 480, 320 );
          args = new PrintPageEventArgs( g, bounds, bounds, null );
          Invoke( print, "pd_PrintPage", args );
        }
        // Trace for page 3: DetailRowIndex 8 with 10 detail rows gives Math.Min(10, 12) - 1 = 9,
        // so the range is "8-9", and the FQty sum is 55, covering every entry of bill IN-001.
        pages.Add( string.Format( "{0} {1} {2}-{3} {4}", items.CurrentPage, billNo.GetTextFromDataSource(), table.DetailRowIndex,
          Math.Min( table.DetailRows.Length, table.DetailRowIndex + 4 ) - 1, table.SumColumn( "FQty" ) ) );
      } while ( args.HasMorePages );
      // Bill IN-001 has 10 entries (4 a page) and IN-002 3; the total is over all entries of the bill.
      Assert.Equal( new[] { "1 IN-001 0-3 55", "2 IN-001 4-7 55", "3 IN-001 8-9 55", "4 IN-002 0-2 300" }, pages );
      Assert.Equal( 4, items.TotalPages );
    }

    [Fact]
    public void TheRulersMeasureThePageAtTheZoomTypedIn()
    {
      using ( PrintTemplateDesign design = new PrintTemplateDesign() ) {
        design.Show();
        PrintControl control = design.Controls.OfType<PrintControl>().Single();
        // Typing 150 into the zoom box gives a zoom factor of 1.5.
        Find<ToolStrip>( control, "Maintoolstrip" ).Items["toolStrip_Zoom"].Text = "150";
        PrnFormatDesigner page = Find<PrnFormatDesigner>( control, "prnDesigner" );
        Assert.Equal( 1.5f, page.Zoom.X );
        // a millimetre of the rulers is as many pixels as one of the page
        Assert.Equal( page.Zoom.X, Find<Ruler>( control, "h_ruler" ).Zoom );
        Assert.Equal( page.Zoom.Y, Find<Ruler>( control, "v_ruler" ).Zoom );
      }
    }

    [Fact]
    public void ANewTemplateIsEmptyAndNotSavedOverTheOneOpenedBefore()
    {
      Directory.CreateDirectory( Folder );
      string file = Path.Combine( Folder, "opened.PrintTemplate" );
      using ( PrnFormatDesigner page = new PrnFormatDesigner() ) {
        page.Items.Add( new DrawText( 5, 5, 50, 8 ) { TextValue = "旧" } );
        InOutPut.SaveFile( page, file );
      }
      using ( PrintTemplateDesign design = new PrintTemplateDesign( file ) ) {
        design.Show();
        PrintControl control = design.Controls.OfType<PrintControl>().Single();
        ToolStrip tools = Find<ToolStrip>( control, "Maintoolstrip" );
        tools.Items["toolButton_NewFile"].PerformClick();
        Assert.Empty( Find<ItemList>( control, "itemList1" ).Items );   // no shape of the old template left to pick
        PickTool( Find<DrawToolBox>( control, "drawToolBox1" ), "文本" );
        Drag( Find<PrnFormatDesigner>( control, "prnDesigner" ), 38, 38, 189, 76 );
        // The save dialog that opens is closed unanswered, which counts as cancelling it.
        using ( new Dialogs( f => f != design ) ) tools.Items["toolButton_SaveFile"].PerformClick();   // the save dialog, cancelled
        // 新建, 是 to save first, the save dialog cancelled: the design stays.
        using ( new Dialogs( f => f != design, f => { if ( IsMessageBox( f ) ) f.Controls.OfType<Button>().Single( b => b.Text.Replace( "&", "" ) == "Yes" ).PerformClick(); } ) )
          tools.Items["toolButton_NewFile"].PerformClick();
        // After the cancelled save, the one text box drawn after the first New is still there.
        Assert.Single( Find<ItemList>( control, "itemList1" ).Items );
      }
      // The template on disk still holds its old text, so nothing was written over it.
      Assert.Equal( "旧", ( (DrawText)InOutPut.PreviewFile( file ).ItemList.Single() ).TextValue );
    }

    static void Invoke( PrintDataSet print, string handler, EventArgs args )
    {
      // Handlers take a sender and args, and the sender passed is always null.
      typeof( PrintDataSet ).GetMethod( handler, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( print, new object[] { null, args } );
    }

    [Fact]
    public void AmountsAreWrittenInChineseCapitals()
    {
      Assert.Equal( "零元整", ACC.Tool.ACCFunc.BigMoney( 0m ) );
      // Only one zero is written for the empty hundreds and tens of 1004.5.
      Assert.Equal( "壹仟零肆元伍角整", ACC.Tool.ACCFunc.BigMoney( 1004.5m ) );
      Assert.Equal( "壹元零伍分", ACC.Tool.ACCFunc.BigMoney( 1.05m ) );
      Assert.Equal( "伍分", ACC.Tool.ACCFunc.BigMoney( 0.05m ) );
      Assert.Equal( "壹拾万元整", ACC.Tool.ACCFunc.BigMoney( 100000m ) );
      Assert.Equal( "壹仟万零壹元整", ACC.Tool.ACCFunc.BigMoney( 10000001m ) );
      Assert.Equal( "壹亿零叁佰万元整", ACC.Tool.ACCFunc.BigMoney( 103000000m ) );
      // -12.336 comes out with 3 jiao and 4 fen, so the third decimal is rounded.
      Assert.Equal( "负壹拾贰元叁角肆分", ACC.Tool.ACCFunc.BigMoney( -12.336m ) );
    }

    [Fact]
    public void TextJoinsItsColumnsByTheirFormats()
    {
      DataSet data = new DataSet();
      DataTable master = data.Tables.Add( "Master" );
      master.Columns.Add( "W", typeof( decimal ) );
      master.Columns.Add( "H", typeof( decimal ) );
      master.Columns.Add( "Day", typeof( DateTime ) );
      master.Rows.Add( 1m, 1m, new DateTime( 2020, 1, 1 ) );
      master.Rows.Add( 2m, 3m, new DateTime( 2021, 2, 3 ) );
      // Trace: ValueColumn "W|H" takes one format per column, and the third part joins the
      // formatted values. Row 1 gives W 2 and H 3, so the result is "2.0mm*3.0M".
      DrawText text = new DrawText( 0, 0, 10, 5 ) { DataSource = data, MasterRowIndex = 1, ValueColumn = "W|H", FormatString = "0.0|0.0|{0}mm*{1}M" };
      Assert.Equal( "2.0mm*3.0M", text.GetTextFromDataSource() );
      text.FormatString = "0.0|0.0";
      // With no join pattern, the formatted values are run together.
      Assert.Equal( "2.03.0", text.GetTextFromDataSource() );
      text.ValueColumn = "Day|Nope";
      text.FormatString = "yyyy-MM-dd||{0} {1}";
      // A column that does not exist puts a fixed message in its place, and an empty format leaves
      // the date format only for the first column.
      Assert.Equal( "2021-02-03 列名不存在!", text.GetTextFromDataSource() );
      Assert.True( text.GetDataSourceIsNotNullOrEmpty );
    }
  }

  static class GridExtensions
  {
    /// <summary>The grid's rectangle (protected in DrawGrid).</summary>
    public static RectangleF Rectangle( this DrawGrid grid )
    {
      // The property is read from DrawGrid by reflection, so the extension also serves DrawGrid2
      // through its base type.
      return (RectangleF)typeof( DrawGrid ).GetProperty( "Rectangle", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( grid );
    }
  }
}
