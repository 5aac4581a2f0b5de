/*
 * Drives the 033 message add-in through the workbench. The constructor signs in as admin on the
 * fixture's account set, loads the add-in only when its Message menu is missing, and shows the
 * workbench, which Dispose closes. Helpers click Message menu items by id, take the active view,
 * read a view's bound DataGridView as DataRows, and press keys or toolbar buttons. Send fills the
 * compose dialog through its address popup, so each test has a message with a unique subject to
 * look up afterwards, either in the views or through IMessageService directly.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Framework;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;
using IxmeTor.Message;
using Xunit;

namespace Enterprise.Tests.IxmeTorMessage
{
  // 033: internal messages on an account set, reached from the Message menu of the workbench.
  [Collection( "Kernel" )]
  public class MessageTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static IMessageService Messages => ServiceRepository.Instance.GetService<IMessageService>();
    readonly Form bench;

    public MessageTests( Database.AccountSetTests.AccountSet accountSet )
    {
      // SignIn returns null when the sign-in succeeds, and nothing else can run without it.
      Assert.Null( Client.LoginDialog.SignIn( accountSet.Number, "admin", "admin" ) );
      // Loading only when the menu node is missing keeps the add-in from being loaded twice across
      // tests in the same process.
      if ( AddInTree.GetTreeNode( "/Framework/Workbench/MainMenu/Message", false ) == null )
        AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", "033.addin" ) );
      bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
    }

    public void Dispose() { bench.Close(); }

    /// <summary>
    /// Items are looked up by their keys (Inbox, Sent, Deleted, Scheduler), not by their captions.
    /// </summary>
    static void Menu( string id ) => ( (ToolStripMenuItem)WorkbenchSingleton.Workbench.TopMenu.Items["Message"] ).DropDownItems[id].PerformClick();

    /// <summary>
    /// "as T" gives null when the active content is of another type, so a wrong view fails at its
    /// first use.
    /// </summary>
    static T Active<T>() where T : class => WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent as T;

    static DataGridView Grid( OutlookStyleView view ) => view.Control.Controls.OfType<DataGridView>().Single();

    /// <summary>
    /// Every grid row must be bound to a DataRowView, or the cast throws.
    /// </summary>
    static DataRow[] Rows( OutlookStyleView view ) => Grid( view ).Rows.Cast<DataGridViewRow>().Select( r => ( (DataRowView)r.DataBoundItem ).Row ).ToArray();

    static void Press( Control control, Keys key ) => typeof( Control ).GetMethod( "OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( control, new object[] { new KeyEventArgs( key ) } );

    /// <summary>
    /// Single fails when no toolbar item, or more than one, has that text.
    /// </summary>
    static void Tool( OutlookStyleView view, string text ) => view.Control.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single( i => i.Text == text ).PerformClick();

    /// <summary>Writes a message to admin in the dialog, choosing the address from the list the typed text brings up.</summary>
    static void Send( string subject )
    {
      // Shown modeless so the test can keep working with the dialog's controls. The using block
      // disposes it at the end.
      using ( MessageDialog dialog = new MessageDialog() ) {
        dialog.Show();
        // The boxes are taken in control order: recipient, subject, content.
        TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
        // Typing a prefix opens the popup with the matching users, and exactly one match is
        // expected.
        boxes[0].Text = "adm";
        var popup = dialog.Controls.OfType<global::DevExpress.XtraEditors.ListBoxControl>().Single();
        Assert.True( popup.Visible );
        Assert.Equal( 1, popup.ItemCount );
        Press( boxes[0], Keys.Down );   // stays on the only entry
        // Enter takes the highlighted entry and writes it as a quoted name and address followed by
        // "; ", then hides the popup.
        Press( boxes[0], Keys.Enter );
        Assert.Equal( "\"Administrator\" <admin@user.com>; ", boxes[0].Text );
        Assert.False( popup.Visible );
        boxes[1].Text = subject;
        boxes[2].Text = "内容 " + subject;
        dialog.Controls.OfType<Button>().Single( b => b.Text == "发送" ).PerformClick();
        // An OK result after the send button is pressed is how the dialog reports a completed
        // send.
        Assert.Equal( DialogResult.OK, dialog.DialogResult );
      }
    }

    [Fact]
    public void AMessageSentFromTheDialogIsInTheInboxOfItsRecipientAndInTheSentViewOfItsSender()
    {
      // The GUID suffix makes the subject unique, so Single finds this run's message among those
      // left by earlier runs.
      string subject = "J144 " + Guid.NewGuid().ToString( "N" );
      Send( subject );

      Menu( "Inbox" );
      OutlookStyleView inbox = Active<OutlookStyleView>();
      Assert.Equal( "已收到", inbox.TitleName );
      DataRow received = Rows( inbox ).Single( r => (string)r["subject"] == subject );
      // The recipient's copy has a positive id and the sender's copy checked below a negative one.
      // The sign tells the two copies apart in the same data.
      Assert.True( Convert.ToInt32( received["id"] ) > 0 );
      // Admin sent the message to itself, so owner and from are the same address.
      Assert.Equal( "admin@user.com", received["owner"] );
      Assert.Equal( "admin@user.com", received["from"] );
      Assert.Equal( "内容 " + subject, received["content"] );
      Assert.False( Convert.ToBoolean( received["readed"] ) );

      Menu( "Sent" );
      OutlookStyleView sent = Active<OutlookStyleView>();
      Assert.Equal( "已发送", sent.TitleName );
      Assert.True( Convert.ToInt32( Rows( sent ).Single( r => (string)r["subject"] == subject )["id"] ) < 0 );

      // An open folder is selected again, not opened twice.
      Menu( "Inbox" );
      Assert.Same( inbox, Active<OutlookStyleView>() );
      // Only the inbox and sent views exist. Opening the inbox a second time did not add a third.
      Assert.Equal( 2, WorkbenchSingleton.Workbench.ViewContentCollection.OfType<OutlookStyleView>().Count() );
    }

    [Fact]
    public void ReadingDeletingAndRestoringAMessageChangeItsStatus()
    {
      string subject = "status " + Guid.NewGuid().ToString( "N" );
      Send( subject );
      // The unread count is taken after Send, so it already includes the new message.
      int unread = Messages.GetMessageCount( "admin@user.com", MessageStatusType.MarkAsUnReaded );
      Menu( "Inbox" );
      OutlookStyleView inbox = Active<OutlookStyleView>();
      // Type is assigned again before the list is read, as is done after the restore below.
      inbox.Type = MessageCategory.Inbox;
      DataGridView grid = Grid( inbox );
      // The row is found by subject because its position depends on the other messages already in
      // the inbox.
      int index = Array.FindIndex( Rows( inbox ), r => (string)r["subject"] == subject );

      // Clicking the message shows it and marks it read; the list's own selection does not.
      grid.CurrentCell = grid.Rows[index].Cells[0];
      // Moving the current cell fills the preview text box but leaves the unread count unchanged.
      Assert.Equal( unread, Messages.GetMessageCount( "admin@user.com", MessageStatusType.MarkAsUnReaded ) );
      Assert.Contains( "内容 " + subject, inbox.Control.Controls.OfType<TextBox>().Single().Text );
      // A left single click on column 0 of the message's row, raised through the protected
      // handler. This is the path that marks the message read.
      typeof( DataGridView ).GetMethod( "OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance )
        .Invoke( grid, new object[] { new DataGridViewCellMouseEventArgs( 0, index, 1, 1, new MouseEventArgs( MouseButtons.Left, 1, 1, 1, 0 ) ) } );
      Assert.Equal( unread - 1, Messages.GetMessageCount( "admin@user.com", MessageStatusType.MarkAsUnReaded ) );
      // The toolbar command puts the message back to unread, restoring the count taken before.
      Tool( inbox, "标记为未读" );
      Assert.Equal( unread, Messages.GetMessageCount( "admin@user.com", MessageStatusType.MarkAsUnReaded ) );

      // Deleted, it leaves the inbox for the deleted folder; restored, it comes back.
      grid.Rows.Cast<DataGridViewRow>().Single( r => (string)( (DataRowView)r.DataBoundItem )["subject"] == subject ).Selected = true;
      // Deleting removes the message from the open inbox list at once.
      Tool( inbox, "删除" );
      Assert.DoesNotContain( Rows( inbox ), r => (string)r["subject"] == subject );
      Menu( "Deleted" );
      OutlookStyleView deleted = Active<OutlookStyleView>();
      Assert.Equal( "已删除", deleted.TitleName );
      DataGridView deletedGrid = Grid( deleted );
      // The selection is cleared first so only this message is restored, not a row the grid
      // selected when it loaded.
      deletedGrid.ClearSelection();
      deletedGrid.Rows.Cast<DataGridViewRow>().Single( r => (string)( (DataRowView)r.DataBoundItem )["subject"] == subject ).Selected = true;
      Tool( deleted, "恢复" );
      Assert.DoesNotContain( Rows( deleted ), r => (string)r["subject"] == subject );
      // Assigning Type again reloads the inbox so the restored message is listed.
      inbox.Type = MessageCategory.Inbox;
      Assert.Contains( Rows( inbox ), r => (string)r["subject"] == subject );
    }

    [Fact]
    public void TheCalendarOpensOnTodayInTheMonthView()
    {
      Menu( "Scheduler" );
      // The Scheduler menu opens an XSchedulerView whose control is the scheduler itself.
      XSchedulerView calendar = Active<XSchedulerView>();
      Assert.Equal( "日历", calendar.TitleName );
      var scheduler = Assert.IsType<global::DevExpress.XtraScheduler.SchedulerControl>( calendar.Control );
      Assert.Equal( DateTime.Today, scheduler.Start );
      Assert.Equal( global::DevExpress.XtraScheduler.SchedulerViewType.Month, scheduler.ActiveViewType );
      // A second click brings back the same calendar instead of opening another.
      Menu( "Scheduler" );
      Assert.Single( WorkbenchSingleton.Workbench.ViewContentCollection.OfType<XSchedulerView>() );
    }

    // A click on the arrows drawn around the title's month turns the month (only the title's outer thirds did).
    [Fact]
    public void TheCalendarsTitleArrowsTurnItsMonth()
    {
      Menu( "Scheduler" );
      var scheduler = (global::DevExpress.XtraScheduler.SchedulerControl)Active<XSchedulerView>().Control;
      // Start is set to today so the title's month, and so the positions of its arrows, are known.
      scheduler.Start = DateTime.Today;
      float half;
      using ( var g = scheduler.CreateGraphics() ) using ( var bold = new System.Drawing.Font( scheduler.Font, System.Drawing.FontStyle.Bold ) )
        half = g.MeasureString( "<    " + DateTime.Today.ToString( System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern ) + "    >", bold ).Width / 2;
      Action<float> click = x => typeof( Control ).GetMethod( "OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance )
        .Invoke( scheduler, new object[] { new MouseEventArgs( MouseButtons.Left, 1, (int)x, 10, 0 ) } );
      // 6 pixels in from the title's right end lands on ">". With a width of 800 and half equal to
      // 100, x is 894 at height 10.
      click( scheduler.Width / 2 + half - 6 );   // on ">"
      Assert.Equal( DateTime.Today.AddMonths( 1 ), scheduler.Start );
      // The same distance in from the left end lands on "<" and turns the month back to today's.
      click( scheduler.Width / 2 - half + 6 );   // on "<"
      Assert.Equal( DateTime.Today, scheduler.Start );
    }

    [Fact]
    public void TheAddressListComesBackAfterATypedRecipientMatchedNoUser()
    {
      using ( MessageDialog dialog = new MessageDialog() ) {
        dialog.Show();
        TextBox to = dialog.Controls.OfType<TextBox>().First();
        var popup = dialog.Controls.OfType<global::DevExpress.XtraEditors.ListBoxControl>().Single();
        // The first text shows the popup; the second matches no user and hides it.
        to.Text = "adm";
        to.Text = "admx";
        Assert.False( popup.Visible );
        // Going back to a matching prefix must show the popup again with its single entry.
        to.Text = "adm";
        Assert.True( popup.Visible );
        Assert.Equal( 1, popup.ItemCount );
      }
    }

    [Fact]
    public void AddressesNameUsersAndGroupsAndEachAddressInToGetsAnEntry()
    {
      // Sent to the address forms Item gives, the service makes one entry per address, owned by "number@…".
      string subject = "rules " + Guid.NewGuid().ToString( "N" );
      // The recipient text is in the form the dialog writes: one user address and one group
      // address, each quoted with its name.
      Messages.Send( new Framework.Service.Message( "admin@user.com", "\"Administrator\" <admin@user.com>; \"销售(组)\" <sale@group.com>", "", subject, "", "MS" ) );
      string where = "[subject]='" + subject + "'";
      // Rows with a positive id are the recipient entries: one per address in To, each owned by
      // that address. The owners are sorted before they are compared.
      Assert.Equal( new[] { "admin@user.com", "sale@group.com" }, Messages.Query( where + " AND [id]>0" ).Rows.Cast<DataRow>().Select( r => (string)r["owner"] ).OrderBy( o => o ) );
      // A single negative-id row is the sender's copy, however many recipients there are.
      Assert.Single( Messages.Query( where + " AND [id]<0" ).Rows );

    }
  }
}
