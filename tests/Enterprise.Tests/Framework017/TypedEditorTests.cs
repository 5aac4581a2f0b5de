/*
 * Types into inspection and receipt cards keystroke by keystroke and checks the fields that
 * follow. It also clicks the arrow of a production task's split button. NewCard opens a journal
 * from the bill menu and presses its new button. Type sends WM_CHAR messages straight to a text
 * box's window procedure, so the card's key and text handlers run as they would for real typing.
 * The split-button test sends raw mouse messages to the tool strip to reach the arrow part.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using static Enterprise.Tests.Framework017.ProductionBillTests;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Xunit;

namespace Enterprise.Tests.Framework017
{
  // The inspection and receipt cards typed into as a user does, and the production tasks' split buttons.
  [Collection( "Kernel" )]
  public class TypedEditorTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public TypedEditorTests( Database.AccountSetTests.AccountSet accountSet ) { bench = Ui.Bench( accountSet.Number, AddIns ); }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>The journal of 供应链's menu item and its 新增.</summary>
    static T NewCard<T>( string list ) where T : Control
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", list ).PerformClick();
      Click( Ui.Active, "ButtonNew" );
      // IsType fails unless the active view is exactly the expected card type.
      return Assert.IsType<T>( Ui.Active );
    }

    /// <summary>Types the text over what the box shows, one WM_CHAR a key as the keyboard sends them.</summary>
    static void Type( TextBox box, string text )
    {
      box.Focus();
      // Selecting all first means the typed characters replace whatever the box shows.
      box.SelectAll();
      foreach ( char c in text ) Send( box, 0x0102, (IntPtr)c, IntPtr.Zero );
    }

    static void Send( Control c, int message, IntPtr w, IntPtr l ) =>
      typeof( Control ).GetMethod( "WndProc", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { Message.Create( c.Handle, message, w, l ) } );

    [Fact]
    public void AnInspectionsFailedCountFollowsThePassedCountAsItIsTyped()
    {
      QCBillCardView card = NewCard<QCBillCardView>( "qcpurList" );
      Type( Calc( card, "checkQty" ), "80" );
      Type( Calc( card, "passQty" ), "70" );
      // The failed count follows as 80 checked − 70 passed = 10.
      Assert.Equal( 10m, Calc( card, "notPassQty" ).Value );
      Type( Calc( card, "notPassQty" ), "8" );
      // Typing the failed count works the other way: 80 − 8 = 72 passed.
      Assert.Equal( 72m, Calc( card, "passQty" ).Value );
    }

    [Fact]
    public void AnInspectionsDateIsTakenOnceItIsTypedWhole()
    {
      QCBillCardView card = NewCard<QCBillCardView>( "qcpurList" );
      // Each character is sent separately, so partial dates such as "2026-1" pass through the box.
      // No message box may appear before the date is whole.
      Assert.Empty( Ui.Boxes( () => Type( Ui.Find<TextBox>( card, "TextboxDate" ), "2026-12-01" ) ) );
      Assert.Equal( new DateTime( 2026, 12, 1 ), card.DataSet.Tables["ICQCBill"].Rows[0]["bill_on"] );
    }

    [Fact]
    public void TheReceiptCardOpensWithoutAnError()
    {
      RPBillCardView card = NewCard<RPBillCardView>( "rpskdList" );
      Assert.Equal( "", Ui.Status );
      Type( Ui.Find<XSpinEdit>( card, "FAmount" ), "6" );
      // The received amount follows the typed amount.
      Assert.Equal( 6m, Ui.Find<XSpinEdit>( card, "FReceiveAmount" ).Value );
    }

    [Fact]
    public void AClickOnTheArrowOfTheTasksConfirmOpensItsListAndLeavesItOpen()
    {
      Exec( "INSERT INTO item (number, name, unit_id, secUnit_id, secCoefficient) VALUES ('T01', '支架', 1, 0, 0)" );
      // Inserts a task whose FStatus is 2, so the assert after the click can show that the arrow
      // did not change it.
      Exec( "INSERT INTO ICMO (number, bill_on, type, tranType, status, FStatus, checkStatus, children, rubric, cancellation, item_id, qty, auxQty) SELECT 'MO7', CURDATE(), 'ICMO', 85, 'OP', 2, 1, 0, 0, 0, id, 5, 5 FROM item WHERE number = 'T01'" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "icmoList" ).PerformClick();
      IcmoJournal journal = Assert.IsType<IcmoJournal>( Ui.Active );
      journal.Grid.Row = 1;
      var confirm = (ToolStripSplitButton)Ui.Item( journal, "ToolStripConfirm" );
      // Pressed and released on the arrow at the button's right edge.
      IntPtr arrow = (IntPtr)( ( confirm.Bounds.Y + confirm.Height / 2 ) << 16 | ( confirm.Bounds.Right - 4 ) );
      Assert.Empty( Ui.Boxes( () => {
        // WM_MOUSEMOVE, WM_LBUTTONDOWN with the left-button flag, then WM_LBUTTONUP, all at the
        // arrow, as a real click arrives.
        Send( confirm.Owner, 0x0200, IntPtr.Zero, arrow );
        Send( confirm.Owner, 0x0201, (IntPtr)1, arrow );
        Send( confirm.Owner, 0x0202, IntPtr.Zero, arrow );
        Application.DoEvents();
      } ) );
      // After the release the drop-down must still be open, and FStatus must still be 2 because
      // the arrow opens the list rather than running the confirm.
      Assert.True( confirm.DropDown.Visible );
      Assert.Equal( "2", Rows( "SELECT FStatus FROM ICMO WHERE number = 'MO7'" ).Single() );
      // 反确认 in the list puts the task back to planned.
      Click( journal, "ToolStripUnConfirm" );
      Assert.Equal( "1", Rows( "SELECT FStatus FROM ICMO WHERE number = 'MO7'" ).Single() );
    }
  }
}
