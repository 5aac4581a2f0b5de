using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Wizard;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017 BOM from 基础资料 > BOM (017.bom.addin). Each test makes its own items (numbers with its own
  // prefix) and three BOMs through the program's record layer (no BOM bill card is reachable): P1 and P2 both use the
  // child C, and P1 is itself a child of P3. The item pickers of the dialogs and wizards (SelectBaseData) are stood in
  // for by setting the number they return.
  [Collection( "Kernel" )]
  public class BomTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public BomTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/journal", "017.bill.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    static int Item( string number, params object[] more ) => Save( "item", new object[] { "number", number, "name", "物料" + number, "erpCls_id", 0 }.Concat( more ).ToArray() );

    /// <summary>An item whose production unit has coefficient 0.5 (the wizards divide a child's quantity by it).</summary>
    static int HalfItem( string number ) => Item( number, "productUnit_id", Save( "measureUnit", "number", number, "name", number, "coefficient", 0.5m ) );

    internal static int Bom( string number, int item, params int[] children )
    {
      int bom = Save( "ICBOM", "number", number, "item_id", item, "type", "ICBOM" );
      for ( int i = 0; i < children.Length; i++ ) Save( "ICBOMChild", "parent_id", bom, "entryID", i + 1, "item_id", children[i], "qty", i + 1 );
      return bom;
    }

    /// <summary>A record of the table saved through ActiveRecordset (columns and values in pairs); its id.</summary>
    static int Save( string table, params object[] values )
    {
      var ar = new ActiveRecordset( table );
      DataRow row = ar.New();
      for ( int i = 0; i < values.Length; i += 2 ) row[(string)values[i]] = values[i + 1];
      ar.Add( row );
      ar.Save();
      return Convert.ToInt32( ActiveRecordset.ExecuteScalar( "SELECT MAX(id) FROM " + table ) );
    }

    /// <summary>Items p+P1, p+P2, p+P3, p+C, p+D; BOMs p+B1 (P1: C, D), p+B2 (P2: C), p+B3 (P3: P1). Gives the items' ids.</summary>
    static int[] ThreeBoms( string p )
    {
      int[] ids = new[] { "P1", "P2", "P3", "C", "D" }.Select( n => Item( p + n ) ).ToArray();
      Bom( p + "B1", ids[0], ids[3], ids[4] );
      Bom( p + "B2", ids[1], ids[3] );
      Bom( p + "B3", ids[2], ids[0] );
      return ids;
    }

    internal static void Run( string id ) => Ui.MenuItem( "017.bom.addin", "/Framework/Workbench/MainMenu/BaseData/BOM", id ).PerformClick();

    static T Field<T>( object o, string name ) => (T)o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );

    internal static void Set( object o, string name, object value ) => o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( o, value );

    static void Invoke( object o, string method, params object[] args ) =>
      o.GetType().GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( o, args );

    static string[] Rows( DataTable table, params string[] columns ) => table.Rows.Cast<DataRow>().Select( r => string.Join( "|", columns.Select( c => r[c] ) ) ).ToArray();


    /// <summary>The where-used view the menu item opens, its criteria typed: an item number range, each number
    /// taken by Enter as the dialog does.</summary>
    static Control WhereUsed( string id, string first, string last )
    {
      var modal = new Modal<BomSLevelUnQueryFilterForm>( form => {
        foreach ( var box in new[] { new[] { "txtFirstItemNumber", first }, new[] { "txtLastItemNumber", last } } ) {
          TextBox text = Ui.Find<TextBox>( form, box[0] );
          text.Text = box[1];
          Invoke( form, box[0] + "_KeyPress", text, new KeyPressEventArgs( '\r' ) );
        }
        Ui.Find<Button>( form, "btnOK" ).PerformClick();
      } );
      Run( id );
      modal.Check();
      return WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    static DataTable Click( Control view, string number )
    {
      TreeView tree = Field<TreeView>( view, "treeViewLeft" );
      TreeNode node = tree.Nodes.Find( number, true ).Single();
      Invoke( view, "NodeItemClick", tree, new TreeNodeMouseClickEventArgs( node, MouseButtons.Left, 1, 0, 0 ) );
      return (DataTable)Field<C1FlexGrid>( view, "c1FlexGridDetail" ).DataSource;
    }

    [Fact]
    public void SingleLevelWhereUseListsTheBomsHoldingTheChild()
    {
      ThreeBoms( "SW" );
      Control view = WhereUsed( "BomSLevelWhereUseCheck", "SWC", "SWC" );
      Assert.IsType<BomSLevelWhereUseCheck>( view );
      // The criteria's number range leaves that item alone among the items of the tree.
      Assert.DoesNotContain( Field<TreeView>( view, "treeViewLeft" ).Nodes.Find( "SWP1", true ), n => true );
      Assert.Equal( new[] { "SWB1|SWP1|1.0000", "SWB2|SWP2|1.0000" }, Rows( Click( view, "SWC" ), "BOM单编号", "父项物料代码", "用量" ) );
    }

    [Fact]
    public void MultiLevelWhereUseListsTheParentsAtAllLevels()
    {
      ThreeBoms( "MW" );
      Control view = WhereUsed( "BomMLevelWhereUseCheck", "MWC", "MWC" );
      Assert.Equal( new[] { "1|MWP1|MWB1", "1|MWP2|MWB2", "2|MWP3|MWB3" }, Rows( Click( view, "MWC" ), "层次", "父项物料代码", "BOM单编号" ).OrderBy( r => r ) );
    }

    /// <summary>The single-level where-used tree after the group of this number is picked for 物料组别 in the criteria dialog.</summary>
    static TreeView CriteriaGroupTree( string group )
    {
      var modal = new Modal<BomSLevelUnQueryFilterForm>( form => {
        var pick = new Modal<SelectBasicDataCatalogForm>( f => {
          TreeView groups = Ui.Find<TreeView>( f, "tvCatalog" );
          groups.SelectedNode = groups.Nodes.Find( group, true ).Single();
          Ui.Find<Button>( f, "btnSelete" ).PerformClick();
          Ui.Find<Button>( f, "btnOK" ).PerformClick();
        } );
        Ui.Find<Button>( form, "lpBtnItemCatalog" ).PerformClick();
        pick.Check();
        Ui.Find<Button>( form, "btnOK" ).PerformClick();
      } );
      Run( "BomSLevelWhereUseCheck" );
      modal.Check();
      return Field<TreeView>( WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control, "treeViewLeft" );
    }

    [Fact]
    public void TheCriteriaGroupKeepsOnlyItsOwnItemsInTheTree()
    {
      // 物料组别 picked in its dialog; an item outside the group whose id is the group's id was kept in the tree.
      int outside = Item( "GRX" );
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO itemGroup (id, number, name, itemClass_id, parentID, detail) VALUES (" + outside + ", 'GRG', 'GRG', 4, 0, 0)" );
      Item( "GRC", "itemGroup_id", outside );
      TreeView tree = CriteriaGroupTree( "GRG" );
      Assert.Equal( new[] { "GRC" }, tree.Nodes.Find( "GRC", true ).Concat( tree.Nodes.Find( "GRX", true ) ).Select( n => n.Name ) );
    }

    [Fact]
    public void ASubgroupPickedAsTheCriteriaGroupListsItsItemsInTheTree()
    {
      // A group under another group picked in 物料组别 gave a tree with no group and no item (its parent group filtered out).
      int parent = Convert.ToInt32( ActiveRecordset.ExecuteScalar( "SELECT MAX(id) FROM itemGroup" ) ) + 1;
      ActiveRecordset.ExecuteNonQuery( "INSERT INTO itemGroup (id, number, name, itemClass_id, parentID, detail) VALUES (" + parent + ", 'SGP', 'SGP', 4, 0, 0), (" + ( parent + 1 ) + ", 'SGS', 'SGS', 4, " + parent + ", 0)" );
      Item( "SGC", "itemGroup_id", parent + 1 );
      Assert.Equal( new[] { "SGS" }, CriteriaGroupTree( "SGS" ).Nodes.Find( "SGC", true ).Select( n => n.Parent.Name ) );
    }

    /// <summary>BOM合法性检查 with the option given: the result dialog the check shows.</summary>
    internal static T Check<T>( string option, Action<T> result ) where T : Form
    {
      Run( "BomValidityCheck" );
      BomValidityCheckForm form = Application.OpenForms.OfType<BomValidityCheckForm>().Last();
      try {
        Field<RadioButton>( form, option ).Checked = true;
        T shown = null;
        var modal = new Modal<T>( f => { shown = f; result( f ); } );
        Field<Button>( form, "btnOK" ).PerformClick();
        modal.Check();
        return shown;
      } finally { form.Close(); }
    }

    [Fact]
    public void TheNestingCheckFindsABomThatContainsItselfAndTheIntegrityCheckAMissingChild()
    {
      int[] ids = ThreeBoms( "VC" );
      Bom( "VCB4", ids[4], ids[4] );
      Check<NestedCheckForm>( "rdBtnNestedCheck", form => {
        DataGridView master = Field<DataGridView>( form, "gridMaster" ), detail = Field<DataGridView>( form, "gridDetail" );
        DataSet ds = (DataSet)master.DataSource;
        Assert.Equal( new[] { "VCD" }, Rows( ds.Tables[0], "物料代码" ).Where( n => n.StartsWith( "VC" ) ) );
        Assert.Equal( "嵌套检查共找到 " + ds.Tables[0].Rows.Count + "条嵌套路径！", Field<Label>( form, "lblResultInfo" ).Text );
        master.CurrentCell = master.Rows[Rows( ds.Tables[0], "物料代码" ).ToList().IndexOf( "VCD" )].Cells[0];
        Assert.Equal( new[] { "0|VCD", "1|VCD" }, detail.Rows.Cast<DataGridViewRow>().Select( r => ( (DataRowView)r.DataBoundItem )["层次"] + "|" + ( (DataRowView)r.DataBoundItem )["物料代码"] ) );
      } );
      int gone = Item( "VCX" );
      Bom( "VCB5", ids[3], gone );
      ActiveRecordset.ExecuteNonQuery( "DELETE FROM item WHERE id = " + gone );
      Check<IntegrityCheckForm>( "rdBtnIntegrityCheck", form => {
        DataSet ds = (DataSet)Field<DataGridView>( form, "gridResult" ).DataSource;
        Assert.Equal( new[] { "VCB5|VCC|1|" + gone }, Rows( ds.Tables[0], "BOM单编号", "父项物料代码", "分录号", "子项物料内码" ).Where( r => r.StartsWith( "VC" ) ) );
      } );
    }

    /// <summary>Runs act, answering Yes to the questions it asks.</summary>
    static void Yes( Action act )
    {
      EventHandler yes = delegate {
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) box.DialogResult = DialogResult.Yes;
      };
      Application.Idle += yes;
      try { act(); } finally { Application.Idle -= yes; }
    }

    [Fact]
    public void TheCatalogueExplodesTheBomPickedAndDeletesIt()
    {
      ThreeBoms( "CT" );
      Run( "BOMDataCatalog" );
      SplitContainer split = (SplitContainer)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
      UserControl1 top = (UserControl1)split.Panel1.Controls[0], down = (UserControl1)split.Panel2.Controls[0];
      C1FlexGrid list = top.Grid;
      int row = Enumerable.Range( 1, list.Rows.Count - 1 ).Single( r => (string)list.GetData( r, "number" ) == "CTB3" );
      list.Select( row, 1 );
      string[] tree = Enumerable.Range( 1, down.Grid.Rows.Count - 1 ).Select( r => down.Grid.GetData( r, 0 ) + "|" + down.Grid.GetData( r, 1 ) + "|" + down.Grid.Rows[r].Node.Level ).ToArray();
      Assert.Equal( new[] { "0|CTP3|0", "1|CTP1|1", "2|CTC|2", "2|CTD|2" }, tree );

      Yes( () => top.DeleteRecord() );
      Assert.Equal( new string[0], Db.Rows( "SELECT id FROM ICBOM WHERE number = 'CTB3'" ) );
      Assert.Equal( new string[0], Db.Rows( "SELECT c.id FROM ICBOMChild c LEFT JOIN ICBOM b ON b.id = c.parent_id WHERE b.id IS NULL" ) );   // its lines with it
    }

    /// <summary>The wizard the menu item opens; steps set up by setup (with the wizard), then Next clicked to the end.</summary>
    internal static void Wizard<T>( string id, Action<T> setup, int nexts ) where T : Form
    {
      Run( id );
      T wizard = Application.OpenForms.OfType<T>().Last();
      try {
        setup( wizard );
        for ( int i = 0; i < nexts; i++ ) Ui.Find<Button>( wizard, "next" ).PerformClick();
      } finally { wizard.Close(); }
    }

    static string[] Lines( string p ) => Db.Rows( "SELECT b.number, i.number, c.qty FROM ICBOMChild c JOIN ICBOM b ON b.id = c.parent_id JOIN item i ON i.id = c.item_id WHERE b.number LIKE '" + p + "%' ORDER BY b.number, i.number" );

    /// <summary>The add wizard on the BOMs of p+P1 to p+P2 (the item range), adding the child with that quantity.</summary>
    static void AddWizard( string p, string child, decimal qty ) => Wizard<BomBatAddWizardForm>( "BomBatAddItem", w => {
      BomBatAddStep1 step = (BomBatAddStep1)w.GetStep( "BomBatAddStep1" );
      Field<RadioButton>( step, "rdBtnRangeItem" ).Checked = true;
      Set( step, "_strFirstItemNumber", p + "P1" );
      Set( step, "_strLastItemNumber", p + "P2" );
      Set( step, "_strNewAddItemNumber", child );
      Set( step, "_dQty", qty );
    }, 3 );

    [Fact]
    public void TheAddWizardAddsAChildToTwoBoms()
    {
      ThreeBoms( "BA" );
      HalfItem( "BAN" );
      Item( "BAR" );
      AddWizard( "BA", "BAN", 2m );
      Assert.Equal( new[] { "BAB1|BAC|1.0000", "BAB1|BAD|2.0000", "BAB1|BAN|2.0000", "BAB2|BAC|1.0000", "BAB2|BAN|2.0000", "BAB3|BAP1|1.0000" }, Lines( "BA" ) );
    }

    [Fact]
    public void TheAddWizardAddsAChildWithNoProductionUnitWithAuxiliaryQuantityNought()
    {
      ThreeBoms( "BZ" );
      Item( "BZN" );
      string[] messages = MasterDataTests.Messages( () => AddWizard( "BZ", "BZN", 3m ) );
      Assert.DoesNotContain( "Divide by zero error encountered.", messages );
      Assert.Equal( new[] { "BZB1|3.0000|0.0000", "BZB2|3.0000|0.0000" }, Db.Rows( "SELECT b.number, c.qty, c.auxQty FROM ICBOMChild c JOIN ICBOM b ON b.id = c.parent_id JOIN item i ON i.id = c.item_id WHERE i.number = 'BZN' ORDER BY b.number" ) );
    }

    [Fact]
    public void TheDeleteWizardDeletesAChildFromTwoBoms()
    {
      ThreeBoms( "BD" );
      Wizard<BomBatDelWizardForm>( "BomBatDelItem", w => {
        BomBatDelStep1 step = (BomBatDelStep1)w.GetStep( "BomBatDelStep1" );
        Field<RadioButton>( step, "rdBtnRangeItem" ).Checked = true;
        Set( step, "_strFirstItemNumber", "BDP1" );
        Set( step, "_strLastItemNumber", "BDP3" );
        Set( step, "_strDelItemNumber", "BDC" );
      }, 3 );
      Assert.Equal( new[] { "BDB1|BDD|2.0000", "BDB3|BDP1|1.0000" }, Lines( "BD" ) );
    }

    /// <summary>The replace wizard on the BOMs of p+P1 to p+P3, replacing p+C by p+R with quantity 3.</summary>
    static void ReplaceWizard( string p ) => Wizard<BomBatEditWizardForm>( "BomBatEdit", w => {
      BomBatEditStep1 step = (BomBatEditStep1)w.GetStep( "BomBatEditStep1" );
      Field<RadioButton>( step, "rdBtnRangeItem" ).Checked = true;
      Set( step, "_strFirstItemNumber", p + "P1" );
      Set( step, "_strLastItemNumber", p + "P3" );
      Set( step, "_strIsRepItemNumber", p + "C" );
      Set( step, "_strRepItemNumber", p + "R" );
      Set( step, "_dRepItemQty", 3m );
    }, 2 );

    [Fact]
    public void TheReplaceWizardReplacesAChildInTwoBoms()
    {
      ThreeBoms( "BE" );
      HalfItem( "BER" );
      ReplaceWizard( "BE" );
      Assert.Equal( new[] { "BEB1|BED|2.0000", "BEB1|BER|3.0000", "BEB2|BER|3.0000", "BEB3|BEP1|1.0000" }, Lines( "BE" ) );
    }

    [Fact]
    public void TheReplaceWizardGivesTheNewChildItsOwnProductionUnit()
    {
      ThreeBoms( "BU" );
      HalfItem( "BUR" );
      ReplaceWizard( "BU" );
      // auxQty 6 is 3 in BUR's production unit (coefficient 0.5): the line names that unit, not the one of the child replaced.
      Assert.Equal( new[] { "BUB1|6.0000|BUR|0.5000", "BUB2|6.0000|BUR|0.5000" }, Db.Rows( "SELECT b.number, c.auxQty, u.number, c.auxCoefficient FROM ICBOMChild c JOIN ICBOM b ON b.id = c.parent_id JOIN item i ON i.id = c.item_id LEFT JOIN measureUnit u ON u.id = c.auxUnit_id WHERE i.number = 'BUR' ORDER BY b.number" ) );
    }

    static void Tool( Control view, string name ) => view.Controls.OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == name ).PerformClick();

    [Fact]
    public void ABomCheckedOnItsCardIsUsedAndUnusedFromItsJournalThenUnchecked()
    {
      foreach ( string[] key in new[] { new[] { "Period.CurrentYear", DateTime.Today.Year.ToString() }, new[] { "Period.CurrentPeriod", DateTime.Today.Month.ToString() } } )
        ActiveRecordset.ExecuteNonQuery( "UPDATE config SET val = '" + key[1] + "' WHERE name = '" + key[0] + "'" );
      int item = Item( "CKP" );
      Run( "ICBOM" );
      CardView card = Assert.IsType<CardView>( WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control );
      Ui.Find<TextBox>( card, "TextboxNumber" ).Text = "CKB";
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      DropDownControl picker = (DropDownControl)card.Controls.Find( "item_id", true )[0];
      picker.EditValue = item;
      picker.DataBindings[0].WriteValue();
      Assert.True( card.SaveRecord() );
      Tool( card, "ToolStripCheckBill" );
      Assert.Equal( new[] { "CK|1|False" }, Db.Rows( "SELECT status, FStatus, useStatus FROM ICBOM WHERE number = 'CKB'" ) );
      // 基础资料 > BOM > BOM单序时簿: the BOM's row selected, 使用 (which needs the check's FStatus 1), then 反使用.
      foreach ( string[] step in new[] { new[] { "ButtonUse", "True" }, new[] { "ButtonUnUse", "False" } } ) {
        Run( "icbomList" );
        Journal list = Assert.IsType<Journal>( WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control );
        list.Grid.Select( Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Single( r => (string)list.Grid[r, "number"] == "CKB" ), 0 );
        Yes( () => Tool( list, step[0] ) );
        Assert.Equal( new[] { "CK|1|" + step[1] }, Db.Rows( "SELECT status, FStatus, useStatus FROM ICBOM WHERE number = 'CKB'" ) );
      }
      Tool( card, "ToolStripUnCheckBill" );
      Assert.Equal( new[] { "OP|0|False" }, Db.Rows( "SELECT status, FStatus, useStatus FROM ICBOM WHERE number = 'CKB'" ) );
    }

    [Fact]
    public void TheCardsItemBoxEmptiedListsAllItemsAgain()
    {
      Item( "PKA" ); Item( "PKB" );
      Run( "ICBOM" );
      DropDownControl picker = (DropDownControl)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control.Controls.Find( "item_id", true )[0];
      MasterDataTests.Pick( picker, "PKA" );
      picker.OpenDropDown();   // the list searched by the picked name: PKA alone
      picker.DropDownForm.CloseDropDown();
      picker.Value = null;     // the box emptied (Backspace), as 保存新增 leaves it
      MasterDataTests.Pick( picker, "PKB" );
      Assert.Equal( "物料PKB", picker.Text );
    }
  }
}
