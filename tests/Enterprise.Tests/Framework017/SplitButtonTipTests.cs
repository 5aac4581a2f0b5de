using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.Base.Gui;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // The add-in tool bars' split buttons: a click on the first item of the main tool bar's 新增 list.
  [Collection( "Kernel" )]
  public class SplitButtonTipTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public SplitButtonTipTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" } );
    }

    public void Dispose() { Ui.Close( bench ); }

    static T Field<T>( object o, string name ) => (T)o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );

    static void Send( Control c, int message, Point at ) =>
      typeof( Control ).GetMethod( "WndProc", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { Message.Create( c.Handle, message, message == 0x0201 ? (IntPtr)1 : IntPtr.Zero, (IntPtr)( at.Y << 16 | at.X ) ) } );

    [Fact]
    public void TheFirstItemOfNewsListTakesTheFirstClick()
    {
      var create = (ToolStripSplitButton)WorkbenchSingleton.Workbench.ToolBars.Single( b => b.Items.ContainsKey( "Save" ) ).Items["NewRecord"];
      string tip = create.ToolTipText;
      ToolStripItem first = create.DropDownItems[0];
      // The pointer comes onto the arrow, presses it, and takes its time (the tool bar's tips come after 500 ms) to the list.
      var arrow = new Point( create.Bounds.Right - 4, create.Bounds.Y + create.Height / 2 );
      Cursor.Position = create.Owner.PointToScreen( arrow );
      foreach ( int message in new[] { 0x0200, 0x0201, 0x0202 } ) Send( create.Owner, message, arrow );
      DateTime until = DateTime.Now.AddSeconds( 1.5 );
      while ( DateTime.Now < until ) { Application.DoEvents(); Thread.Sleep( 20 ); }
      Assert.True( create.DropDown.Visible );
      ToolTip tips = Field<ToolTip>( create.Owner, "tooltip_window" );
      Assert.False( tips != null && Field<Control>( tips, "tooltip_window" ).Visible, "a tip lies over the opened list" );
      var at = new Point( first.Bounds.X + 10, first.Bounds.Y + first.Height / 2 );
      foreach ( int message in new[] { 0x0200, 0x0201, 0x0202 } ) Send( create.DropDown, message, at );
      Application.DoEvents();
      // The item opened its view, which the button now repeats; closed, the button has its tip again.
      Assert.False( create.DropDown.Visible );
      Assert.Equal( first.Text, create.Text );
      Assert.NotNull( WorkbenchSingleton.Workbench.ActiveWorkbenchWindow );
      Assert.Equal( tip, create.ToolTipText );
    }
  }
}
