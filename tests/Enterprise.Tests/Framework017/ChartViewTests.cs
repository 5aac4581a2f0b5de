using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017 J091-J094: the 报表 menu of 017.report.addin opens the chart views over the account set's bills; the charts'
  // 图表属性 command opens their settings dialog.
  [Collection( "Kernel" )]
  public class ChartViewTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;
    readonly string number;

    public ChartViewTests( Database.AccountSetTests.AccountSet accountSet )
    {
      number = accountSet.Number;
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Workbench/ToolBar/Record", "017.addin" }, new[] { "/Framework/Workbench/MainMenu/Report", "017.report.addin" } );
      ReportTests.Bills();
    }

    public void Dispose() { bench.Close(); }

    static Control Open( string view )
    {
      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Report", view ).PerformClick();
      Application.DoEvents();
      return WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    static Chart Chart( Control view ) => view.Controls.Find( "chart1", true ).OfType<Chart>().Single();

    internal static string[] Points( Series series ) => series.Points.Cast<DataPoint>().Select( p => p.AxisLabel + "=" + p.YValues[0] ).ToArray();

    /// <summary>Chooses 图表属性 as the chart's context menu does.</summary>
    static void Settings( Chart chart )
    {
      var fired = (MulticastDelegate)typeof( Chart ).GetField( "CommandFired", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( chart );
      var args = (CommandFiredArgs)Activator.CreateInstance( typeof( CommandFiredArgs ), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { chart.UI.Commands.Single( c => c.CommandID == 300 ) }, null );
      fired.DynamicInvoke( chart, args );
    }

    /// <summary>业务员销售图（连接） opens the connection DundasChart of the program's config, here to the account set's database.</summary>
    internal static void Connect( string number )
    {
      ConnectionStringSettingsCollection settings = ConfigurationManager.ConnectionStrings;
      typeof( ConfigurationElement ).GetField( "readOnly", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( settings, false );   // Mono's
      settings.Remove( "DundasChart" );
      settings.Add( new ConnectionStringSettings( "DundasChart", Framework.CommunicationContext.DefaultHttpApplication.Container.Resolve<Framework.Service.DaoServiceEx>().MakeConnectionString( number ), "SqlServer" ) );
    }

    [Fact]
    public void TheSingleSeriesChartShowsTheAmountPerItemAndItsDialogRenamesIt()
    {
      var view = (SingleSeriesChartView)Open( "chart_stockbill_amount" );
      Assert.Equal( new[] { "螺丝=94", "螺母=8" }, Points( Chart( view ).Series[0] ) );
      var dialog = new Modal<SingleSeriesSetForm>( form => {
        form.Controls.Find( "txtChartTitle", true ).Single().Text = "金额";
        ( (Button)form.Controls.Find( "btnOK", true ).Single() ).PerformClick();
      } );
      Settings( Chart( view ) );
      dialog.Check();
      Assert.Equal( "金额", view.Controls.OfType<SingleSeriesChart>().Single().ChartTitle );
    }

    [Fact]
    public void TheMultiSeriesChartShowsQuantityAndAmountPerItemAndOpensItsDialog()
    {
      Chart chart = Chart( Open( "chart_stockbill_items" ) );
      Assert.Equal( new[] { "数量", "金额" }, chart.Series.Cast<Series>().Select( s => s.Name ).ToArray() );
      Assert.Equal( new[] { "螺丝=17", "螺母=4" }, Points( chart.Series["数量"] ) );
      var dialog = new Modal<MutilSeriesSetForm>( form => { } );
      Settings( chart );
      dialog.Check();
    }

    [Fact]
    public void TheGaugeViewHasADialPerItemAtItsShareOfTheScale()
    {
      var gauge = Open( "chart_stockbill_gauge" ).Controls.OfType<GaugeChart>().Single();
      Assert.Equal( 2, gauge.Count );
      Assert.Equal( new[] { 17 / 50.0, 4 / 50.0 }, new[] { gauge.Ratio( 0 ), gauge.Ratio( 1 ) } );
    }

    [Fact]
    public void TheEmployeeSalesChartsTotalEachEmployeesCheckedSales()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO [user] (id, number, name) VALUES (901, 'u901', '王五')" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO employee (id, user_id) VALUES (901, 901)" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO bill (type, status, total, rep_id) VALUES ('SOUT', 'CK', 100, 901), ('SOUT', 'CK', 50, 901), ('SOUT', 'OP', 70, 901)" );
      Chart chart = Chart( Open( "chart_employee_sales" ) );
      chart.DrawToBitmap( new System.Drawing.Bitmap( 100, 100 ), new System.Drawing.Rectangle( 0, 0, 100, 100 ) );
      Assert.Equal( new[] { "王五=150" }, Points( chart.Series["Series1"] ) );
      var zed = Open( "chart_employee_sales_zedgraph" ).Controls.OfType<ZedGraph.ZedGraphControl>().Single();
      Assert.Equal( 150, ( (ZedGraph.PieItem)zed.GraphPane.CurveList.Single() ).Value );

      Connect( number );
      Assert.Equal( new[] { "王五=150" }, Points( Chart( Open( "chart_employee_sales_oledb" ) ).Series["Default"] ) );
    }
  }
}
