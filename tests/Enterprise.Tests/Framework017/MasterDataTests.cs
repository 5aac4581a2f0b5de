using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017 J043-J046, J052, J030: the 基础资料 catalogues of 017.basedata.addin: categories (tree menu), records through
  // the editor form (numbers unique), a category holding records kept; 辅助资料 entries in their kind; price lists.
  [Collection( "Kernel" )]
  public class MasterDataTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public MasterDataTests( Database.AccountSetTests.AccountSet accountSet )
    {
      Assert.Null( Client.LoginDialog.SignIn( accountSet.Number, "admin", "admin" ) );
      foreach ( string[] file in new[] { new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/businessdataedit", "017.basedata.addin" }, new[] { "/Framework/Workbench/MainMenu/BaseData/BarcodeLabelDesigner", "035.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" } } )
        if ( AddInTree.GetTreeNode( file[0], false ) == null ) AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", file[1] ) );
      // 基础资料 (000) with 035's item beside 017.basedata.addin's, as the print-template test looks for them.
      bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
    }

    public void Dispose() { bench.Close(); }

    static Control Open( string id )
    {
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData", id ).PerformClick();
      return WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    static void Click( TreeView tree, TreeNode node, MouseButtons button )
    {
      tree.SelectedNode = node;
      typeof( TreeView ).GetMethod( "OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( tree, new object[] { new TreeNodeMouseClickEventArgs( node, button, 1, 0, 0 ) } );
    }

    static void Menu( Control catalog, string item, Action<Form> dialog = null )
    {
      ContextMenuStrip menu = (ContextMenuStrip)catalog.GetType().GetField( "CatalogContextMenu", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( catalog );
      menu.Close();
      if ( dialog == null ) { menu.Items[item].PerformClick(); return; }
      var modal = new Modal<CatalogEditForm>( dialog );
      menu.Items[item].PerformClick();
      modal.Check();
    }

    static Action<Form> Category( string number, string name ) => form => {
      Ui.Find<TextBox>( form, "txtCatalogNumber" ).Text = number;
      Ui.Find<TextBox>( form, "txtCatalogName" ).Text = name;
      Ui.Find<Button>( form, "btnOK" ).PerformClick();
    };

    static ToolStripItem Button( Control owner, string name ) => owner.Controls.OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == name );

    static System.Collections.Generic.IEnumerable<Control> All( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( All( x ) ) );

    static string[] Rows( string sql ) => ActiveRecordset.ExecuteDataSet( sql ).Tables[0].Rows.Cast<DataRow>().Select( r => string.Join( "|", r.ItemArray ) ).ToArray();

    /// <summary>New in the catalogue's tool bar opens the editor form of the category; the record typed is saved by its Save.</summary>
    void Add( Control catalog, string number, string name )
    {
      ToolStrip bar = catalog.Controls.Find( "toolStrip", true ).OfType<ToolStrip>().First();
      bar.Items["toolStripButtonNew"].PerformClick();
      BaseDataForm form = Application.OpenForms.OfType<BaseDataForm>().Last();
      try {
        form.Controls.Find( "TextboxNumber", true )[0].Text = number;
        form.Controls.Find( "TextboxName", true )[0].Text = name;
        form.ValidateChildren();   // as leaving the box does: the binding takes the text
        Assert.True( Button( form.ItemDetailControl, "toolStripButtonSave" ).Enabled );
        Button( form.ItemDetailControl, "toolStripButtonSave" ).PerformClick();
      } finally { form.Close(); }
    }

    [Fact]
    public void ItemCategoriesAndItemsFromTheBaseDataMenu()
    {
      Control catalog = Open( "Item" );
      Assert.IsType<BaseDataCatalog>( catalog );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      Assert.Equal( "所有物料", tree.Nodes[0].Text );

      // A category under the root and a sub-category under it (J044): the sub-category's number goes under its parent's.
      Click( tree, tree.Nodes[0], MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( "M1", "原料" ) );
      TreeNode raw = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
      Click( tree, raw, MouseButtons.Right );
      Menu( catalog, "NewCatalog", Category( "S1", "钢材" ) );
      Assert.Equal( new[] { "M1|原料|0|1", "M1.S1|钢材|" + raw.Tag + "|2" }, Rows( "SELECT number, name, parentID, level FROM itemGroup WHERE itemClass_id = 4 ORDER BY number" ) );

      // Two items in the sub-category; a number already there is refused (J030).
      TreeNode steel = raw.Nodes.Cast<TreeNode>().Single();
      Click( tree, steel, MouseButtons.Left );
      Add( catalog, "P01", "圆钢" );
      Add( catalog, "P02", "方钢" );
      Add( catalog, "P01", "重复" );
      Assert.Equal( new[] { "P01|圆钢|" + steel.Tag, "P02|方钢|" + steel.Tag }, Rows( "SELECT number, name, itemGroup_id FROM item ORDER BY number" ) );

      // The parent's list holds its sub-categories' items; a category holding items is not deleted.
      Click( tree, raw, MouseButtons.Left );
      ItemCatalogList list = All( catalog ).OfType<ItemCatalogList>().Single( l => l.Parent != null && l.Item != null );
      Assert.Equal( 2, list.ListDataRowCount );
      Click( tree, steel, MouseButtons.Right );
      int boxes = 0;
      EventHandler yes = delegate {
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) { boxes++; box.DialogResult = DialogResult.Yes; }
      };
      Application.Idle += yes;
      try { Menu( catalog, "DeleteCatalog" ); } finally { Application.Idle -= yes; }
      Assert.Equal( 1, boxes );
      Assert.Equal( 2, Rows( "SELECT id FROM itemGroup WHERE itemClass_id = 4" ).Length );
      Assert.Same( raw, steel.Parent );
    }
  }
}
