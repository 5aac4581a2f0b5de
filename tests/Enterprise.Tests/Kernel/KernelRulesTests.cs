/*
 * Checks the kernel's static services against temporary files: string parsing with resources and
 * properties, add-in loading and lookup, and saving and reloading properties. Each test creates
 * its own folder. The class is in the "Kernel" collection because these services are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.Kernel
{
  [Collection( "Kernel" )]
  public class KernelRulesTests
  {
    static string NewFolder()
    {
      // A GUID in the name keeps runs and tests from sharing files.
      string dir = Path.Combine( Path.GetTempPath(), "kernel-tests-" + Guid.NewGuid().ToString( "N" ) );
      Directory.CreateDirectory( dir );
      return dir;
    }

    [Fact]
    public void StringParserReplacesResourcesPropertiesAndCustomTags()
    {
      string dir = NewFolder();
      // A resource file of key=value lines, where lines starting with '#' are comments; the values
      // can hold ${...} tags of their own.
      File.WriteAllText( Path.Combine( dir, "Test.txt" ), "# comment\nTest.Delete=删除 ${Tag}\nTest.Hello=Hello ${UserName}\n" );
      ResourceService.InitializeService( dir );
      StringParser.PropertyObjects["UserName"] = "admin";
      StringParser.PropertyObjects["UserId"] = 7;

      // ${res:...} is replaced from the resources, and the tag inside the resource value is
      // replaced from PropertyObjects too.
      Assert.Equal( "Hello admin, id 7", StringParser.Parse( "${res:Test.Hello}, id ${UserId}" ) );
      Assert.Equal( "删除 red", StringParser.Parse( "${res:Test.Delete}", new string[,] { { "Tag", "red" } } ) );
      // Unresolved tags do not throw: a missing resource leaves its key, and an unknown tag stays
      // as written.
      Assert.Equal( "Test.Missing ${Unknown}", StringParser.Parse( "${res:Test.Missing} ${Unknown}" ) );
      // A missing bitmap yields a 24 × 24 image instead of null.
      Assert.Equal( new System.Drawing.Size( 24, 24 ), ResourceService.GetBitmap( "Icons.24x24.NoSuchImage" ).Size );
    }

    [Fact]
    public void AddInPathsKeepCodonOrderAttributesAndChildren()
    {
      string file = Path.Combine( NewFolder(), "Test.addin" );
      File.WriteAllText( file, @"<AddIn>
  <Path name='/Tests/Items'>
    <Class id='b' class='System.Text.StringBuilder' point='3' />
    <String id='a' text='Excel (*.xls)|*.xls'>
      <String id='child' text='inner' />
    </String>
  </Path>
</AddIn>" );
      AddInTree.Load( file );

      // Codons keep the order of the file, whatever their point attribute.
      Assert.Equal( new object[] { "b", "a" }, AddInTree.GetTreeNode( "/Tests/Items" ).Codons.Select( c => (object)c.Id ).ToArray() );
      var items = AddInTree.BuildItems( "/Tests/Items", null, true );
      Assert.IsType<System.Text.StringBuilder>( items[0] );
      Assert.Equal( "Excel (*.xls)|*.xls", items[1] );
      Codon codon = AddInTree.GetTreeNode( "/Tests/Items" ).Codons[0];
      // Get converts the attribute text to the type of the default, here int.
      Assert.Equal( 3, codon.Properties.Get( "point", 0 ) );
      Assert.Equal( "inner", AddInTree.BuildItem( "/Tests/Items/a/child", null ) );
      // With false, BuildItems returns an empty list for a missing path, while GetTreeNode without
      // that flag throws.
      Assert.Empty( AddInTree.BuildItems( "/Tests/None", null, false ) );
      Assert.Throws<System.Collections.Generic.KeyNotFoundException>( () => AddInTree.GetTreeNode( "/Tests/None" ) );
    }

    [Fact]
    public void PropertiesAreSavedAndReadBack()
    {
      string dir = NewFolder();
      PropertyService.InitializeService( dir, "Test" );
      Properties nested = PropertyService.Get( "controllers", new Properties() );
      nested.Set( "Port", 8080 );
      nested.Set( "Install", true );
      PropertyService.Set( "Name", "demo" );
      PropertyService.Save();

      // Initializing again re-reads the saved file, so the values below come from disk.
      PropertyService.InitializeService( dir, "Test" );
      Properties read = PropertyService.Get( "controllers", new Properties() );
      Assert.Equal( 8080, read.Get( "Port", 0 ) );
      Assert.True( read.Get( "Install", false ) );
      Assert.Equal( "demo", PropertyService.Get( "Name", "" ) );
      Assert.Equal( dir, PropertyService.DataDirectory );
    }
  }
}
