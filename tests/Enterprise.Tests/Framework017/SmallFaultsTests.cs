/*
 * Retraces user-reported faults across several unrelated screens, each test driving the real
 * controls and checking what is drawn or stored. The constructor opens the production add-ins plus
 * the report menu and a pad add-in on one bench, and keeps the account number for tests that
 * connect charts themselves. A few reflection helpers reach private fields and protected mouse
 * handlers, so the tests act as a user's clicks and drags would. Text drawing is checked by
 * rendering a control twice, with and without its labels, and comparing pixels. Tests that insert
 * rows depend on the shared seed data from StockBillTests.Data and ReportTests.Bills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Enterprise.Tests.BasicDataImport;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;
using Framework.WinControls.SliderControl;
using IxmeTor.ConfigWizard;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;

namespace Enterprise.Tests.Framework017
{
  // Faults a user met in the sales charts, the single-series chart, the flow-chart editor, the search bar's
  // date slider, the e-mail forms and the config wizard's database pages.
  [Collection( "Kernel" )]
  public class SmallFaultsTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;
    readonly string number;

    public SmallFaultsTests( Database.AccountSetTests.AccountSet accountSet )
    {
      number = accountSet.Number;
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns.Concat( new[] { new[] { "/Framework/Workbench/MainMenu/Report", "017.report.addin" }, new[] { "/Framework/Workbench/Pads", "030.addin" } } ).ToArray() );
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>
    /// Opens a report-menu item and pumps the message queue once, so the new tab is laid out before
    /// Ui.Active is read.
    /// </summary>
    static Control Open( string path, string id )
    {
      Ui.MenuItem( "017.report.addin", path, id ).PerformClick();
      Application.DoEvents();
      return Ui.Active;
    }

    /// <summary>
    /// Walks the control tree depth first, yielding each child before its own descendants. This
    /// lets tests find named buttons or grids nested at any depth.
    /// </summary>
    static IEnumerable<Control> All( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( All( x ) ) );

    /// <summary>
    /// Reads a private instance field by reflection. The optional type is needed when the field is
    /// declared on a base class, as the slider's thumbs are on SliderBar, because GetField on the
    /// derived type does not see private base fields.
    /// </summary>
    static T Field<T>( object o, string name, Type t = null ) => (T)( t ?? o.GetType() ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );

    /// <summary>
    /// Calls the protected OnMouseDown, OnMouseMove or OnMouseUp directly with the left button at
    /// the given x and a fixed y of 5. The x is relative to the control, so a negative value drags
    /// left past the thumb's own edge.
    /// </summary>
    static void Mouse( Control c, string on, int x ) =>
      typeof( Control ).GetMethod( "OnMouse" + on, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { new MouseEventArgs( MouseButtons.Left, 1, x, 5, 0 ) } );

    [Fact]
    public void TheEmployeeSalesChartsOpenWithoutAnErrorAndFillTheirTabUnderTheTitle()
    {
      ChartViewTests.Connect( number );
      foreach ( string view in new[] { "chart_employee_sales", "chart_employee_sales_oledb", "chart_employee_sales_zedgraph" } ) {
        // Exactly one chart control of either library must sit directly in the tab; Single fails
        // if the chart is missing or duplicated.
        Control tab = Open( "/Framework/Workbench/MainMenu/Report", view ), chart = tab.Controls.Cast<Control>().Single( c => c is Chart || c is ZedGraph.ZedGraphControl );
        Assert.DoesNotContain( "Object reference", Ui.Status );
        // The chart must start right under the title pane and reach the tab's bottom edge, so it
        // fills the space beneath the title.
        Assert.Equal( tab.Controls.OfType<Framework.WinControls.PaneControl.TitlePane>().Single().Bottom, chart.Top );
        Assert.Equal( tab.ClientSize.Height, chart.Bottom );
      }
    }

    [Fact]
    public void TheSingleSeriesChartWritesItsItemNamesUnderTheAxis()
    {
      ReportTests.Bills();
      // A receipt typed on its card, its line left without a price (no amount): the chart takes that item as 0.
      StockBillTests.Data();
      CardView card = TypedBillTests.New( "winList" );
      // The line gets an item and a quantity but no price, so the saved receipt has no amount for
      // this item.
      TypedBillTests.Type( card, 1, "item_id", Scalar( "SELECT id FROM item WHERE number = 'B02'" ).ToString() );
      TypedBillTests.Type( card, 1, "auxQty", "4" );
      Assert.True( card.SaveRecord(), Ui.Status );
      Chart chart = null;
      // Ui.Boxes collects any message boxes raised while the chart opens; an empty result means
      // the chart opened without an error.
      Assert.Empty( Ui.Boxes( () => chart = Open( "/Framework/Workbench/MainMenu/Report", "chart_stockbill_amount" ).Controls.Find( "chart1", true ).OfType<Chart>().Single() ) );
      // 螺丝 is R01, whose four seeded lines total 50 + 30 + 14 = 94 over all dates. 螺母 is R02 with
      // 8. The priceless receipt line shows up as 螺栓 with 0.
      Assert.Equal( new[] { "螺丝=94", "螺栓=0", "螺母=8" }, ChartViewTests.Points( chart.Series[0] ) );
      Func<Bitmap> draw = () => { var b = new Bitmap( chart.Width, chart.Height ); chart.DrawToBitmap( b, new Rectangle( Point.Empty, b.Size ) ); return b; };
      Bitmap named = draw();
      // Blanking the axis labels and redrawing leaves the labels as the only difference between
      // the two bitmaps.
      foreach ( DataPoint p in chart.Series[0].Points ) p.AxisLabel = "";
      Bitmap bare = draw();
      // Collects every pixel row where the two renderings differ, meaning the rows where label
      // text was drawn.
      var under = Enumerable.Range( 0, named.Height ).Where( y => Enumerable.Range( 0, named.Width ).Any( x => named.GetPixel( x, y ) != bare.GetPixel( x, y ) ) ).ToList();
      Assert.NotEmpty( under );
      Assert.True( under.Min() > chart.Height / 2 );   // below the plot, not in it
    }

    [Fact]
    public void TheFlowChartEditorsTextBoxCanBeSeenAndNamesEachNewBox()
    {
      Control editor = Open( "/Framework/Workbench/MainMenu/File", "FlowChartEditor" );
      ToolStrip tools = editor.Controls.OfType<ToolStrip>().Single();
      var text = tools.Items.OfType<ToolStripTextBox>().Single();
      // Both the tool-strip item and its hosted text box must be at least 100 pixels wide, so the
      // typed name can be seen.
      Assert.True( text.Width >= 100 && text.Control.Width >= 100, text.Width + " " + text.Control.Width );
      // With the text box still empty, clicking 方框 must only raise the prompt asking for the box's
      // text, and no other message box.
      Assert.Equal( new[] { "请输入方框的文字" }, Ui.Boxes( () => tools.Items.Cast<ToolStripItem>().Single( i => i.Text == "方框" ).PerformClick() ) );
      foreach ( string name in new[] { "采购", "入库" } ) {
        text.Text = name;
        tools.Items.Cast<ToolStripItem>().Single( i => i.Text == "方框" ).PerformClick();
      }
      vectShapes chart = editor.Controls.OfType<vectShapes>().Single();
      var boxes = chart.FuncShape.OfType<Ixmetor.DrawShapeLib.ShapeItem.RelationRectangle>().ToList();
      // The shape list holds the newest box first, so the boxes added as 采购 then 入库 come back in
      // reverse order.
      Assert.Equal( new[] { "入库", "采购" }, boxes.Select( b => b.Text ) );
      // The names are drawn in their boxes.
      Func<Bitmap> draw = () => { var p = new Bitmap( chart.Width, chart.Height ); chart.DrawToBitmap( p, new Rectangle( Point.Empty, p.Size ) ); return p; };
      Bitmap named = draw();
      boxes.ForEach( b => b.Text = "" );
      Bitmap bare = draw();
      // Scans the first 300 pixels of two horizontal lines at y 50 and 65, where the boxes' text
      // is expected. Any difference between the named and blank renderings shows that a name was
      // drawn.
      Assert.Contains( Enumerable.Range( 0, 300 ), x => named.GetPixel( x, 50 ) != bare.GetPixel( x, 50 ) || named.GetPixel( x, 65 ) != bare.GetPixel( x, 65 ) );
    }

    [Fact]
    public void TheDateSliderShowsItsThumbsAndDraggingOneNarrowsTheSearchDates()
    {
      // Finds the date slider hosted in one of the bench's tool strips; Single fails if there is
      // not exactly one.
      var slider = (Suite.BravoTec.Gui.DateSlider)bench.Controls.OfType<ToolStrip>().SelectMany( s => s.Items.OfType<ToolStripControlHost>() ).Single( h => h.Control is Suite.BravoTec.Gui.DateSlider ).Control;
      PictureBox min = Field<PictureBox>( slider, "picSliderMin", typeof( SliderBar ) ), max = Field<PictureBox>( slider, "picSliderMax", typeof( SliderBar ) );
      Assert.Equal( new Size( 127, 26 ), slider.BackgroundImage.Size );
      Assert.Equal( new[] { new Size( 14, 19 ), new Size( 14, 19 ) }, new[] { min.Size, max.Size } );
      // The thumb image must differ from the background at the same point, so the thumb can be
      // seen against the slider.
      Assert.NotEqual( ( (Bitmap)slider.BackgroundImage ).GetPixel( 7, 9 ), ( (Bitmap)max.Image ).GetPixel( 7, 9 ) );
      // Two purchase orders typed on their card, today and 25 days back; the search type 采购订单 over the slider's 30 days finds both.
      StockBillTests.Data();
      int[] orders = new[] { 0, 25 }.Select( days => {
        CardView card = TypedBillTests.New( "poordList" );
        DateTimePicker date = Ui.Find<DateTimePicker>( card, "DocDate" );
        date.Value = DateTime.Today.AddDays( -days );
        // Setting Value alone does not push the date into the bound record; WriteValue does so, as
        // leaving the box would.
        date.DataBindings[0].WriteValue(); // as leaving the box does
        TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
        TypedBillTests.Type( card, 1, "auxQty", "1" );
        Assert.True( card.SaveRecord(), Ui.Status );
        return card.Id;
      } ).ToArray();
      // Pressing at x 5 and moving to -200 drags the max thumb past the left end, and the test
      // then expects the slider to report 30 days.
      Mouse( max, "Down", 5 );   // the older end's thumb dragged to the left end: 30 days back
      Mouse( max, "Move", -200 );
      Mouse( max, "Up", -200 );
      Assert.Equal( 30, slider.ValueMax );
      ToolStrip bar = slider.Parent as ToolStrip;
      ( (ToolStripSplitButton)bar.Items["SearchTypes"] ).DropDownItems["search_poord"].PerformClick();
      Suite.BravoTec.Services.SearcherService.InputFindPattern = "PO";
      // Runs the search again on each call and keeps only the ids of the two orders made here, so
      // other purchase orders in the database do not affect the comparison.
      Func<int[]> found = () => {
        bar.Items["PerformSearch"].PerformClick();
        var result = Suite.BravoTec.Gui.SearchResultPad.Instance.Control.Controls.OfType<Panel>().Single().Controls.OfType<Suite.BravoTec.Gui.ResultView>().Single();
        return result.DataSet.Tables[0].Rows.Cast<DataRow>().Select( r => (int)r["id"] ).Where( orders.Contains ).ToArray();
      };
      Assert.Equal( orders, found() );
      // The older end's thumb dragged right: the range starts fewer days back, and the older order drops out.
      int before = slider.ValueMax;
      Mouse( max, "Down", 5 );
      // A move of 45 from a press at 5 drags the thumb 40 pixels to the right, which must lower
      // ValueMax.
      Mouse( max, "Move", 45 );
      Mouse( max, "Up", 45 );
      Assert.True( slider.ValueMax < before, slider.ValueMax + " < " + before );
      Assert.Equal( slider.ToSqlString(), Suite.BravoTec.Services.SearcherService.DateCondition );
      // The search's date condition must match the slider's SQL and contain the date that is
      // ValueMax days before today.
      Assert.Contains( DateTime.Today.AddDays( -slider.ValueMax ).ToString( "yyyy-MM-dd" ), Suite.BravoTec.Services.SearcherService.DateCondition );
      // With fewer days back, only the order dated today is still found.
      Assert.Equal( new[] { orders[0] }, found() );
      // Ordering on the boolean puts every other name first and search_poord last, so the selected
      // search type is removed after the others.
      foreach ( string n in Suite.BravoTec.Services.SearcherService.Names.OrderBy( n => n == "search_poord" ).ToList() ) Suite.BravoTec.Services.SearcherService.Remove( n ); // no result kept for the next bench
    }

    [Fact]
    public void TheMailAccountIsSetInItsFormAndOnlyTheTickedRecipientsThatStayAreMailed()
    {
      StockBillTests.Data();
      int order = StockBillTests.PurchaseOrder(), admin = Scalar( "SELECT id FROM [user] WHERE number = 'admin'" );
      // Links an employee to the admin user when none exists; the mail settings are later stored
      // on that employee row.
      if ( Scalar( "SELECT COUNT(*) FROM employee WHERE user_id = " + admin ) == 0 ) Exec( "INSERT INTO employee (number, name, user_id) VALUES ('E1', '采购员', " + admin + ")" );
      Exec( "INSERT INTO supplier (number, name, email) VALUES ('V27a', '甲厂', 'a27@example.com'), ('V27b', '乙厂', 'b27@example.com'), ('V27c', '丙厂', 'c27@example.com')" );
      Exec( "DELETE FROM t_MessageSchemeDetail" );
      Exec( "DELETE FROM t_MessageScheme" );
      // Replaces every message scheme with a single one for this user and bill type, so the send
      // form lists exactly the three suppliers added below, all ticked.
      Exec( "INSERT INTO t_MessageScheme (user_id, billTypeID, emailTitle, emailContent) VALUES (" + admin + ", 71, '采购订单 [单据头.单据编号]', '[单据体.物料代码]: [单据体.数量]')" );
      int scheme = Scalar( "SELECT MAX(id) FROM t_MessageScheme" );
      foreach ( string v in new[] { "V27a", "V27b", "V27c" } )
        Exec( "INSERT INTO t_MessageSchemeDetail (schemeID, linkManType, linkManID, isSelect) VALUES (" + scheme + ", 'S', " + Scalar( "SELECT id FROM supplier WHERE number = '" + v + "'" ) + ", 1)" );
      // Points at the folder where the local SMTP sink drops delivered messages. Files present
      // before sending are recorded so only new mail is read.
      string mail = null, mailbox = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "../../../../../bin/smtp/mail/new" );
      string[] before = Directory.GetFiles( mailbox ), left = null;
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => {
        // 邮箱设置: the account typed into its form.
        var setting = new Modal<Ixmetor.SendEmail.MailSettingForm>( s => {
          // The text boxes are picked by their order in the form's Controls collection: address,
          // password, server, then display name.
          TextBox[] boxes = s.Controls.OfType<TextBox>().ToArray();
          boxes[0].Text = "buyer27@example.com";
          boxes[1].Text = "secret";
          boxes[2].Text = "localhost";
          s.Controls.OfType<NumericUpDown>().Single().Value = 25;
          boxes[3].Text = "采购员";
          s.Controls.OfType<Button>().Single( b => b.Text == "确定" ).PerformClick();
        } );
        All( f ).OfType<Button>().Single( b => b.Name == "btnMailSetting" ).PerformClick();
        setting.Check();
        // 乙厂 unticked, 丙厂 removed by 删除, then 发送.
        DataGridView grid = All( f ).OfType<DataGridView>().Single( g => g.Name == "dgvReceiveDetail" );
        // Unticks 乙厂 but keeps it in the grid. Selecting row 2 alone then lets 删除 remove only 丙厂.
        grid.Rows[1].Cells["FSelect"].Value = false;
        grid.ClearSelection();
        grid.Rows[2].Selected = true;
        All( f ).OfType<Button>().Single( b => b.Name == "btnDelete" ).PerformClick();
        left = grid.Rows.Cast<DataGridViewRow>().Select( r => (string)r.Cells["FEmail"].Value ).ToArray();
        All( f ).OfType<Button>().Single( b => b.Name == "btnSend" ).PerformClick();
        // Polls up to 300 times at 100 ms, about 30 seconds, pumping messages so the send can
        // finish. It takes the first new file that carries the sender's address.
        for ( int i = 0; i < 300 && mail == null; i++, System.Threading.Thread.Sleep( 100 ) ) {
          Application.DoEvents();
          mail = Directory.GetFiles( mailbox ).Except( before ).Select( File.ReadAllText ).FirstOrDefault( m => m.Contains( "buyer27@example.com" ) );
        }
      } );
      var shown = Ui.Boxes( () => Ui.Click( Ui.Active, "ToolStripSendEMail" ) );
      form.Check();
      // The grid keeps 甲厂 and the unticked 乙厂 after 丙厂 is deleted, yet the mail goes only to 甲厂.
      Assert.Equal( new[] { "a27@example.com", "b27@example.com" }, left );
      Assert.True( mail != null, string.Join( "; ", shown ) );
      Assert.Contains( "To: a27@example.com\n", mail.Replace( "\r", "" ) );
      Assert.DoesNotContain( "b27@example.com", mail );
      // The account typed into the settings form is saved on the admin's employee row as address,
      // server and port.
      Assert.Equal( new[] { "buyer27@example.com|localhost|25" }, Rows( "SELECT email1, mailServer, mailPort FROM employee WHERE user_id = " + admin ) );
    }

    [Fact]
    public void TheWizardTakesALocalServerWithAPortAsLocalAndListsThisMachinesFoldersForARemoteOne()
    {
      var server = new SQLServerPanel();
      Field<ComboBox>( server, "comboBoxServerName" ).Text = "(local),3306";
      // Invokes the combo's text-update handler directly, as typing would, so the panel recomputes
      // its next page from the server name.
      server.GetType().GetMethod( "comboBoxServerName_TextUpdate", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( server, new object[] { null, EventArgs.Empty } );
      Assert.Equal( "InfoListPanel", server.NextWizardPanelID );

      // A remote server's database folder, picked with "..." from the database machine's (here this machine's) folders.
      var properties = new Properties();
      // The connection string's data source has an address and port rather than "(local)", so the
      // database root page treats the server as remote.
      properties.Set( "SqlConnectionString", "Data Source=127.0.0.1,3306;Initial Catalog=master;User ID=sa" );
      var root = new SetDBRoot { CustomizationObject = properties };
      var host = new Form();
      host.Controls.Add( root );
      // The panel is hosted in a shown form so it has a window when its button opens the folder
      // dialog.
      host.Show();
      string[] drives = null, folders = null;
      var pick = new Modal<RemoteDBDir>( d => {
        TreeView tree = d.Controls.OfType<TreeView>().Single();
        drives = tree.Nodes.Cast<TreeNode>().Select( n => n.Text ).ToArray();
        TreeNode drive = tree.Nodes.Cast<TreeNode>().Single( n => n.Text == "/:" );
        folders = drive.Nodes.Cast<TreeNode>().Select( n => n.Text ).ToArray();
        tree.SelectedNode = drive.Nodes.Cast<TreeNode>().Single( n => n.Text == "tmp" );
        d.Controls.OfType<Button>().Single( b => b.Name == "OK" ).PerformClick();
      } );
      Field<Button>( root, "getDBRoot" ).PerformClick();
      pick.Check();
      host.Close();
      Assert.Contains( "/:", drives );
      // The children of the "/:" node must be the root's folder names, sorted ordinally.
      Assert.Equal( Directory.GetDirectories( "/" ).Select( Path.GetFileName ).OrderBy( n => n, StringComparer.Ordinal ), folders );
      // The picked path joins the drive label and the folder with a backslash.
      Assert.Equal( "/:\\tmp", Field<TextBox>( root, "databaseRoot" ).Text );
    }
  }
}
