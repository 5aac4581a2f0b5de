/*
 * Checks that JsonLoader builds a Root user control from a small layout: properties on the root,
 * child controls under their named parents, an event bound by method name, and tool strip items.
 * The IoC container is set up from Ioc.config before any loader is made, and later tests in the
 * collection find it already set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Framework.Base.Gui.XmlForms;
using Framework.CommunicationContext;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // 017: a view's controls are built from its JSON layout by JsonLoader.
  [Collection( "Kernel" )]
  public class JsonLoaderTests
  {
    public JsonLoaderTests()
    {
      // Initialize runs only while the container is null, so tests sharing the Kernel collection
      // set it up once.
      if ( DefaultHttpApplication.Container == null )
        DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
    }

    /// <summary>
    /// SaveRecord has the name used in the Save button's events entry, and Saved counts its calls.
    /// </summary>
    public class Root : UserControl
    {
      public int Saved;
      public void SaveRecord( object sender, EventArgs e ) { Saved++; }
    }

    /// <summary>
    /// Colors are given as RGB arrays and sizes and points as objects; childs_property names the
    /// collection that children are added to, Controls for the panel and Items for the tool strip.
    /// </summary>
    const string View = @"{ propertys: { Text: '物料', Size: { Width: 400, Height: 300 } },
      controls: {
        Panel1: { class: 'Panel', childs_property: 'Controls', propertys: { Dock: 'Top', BackColor: [255, 0, 0] } },
        Number: { class: 'TextBox', parent: 'Panel1', propertys: { Location: { X: 10, Y: 5 }, Font: { Name: 'Tahoma', Size: 12 } } },
        Save: { class: 'Button', parent: 'Panel1', propertys: { Text: '保存' }, events: { Click: 'SaveRecord' } },
        Bar: { class: 'ToolStrip', childs_property: 'Items' },
        New: { class: 'ToolStripButton', parent: 'Bar', propertys: { Text: '新增' } } } }";

    [Fact]
    public void BuildsNamedControlsUnderTheirParentsWithPropertiesAndEvents()
    {
      Root root = new Root();
      JsonLoader loader = new JsonLoader( root );
      // The root is both the loader's owner and the object that receives the layout's top-level
      // propertys.
      loader.LoadObjectFromJson( root, View );

      Assert.Equal( "物料", root.Text );
      Assert.Equal( new Size( 400, 300 ), root.Size );
      Panel panel = loader.Get<Panel>( "Panel1" );
      Assert.Same( root, panel.Parent );
      Assert.Equal( Color.FromArgb( 255, 0, 0 ), panel.BackColor );
      TextBox number = (TextBox)loader.Get( "Number" );
      Assert.Same( panel, number.Parent );
      Assert.Equal( new Point( 10, 5 ), number.Location );
      Assert.Equal( 12f, number.Font.Size );
      ( (Button)loader.Get( "Save" ) ).PerformClick();
      Assert.Equal( 1, root.Saved );
      // Tool strip items are no controls: the loader finds them by name all the same.
      Assert.True( loader.Exist( "New" ) );
      Assert.Equal( "新增", ( (ToolStripItem)loader.Get( "New" ) ).Text );
      Assert.Same( loader.Get( "Bar" ), ( (ToolStripItem)loader.Get( "New" ) ).Owner );
    }
  }
}
