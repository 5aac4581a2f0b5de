using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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
  // 030 J137/J138: a quick search of the tool bar's type finds the records through SearcherService and
  // shows them in the result pad; closing the result empties the pad.
  [Collection( "Kernel" )]
  public class QuickSearchTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public QuickSearchTests( Database.AccountSetTests.AccountSet accountSet )
    {
      Assert.Null( Client.LoginDialog.SignIn( accountSet.Number, "admin", "admin" ) );
      if ( AddInTree.GetTreeNode( "/Framework/Workbench/Pads", false ) == null )
        AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", "030.addin" ) );
      bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
    }

    public void Dispose() { bench.Close(); }

    [Fact]
    public void ASearchOfTheChosenTypeShowsTheMatchingRowsInTheResultPad()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('Q7701', '销售一部'), ('Q7702', '销售二部'), ('R7703', '生产部')" );
      // The type drop-down's builder makes the model's search types its items and chooses the first.
      ToolStripItem[] types = new SearchTypesMenuBuilder().BuildSubmenu( null, null );
      Assert.Equal( new[] { "部门" }, types.Select( t => t.Text ) );
      Assert.Equal( "search_department", SearcherService.SearchInfo.optString( "_name" ) );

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
  }
}
