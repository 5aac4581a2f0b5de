/*
 * Exercises the view layer on a workbench opened for the shared account-set fixture: a list view
 * of departments, a card view that edits one department, a dialog that hosts a view, and several
 * designer-built forms. The constructor opens the bench and Dispose closes it, so each test runs
 * against a fresh bench over the same database. Tests in the "Kernel" collection run one at a
 * time, which keeps the shared data and the Application-wide handlers from interfering. Department
 * rows are counted with direct SQL to confirm what the card view wrote.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Wizard;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017: ViewService shows a model-defined view; a card view makes, saves and deletes a record.
  [Collection( "Kernel" )]
  public class ViewServiceTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The bench opened for this test instance; Dispose closes it.
    /// </summary>
    readonly Form bench;

    public ViewServiceTests( Database.AccountSetTests.AccountSet accountSet )
    {
      // Passes two add-in path/file pairs, the main menu from 000.Enterprise.addin and the views
      // from 017.addin, so the views named below can be looked up.
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>
    /// Counts department rows with the given number, so the card test can confirm a save (1) and a
    /// delete (0) through the table itself.
    /// </summary>
    static int Departments( string number ) => ActiveRecordset.ExecuteDataSet( "SELECT id FROM department WHERE number = '" + number + "'" ).Tables[0].Rows.Count;

    [Fact]
    public void ShowsAListViewOfTheModelInAWorkbenchWindowAndReusesIt()
    {
      // Seeds a known name so the grid check below has a row to find.
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('D01', '销售部')" );
      ViewContent view = ViewService.Show( "department_list" );
      Assert.Equal( "部门", view.TitleName );
      Assert.Contains( view, WorkbenchSingleton.Workbench.ViewContentCollection );
      // Single throws unless the list control holds exactly one DataGridView.
      DataGridView grid = view.Control.Controls.OfType<DataGridView>().Single();
      Assert.Contains( ( (DataTable)grid.DataSource ).Rows.Cast<DataRow>(), r => (string)r["name"] == "销售部" );
      // Showing the same view name a second time returns the already open instance instead of a
      // new one.
      Assert.Same( view, ViewService.Show( "department_list" ) );
    }

    [Fact]
    public void ACardViewMakesSavesAndDeletesARecord()
    {
      // The card opens with id 0 and FClassID "0"; the record it later saves is a new D99 row.
      ViewContent view = ViewService.Show( "department_edit", new JSONObject().put( "id", 0 ).put( "FClassID", "0" ), ViewOpenType.NewWindow );
      CardView card = (CardView)view.Control;
      // Find with true searches nested child controls, not just direct children.
      card.Controls.Find( "TextboxNumber", true )[0].Text = "D99";
      card.Controls.Find( "TextboxName", true )[0].Text = "仓储部";
      Assert.True( card.IsDirty );
      Assert.True( card.SaveRecord() );
      Assert.Equal( 1, Departments( "D99" ) );
      // Answers Yes on every visible MessageBoxForm while the application is idle, so
      // DeleteRecord's confirmation box can close without a user.
      EventHandler yes = delegate {
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) box.DialogResult = DialogResult.Yes;
      };
      Application.Idle += yes;
      ViewEventHandler cancel = ( s, e ) => e.Cancle = true;   // a Deleting handler cancels: the record stays
      card.Deleting += cancel;
      // The finally block removes the cancelling handler, so the second delete below is not
      // cancelled.
      try { card.DeleteRecord(); } finally { card.Deleting -= cancel; }
      Assert.Equal( 1, Departments( "D99" ) );
      // With no Deleting handler attached, the confirmed delete goes through; the Idle handler is
      // then removed so it does not answer later boxes.
      try { card.DeleteRecord(); } finally { Application.Idle -= yes; }
      Assert.Equal( 0, Departments( "D99" ) );
    }

    // DlgContent shows a view in a dialog of the view's caption and size (dlg_size, "800*640" by default).
    [Fact]
    public void ADialogContentShowsItsViewAtTheViewsCaptionAndSize()
    {
      // Builds a card view from the add-in tree and shows search_department in it, so the dialog
      // can read the caption and size from that view.
      var card = (DefaultView)AddInTree.BuildItem( "/Framework/Views/cardview", null );
      card.Show( "search_department", new JSONObject() );
      using ( var dialog = new DlgContent( card ) ) {
        // Caption and size are compared as one array, so a failure shows both values.
        Assert.Equal( new[] { "部门", "800*640" }, new[] { dialog.Text, dialog.Size.Width + "*" + dialog.Size.Height } );
        Assert.Same( card, dialog.Controls.Cast<Control>().Single() );
      }
    }

    // The views and forms that read their designer resources (pictures, grid styles, chart)
    // open; their resources ship embedded under the names ComponentResourceManager asks for.
    [Fact]
    public void TheViewsAndFormsReadingTheirDesignerResourcesOpen()
    {
      // Constructing each form runs its designer code.
      Control[] forms = {
        new BaseDataViewContent( "department", "department_list", "department_edit", "部门", 0 ).Control,
        new BusinessDataViewContent( "department", "department_list", "department_edit", "部门", 0 ).Control,
        new BomSLevelWhereUseCheckContent( "单级", new StringBuilder(), "", "" ).Control,
        new BomMLevelWhereUseCheckContent( "多级", new StringBuilder(), "", "" ).Control,
        new FlowChartRunModeView( "流程" ).Control,
        new CatalogDetail( true ), new CatalogEditForm( "", "" ), new LinkBillForm(), new SelCheckStockForm(), new BomBatAddStep2() };
      // Each form is disposed after its check; NotEmpty confirms the designer code added child
      // controls.
      foreach ( Control form in forms )
        using ( form ) Assert.NotEmpty( form.Controls );
    }
  }
}
