using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.Kernel;
using IxmeTor.ConfigWizard;
using Xunit;

namespace Enterprise.Tests.ConfigWizard
{
  // 005's database-folder picker (RemoteDBDir, "..." on the wizard's database-folder page) for a server named as remote:
  // the database machine's folders (here this machine's), a level loaded as the level above it is expanded.
  [Collection( "Kernel" )]
  public class FolderPickerTests
  {
    static void Key( TreeView tree, Keys key ) =>
      typeof( Control ).GetMethod( "OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( tree, new object[] { new KeyEventArgs( key ) } );

    [Fact]
    public void ASecondLevelFolderIsPickedByExpandingTheTreeWithTheKeyboard()
    {
      string folder = Path.Combine( Path.GetTempPath(), "fp" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 ) );
      Directory.CreateDirectory( Path.Combine( folder, "data" ) );
      var properties = new Properties();
      properties.Set( "SqlConnectionString", "Data Source=127.0.0.1,3306;Initial Catalog=master;User ID=sa" );
      var root = new SetDBRoot { CustomizationObject = properties };
      var host = new Form();
      host.Controls.Add( root );
      host.Show();
      try {
        // "/:" chosen and Right: its folders show; "tmp" chosen and Right: the new folder shows under it, with its own plus.
        var pick = new Modal<RemoteDBDir>( d => {
          TreeView tree = d.Controls.OfType<TreeView>().Single();
          tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single( n => n.Text == "/:" );
          Key( tree, Keys.Right );
          tree.SelectedNode = tree.SelectedNode.Nodes.Cast<TreeNode>().Single( n => n.Text == "tmp" );
          Key( tree, Keys.Right );
          tree.SelectedNode = tree.SelectedNode.Nodes.Cast<TreeNode>().Single( n => n.Text == Path.GetFileName( folder ) );
          Assert.Equal( new[] { "data" }, tree.SelectedNode.Nodes.Cast<TreeNode>().Select( n => n.Text ) );
          d.Controls.OfType<Button>().Single( b => b.Name == "OK" ).PerformClick();
        } );
        root.Controls.OfType<Button>().Single( b => b.Name == "getDBRoot" ).PerformClick();
        pick.Check();
        Assert.Equal( "/:\\tmp\\" + Path.GetFileName( folder ), root.Controls.OfType<TextBox>().Single( t => t.Name == "databaseRoot" ).Text );
      } finally {
        host.Close();
        Directory.Delete( folder, true );
      }
    }
  }
}
