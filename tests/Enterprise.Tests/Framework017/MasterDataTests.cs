/*
 * Drives the 017 base-data catalogues through their own WinForms controls on one signed-in account
 * set, then checks the rows they write through Db's Rows and Exec. The constructor signs in, loads
 * each add-in file whose tree path is still missing, and builds and shows the workbench; Dispose
 * closes it. A test opens a catalogue from the main menu (Open), clicks tree nodes and
 * context-menu items by reflection (Click, Menu), fills editor forms (Add, Pick, Enter), and reads
 * status-bar texts (Messages). A dialog is handled by creating a Modal for its form type, with the
 * steps to take in it, before the click that shows it, and calling Check after that click; message
 * boxes are answered by Ui.Boxes or by Application.Idle handlers. The tests share one account set,
 * so each keeps to its own record numbers.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Rails.Gui.Controls;
using Framework.Rails.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017: the 基础资料 catalogues of 017.basedata.addin: categories (tree
  // menu), records through the editor form (numbers unique, pickers), a category holding records kept, batch modify, the
  // list filtered and exported; 辅助资料 entries in their kind; price lists. The tests share one account set: each keeps
  // to its own numbers.
  [Collection( "Kernel" )]
  public class MasterDataTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    /// <summary>
    /// The workbench's main form. xUnit builds a new instance for each test, so it is created and
    /// shown by the constructor and closed by Dispose around every test.
    /// </summary>
    readonly Form bench;

    public MasterDataTests( Database.AccountSetTests.AccountSet accountSet )
    {
      // SignIn must return null. Any other result fails the test before an add-in is loaded.
      Assert.Null( Client.LoginDialog.SignIn( accountSet.Number, "admin", "admin" ) );
      AddInTreeNode menu = AddInTree.GetTreeNode( "/Framework/Workbench/MainMenu", false );
      // This runs only when the main menu exists but has no BaseData codon. If the menu path is
      // missing altogether, nothing is added here and the loop below loads 000.Enterprise.addin
      // for it.
      if ( menu != null && !menu.Codons.Exists( c => c.Id == "BaseData" ) ) {
        // A main menu without 基础资料 (another test's): only the 基础资料 item is added to it.
        string file = Path.GetTempFileName();
        // The one-item add-in is written to a temporary file because AddInTree.Load takes a file
        // path. The file is deleted once Load has read it.
        File.WriteAllText( file, "<AddIn><Path name='/Framework/Workbench/MainMenu'><MenuItem id='BaseData' label='${res:MainWindow.Menu.BaseData}' /></Path></AddIn>" );
        AddInTree.Load( file );
        File.Delete( file );
      }
      // Each pair is a tree path and the add-in file that provides it. A file is loaded from the
      // AddIns folder beside the test assembly only while its path is absent, so a tree already
      // filled by an earlier test is not loaded into twice. The pairs are loaded in this order, so
      // 000's main menu comes before the files whose paths hang below it.
      foreach ( string[] file in new[] { new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/businessdataedit", "017.basedata.addin" }, new[] { "/Framework/Workbench/MainMenu/BaseData/BarcodeLabelDesigner", "035.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } } )
        if ( AddInTree.GetTreeNode( file[0], false ) == null ) AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", file[1] ) );
      // 基础资料 (000) with 035's item beside 017.basedata.addin's, as the print-template test looks for them.
      bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>
    /// Clicks the 基础资料 menu item of that id and returns the control of whichever view is active
    /// afterwards. This relies on the click opening or activating the view before it returns.
    /// </summary>
    internal static Control Open( string id )
    {
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData", id ).PerformClick();
      return WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    /// <summary>
    /// The node is selected before the protected OnNodeMouseClick is raised, so the catalogue's
    /// handler finds it both selected and clicked. A right click is what the tests make before Menu
    /// uses the context menu; a left click lists the node's records.
    /// </summary>
    internal static void Click( TreeView tree, TreeNode node, MouseButtons button )
    {
      tree.SelectedNode = node;
      typeof( TreeView ).GetMethod( "OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( tree, new object[] { new TreeNodeMouseClickEventArgs( node, button, 1, 0, 0 ) } );
    }

    static void Menu( Control catalog, string item, Action<Form> dialog = null )
    {
      // The context menu is read from the view's private CatalogContextMenu field, because the
      // right click is only simulated and never shows it on screen.
      ContextMenuStrip menu = (ContextMenuStrip)catalog.GetType().GetField( "CatalogContextMenu", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( catalog );
      menu.Close();
      // With no dialog steps, the item is simply clicked. Otherwise the CatalogEditForm handler is
      // set up before the click and checked after it.
      if ( dialog == null ) { menu.Items[item].PerformClick(); return; }
      var modal = new Modal<CatalogEditForm>( dialog );
      menu.Items[item].PerformClick();
      modal.Check();
    }

    /// <summary>
    /// Dialog steps for CatalogEditForm: the number and name are typed, then OK is clicked. Menu
    /// uses them for both NewCatalog and ModifyCatalog.
    /// </summary>
    static Action<Form> Category( string number, string name ) => form => {
      Ui.Find<TextBox>( form, "txtCatalogNumber" ).Text = number;
      Ui.Find<TextBox>( form, "txtCatalogName" ).Text = name;
      Ui.Find<Button>( form, "btnOK" ).PerformClick();
    };

    /// <summary>
    /// Searches only the tool strips that are direct children of owner. Single throws when no item,
    /// or more than one, has that name.
    /// </summary>
    internal static ToolStripItem Button( Control owner, string name ) => owner.Controls.OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == name );

    /// <summary>
    /// Lists c's descendants depth first, each control followed by its own children. c itself is
    /// not included.
    /// </summary>
    internal static System.Collections.Generic.IEnumerable<Control> All( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( All( x ) ) );


    /// <summary>New in the catalogue's tool bar opens the editor form of the category; the record typed is saved by its Save.</summary>
    internal static void Add( Control catalog, string number, string name ) => Add( catalog, form => { }, "TextboxNumber", number, "TextboxName", name );

    /// <summary>New in the catalogue's tool bar, then the boxes named get their texts, pick does the rest, Save.</summary>
    internal static void Add( Control catalog, Action<BaseDataForm> pick, params string[] boxes )
    {
      // The first control named toolStrip found anywhere below the catalogue is taken as its tool
      // bar.
      ToolStrip bar = catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First();
      bar.Items["toolStripButtonNew"].PerformClick();
      // The editor the New click opened is taken to be the last BaseDataForm in
      // Application.OpenForms, so the form must be shown modelessly and be the newest one.
      BaseDataForm form = Application.OpenForms.OfType<BaseDataForm>().Last();
      try {
        // boxes holds pairs of name and text; for ("TextboxNumber", "P01", "TextboxName", "圆钢")
        // two boxes are set. Only the first control found for each name gets the text, and an odd
        // count throws when the missing text is read.
        for ( int i = 0; i < boxes.Length; i += 2 ) form.Controls.Find( boxes[i], true )[0].Text = boxes[i + 1];
        form.ValidateChildren();   // as leaving the box does: the binding takes the text
        pick( form );
        // A disabled ToolStripItem ignores PerformClick. Without this check, a refused or
        // unchanged record would pass silently instead of failing here.
        Assert.True( Button( form.ItemDetailControl, "toolStripButtonSave" ).Enabled );
        Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
      } finally { form.Close(); }
    }

    /// <summary>The status bar's messages while the action runs.</summary>
    internal static string[] Messages( Action run )
    {
      var texts = new System.Collections.Generic.List<string>();
      // StatusBarService keeps its label in a private static field. Every TextChanged is recorded,
      // so a text set twice, or cleared, shows up in the array.
      ToolStripItem label = (ToolStripItem)typeof( StatusBarService ).GetField( "label", BindingFlags.NonPublic | BindingFlags.Static ).GetValue( null );
      EventHandler changed = delegate { texts.Add( label.Text ); };
      label.TextChanged += changed;
      // The handler is removed in finally, so it stops recording even when run throws.
      try { run(); } finally { label.TextChanged -= changed; }
      return texts.ToArray();
    }

    /// <summary>The item catalogue with a category of that number holding the items given (number, name pairs), listed.</summary>
    internal static Control Items( string category, params string[] items )
    {
      // Builds a category under the root whose number and name are both the given text, then adds
      // the items to it. Items("B1", "B01", "长轴", "B02", "短轴") gives category B1 holding B01 and
      // B02.
      Control catalog = Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Click( tree, tree.Nodes[0], MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( category, category ) );
      // Category nodes are found by Name, which holds the category's number.
      TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == category );
      Click( tree, node, MouseButtons.Left );
      for ( int i = 0; i < items.Length; i += 2 ) Add( catalog, items[i], items[i + 1] );
      // The second left click reloads the list, so the items just added are shown in it.
      Click( tree, node, MouseButtons.Left );
      return catalog;
    }

    /// <summary>
    /// Picks the ItemCatalogList that is placed in a parent and has its Item set. Single fails if
    /// there is none or more than one.
    /// </summary>
    internal static ItemCatalogList List( Control catalog ) => All( catalog ).OfType<ItemCatalogList>().Single( l => l.Parent != null && l.Item != null );

    /// <summary>
    /// Raises the protected OnDoubleClick with no mouse input. On the list's grid this opens the
    /// selected row in the editor, which the tests catch with a Modal for BaseDataForm.
    /// </summary>
    static void DoubleClick( Control control ) => typeof( Control ).GetMethod( "OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( control, new object[] { EventArgs.Empty } );

    [Fact]
    public void ItemCategoriesAndItemsFromTheBaseDataMenu()
    {
      Control catalog = Open( "Item" );
      Assert.IsType<BaseDataCatalog>( catalog );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Assert.Equal( "所有物料", tree.Nodes[0].Text );

      // A category under the root and a sub-category under it: the sub-category's number goes under its parent's.
      Click( tree, tree.Nodes[0], MouseButtons.Right );
      // Categories are made from the context menu of a right-clicked node, so a new one goes under
      // the node clicked last.
      Menu( catalog, "NewCatalog", Category( "M1", "原料" ) );
      TreeNode raw = tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "M1" );
      Click( tree, raw, MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( "S1", "钢材" ) );
      // M1 is stored at level 1 with parentID 0. S1 becomes M1.S1 at level 2, with the M1 node's
      // Tag (its group id) as parentID.
      Assert.Equal( new[] { "M1|原料|0|1", "M1.S1|钢材|" + raw.Tag + "|2" }, Rows( "SELECT number, name, parentID, level FROM itemGroup WHERE itemClass_id = 4 AND number LIKE 'M1%' ORDER BY number" ) );

      // Two items in the sub-category; a number already there is refused.
      TreeNode steel = raw.Nodes.Cast<TreeNode>().Single();
      Click( tree, steel, MouseButtons.Left );
      Add( catalog, "P01", "圆钢" );
      Add( catalog, "P02", "方钢" );
      // This repeats P01 with a new name. The query below shows that it was not stored and that
      // the first P01 kept its name.
      Add( catalog, "P01", "重复" );
      Assert.Equal( new[] { "P01|圆钢|" + steel.Tag, "P02|方钢|" + steel.Tag }, Rows( "SELECT number, name, itemGroup_id FROM item WHERE number LIKE 'P0%' ORDER BY number" ) );

      // The parent's list holds its sub-categories' items; a category holding items is not deleted.
      Click( tree, raw, MouseButtons.Left );
      ItemCatalogList list = All( catalog ).OfType<ItemCatalogList>().Single( l => l.Parent != null && l.Item != null );
      // Both items sit in S1, yet M1's list counts them, because a category's list includes its
      // sub-categories' items.
      Assert.Equal( 2, list.ListDataRowCount );
      Click( tree, steel, MouseButtons.Right );
      int boxes = 0;
      // Each idle pass answers every visible message box with Yes and counts it. The count of 1
      // below shows the delete asked once.
      EventHandler yes = delegate {
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) { boxes++; box.DialogResult = DialogResult.Yes; }
      };
      Application.Idle += yes;
      try { Menu( catalog, "DeleteCatalog" ); } finally { Application.Idle -= yes; }
      Assert.Equal( 1, boxes );
      // Both groups still exist after the Yes, and the tree still shows S1 under M1.
      Assert.Equal( 2, Rows( "SELECT id FROM itemGroup WHERE itemClass_id = 4 AND number LIKE 'M1%'" ).Length );
      Assert.Same( raw, steel.Parent );
    }

    // A sub-category added under the category at the top of the scrolled tree goes under its parent's full name.
    [Fact]
    public void ASubCategoryOfTheTopCategoryOfAScrolledTreeTakesItsParentsFullName()
    {
      Control catalog = Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      // Categories K0, K1, … are added until their rows would fill twice the tree's client height.
      // With an ItemHeight of 16 and a height of 200, the loop stops at 25 children. This leaves
      // K0 able to scroll to the top while the root is out of view.
      for ( int i = 0; tree.Nodes[0].Nodes.Count * tree.ItemHeight < 2 * tree.ClientSize.Height; i++ ) {
        Click( tree, tree.Nodes[0], MouseButtons.Right );
        Menu( catalog, "NewCatalog", Category( "K" + i, "大类" + i ) );
      }
      TreeNode top = tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "K0" );
      tree.TopNode = top;
      // Checks that the tree took K0 as its top node; otherwise the test would not cover a
      // scrolled tree.
      Assert.Same( top, tree.TopNode );
      Click( tree, top, MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( "J1", "小类" ) );
      // The expected full name is the parent's name, "_", then the child's own name.
      Assert.Equal( new[] { "大类0_小类" }, Rows( "SELECT fullName FROM itemGroup WHERE itemClass_id = 4 AND number = 'K0.J1'" ) );   // was _小类, the top node taken for the root
    }

    [Fact]
    public void ARenamedSubCategoryKeepsItsOwnNameUnderItsFullName()
    {
      Control catalog = Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Click( tree, tree.Nodes[0], MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( "R1", "原料" ) );
      TreeNode raw = tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "R1" );
      Click( tree, raw, MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( "T1", "钢材" ) );
      TreeNode steel = raw.Nodes.Cast<TreeNode>().Single();
      Click( tree, steel, MouseButtons.Right );
      // ModifyCatalog keeps T1 and renames it. Its full number keeps R1's prefix, and its node
      // text becomes number(name).
      Menu( catalog, "ModifyCatalog", Category( "T1", "铜材" ) );
      Assert.Equal( new[] { "R1.T1|铜材|原料_铜材" }, Rows( "SELECT number, name, fullName FROM itemGroup WHERE itemClass_id = 4 AND number LIKE 'R1.%'" ) );
      Assert.Equal( "R1.T1(铜材)", steel.Text );
    }

    [Fact]
    public void BatchModifyMovesTwoItemsToAnotherCategoryAndSetsTheirSupplier()
    {
      // B2 is made first and left empty as the move's target. B1 is made second, so its list is
      // the one shown.
      Control other = Items( "B2" );
      Control catalog = Items( "B1", "B01", "长轴", "B02", "短轴" );
      var suppliers = new ActiveRecordset( "supplier" );
      DataRow supplier = suppliers.New();
      supplier["number"] = "S01"; supplier["name"] = "华东钢厂";
      // The supplier is saved through ActiveRecordset, which fills supplier["id"] for the
      // comparison below.
      suppliers.Add( supplier );
      suppliers.Save();
      ItemCatalogList list = List( catalog );
      // Rows 1 and 2 are the two items, since row 0 holds the captions. Every column is selected.
      list.Grid.Select( 1, 0, 2, list.Grid.Cols.Count - 1, true );

      // 来源供应商: a supplier picked from the dialog's list.
      Modify( catalog, "来源供应商", "S01" );
      // The same id appears twice because both selected items got the supplier.
      Assert.Equal( new[] { supplier["id"] + "", supplier["id"] + "" }, Rows( "SELECT srSupply_id FROM item WHERE number LIKE 'B0%'" ) );
      // 类别: the items move to the category picked, their full numbers and names follow it.
      List( catalog ).Grid.Select( 1, 0, 2, list.Grid.Cols.Count - 1, true );
      Modify( catalog, "类别", "B2" );
      // The full number follows the new category (B2.B01), and the full name uses the category's
      // name, which Items also set to B2.
      Assert.Equal( new[] { "B2.B01|B2_长轴", "B2.B02|B2_短轴" }, Rows( "SELECT fullNumber, fullName FROM item WHERE number LIKE 'B0%' ORDER BY number" ) );
      Assert.Equal( 2, Rows( "SELECT i.id FROM item i JOIN itemGroup g ON g.id = i.itemGroup_id WHERE g.number = 'B2' AND i.number LIKE 'B0%'" ).Length );
    }

    /// <summary>批改 of the selected items: the field chosen, its value picked by number from the dialog's list, OK confirmed.</summary>
    static void Modify( Control catalog, string field, string number )
    {
      ToolStripItem batch = catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["BtnBatchModify"];
      // BtnBatchModify must be enabled, since PerformClick on a disabled item does nothing.
      Assert.True( batch.Enabled );
      Assert.Equal( 2, List( catalog ).SelectedIds.Count );
      string[] told = null;
      var modal = new Modal<BasicDataBatchModifyForm>( form => {
        Ui.Find<ComboBox>( form, "cmbBoxFieldList" ).SelectedItem = field;
        TextBox value = Ui.Find<TextBox>( form, "txtBoxNewVal" );
        // The value box's protected OnClick is raised, after which listViewSelVal must hold
        // exactly one entry with the number.
        typeof( Control ).GetMethod( "OnClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( value, new object[] { EventArgs.Empty } );
        System.Windows.Forms.ListView picks = Ui.Find<System.Windows.Forms.ListView>( form, "listViewSelVal" );
        picks.Items.Cast<ListViewItem>().Single( i => i.Text == number ).Selected = true;
        // Ui.Boxes returns the texts of the boxes shown while OK runs. They must be the
        // confirmation and then the success message, in that order.
        told = Ui.Boxes( () => Ui.Find<Button>( form, "btnOK" ).PerformClick() );
        Assert.Equal( DialogResult.OK, form.DialogResult );
      } );
      batch.PerformClick();
      modal.Check();
      Assert.Equal( new[] { "确定是否批量修改所选中的物料?", "全部数据修改成功！" }, told );
    }

    [Fact]
    public void TheItemListIsFilteredAndExportedToAFile()
    {
      Control catalog = Items( "F1", "F01", "齿轮", "F02", "链条" );
      ToolStrip bar = catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First();

      // 过滤 opens 014's filter dialog over the list's dataset; its condition narrows the list.
      var filter = new Modal<Framework.Filter.FilterDialog>( dialog => {
        // DefaultFilterPanel must be the dialog's only panel of that type, and its gridWhere
        // source a DataTable.
        var panel = dialog.Controls.OfType<Framework.Filter.Generic.DefaultFilterPanel>().Single();
        var rows = (DataTable)( (global::DevExpress.XtraGrid.GridControl)panel.Controls.Find( "gridWhere", true ).Single() ).DataSource;
        // The row's values are field, operator, value, conjunction and value type, so name = 链条
        // keeps only F02.
        rows.Rows.Add( "item.name", "=", "链条", "AND", "System.String" );
        ( (Button)dialog.AcceptButton ).PerformClick();
      } );
      bar.Items["toolStripButtonFilter"].PerformClick();
      filter.Check();
      ItemCatalogList list = List( catalog );
      // Row 0 holds captions, so rows 1 onward must hold F02 alone.
      Assert.Equal( new object[] { "F02" }, Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Select( r => list.Grid[r, "number"] ).ToArray() );

      // 引出 writes the list shown to the file chosen; opening it is declined.
      string file = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".xls" );
      EventHandler save = null;
      // The handler removes itself once it finds the dialog, so the file name is typed and Save
      // clicked just once.
      save = delegate {
        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault( f => f.Visible && f.GetType().Name == "DialogForm" );   // Mono's SaveFileDialog
        if ( dialog == null ) return;
        Application.Idle -= save;
        // The file-name box is taken as the first plain ComboBox with the editable DropDown style
        // in the dialog.
        All( dialog ).OfType<ComboBox>().First( c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof( ComboBox ) ).Text = file;
        All( dialog ).OfType<Button>().First( b => b.Text.Contains( "Save" ) ).PerformClick();
      };
      EventHandler no = delegate {
        // Every visible message box is answered No, which declines opening the exported file.
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) box.DialogResult = DialogResult.No;
      };
      Application.Idle += save;
      Application.Idle += no;
      // Both idle handlers are removed even if the export throws, so later tests do not answer
      // their boxes.
      try { bar.Items["toolStripButtonExport"].PerformClick(); } finally { Application.Idle -= save; Application.Idle -= no; }
      try {
        // The file is read as text only to find the item names in it, and it is deleted even when
        // an assert fails.
        string text = File.ReadAllText( file );
        Assert.Contains( "链条", text );
        Assert.DoesNotContain( "齿轮", text );
      } finally { File.Delete( file ); }
    }

    [Fact]
    public void AnItemOpenedFromTheListIsSavedWithItsChangeAndNewRecordsGoToItsCategory()
    {
      Control catalog = Items( "E1", "E01", "螺栓" );
      ItemCatalogList list = List( catalog );
      // Row 1, column 0 is the first item row, E01, which the double click opens.
      list.Grid.Select( 1, 0 );
      var modal = new Modal<BaseDataForm>( form => {
        // The opened card must show E01's number before its name is changed and saved.
        Assert.Equal( "E01", form.Controls.Find( "TextboxNumber", true )[0].Text );
        form.Controls.Find( "TextboxName", true )[0].Text = "六角螺栓";
        form.ValidateChildren();
        Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
        // The card's 新增 on the opened item makes one in the same category (was itemGroup_id 0).
        Button( form.ItemDetailControl, "toolStripButtonNew" ).PerformClick();
        form.Controls.Find( "TextboxNumber", true )[0].Text = "E02";
        form.ValidateChildren();
        Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
      } );
      DoubleClick( list.Grid );
      modal.Check();
      // Add takes the newest BaseDataForm, so the E01 card must be closed by then.
      Add( catalog, "E03", "弹垫" );   // the list's 新增 after an item was opened from it: a blank card (it had opened E01)
      // E02 was given only a number, so its name comes back empty. The LEFT JOIN returns items
      // even when no group row matches.
      Assert.Equal( new[] { "E01|六角螺栓|E1", "E02||E1", "E03|弹垫|E1" }, Rows( "SELECT i.number, i.name, g.number FROM item i LEFT JOIN itemGroup g ON g.id = i.itemGroup_id WHERE i.number LIKE 'E0%' ORDER BY i.number" ) );
    }

    [Fact]
    public void EachCatalogueOfTheMenuSavesANewRecord()
    {
      // Each pair is a menu id and the table its catalogue writes. Dept, for example, saves CDept
      // named 名Dept into department.
      foreach ( string[] c in new[] { new[] { "Dept", "department" }, new[] { "Cust", "organization" }, new[] { "Supplier", "supplier" },
        new[] { "Employee", "employee" }, new[] { "Stock", "stock" }, new[] { "Currency", "currency" } } ) {
        Control catalog = Open( c[0] );
        TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
        // The root is left-clicked first, because New with no category clicked only asks for one
        // (see the measure-unit test).
        Click( tree, tree.Nodes[0], MouseButtons.Left );
        Add( catalog, "C" + c[0], "名" + c[0] );
        Assert.Equal( new[] { "名" + c[0] }, Rows( "SELECT name FROM " + c[1] + " WHERE number = 'C" + c[0] + "'" ) );
      }
      Control numbering = Open( "Numbering" );
      TreeView root = (TreeView)numbering.Controls.Find( "treeView", true )[0];
      Click( root, root.Nodes[0], MouseButtons.Left );
      // The numbering card has type, name and prefix boxes instead of number and name.
      Add( numbering, form => { }, "TextboxType", "CNumbering", "TextboxName", "测试单", "TextboxPrefix", "CS" );
      Assert.Equal( new[] { "测试单|CS" }, Rows( "SELECT name, prefix FROM numbering WHERE type = 'CNumbering'" ) );
    }

    [Fact]
    public void AuxiliaryDataKeepsTwoEntriesOfOneKind()
    {
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData", "AuxBaseData" ).PerformClick();
      Control view = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
      ListBox kinds = All( view ).OfType<ListBox>().Single();
      // FindStringExact returns the item's index, or -1 when it is absent, which would clear the
      // selection.
      int area = kinds.FindStringExact( "地区" );
      kinds.SelectedIndex = area;
      CatalogList list = All( view ).OfType<CatalogList>().Single();
      FlexGrid grid = All( list ).OfType<FlexGrid>().Single();
      // A row entered in the grid's new-row template (its last row) takes the kind shown; Save keeps both.
      foreach ( string[] entry in new[] { new[] { "A1", "华东" }, new[] { "A2", "华南" } } ) {
        // The last grid row is the new-row template. Each entry typed into it becomes a row, so
        // the next entry's template is again the last row.
        int row = grid.Rows.Count - 1;
        grid.Select( row, 1 );
        grid[row, "number"] = entry[0];
        grid[row, "name"] = entry[1];
      }
      // The grid is focused before the workbench tool bar's Save is clicked.
      grid.Focus();
      Ui.MenuItem( "017.addin", "/Framework/Workbench/ToolBar/Record", "Save" ).PerformClick();
      // Both entries are stored under kind 2, the kind shown when they were typed.
      Assert.Equal( new[] { "A1|华东|2", "A2|华南|2" }, Rows( "SELECT number, name, subMesType_id FROM subMessage WHERE subMesType_id = 2 ORDER BY number" ) );
      kinds.SelectedIndex = kinds.FindStringExact( "物料属性" );   // the kind the BOM queries read: its seeded 特征类, 组装件
      // 物料属性 shows the caption row, its two seeded entries and the template.
      Assert.Equal( 4, grid.Rows.Count );
      kinds.SelectedIndex = area;
      Assert.Equal( 4, grid.Rows.Count );   // the caption row, the two entries, the new-row template
    }

    [Fact]
    public void DeleteOnAuxiliaryEntriesRemovesTheSelectedOnesButNotASystemEntry()
    {
      // Three entries of kind 4. Assertions below show that these are the rows 结算方式 lists.
      Exec( "INSERT INTO subMessage (subMesType_id, number, name) VALUES (4, 'D1', '现金'), (4, 'D2', '支票'), (4, 'D3', '汇票')" );
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData", "AuxBaseData" ).PerformClick();
      Control view = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
      ListBox kinds = All( view ).OfType<ListBox>().Single();
      kinds.SelectedIndex = kinds.FindStringExact( "结算方式" );
      FlexGrid grid = All( view ).OfType<CatalogList>().SelectMany( l => All( l ).OfType<FlexGrid>() ).Single();
      ToolStripItem delete = Ui.MenuItem( "017.addin", "/Framework/Workbench/ToolBar/Record", "Delete" );
      grid.Select( 1, 1 );
      grid.Focus();
      // 删除 asked nothing and removed nothing: CatalogList's DeleteRecord ended in the empty base one.
      Assert.Single( Ui.Boxes( () => delete.PerformClick() ) );
      // Only D1, the single row selected, was removed after the one box.
      Assert.Equal( new[] { "D2", "D3" }, Rows( "SELECT number FROM subMessage WHERE subMesType_id = 4 ORDER BY number" ) );
      // Rows 1 and 2, now D2 and D3, are selected together and both removed.
      grid.Select( 1, 1, 2, 1, true );
      Ui.Boxes( () => delete.PerformClick() );
      Assert.Empty( Rows( "SELECT number FROM subMessage WHERE subMesType_id = 4" ) );
      // A system entry (the seeded 物料属性 特征类) is named in a warning, nothing is asked, it stays.
      kinds.SelectedIndex = kinds.FindStringExact( "物料属性" );
      grid.Select( 1, 1 );
      string[] boxes = null;
      // Messages collects the status texts while Ui.Boxes records the boxes. The warning must name
      // 特征类, and no box may be shown.
      Assert.Contains( "特征类是系统预设对象，不能删除", Messages( () => boxes = Ui.Boxes( () => delete.PerformClick() ) ) );
      Assert.Empty( boxes );
      // Kind 210's two seeded entries both remain.
      Assert.Equal( new[] { "特征类", "组装件" }, Rows( "SELECT name FROM subMessage WHERE subMesType_id = 210 ORDER BY id" ) );
    }

    /// <summary>The row of that number in the drop-down's list is clicked, as the user picks it.</summary>
    internal static void Pick( DropDownControl picker, string number )
    {
      // Opens the drop-down, then selects in column 1 the one row whose number matches. Single
      // fails on none or duplicates. OnClick is then raised on the list, as a user's click would.
      picker.OpenDropDown();
      C1.Win.C1FlexGrid.C1FlexGrid list = picker.DropDownForm.Controls.OfType<C1.Win.C1FlexGrid.C1FlexGrid>().Single();
      list.Select( Enumerable.Range( 1, list.Rows.Count - 1 ).Single( r => (string)list.GetData( r, "number" ) == number ), 1 );
      typeof( Control ).GetMethod( "OnClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( list, new object[] { EventArgs.Empty } );
    }

    internal static void Enter( Control box, string text )
    {
      // The text is set before Return is sent, so the box's key handler looks up the typed text.
      // The tests show both a unit's number and its name being accepted.
      box.Text = text;
      typeof( Control ).GetMethod( "OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( box, new object[] { new KeyEventArgs( Keys.Return ) } );
    }

    [Fact]
    public void TheItemEditorPicksUnitsByNumberByNameAndFromTheDropDown()
    {
      var units = new ActiveRecordset( "measureUnit" );
      foreach ( string[] u in new[] { new[] { "KG", "千克" }, new[] { "TN", "吨" } } ) {
        DataRow unit = units.New();
        unit["number"] = u[0]; unit["name"] = u[1];
        units.Add( unit );
      }
      units.Save();
      // The ids are read as strings to match the pipe-joined rows below.
      string kg = Rows( "SELECT id FROM measureUnit WHERE number = 'KG'" )[0], tn = Rows( "SELECT id FROM measureUnit WHERE number = 'TN'" )[0];
      Control catalog = Items( "U1" );
      // 计量单位 by its number (XButtonEdit, Enter), 辅助单位 clicked in 016's drop-down list.
      Add( catalog, form => {
        Control unit = form.Controls.Find( "Unit", true )[0];
        bool typed = false;   // the typed text tells TextChanged's handlers
        unit.TextChanged += delegate { typed = true; };
        Enter( unit, "KG" );
        Assert.True( typed );
        // 辅助单位 is picked from the drop-down list rather than typed.
        Pick( (DropDownControl)form.Controls.Find( "SecUnit", true )[0], "TN" );
      }, "TextboxNumber", "U01", "TextboxName", "钢板" );
      // 计量单位 by its name.
      Add( catalog, form => Enter( form.Controls.Find( "Unit", true )[0], "吨" ), "TextboxNumber", "U02", "TextboxName", "钢管" );
      // U02 has no second unit, so its secUnit_id comes back empty.
      Assert.Equal( new[] { "U01|" + kg + "|" + tn, "U02|" + tn + "|" }, Rows( "SELECT number, unit_id, secUnit_id FROM item WHERE number LIKE 'U0%' ORDER BY number" ) );
    }

    [Fact]
    public void TheItemCardsBatchBoxIsStoredUntickedAsNoBatches()
    {
      // 批次管理 left unticked is no batches (was NULL, which the bills take as batches: a sales issue without one refused).
      Control catalog = Items( "BM" );
      Add( catalog, form => { }, "TextboxNumber", "BM01", "TextboxName", "铆钉" );
      Add( catalog, form => ( (CheckBox)form.Controls.Find( "CheckBatchManager", true )[0] ).Checked = true, "TextboxNumber", "BM02", "TextboxName", "钢锭" );
      // An unticked box is stored as False, and a ticked one as True.
      Assert.Equal( new[] { "BM01|False", "BM02|True" }, Rows( "SELECT number, batchManager FROM item WHERE number LIKE 'BM0%' ORDER BY number" ) );
    }

    [Fact]
    public void TheItemCardsUnitBoxShowsTheUnitReopenedAndAfterItsChangeIsSaved()
    {
      // 计量单位 showed nothing on a loaded item: the card's dataset gives the unit's number (its loadedfield).
      Exec( "INSERT INTO measureUnit (number, name) VALUES ('PCS', '件'), ('BOX', '箱')" );
      Control catalog = Items( "UB" );
      Add( catalog, form => Enter( form.Controls.Find( "Unit", true )[0], "PCS" ), "TextboxNumber", "UB01", "TextboxName", "垫圈" );
      ItemCatalogList list = List( catalog );
      list.Grid.Select( 1, 0 );
      var shown = new System.Collections.Generic.List<string>();
      var modal = new Modal<BaseDataForm>( form => {
        Control box = form.Controls.Find( "Unit", true )[0];
        // shown gets the box's text on opening and again after the save. It must read PCS and then
        // BOX.
        shown.Add( box.Text );
        Enter( box, "BOX" );
        Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
        shown.Add( box.Text );
      } );
      DoubleClick( list.Grid );
      modal.Check();
      Assert.Equal( new[] { "PCS", "BOX" }, shown );
      // The join shows that the stored unit is BOX.
      Assert.Equal( new[] { "BOX" }, Rows( "SELECT u.number FROM item i JOIN measureUnit u ON u.id = i.unit_id WHERE i.number = 'UB01'" ) );
    }

    [Fact]
    public void TheItemCardsSecondUnitShowsTheUnitReopened()
    {
      // 辅助单位 (016's drop-down) showed nothing on a loaded item: it reads the unit's name as secUnit_name, which the card's dataset lacked.
      Exec( "INSERT INTO measureUnit (number, name) VALUES ('SU1', '吨'), ('SU2', '卷')" );
      Control catalog = Items( "US" );
      Add( catalog, form => Pick( (DropDownControl)form.Controls.Find( "SecUnit", true )[0], "SU2" ), "TextboxNumber", "US01", "TextboxName", "钢卷" );
      ItemCatalogList list = List( catalog );
      list.Grid.Select( 1, 0 );
      string shown = null;
      // The second unit's box must show the unit's name, 卷, not its number.
      var modal = new Modal<BaseDataForm>( form => shown = form.Controls.Find( "SecUnit", true )[0].Text );
      DoubleClick( list.Grid );
      modal.Check();
      Assert.Equal( "卷", shown );
    }

    [Fact]
    public void ADuplicateDepartmentNumberIsRefusedWithItsMessage()
    {
      Control catalog = Open( "Dept" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Click( tree, tree.Nodes[0], MouseButtons.Left );
      Add( catalog, "D01", "销售部" );
      // The second D01 is refused with the numbered message, and the first department keeps its
      // name.
      Assert.Contains( "1.该部门代码已存在。", Messages( () => Add( catalog, "D01", "采购部" ) ) );
      Assert.Equal( new[] { "销售部" }, Rows( "SELECT name FROM department WHERE number = 'D01'" ) );
    }

    [Fact]
    public void NewBeforeACategoryIsClickedAsksForOne()
    {
      // The catalogue just opened, its tree untouched: its list has no category yet (was a NullReferenceException).
      Control catalog = Open( "MeasureUnit" );
      // The message must be the only status text set.
      Assert.Equal( new[] { "请先选择类别，再新增！" }, Messages( () => catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick() ) );
    }

    [Fact]
    public void AnItemSavedWithNoNameIsDeletedFromTheList()
    {
      Control catalog = Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Click( tree, tree.Nodes[0], MouseButtons.Left );
      // The item is saved with a number only, so its name stays empty.
      Add( catalog, form => { }, "TextboxNumber", "N70" );
      // The root is clicked again so the list reloads and shows N70.
      Click( tree, tree.Nodes[0], MouseButtons.Left );
      ItemCatalogList list = List( catalog );
      list.Grid.Select( Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Single( r => (string)list.Grid[r, "number"] == "N70" ), 1 );
      // 删除 answered 是 ended in 'Specified cast is not valid.' in the status bar, the item kept.
      Ui.Boxes( catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonDelete"].PerformClick );
      // Ui.Boxes answers the delete's question, and the item row must be gone afterwards.
      Assert.Empty( Rows( "SELECT id FROM item WHERE number = 'N70'" ) );
    }

    [Fact]
    public void ADepartmentIsDeletedFromAListThatAlsoShowsAPresetOne()
    {
      Control catalog = Open( "Dept" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Click( tree, tree.Nodes[0], MouseButtons.Left );
      Add( catalog, "D71", "甲部" );
      Add( catalog, "D72", "乙部" );
      // D72 is marked systemic straight in the database, so the list shows a preset record beside
      // D71.
      Exec( "UPDATE department SET systemic = 1 WHERE number = 'D72'" );
      Click( tree, tree.Nodes[0], MouseButtons.Left );
      ItemCatalogList list = List( catalog );
      list.Grid.Select( Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Single( r => (string)list.Grid[r, "number"] == "D71" ), 1 );
      // The preset 乙部, not selected, was named in a warning and nothing was deleted.
      Ui.Boxes( catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonDelete"].PerformClick );
      // Only the selected D71 is deleted, and D72 stays.
      Assert.Equal( new[] { "D72" }, Rows( "SELECT number FROM department WHERE number IN ('D71', 'D72')" ) );
    }

    [Fact]
    public void AnEmptyCodeIsRefusedOnEachNewRecordOfTheItemCardAndOnTheSavedOne()
    {
      Control catalog = Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Click( tree, tree.Nodes[0], MouseButtons.Left );
      catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick();
      // The card is kept open across all three records and closed in finally, where the question
      // about unsaved changes is answered No.
      BaseDataForm form = Application.OpenForms.OfType<BaseDataForm>().Last();
      try {
        // A record saved with its code, then the card's 新增 twice, each record's 代码 left empty.
        foreach ( string name in new[] { "有代码", "无代码甲", "无代码乙" } ) {
          // 新增 over a refused record asks to save it (当前记录已修改…): 否.
          if ( name != "有代码" ) Ui.Boxes( Button( form.ItemDetailControl, "toolStripButtonNew" ).PerformClick, DialogResult.No );
          else form.Controls.Find( "TextboxNumber", true )[0].Text = "N37";
          form.Controls.Find( "TextboxName", true )[0].Text = name;
          form.ValidateChildren();
          Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
          // Only the first record goes on to have its saved code erased.
          if ( name != "有代码" ) continue;
          // The saved record's code erased is refused too (SQL Server refuses the UPDATE's NULL), the row kept.
          form.Controls.Find( "TextboxNumber", true )[0].Text = "";
          form.ValidateChildren();
          Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
        }
      } finally { Ui.Boxes( form.Close, DialogResult.No ); }
      // Only the record with code N37 is stored, and it keeps its number.
      Assert.Equal( new[] { "有代码|N37" }, Rows( "SELECT name, number FROM item WHERE name LIKE '%代码%'" ) );
    }

    [Fact]
    public void APurchasePriceIsAddedForAnItemAndASupplier()
    {
      foreach ( string table in new[] { "supplier", "item" } ) {
        var records = new ActiveRecordset( table );
        DataRow record = records.New();
        // The supplier and the item share the number J01, so each picker below selects J01 in its
        // own list.
        record["number"] = "J01"; record["name"] = table == "item" ? "法兰" : "北方机械";
        records.Add( record );
        records.Save();
      }
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData/PriceData", "POPriceData" ).PerformClick();
      Control catalog = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      // The price catalogue's tree lists suppliers under its root by number. Clicking J01 gives
      // the new price its supplier category.
      TreeNode supplier = tree.Nodes[0].Nodes.Cast<TreeNode>().Single( n => n.Name == "J01" );
      Click( tree, supplier, MouseButtons.Left );
      var modal = new Modal<BusinessDataForm>( form => {
        Pick( (DropDownControl)form.Controls.Find( "Sup", true )[0], "J01" );
        Pick( (DropDownControl)form.Controls.Find( "Item", true )[0], "J01" );
        form.Controls.Find( "Price", true )[0].Text = "12.5";
        form.ValidateChildren();
        Button( form.BusinessDataDetailControl, "toolStripButtonSave" ).PerformClick();
      } );
      // New opens the BusinessDataForm, whose steps pick the supplier and item, type the price and
      // save.
      catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First().Items["toolStripButtonNew"].PerformClick();
      modal.Check();
      // 12.5 comes back as 12.500000, the stored FPrice as Rows renders it.
      Assert.Equal( new[] { "北方机械|法兰|12.500000" }, Rows( "SELECT s.name, i.name, e.FPrice FROM t_SupplyEntry e JOIN supplier s ON s.id = e.FSupID JOIN item i ON i.id = e.FItemID" ) );
    }
  }
}
