/*
 * Exercises the pick dialogs and wizards of the 017 base-data add-ins on a bench loaded with the
 * main menu, views, business-data editors, validators and filters. Records are saved through
 * ActiveRecordset, views are opened through helpers of MasterDataTests and BomTests, and each
 * modal dialog is handled by a Modal callback that is created before the action that shows it,
 * with Check called after that action. Protected handlers are invoked by reflection in place of
 * double-clicks and key presses, and the database is read back to see what the editor stored.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Framework.Rails.Gui.Wizard;
using Framework.WinControls;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // The 物料 picker (SelectBaseData) from the BOM where-used criteria, the replace wizard's layout, the
  // item editor's unit look-up (XButtonEdit): its pick list, ".." on an empty box, a new record's empty box.
  [Collection( "Kernel" )]
  public class PickerTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public PickerTests( Database.AccountSetTests.AccountSet accountSet )
    {
      // Each pair is an add-in tree path and the add-in file that supplies it.
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" },
        new[] { "/Framework/Views/businessdataedit", "017.basedata.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>
    /// The handler is looked up on the control's own type for the argument's type, so handlers
    /// taking KeyEventArgs and EventArgs are each found.
    /// </summary>
    static void Invoke( Control control, string method, EventArgs e ) =>
      control.GetType().GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null ).Invoke( control, new object[] { e } );

    /// <summary>
    /// The number column of every data row, with header row 0 left out.
    /// </summary>
    static string[] Numbers( C1.Win.C1FlexGrid.C1FlexGrid grid ) => Enumerable.Range( 1, grid.Rows.Count - 1 ).Select( r => (string)grid.GetData( r, "number" ) ).ToArray();

    [Fact]
    public void TheItemPickerListsPagesSearchesAndHandsThePickToTheWhereUsedCriteria()
    {
      // Four items, three of which start with PKA, so a search for PKA at two to a page leaves one
      // item for the second page.
      var items = new ActiveRecordset( "item" );
      foreach ( string n in new[] { "PKA1", "PKA2", "PKA3", "PKB1" } ) {
        DataRow item = items.New();
        item["number"] = n; item["name"] = "物料" + n; item["erpCls_id"] = 0;
        items.Add( item );
      }
      items.Save();
      // The criteria form's callback opens the item picker twice, for the first and the last item,
      // and each opening is handled by its own nested Modal.
      var criteria = new Modal<BomSLevelUnQueryFilterForm>( form => {
        var pick = new Modal<BaseDataSelectForm>( picker => {
          var grid = Ui.Find<FlexGrid>( picker, "List" );
          Assert.Equal( "代码", grid.Cols["number"].Caption );
          Assert.Contains( "PKB1", Numbers( grid ) );
          // Searched by number, two to a page: the second page holds the third.
          Ui.Find<Pager>( picker, "Pager" ).PageSize = 2;
          Ui.Find<TextBox>( picker, "txtFind" ).Text = "PKA";
          Ui.Find<Button>( picker, "btnFind" ).PerformClick();
          Assert.Equal( new[] { "PKA1", "PKA2" }, Numbers( grid ) );
          // The pager moves on by clicking its navigator item captioned 下页.
          Ui.Find<Pager>( picker, "Pager" ).bindingNavigator.Items.Cast<ToolStripItem>().Single( i => i.Text == "下页" ).PerformClick();
          Assert.Equal( new[] { "PKA3" }, Numbers( grid ) );
          grid.Select( 1, 1 );
          // Double-clicking the selected row accepts it and closes the picker with OK.
          Invoke( grid, "OnDoubleClick", EventArgs.Empty );
          Assert.Equal( DialogResult.OK, picker.DialogResult );
        } );
        Ui.Find<Button>( form, "lpBtnFirstItem" ).PerformClick();
        pick.Check();
        // The box shows the picked item's name, while FirstItemNumber keeps its number.
        Assert.Equal( "物料PKA3", Ui.Find<TextBox>( form, "txtFirstItemNumber" ).Text );
        Assert.Equal( "PKA3", form.FirstItemNumber );
        // Escape closes it with nothing picked.
        pick = new Modal<BaseDataSelectForm>( picker => {
          Invoke( picker, "OnKeyDown", new KeyEventArgs( Keys.Escape ) );
          Assert.Equal( DialogResult.Cancel, picker.DialogResult );
        } );
        Ui.Find<Button>( form, "lpBtnLastItem" ).PerformClick();
        pick.Check();
        // With the picker cancelled, LastItemNumber stays empty.
        Assert.Equal( "", form.LastItemNumber );
      } );
      // Running the where-used check shows the criteria form; its Check follows.
      BomTests.Run( "BomSLevelWhereUseCheck" );
      criteria.Check();
    }

    [Fact]
    public void TheReplaceWizardsControlsLieInsideItsWindow()
    {
      BomTests.Run( "BomBatEdit" );
      // The newest open wizard is the one just started; it is closed in finally, so a failed
      // assertion leaves no window open.
      BomBatEditWizardForm wizard = Application.OpenForms.OfType<BomBatEditWizardForm>().Last();
      try {
        Control step = wizard.GetStep( "BomBatEditStep1" );
        // Every visible control of the first step, at any depth, is mapped through its parent's
        // screen rectangle into the wizard's client coordinates and must lie inside the client
        // area; the message gives the name and sizes of the control that does not.
        foreach ( Control c in MasterDataTests.All( step ).Where( c => c.Visible ) )
          Assert.True( wizard.ClientRectangle.Contains( wizard.RectangleToClient( c.Parent.RectangleToScreen( c.Bounds ) ) ), c.Name + " " + c.Bounds + " " + wizard.ClientSize + " " + step.Size );
      } finally { wizard.Close(); }
    }

    /// <summary>Units of those numbers; their ids.</summary>
    static string[] Units( params string[] numbers )
    {
      var units = new ActiveRecordset( "measureUnit" );
      foreach ( string n in numbers ) {
        DataRow unit = units.New();
        unit["number"] = n; unit["name"] = "单位" + n;
        units.Add( unit );
      }
      units.Save();
      // After the save, each id is read back by number, in the order the numbers were given.
      return numbers.Select( n => Db.Rows( "SELECT id FROM measureUnit WHERE number = '" + n + "'" )[0] ).ToArray();
    }

    /// <summary>
    /// The pick list is the DataGridView inside the pick form's XDataGrid named List.
    /// </summary>
    static DataGridView PickList( Form pickup ) => Ui.Find<XDataGrid>( pickup, "List" ).Controls.OfType<DataGridView>().Single();

    [Fact]
    public void AUnitLookUpWithSeveralHitsPicksFromItsList()
    {
      // Two units whose numbers both start with LQ, so typing LQ finds more than one and the pick
      // list opens.
      string[] ids = Units( "LQ1", "LQ2" );
      Control catalog = MasterDataTests.Items( "L3" );
      // Ui.Boxes collects the message boxes shown while item L301 is added; none may appear.
      string[] boxes = Ui.Boxes( () => MasterDataTests.Add( catalog, form => {
        var pick = new Modal<C1Pickup>( pickup => {
          DataGridView list = PickList( pickup );
          Assert.Equal( new[] { "代码", "名称" }, list.Columns.Cast<DataGridViewColumn>().Select( c => c.HeaderText ) );
          // The current cell is put on LQ2's row before the double-click, so the second unit is
          // the one taken.
          list.CurrentCell = list.Rows.Cast<DataGridViewRow>().Single( r => (string)r.Cells[0].Value == "LQ2" ).Cells[0];
          Invoke( list, "OnDoubleClick", EventArgs.Empty );
        } );
        MasterDataTests.Enter( form.Controls.Find( "Unit", true )[0], "LQ" );
        pick.Check();
      }, "TextboxNumber", "L301", "TextboxName", "螺栓" ) );
      Assert.Empty( boxes );
      // The saved item's unit_id is LQ2's id.
      Assert.Equal( new[] { ids[1] }, Db.Rows( "SELECT unit_id FROM item WHERE number = 'L301'" ) );
    }

    [Fact]
    public void EnterInTheListOfSeveralHitsLeavesItOpen()
    {
      Units( "LE1", "LE2" );
      Control catalog = MasterDataTests.Items( "LE" );
      Ui.Boxes( () => MasterDataTests.Add( catalog, form => {
        var pick = new Modal<C1Pickup>( pickup => {
          // Enter is sent to whichever control of the pick form has focus.
          Invoke( MasterDataTests.All( pickup ).Single( c => c.Focused ), "OnKeyDown", new KeyEventArgs( Keys.Return ) );
          Assert.Equal( DialogResult.None, pickup.DialogResult );   // the keys went to its 取消 link: Enter dropped the look-up
        } );
        MasterDataTests.Enter( form.Controls.Find( "Unit", true )[0], "LE" );
        pick.Check();
      }, "TextboxNumber", "LE01", "TextboxName", "螺钉" ) );
    }

    [Fact]
    public void TheButtonOfAnEmptyUnitLookUpListsEveryUnit()
    {
      Units( "EB1", "EB2" );
      Control catalog = MasterDataTests.Items( "L4" );
      string[] boxes = Ui.Boxes( () => MasterDataTests.Add( catalog, form => {
        // With the box left empty, the button lists every unit: as many rows as measureUnit has.
        var pick = new Modal<C1Pickup>( pickup => Assert.Equal( Db.Scalar( "SELECT COUNT(*) FROM measureUnit" ), PickList( pickup ).Rows.Count ) );
        // The look-up's button is its only Button child.
        form.Controls.Find( "Unit", true )[0].Controls.OfType<Button>().Single().PerformClick();
        pick.Check();
      }, "TextboxNumber", "L401", "TextboxName", "垫圈" ) );
      Assert.Empty( boxes );
    }

    [Fact]
    public void AfterNewInTheItemEditorTheUnitLookUpStartsEmpty()
    {
      string[] ids = Units( "NU1", "NU2" );
      Control catalog = MasterDataTests.Items( "L5" );
      // The catalogue's New button opens a BaseDataForm, found as the last open form of that type.
      catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick();
      BaseDataForm form = Application.OpenForms.OfType<BaseDataForm>().Last();
      try {
        Control unit = form.Controls.Find( "Unit", true )[0];
        // Two items in turn: each round checks that the unit box is empty after New, then saves
        // and presses New again.
        foreach ( string n in new[] { "1", "2" } ) {
          Assert.Equal( "", unit.Text );
          form.Controls.Find( "TextboxNumber", true )[0].Text = "L50" + n;
          form.Controls.Find( "TextboxName", true )[0].Text = "销钉" + n;
          // ValidateChildren commits the typed number and name before the unit is entered.
          form.ValidateChildren();
          MasterDataTests.Enter( unit, unit.Text + "NU" + n );   // typed into the box as it is
          Ui.Click( form.ItemDetailControl, "toolStripButtonSave" );
          Ui.Click( form.ItemDetailControl, "toolStripButtonNew" );
        }
      } finally { form.Close(); }
      // L501 holds NU1's id and L502 holds NU2's; any text left in the box would have been typed
      // in front of NU2.
      Assert.Equal( new[] { "L501|" + ids[0], "L502|" + ids[1] }, Db.Rows( "SELECT number, unit_id FROM item WHERE number LIKE 'L50%' ORDER BY number" ) );
    }

    [Fact]
    public void AnItemMadeInTheItemEditorIsAParentTheAddWizardTakes()
    {
      // Three items made through the item editor: L601, L602 and L603.
      MasterDataTests.Items( "L6", "L601", "机架", "L602", "螺母", "L603", "垫片" );
      int[] ids = Db.Rows( "SELECT id FROM item WHERE number LIKE 'L60%' ORDER BY number" ).Select( int.Parse ).ToArray();
      // BomTests.Bom builds BOM L6B from the first and third items' ids; after the wizard, L6B's
      // children must be L602 and L603.
      BomTests.Bom( "L6B", ids[0], ids[2] );
      // The child's production unit: the wizard divides its quantity by the unit's coefficient.
      string unit = Units( "L6U" )[0];
      // Both statements run in one batch: the new unit's coefficient is set to 1 and the unit
      // becomes L602's production unit, so dividing by it leaves the quantity as it is.
      Db.Exec( "UPDATE measureUnit SET coefficient = 1 WHERE id = " + unit + " UPDATE item SET productUnit_id = " + unit + " WHERE number = 'L602'" );
      // The wizard leaves out parents of some kinds (erpCls_id 5, 7, 8); the editor's item has none (0), not NULL.
      BomTests.Wizard<BomBatAddWizardForm>( "BomBatAddItem", w => {
        BomBatAddStep1 step = (BomBatAddStep1)w.GetStep( "BomBatAddStep1" );
        // The step's fields are set by name instead of through its controls: L601 as the one item,
        // L602 as the item to add.
        BomTests.Set( step, "_strOneItemNumber", "L601" );
        BomTests.Set( step, "_strNewAddItemNumber", "L602" );
      }, 3 );
      // L602 now stands among L6B's children next to L603.
      Assert.Equal( new[] { "L602", "L603" }, Db.Rows( "SELECT i.number FROM ICBOMChild c JOIN item i ON i.id = c.item_id JOIN ICBOM b ON b.id = c.parent_id WHERE b.number = 'L6B' ORDER BY i.number" ) );
    }
  }
}
