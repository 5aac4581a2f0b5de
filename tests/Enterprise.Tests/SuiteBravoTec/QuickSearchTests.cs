using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;
using Nii.JSON;
using Suite.BravoTec.Commands;
using Suite.BravoTec.Gui;
using Suite.BravoTec.Services;
using Xunit;

namespace Enterprise.Tests.SuiteBravoTec
{
  // 030: a quick search of the tool bar's type finds the records through SearcherService and
  // shows them in the result pad; closing the result empties the pad.
  [Collection( "Kernel" )]
  public class QuickSearchTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public QuickSearchTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/Pads", "030.addin" }, new[] { "/Framework/ExportFilter", "017.addin" } );
    }

    public void Dispose() { bench.Close(); }

    [Fact]
    public void ASearchOfTheChosenTypeShowsTheMatchingRowsInTheResultPad()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('Q7701', '销售一部'), ('Q7702', '销售二部'), ('R7703', '生产部')" );
      // The type drop-down's builder makes the model's search types its items; with no last type saved it chooses the first.
      SearcherService.Properties.Remove( "LastType" );
      ToolStripItem[] types = new SearchTypesMenuBuilder().BuildSubmenu( null, null );
      Assert.Equal( new[] { "采购订单", "部门" }, types.Select( t => t.Text ) );
      Assert.Equal( "search_poord", SearcherService.SearchInfo.optString( "_name" ) );
      SearcherService.SearchInfo = (JSONObject)types[1].Tag;

      SearcherService.FindPattern = "Q77";
      SearcherService.Search();
      DataView rows = SearchResultPad.Instance.Control.Controls.OfType<Panel>().Single().Controls.OfType<ResultView>().Single().DataSet.Tables[0].DefaultView;
      Assert.Equal( new[] { "Q7701", "Q7702" }, rows.Cast<DataRowView>().Select( r => (string)r["number"] ) );
      Assert.Equal( "search_department", SearcherService.ActiveResule );
      Assert.Equal( "Q77", SearcherService.FindPatterns()[0] );

      new CloseSearchCommand().Run();
      Assert.Empty( SearchResultPad.Instance.Control.Controls.OfType<Panel>().Single().Controls );
      Assert.Equal( string.Empty, SearcherService.ActiveResule );
    }

    // The tool bar's 查询 searches the keywords typed in its box each time (the button takes no focus from the box).
    [Fact]
    public void TheSearchButtonSearchesTheKeywordsTypedInTheToolBarBox()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('W7701', '外贸部'), ('V7702', '内贸部')" );
      ToolStrip bar = WorkbenchSingleton.Workbench.ToolBars.First( b => b.Items.ContainsKey( "PerformSearch" ) );   // other classes' add-ins may have added another
      ToolStripSplitButton types = (ToolStripSplitButton)bar.Items["SearchTypes"];
      types.ShowDropDown();
      types.DropDownItems["search_department"].PerformClick();
      ComboBox box = ( (ToolStripComboBox)bar.Items["SearchComboBox"] ).ComboBox;
      foreach ( string number in new[] { "W7701", "V7702" } ) {
        box.Text = number.Substring( 0, 3 );
        bar.Items["PerformSearch"].PerformClick();
        DataView rows = SearchResultPad.Instance.Control.Controls.OfType<Panel>().Single().Controls.OfType<ResultView>().Single().DataSet.Tables[0].DefaultView;
        Assert.Equal( new[] { number }, rows.Cast<DataRowView>().Select( r => (string)r["number"] ) );
      }
      new CloseSearchCommand().Run();
    }

    /// <summary>部门 searched for the keywords, then 采购订单 for the order's; the 部门 result picked again in the pad's drop-down. The pad's tool bar.</summary>
    static ToolStrip DepartmentsPickedAgainAfterOrders( string keywords, string order )
    {
      ToolStripItem[] types = new SearchTypesMenuBuilder().BuildSubmenu( null, null );
      SearcherService.SearchInfo = (JSONObject)types[1].Tag;
      SearcherService.FindPattern = keywords;
      SearcherService.Search();
      SearcherService.SearchInfo = (JSONObject)types[0].Tag;
      SearcherService.FindPattern = order;
      SearcherService.Search();
      ToolStrip bar = SearchResultPad.Instance.Control.Controls.OfType<ToolStrip>().Single();
      ToolStripSplitButton results = (ToolStripSplitButton)bar.Items["Results"];
      results.ShowDropDown();
      results.DropDownItems["search_department"].PerformClick();
      return bar;
    }

    // The pad's 刷新 on a result picked again from its drop-down searches that result's own keywords, not the last search's.
    [Fact]
    public void RefreshingAnEarlierResultSearchesItsOwnKeywordsAgain()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('Y7701', '内销部')" );
      ToolStrip bar = DepartmentsPickedAgainAfterOrders( "Y77", "PO77" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('Y7702', '内销二部')" );
      bar.Items["Refresh"].PerformClick();
      DataView rows = SearchResultPad.Instance.Control.Controls.OfType<Panel>().Single().Controls.OfType<ResultView>().Single().DataSet.Tables[0].DefaultView;
      Assert.Equal( new[] { "Y7701", "Y7702" }, rows.Cast<DataRowView>().Select( r => (string)r["number"] ) );
      while ( SearcherService.Names.Count > 0 ) bar.Items["Close"].PerformClick();
    }

    // After 关闭 of the result picked in the pad's drop-down, the drop-down names the result the pad shows then.
    [Fact]
    public void AfterClosingAResultThePadsDropDownNamesTheResultShown()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('Z7701', '内销部')" );
      ToolStrip bar = DepartmentsPickedAgainAfterOrders( "Z77", "PO7701" );
      ToolStripItem results = bar.Items["Results"];
      Assert.Equal( "部门 (1)", results.Text );
      bar.Items["Close"].PerformClick();
      Assert.Equal( "search_poord", SearcherService.ActiveResule );
      Assert.Equal( "采购订单 (0)", results.Text );   // was 部门 (1), the result closed
      while ( SearcherService.Names.Count > 0 ) bar.Items["Close"].PerformClick();
    }

    // A double-click on a result that found nothing opens nothing (was an index out of range).
    [Fact]
    public void ADoubleClickOnAResultThatFoundNothingOpensNothing()
    {
      SearcherService.SearchInfo = (JSONObject)new SearchTypesMenuBuilder().BuildSubmenu( null, null )[1].Tag;
      SearcherService.FindPattern = "NONE77";
      SearcherService.Search();
      ResultView view = SearchResultPad.Instance.Control.Controls.OfType<Panel>().Single().Controls.OfType<ResultView>().Single();
      Control grid = view.Controls.Find( "List", true ).Single();
      Control active = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow?.ActiveViewContent.Control;
      typeof( Control ).GetMethod( "OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( grid, new object[] { EventArgs.Empty } );
      Assert.Same( active, WorkbenchSingleton.Workbench.ActiveWorkbenchWindow?.ActiveViewContent.Control );
      new CloseSearchCommand().Run();
    }

    // The result pad's tool bar exports the shown result to the file of each export file type the user names
    // (the C1 grid writes an Excel sheet, or tab-separated text for *.txt), and the file is not opened.
    [Fact]
    public void TheResultPadExportsTheShownResultToEachExportFileType()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('X7701', '外销部')" );
      SearcherService.SearchInfo = (JSONObject)new SearchTypesMenuBuilder().BuildSubmenu( null, null )[1].Tag;
      SearcherService.FindPattern = "X77";
      SearcherService.Search();
      ToolStripItem export = SearchResultPad.Instance.Control.Controls.OfType<ToolStrip>().Single().Items["Export"];
      string folder = Path.Combine( Path.GetTempPath(), "export030-" + Guid.NewGuid().ToString( "N" ) );
      Directory.CreateDirectory( folder );
      try {
        string[] types = { ".xls", ".html", ".txt", ".xml" };
        for ( int i = 0; i < types.Length; i++ ) {
          string file = Path.Combine( folder, "result" + types[i] );
          EventHandler answer = delegate {
            foreach ( Form f in Application.OpenForms.Cast<Form>().Where( f => f.Visible ).ToList() )
              if ( f.GetType().Name == "MessageBoxForm" ) f.DialogResult = DialogResult.No;
              else if ( f.GetType().Name == "DialogForm" ) {
                object dialog = f.GetType().GetField( "owner", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( f );
                Func<string, object> field = name => typeof( FileDialog ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( dialog );
                ( (ComboBox)field( "fileTypeComboBox" ) ).SelectedIndex = i;
                ( (ComboBox)field( "fileNameComboBox" ) ).Text = file;
                ( (Button)field( "openSaveButton" ) ).PerformClick();
              }
          };
          Application.Idle += answer;
          try { export.PerformClick(); } finally { Application.Idle -= answer; }
          Assert.Contains( "X7701", File.ReadAllText( file ) );
        }
      } finally { Directory.Delete( folder, true ); }
    }
  }
}
