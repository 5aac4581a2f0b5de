/*
 * Drives the record tool bar and related menus of a workbench, clicking tool strip items as a user
 * would and checking the outcome directly in the department and tag tables through ActiveRecordset
 * SQL. The constructor builds a fresh bench for the account set the class fixture supplies, and
 * Dispose closes it. Item, Card and Type always act on whatever view is active when they are
 * called, so the order of clicks in each test matters. Each test uses its own number prefix (T0,
 * N0, M0, P01, Q42, L0, G01) so its LIKE queries don't pick up rows inserted by the other tests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Ixmetor.Hk.Print;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017: the record tool bar of 017.addin acts on the active view: new from the search types,
  // save, save-and-new, duplicate, refresh, delete, move, print, preview, design; File > reload models.
  [Collection( "Kernel" )]
  public class RecordToolBarTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The main form returned by Ui.Bench; the close test checks its Visible and IsDisposed to tell
    /// a refused exit from a completed one.
    /// </summary>
    readonly Form bench;

    public RecordToolBarTests( Database.AccountSetTests.AccountSet accountSet )
    {
      // Each array pairs an add-in tree path with the .addin file loaded into it: main menu, views
      // and validator.
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>
    /// Finds the tool bar by its having a Save item rather than by name, then indexes it by key;
    /// Single throws if no tool bar, or more than one, holds Save, and the string indexer returns
    /// null for an unknown id.
    /// </summary>
    static ToolStripItem Item( string id ) =>
      WorkbenchSingleton.Workbench.ToolBars.Single( b => b.Items.ContainsKey( "Save" ) ).Items[id];

    /// <summary>
    /// Read again on every use, because New, Save-and-new, Duplicate and Show change the active
    /// window, so a cached card would be stale; the cast throws if the active view is not a
    /// CardView.
    /// </summary>
    static CardView Card => (CardView)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;

    /// <summary>
    /// Searches all nested controls and takes the first match; setting Text edits the open record,
    /// which the close test relies on to make the card count as changed.
    /// </summary>
    static void Type( string number, string name )
    {
      Card.Controls.Find( "TextboxNumber", true )[0].Text = number;
      Card.Controls.Find( "TextboxName", true )[0].Text = name;
    }

    /// <summary>
    /// The prefix is pasted into the LIKE pattern, so callers pass plain literals; ORDER BY number
    /// lets Assert.Equal compare arrays, e.g. prefix T0 after three saves gives T01, T02, T03.
    /// </summary>
    static string[] Departments( string prefix ) => ActiveRecordset.ExecuteDataSet( "SELECT number FROM department WHERE number LIKE '" + prefix + "%' ORDER BY number" )
      .Tables[0].Rows.Cast<DataRow>().Select( r => (string)r[0] ).ToArray();

    /// <summary>
    /// Runs act while answering every confirmation box with Yes: the box is modal, so act returns
    /// only after it closes, and while it is open the message loop raises Application.Idle, where
    /// the handler sets DialogResult on each visible MessageBoxForm.
    /// </summary>
    static void Yes( Action act )
    {
      EventHandler yes = delegate {
        // ToList copies OpenForms first, because closing a box changes the collection being
        // enumerated.
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) box.DialogResult = DialogResult.Yes;
      };
      Application.Idle += yes;
      // Removed in finally so dialogs opened later in the same test are not answered
      // automatically.
      try { act(); } finally { Application.Idle -= yes; }
    }

    [Fact]
    public void NewSaveSaveAndNewDuplicateRefreshAndDeleteActOnTheActiveCard()
    {
      // The split button lists the search types' views; choosing one opens a new record and the button repeats it.
      ToolStripSplitButton create = (ToolStripSplitButton)Item( "NewRecord" );
      // Choosing a search type opens a new, unsaved record (Id 0), and the split button takes that
      // type's caption as its text.
      create.DropDownItems["search_department"].PerformClick();
      Assert.Equal( "部门", create.Text );
      Assert.Equal( 0, Card.Id );

      Type( "T01", "销售部" );
      Item( "Save" ).PerformClick();
      Assert.Equal( new[] { "T01" }, Departments( "T0" ) );

      // Save-and-new starts a blank record; a number already there is refused, another is saved.
      Item( "SaveAndNew" ).PerformClick();
      Assert.Equal( 0, Card.Id );
      Assert.Equal( "", Card.Controls.Find( "TextboxNumber", true )[0].Text );
      Type( "T01", "重复" );
      // The second T01 is refused and the table stays the same; the same unsaved card is then
      // given T02 and saved.
      Item( "Save" ).PerformClick();
      Assert.Equal( new[] { "T01" }, Departments( "T0" ) );
      Type( "T02", "生产部" );
      Item( "Save" ).PerformClick();
      Assert.Equal( new[] { "T01", "T02" }, Departments( "T0" ) );

      // A duplicate is a new record with the same values until it is saved under its own number.
      Item( "Duplicate" ).PerformClick();
      Assert.Equal( 0, Card.Id );
      Assert.Equal( "生产部", Card.Controls.Find( "TextboxName", true )[0].Text );
      // Only the number is changed; the copied name is saved with the new row.
      Card.Controls.Find( "TextboxNumber", true )[0].Text = "T03";
      Item( "Save" ).PerformClick();
      Assert.Equal( new[] { "T01", "T02", "T03" }, Departments( "T0" ) );

      // Refresh shows what changed in the database; delete asks first.
      ActiveRecordset.ExecuteNonQuery( "UPDATE department SET name = '仓储部' WHERE number = 'T03'" );
      // The name was changed behind the card's back, so only a reload from the database can show
      // 仓储部.
      Item( "RefreshData" ).PerformClick();
      Assert.Equal( "仓储部", Card.Controls.Find( "TextboxName", true )[0].Text );
      // Delete asks for confirmation, so it runs inside Yes; T03, the record on the card, is the
      // one removed.
      Yes( () => Item( "Delete" ).PerformClick() );
      Assert.Equal( new[] { "T01", "T02" }, Departments( "T0" ) );

      // The button's face opens its last choice again.
      create.PerformButtonClick();
      Assert.Equal( 0, Card.Id );
    }

    [Fact]
    public void TheMoveButtonsPageThroughTheListTheCardWasOpenedFrom()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('N01', 'a'), ('N02', 'b'), ('N03', 'c')" );
      int[] ids = ActiveRecordset.ExecuteDataSet( "SELECT id FROM department WHERE number LIKE 'N0%' ORDER BY number" ).Tables[0].Rows.Cast<DataRow>().Select( r => Convert.ToInt32( r[0] ) ).ToArray();
      // JournalBillIds is the ordered id list the card pages through, and id picks the starting
      // record, here the middle one.
      ViewService.Show( "search_department", new JSONObject().put( "id", ids[1] ).put( "JournalBillIds", new JSONArray( ids ) ), ViewOpenType.NewWindow );
      // From the middle, MoveNext reaches N03; a second MoveNext at the end stays put, as
      // MovePrevious does at the start.
      Item( "MoveNext" ).PerformClick();
      Assert.Equal( ids[2], Card.Id );
      Assert.Equal( "N03", Card.Controls.Find( "TextboxNumber", true )[0].Text );
      Item( "MoveNext" ).PerformClick();
      Assert.Equal( ids[2], Card.Id );
      Item( "MoveFirst" ).PerformClick();
      Assert.Equal( ids[0], Card.Id );
      Item( "MovePrevious" ).PerformClick();
      Assert.Equal( ids[0], Card.Id );
      // MoveLast then MovePrevious lands on the middle id, so both follow the list order.
      Item( "MoveLast" ).PerformClick();
      Item( "MovePrevious" ).PerformClick();
      Assert.Equal( ids[1], Card.Id );

      // A card opened without a list has nothing to page through.
      ViewService.Show( "search_department", new JSONObject().put( "id", ids[1] ), ViewOpenType.NewWindow );
      Item( "MoveNext" ).PerformClick();
      Assert.Equal( ids[1], Card.Id );
    }

    [Fact]
    public void AfterTheFirstRecordIsDeletedMoveFirstOpensTheNextOne()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('M01', 'a'), ('M02', 'b')" );
      int[] ids = ActiveRecordset.ExecuteDataSet( "SELECT id FROM department WHERE number LIKE 'M0%' ORDER BY number" ).Tables[0].Rows.Cast<DataRow>().Select( r => Convert.ToInt32( r[0] ) ).ToArray();
      ViewService.Show( "search_department", new JSONObject().put( "id", ids[0] ).put( "JournalBillIds", new JSONArray( ids ) ), ViewOpenType.NewWindow );
      // The card opened on the first id is deleted, so MoveFirst has to pass over the missing id
      // to reach M02.
      Yes( () => Item( "Delete" ).PerformClick() );
      Item( "MoveFirst" ).PerformClick();
      Assert.Equal( "M02", Card.Controls.Find( "TextboxNumber", true )[0].Text );   // was the deleted record's blank card
    }

    [Fact]
    public void PrintLeavesAFileOfTheStandInPrinterPreviewShowsTheCardAndDesignOpensTheDesignerOnItsData()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('P01', '印刷部')" );
      int id = Convert.ToInt32( ActiveRecordset.ExecuteScalar( "SELECT id FROM department WHERE number = 'P01'" ) );
      ViewService.Show( "search_department", new JSONObject().put( "id", id ), ViewOpenType.NewWindow );
      ToolStripSplitButton print = (ToolStripSplitButton)Item( "Print" );

      // cups-pdf (.ci/printer) writes every job into ~/PDF.
      string folder = Path.Combine( Environment.GetEnvironmentVariable( "HOME" ), "PDF" );
      // Counts the files already there so the new job shows up as exactly one more; a missing
      // folder counts as zero.
      int before = Directory.Exists( folder ) ? Directory.GetFiles( folder ).Length : 0;
      print.PerformButtonClick();
      // Printing finishes asynchronously: it polls every 500 ms, up to 60 times (about 30
      // seconds), until the folder exists and its file count has changed.
      for ( int i = 0; i < 60 && ( !Directory.Exists( folder ) || Directory.GetFiles( folder ).Length == before ); i++ ) Thread.Sleep( 500 );
      Assert.Equal( before + 1, Directory.GetFiles( folder ).Length );

      // Set up before the click that opens the modal preview; the lambda asserts the dialog was
      // given a document, and Check runs after the click returns.
      var preview = new BasicDataImport.Modal<PrintPreviewDialog>( dialog => Assert.NotNull( dialog.Document ) );
      print.DropDownItems["Preview"].PerformClick();
      preview.Check();

      print.DropDownItems["Design"].PerformClick();
      // Single requires exactly one designer window; it is closed in finally so a failed assertion
      // doesn't leave it open for the next test.
      PrintTemplateDesign designer = Application.OpenForms.OfType<PrintTemplateDesign>().Single();
      try {
        DataSet data = ( (PrnFormatDesigner)designer.Controls.Find( "prnDesigner", true )[0] ).Items.DataSource;
        // The designer's data is the card's record: the first row of the first table is P01.
        Assert.Equal( "P01", data.Tables[0].Rows[0]["number"] );
      } finally { designer.Close(); }
    }

    [Fact]
    public void ReloadingTheModelsShowsAChangedCaptionInTheViewOpenedAgain()
    {
      // The model folder sits under the test binary's base directory, where the reload command
      // reads models from.
      string folder = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "model", "test017" ), model = Path.Combine( folder, "test017.mdl.view" );
      ToolStripItem reload = ( (ToolStripMenuItem)WorkbenchSingleton.Workbench.TopMenu.Items["File"] ).DropDownItems["ReloadModel"];
      Directory.CreateDirectory( folder );
      try {
        // The caption is written, reloaded, then rewritten and reloaded again, so the second title
        // proves the view is read anew.
        File.WriteAllText( model, "{ test017_card: { type: 'cardview', cardViewType: 'SubBasicData', caption: '部门甲', dataset: 'department', controls: {} } }" );
        reload.PerformClick();
        // Id 0 opens a blank card, which is enough to read its title.
        Assert.Equal( "部门甲", ViewService.Show( "test017_card", new JSONObject().put( "id", 0 ), ViewOpenType.NewWindow ).TitleName );
        File.WriteAllText( model, "{ test017_card: { type: 'cardview', cardViewType: 'SubBasicData', caption: '部门乙', dataset: 'department', controls: {} } }" );
        reload.PerformClick();
        Assert.Equal( "部门乙", ViewService.Show( "test017_card", new JSONObject().put( "id", 0 ), ViewOpenType.NewWindow ).TitleName );
      } finally {
        // Deleting the folder and reloading once more restores the models for the other tests.
        Directory.Delete( folder, true );
        reload.PerformClick();
      }
    }

    // A changed card closed by its tab, or the client by 文件 > 退出, asks to save it first: 否 drops the edits,
    // 是 saves them, a refused save keeps the card (and the client) open.
    [Fact]
    public void AChangedCardAsksToBeSavedBeforeItsTabOrTheClientClosesIt()
    {
      var workbench = WorkbenchSingleton.Workbench;
      // Closing the active window the way its tab does is what raises the save prompt.
      Action close = () => workbench.CloseWindow( (WorkbenchWindow)workbench.ActiveWorkbenchWindow );   // as a double-click on its tab
      ToolStripItem create = ( (ToolStripSplitButton)Item( "NewRecord" ) ).DropDownItems["search_department"];
      create.PerformClick();
      Type( "Q421", "质检部" );
      // Answering No gives exactly one box, and the card closes without saving Q421.
      Assert.Single( Ui.Boxes( close, DialogResult.No ) );   // 当前记录已修改，要保存吗？
      Assert.Empty( workbench.ViewContentCollection );
      create.PerformClick();
      Type( "Q422", "质检部" );
      // With no answer given the edits are saved: the card closes and Q422 is stored.
      Ui.Boxes( close );
      Assert.Empty( workbench.ViewContentCollection );
      Assert.Equal( new[] { "Q422" }, Departments( "Q42" ) );
      create.PerformClick();
      // An empty number makes the save fail, so the card stays open.
      Type( "", "质检部" );
      Ui.Boxes( close );
      Assert.Single( workbench.ViewContentCollection );
      Assert.Single( Ui.Boxes( close ) );   // the refused edits are still the card's: asked again, refused again
      Assert.Single( workbench.ViewContentCollection );
      Action exit = new ExitCommand().Run;   // 文件 > 退出 (the menu other tests load may lack it)
      Type( "", "仓储部" );
      // Exit asks about the changed card, and the failed save keeps the bench visible.
      Assert.Single( Ui.Boxes( exit ) );
      Assert.True( bench.Visible );
      Type( "Q423", "仓储部" );
      // With No the edits are dropped and the bench is disposed; Q423 is never saved, so only Q422
      // remains.
      Assert.Single( Ui.Boxes( exit, DialogResult.No ) );
      Assert.True( bench.IsDisposed );
      Assert.Equal( new[] { "Q422" }, Departments( "Q42" ) );
    }

    // A look-up editor placed by a view model lists the records of its dataset through 012's ActiveRecordor.
    [Fact]
    public void ALookUpEditorListsTheRecordsOfItsViewsDatasetInTheViewsColumns()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('L01', '采购部'), ('L02', '质检部')" );
      // The view JSON gives the dataset, a condition keeping only L0 numbers, and controls; only
      // controls with a field become columns, so Note adds none.
      var editor = new XRepositoryItemLookUpEdit { View = new JSONObject( "{ dataset: 'department', condition: \"[number] LIKE 'L0%'\", controls: {"
        + " Number: { field: 'department.number', propertys: { Caption: '代码' } }, Name: { field: 'department.name', propertys: { Caption: '名称', Width: 160 } }, Note: { propertys: {} } } }" ) };
      // Columns follow the controls' order and use the field name without the dataset prefix.
      Assert.Equal( new[] { "number", "name" }, editor.Columns.Cast<global::DevExpress.XtraEditors.Controls.LookUpColumnInfo>().Select( c => c.FieldName ) );
      // The rows are sorted here because the test checks only which names are present, not their
      // order in the data source.
      Assert.Equal( new[] { "采购部", "质检部" }, ( (DataSet)editor.DataSource ).Tables[0].Rows.Cast<DataRow>().OrderBy( r => (string)r["number"] ).Select( r => (string)r["name"] ) );
    }

    // The 部门 card lists the department's tags (TagList); its context menu's 删除标签, confirmed and saved, removes one.
    [Fact]
    public void TheDepartmentCardListsItsTagsAndTheirContextMenuDeletesOne()
    {
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO department (number, name) VALUES ('G01', '仓储部')" );
      int id = Convert.ToInt32( ActiveRecordset.ExecuteScalar( "SELECT id FROM department WHERE number = 'G01'" ) );
      // The two tags are inserted in order, so sorting by id gives 重点 then 华东.
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO tag (name, department_id) VALUES ('重点', " + id + "), ('华东', " + id + ")" );
      ViewService.Show( "search_department", new JSONObject().put( "id", id ) );
      TagList tags = Card.Controls.Find( "Tags", true ).OfType<TagList>().Single();
      // The label joins the tag names with commas, in id order.
      Assert.Equal( "重点,华东", tags.Controls["labelTag"].Text );

      // One 删除标签 item per tag, holding its id.
      object[] ids = ActiveRecordset.ExecuteDataSet( "SELECT id FROM tag WHERE department_id = " + id + " ORDER BY id" ).Tables[0].Rows.Cast<DataRow>().Select( r => r[0] ).ToArray();
      // The menu is built from the add-in path with the TagList as its owner, so its items mirror
      // the list's current tags.
      ContextMenuStrip menu = MenuService.CreateContextMenu( tags, "/Framework/Views/Taget/ContextMenu" );
      Assert.Equal( ids, menu.Items.Cast<ToolStripItem>().Select( i => i.Tag ) );
      // Deleting the first tag, confirmed with Yes, updates the label at once, and a rebuilt menu
      // holds only the second id.
      Yes( () => menu.Items[0].PerformClick() );
      Assert.Equal( "华东", tags.Controls["labelTag"].Text );
      Assert.Equal( ids.Skip( 1 ), MenuService.CreateContextMenu( tags, "/Framework/Views/Taget/ContextMenu" ).Items.Cast<ToolStripItem>().Select( i => i.Tag ) );
      // The deletion reaches the tag table only on Save, after which the name read back is 华东.
      Item( "Save" ).PerformClick();
      Assert.Equal( "华东", ActiveRecordset.ExecuteScalar( "SELECT name FROM tag WHERE department_id = " + id ) );
    }
  }
}
