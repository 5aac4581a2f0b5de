/*
 * Drives the framework's Windows Forms controls through xunit facts. Each test builds a control,
 * pushes input in through its protected handlers, and checks the values, images or layout that
 * result. Two reflection helpers reach private members: Field reads a non-public instance field,
 * and Call invokes a non-public instance method picked by name and argument count. DropDown
 * answers a type editor's request for its editor service, so a delegate can work the picker's
 * drop-down without a real popup. Tests that need window handles show a Form and dispose it when
 * their using block ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Framework.Kernel;
using Framework.WinControls;
using Framework.WinControls.C1;
using Framework.WinControls.NumericControl;
using Framework.WinControls.OutlookControl;
using Framework.WinControls.PanderControl;
using Framework.WinControls.PaneControl;
using Framework.WinControls.SliderControl;
using Xunit;

namespace Enterprise.Tests.FrameworkWinControls
{
  // 028's controls: no caller in the build reaches them, so each is driven through its rules.
  [Collection( "Kernel" )]
  public class WinControlsTests
  {
    /// <summary>
    /// ReadWrite is the union of Read and Write, so a picker that ticks members whose bits are all
    /// set ticks it only when both are set; None is 0 and so lies inside every value.
    /// </summary>
    [Flags] enum Rights { None = 0, Read = 1, Write = 2, ReadWrite = 3, Execute = 4 }

    /// <summary>The editor service of a picker's drop-down: runs pick on the dropped control.</summary>
    class DropDown : IServiceProvider, IWindowsFormsEditorService
    {
      /// <summary>
      /// pick receives the control the editor drops down and runs synchronously inside
      /// DropDownControl, so whatever it changes is in place before EditValue reads the result
      /// back.
      /// </summary>
      readonly Action<Control> pick;
      public DropDown( Action<Control> pick ) { this.pick = pick; }
      /// <summary>
      /// Only a request for IWindowsFormsEditorService gets this object; every other service type
      /// gets null.
      /// </summary>
      public object GetService( Type t ) => t == typeof( IWindowsFormsEditorService ) ? this : null;
      public void DropDownControl( Control control ) => pick( control );
      /// <summary>
      /// There is nothing to close, since DropDownControl returns as soon as pick has run.
      /// </summary>
      public void CloseDropDown() { }
      /// <summary>
      /// The dialog is never shown, and the result is always Cancel.
      /// </summary>
      public DialogResult ShowDialog( Form dialog ) => DialogResult.Cancel;
    }

    /// <summary>
    /// GetField on the runtime type finds no private field declared in a base class, and a missing
    /// field ends in a NullReferenceException rather than a clear message.
    /// </summary>
    static object Field( object o, string name ) => o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );

    /// <summary>
    /// The first non-public instance method with the name and parameter count wins, and the return
    /// value is dropped. Protected handlers such as OnKeyPress inherited from Control are found,
    /// because GetMethods with NonPublic includes inherited protected members.
    /// </summary>
    static void Call( object o, string method, params object[] args ) =>
      o.GetType().GetMethods( BindingFlags.NonPublic | BindingFlags.Instance ).First( m => m.Name == method && m.GetParameters().Length == args.Length ).Invoke( o, args );

    [Fact]
    public void TheFlagsPickerTicksTheMembersWhoseBitsAreAllSetAndGivesBackTheTickedOnes()
    {
      var picker = new FlagsPicker { FlagsType = typeof( Rights ) };
      string[] shown = null;
      // The old value "Read, Execute" ticks Read and Execute. pick then unticks Execute and ticks
      // Write, so Read|Write, which is 3, comes back as ReadWrite.
      object value = picker.Editor.EditValue( null, new DropDown( c => {
        var list = (CheckedListBox)c;
        // The "+" marks record what was ticked on opening, before pick changes anything.
        shown = list.Items.Cast<object>().Select( i => i + ( list.GetItemChecked( list.Items.IndexOf( i ) ) ? "+" : "" ) ).ToArray();
        list.SetItemChecked( list.Items.IndexOf( Rights.Execute ), false );
        list.SetItemChecked( list.Items.IndexOf( Rights.Write ), true );
      } ), "Read, Execute" );
      Assert.Equal( new[] { "Read+", "Write", "ReadWrite", "Execute+" }, shown );   // None is not offered; ReadWrite lacks Write
      Assert.Equal( Rights.ReadWrite, value );

      // Esc in the list keeps the old value.
      object kept = picker.Editor.EditValue( null, new DropDown( c => Call( c, "OnKeyPress", new KeyPressEventArgs( (char)27 ) ) ), Rights.Write );
      // Char 27 is Escape, and the value passed in (Write) is returned untouched.
      Assert.Equal( Rights.Write, kept );
    }

    [Fact]
    public void TheAnchorAndDockPickersEditTheirCellsInTheGrid()
    {
      var table = new System.Data.DataTable();
      table.Columns.Add( "anchor", typeof( AnchorStyles ) );
      table.Columns.Add( "dock", typeof( DockStyle ) );
      table.Rows.Add( AnchorStyles.Top | AnchorStyles.Left, DockStyle.None );
      var grid = new FlexGrid();
      grid.Columns.Add( new FlexColumn { FieldName = "anchor", Editor = new AnchorPicker() } );
      grid.Columns.Add( new FlexColumn { FieldName = "dock", Editor = new DockPicker() } );
      using ( var form = new Form() ) {
        form.Controls.Add( grid );
        form.Show();
        grid.DataSource = table;
        // F2 on the cell, the picker's button, pick in what drops down, Enter.
        Action<string, Action<Control>> edit = ( column, pick ) => {
          // Grid row 1 is the table's row 0, because row 0 of the grid is its fixed header row.
          grid.Select( 1, grid.Cols[column].Index );
          Call( grid, "OnKeyDown", new KeyEventArgs( Keys.F2 ) );
          // Single requires exactly one hosted editor control while the cell is in edit mode.
          var picker = grid.Controls.OfType<C1.Win.C1FlexGrid.Util.UITypeEditorControl>().Single();
          using ( var timer = new Timer { Interval = 50 } ) {   // ticks in the drop-down's message loop
            timer.Tick += delegate {
              timer.Stop();
              // The drop-down is taken to be the last open form, with the picker as its first
              // child. If the picker never dropped, pick is skipped, but the close below still
              // ends the loop.
              if ( picker.Dropped ) pick( Application.OpenForms.Cast<Form>().Last().Controls[0] );
              // Closing ends the modal loop that the button's PerformClick entered, which lets
              // PerformClick return.
              picker.CloseDropDown();
            };
            timer.Start();
            picker.Controls.OfType<Button>().Single().PerformClick();
          }
          // Enter commits the picked value to the bound row.
          Call( picker, "OnKeyDown", new KeyEventArgs( Keys.Enter ) );
        };
        edit( "anchor", selector => {   // a click on the bottom edge of the anchor picture adds Bottom
          // OnClick carries no coordinates, so the cursor is placed first. For a picture 60 high,
          // the cursor lands at y 50, in its lower part.
          Cursor.Position = selector.PointToScreen( new Point( selector.Width / 2, selector.Height * 5 / 6 ) );
          Call( selector, "OnClick", EventArgs.Empty );
        } );
        // Bottom is added to the Top|Left that the row started with, rather than replacing it.
        Assert.Equal( AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom, (AnchorStyles)table.Rows[0]["anchor"] );
        // Find with true also searches nested children of the dock picker.
        edit( "dock", dock => Call( dock.Controls.Find( "buttonBottom", true ).Single(), "OnClick", EventArgs.Empty ) );
        Assert.Equal( DockStyle.Bottom, (DockStyle)table.Rows[0]["dock"] );
      }
    }

    [Fact]
    public void TheTitlePaneShowsTheImageOfEachBillStatusAsTheViewsNameIt()
    {
      var pane = new TitlePane { Title = "采购订单", RecordInfo = "PO-001", Message = "已审核" };
      var status = (PictureBox)pane.Controls["picBoxStatus"];
      pane.StatusImage = StatusImageType.StatusChecked;   // CardView's name for "CK"
      // Assert.Same holds only if ResourceService hands back the same bitmap instance for repeated
      // calls with one key.
      Assert.Same( ResourceService.GetBitmap( "BillStatus.Check" ), status.Image );
      pane.StatusImage = StatusImageType.Audited;         // WLHXDCardView's name for "CO"
      Assert.Same( ResourceService.GetBitmap( "BillStatus.Close" ), status.Image );
      pane.ShowStatusImage = true;
      Assert.True( status.Visible );
      object clicked = null;
      pane.ButtonClick += ( s, e ) => clicked = s;
      // The handler is called directly with the picture box as sender and a left-button release at
      // (5, 5), and ButtonClick must pass that same sender on.
      Call( pane, "pictureBoxButton_MouseUp", pane.Controls["pictureBoxButton"], new MouseEventArgs( MouseButtons.Left, 1, 5, 5, 0 ) );
      Assert.Same( pane.Controls["pictureBoxButton"], clicked );
    }

    class Pane : ViewPane
    {
      /// <summary>
      /// The IContainer constructor is the one under test; captionPane is protected and is exposed
      /// here by CaptionBar.
      /// </summary>
      public Pane( IContainer container ) : base( container ) { }
      public CaptionPane CaptionBar => captionPane;
      /// <summary>
      /// OnEnter and OnLeave are raised directly, standing in for a real focus change.
      /// </summary>
      public void Focused( bool on ) { if ( on ) OnEnter( EventArgs.Empty ); else OnLeave( EventArgs.Empty ); }
    }

    [Fact]
    public void AViewPaneMadeForAContainerShowsItsCaptionActiveWhileFocused()
    {
      var pane = new Pane( new Container() ) { Caption = "明细" };
      Assert.Equal( "明细", pane.CaptionBar.Caption );
      pane.Focused( true );
      Assert.True( pane.CaptionBar.Active );
      pane.Focused( false );
      Assert.False( pane.CaptionBar.Active );
    }

    [Fact]
    public void TheListBarStacksItsItemsAndReportsTheClickedOne()
    {
      var bar = new ListBar();
      using ( var form = new Form() ) {
        form.Controls.Add( bar );
        form.Show();
        Item[] items = { new Item { Caption = "采购" }, new Item { Caption = "销售" }, new Item { Caption = "库存", AllowStuck = false } };
        foreach ( Item item in items ) bar.Items.Add( item );
        // All three added items are visible, including the one with AllowStuck false.
        Assert.True( items.All( bar.IsItemVisible ) );
        Assert.False( bar.IsItemVisible( new Item() ) );

        // Points at y 3 and y 4 both fall on the first item, so Compare reports the two hits as
        // equal; y 340 lies past the three stacked items and hits nothing.
        var first = new HitInfo( new Point( 10, 3 ), bar );
        Assert.Equal( HittedObject.Item, first.HittedObject );
        Assert.Same( items[0], first.HittedItem );
        Assert.True( first.Compare( new HitInfo( new Point( 20, 4 ), bar ) ) );
        Assert.Equal( HittedObject.None, new HitInfo( new Point( 10, 340 ), bar ).HittedObject );

        var clicked = new List<object>();
        bar.ItemClicked += ( s, e ) => clicked.Add( s );
        bar.StuckenItem = items[1];
        bar.StuckenItem = items[2];   // an item that does not stick raises no click when set
        bar.StuckenItem = null;
        // Only setting items[1] raised ItemClicked, and setting null raised none.
        Assert.Equal( new object[] { items[1] }, clicked );
      }
    }

    [Fact]
    public void RaisingTheSliderMinimumPullsTheLowerThumbUp()
    {
      var slider = new SliderBar();
      slider.ValueMax = 80;
      // Trace: the thumbs stand at 10 and 80. Raising Minimum to 20 moves ValueMin from 10 to 20,
      // and lowering Maximum to 50 moves ValueMax from 80 to 50.
      slider.ValueMin = 10;
      slider.Minimum = 20;
      Assert.Equal( 20, slider.ValueMin );
      slider.Maximum = 50;
      Assert.Equal( 50, slider.ValueMax );
      var fresh = new SliderBar();   // both thumbs at 0: a minimum above them moves both
      Assert.Empty( Enterprise.Tests.BasicDataImport.Ui.Boxes( () => fresh.Minimum = 20 ) );
      Assert.Equal( new[] { 20, 20 }, new[] { fresh.ValueMin, fresh.ValueMax } );
      var lowered = new SliderBar { ValueMax = 80 };   // a maximum below both thumbs moves both
      lowered.ValueMin = 60;
      Assert.Empty( Enterprise.Tests.BasicDataImport.Ui.Boxes( () => lowered.Maximum = 50 ) );
      Assert.Equal( new[] { 50, 50 }, new[] { lowered.ValueMin, lowered.ValueMax } );
      // Over 20..50 the lower thumb at 20 stands at the right end, the upper at 50 at the left; a range of 0..0 draws too.
      var range = new SliderBar { ValueMax = 50, Maximum = 50 };
      range.Minimum = 20;
      // The two thumb pictures are told apart only by their Tag strings.
      PictureBox lower = range.Controls.OfType<PictureBox>().Single( p => (string)p.Tag == "Min" ), upper = range.Controls.OfType<PictureBox>().Single( p => (string)p.Tag == "Max" );
      Assert.Equal( new[] { range.Width - lower.Width, 0 }, new[] { lower.Left, upper.Left } );
      // Record.Exception returns null when nothing is thrown, so a fresh slider accepts a Maximum
      // of 0.
      Assert.Null( Record.Exception( () => new SliderBar().Maximum = 0 ) );
    }

    class Numeric : NumericTextBox
    {
      /// <summary>
      /// Handled comes back true when the box refused the key.
      /// </summary>
      public bool Press( char c ) { var e = new KeyPressEventArgs( c ); OnKeyPress( e ); return e.Handled; }
    }

    [Fact]
    public void TheNumericBoxTakesDigitsAndShowsItsValueFormatted()
    {
      var box = new Numeric { Value = 1234.5m };
      // The expected text is formatted with the same pattern under the current culture, so the
      // check holds for any group and decimal separator.
      Assert.Equal( 1234.5m.ToString( "#,##0.00" ), box.Text );
      Assert.Equal( 1234.5m, box.Value );
      Assert.True( box.Press( 'a' ) );
      Assert.False( box.Press( '7' ) );
      Assert.True( box.Press( '.' ) );   // the text holds a point already
      // '-' flips the sign of the value; its Handled result is not checked.
      box.Press( '-' );
      Assert.Equal( -1234.5m, box.Value );
      box.Text = "x";
      // Text that does not parse reads back as Value 0.
      Assert.Equal( 0m, box.Value );
    }

    class Status : StatusImage
    {
      public void Click() => OnClick( EventArgs.Empty );
    }

    [Fact]
    public void TheStatusImageShowsTheImageOfItsValueAndClicksThroughTheStates()
    {
      var images = new[] { new Bitmap( 4, 4 ), new Bitmap( 4, 4 ), new Bitmap( 4, 4 ) };
      // Each state pairs its own bitmap with a code, and the list order is the order clicks cycle
      // through.
      var states = new[] { "OP", "CK", "CO" }.Select( ( v, i ) => new { Image = images[i], Value = v } ).ToList();
      var status = new Status();
      var changes = new List<string>();
      // Trace: binding gives ">OP" with no old status, setting CO gives "OP>CO", and the click
      // from the last state wraps to "CO>OP".
      status.StatusChanged += ( s, e ) => changes.Add( e.OldStatus + ">" + e.NewStatus );
      status.DataSource = states;
      Assert.Equal( "OP", status.Value );
      Assert.Same( images[0], status.Image );
      status.Value = "CO";
      Assert.Same( images[2], status.Image );
      status.Click();                        // ClickChangeState is off
      Assert.Equal( "CO", status.Value );
      status.ClickChangeState = true;
      status.Click();
      Assert.Equal( "OP", status.Value );    // after the last state comes the first
      Assert.Equal( new[] { ">OP", "OP>CO", "CO>OP" }, changes );
    }

    [Fact]
    public void TheTopEdgeOfTheSizeFormResizesItAndKeepsTheBottom()
    {
      using ( var form = new SizeForm { StartPosition = FormStartPosition.Manual, Location = new Point( 100, 100 ) } ) {
        form.Show();
        int bottom = form.Bottom, height = form.Height;
        var top = (Control)Field( form, "panelTop" );
        // Trace: the cursor goes from screen y 101 to 81 and the event's client y from 1 to -19,
        // both 20 up. The form grows by 20 while its bottom stays put.
        Cursor.Position = new Point( 200, 101 );
        Call( top, "OnMouseDown", new MouseEventArgs( MouseButtons.Left, 1, 100, 1, 0 ) );
        Cursor.Position = new Point( 200, 81 );
        Call( top, "OnMouseMove", new MouseEventArgs( MouseButtons.Left, 0, 100, -19, 0 ) );
        Call( top, "OnMouseUp", new MouseEventArgs( MouseButtons.Left, 1, 100, -19, 0 ) );
        Assert.Equal( height + 20, form.Height );
        Assert.Equal( bottom, form.Bottom );
      }
    }

    [Fact]
    public void PandersStackDownTheListAndTheOnesBelowFollowACollapse()
    {
      // Trace: the first pander sits 8 from the left and is 200 - 2*8 = 184 wide, at top 10. The
      // second sits at 10 + 100 + 14 = 124. Collapsed to 25, the first pulls the second up to 10 +
      // 25 + 14 = 49.
      var list = new PanderList { Width = 200, Height = 400 };
      var first = new Pander { Text = "供应商", Height = 100 };
      var second = new Pander { Text = "客户", Height = 60 };
      list.Controls.Add( first );
      list.Controls.Add( second );
      Assert.Equal( new[] { 8, 10, 184 }, new[] { first.Left, first.Top, first.Width } );
      Assert.Equal( 124, second.Top );   // 14 below the first
      first.Collapsed = true;
      Assert.Equal( 25, first.Height );
      Assert.Equal( 49, second.Top );
      first.Collapsed = false;
      Assert.Equal( new[] { 100, 124 }, new[] { first.Height, second.Top } );

      Assert.Equal( list.BackColor, list.BackColorDark );   // the list starts in its dark colour
      list.BackColorDark = Color.Navy;
      Assert.Equal( Color.Navy, list.BackColorDark );
      // Setting the dark colour leaves the light one unchanged.
      Assert.NotEqual( Color.Navy, list.BackColorLight );
    }
  }
}
