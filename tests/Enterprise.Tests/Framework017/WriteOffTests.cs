using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Base.Gui;
using Framework.Filter;
using Framework.Kernel;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // 017 write-off of open receivable and payable bills as 017.production.addin registers it.
  [Collection( "Kernel" )]
  public class WriteOffTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public WriteOffTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      if ( Scalar( "SELECT COUNT(*) FROM organization WHERE number = 'C1'" ) > 0 ) return;
      // A customer, a currency, the bills' numbering rules, the current period (审核 refuses closed periods).
      Exec( "INSERT INTO organization (number, name) VALUES ('C1', '华南商贸')" );
      Exec( "INSERT INTO currency (number, name, exchangeRate) VALUES ('RMB', '人民币', 1)" );
      Exec( "INSERT INTO numbering (type, name, enable, prefix, next, length) VALUES ('RPYSK', '预收款单', 1, 'YS', 1, 2), ('OTHAR', '其他应收单', 1, 'QT', 1, 2)" );
      TodaysPeriod();
    }

    public void Dispose() { Ui.Close( bench ); }




    /// <summary>The row of that name in the drop-down's list is clicked, as the user picks it.</summary>
    static void Pick( Control card, string picker, string name )
    {
      var drop = (Framework.Picklist.DropDownControl)card.Controls.Find( picker, true )[0];
      drop.OpenDropDown();
      var list = drop.DropDownForm.Controls.OfType<C1.Win.C1FlexGrid.C1FlexGrid>().Single();
      list.Select( Enumerable.Range( 1, list.Rows.Count - 1 ).Single( r => (string)list.GetData( r, "name" ) == name ), 1 );
      typeof( Control ).GetMethod( "OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( list, new object[] { EventArgs.Empty } );
    }

    static System.Collections.Generic.IEnumerable<Control> AllControls( Control c ) => c.Controls.Cast<Control>().SelectMany( x => new[] { x }.Concat( AllControls( x ) ) );

    /// <summary>选单 into one grid: the grid and the bill kind chosen in the type dialog (the grid first: ticking it selects
    /// its first kind), the filter taken as it is, every open bill listed picked; the bills listed.</summary>
    internal static string[] PickUp( WLHXDCardView card, string grid, string kind )
    {
      string[] listed = null;
      var type = new Modal<WLHXSelectBillTypeForm>( f => { Ui.Find<CheckBox>( f, grid ).Checked = true; Ui.Find<RadioButton>( f, kind ).Checked = true; Ui.Find<Button>( f, "btnOK" ).PerformClick(); } );
      var filter = new Modal<FilterDialog>( d => ( (Button)d.AcceptButton ).PerformClick() );
      var pick = new Modal<PickupNotice>( p => {
        NoticeList rows = AllControls( p ).OfType<NoticeList>().Single();
        listed = Enumerable.Range( 1, rows.Grid.Rows.Count - 1 ).Select( r => (string)rows.Grid[r, "number"] ).ToArray();
        rows.Grid.Select( 1, 0, rows.Grid.Rows.Count - 1, 0, false );
        rows.PickUpBill( null, EventArgs.Empty );
      } );
      Click( card, "ToolStripPickupBill" );
      type.Check(); filter.Check(); pick.Check();
      return listed;
    }

    static string[] Lines( C1.Win.C1FlexGrid.C1FlexGrid grid ) => Enumerable.Range( 1, grid.Rows.Count - 1 )
      .Select( r => grid[r, "sourceBillNo"] + "|" + Convert.ToDecimal( grid[r, "FUnCheckAmount"] ).ToString( "0.##" ) + "|" + Convert.ToDecimal( grid[r, "FCurrentCheckAmount"] is DBNull ? 0 : grid[r, "FCurrentCheckAmount"] ).ToString( "0.##" ) ).ToArray();

    static string[] Bills() => Rows( "SELECT number, checkAmount FROM ARAPBill ORDER BY number" ).Select( r => r.Split( '|' )[0] + "|" + decimal.Parse( r.Split( '|' )[1] ).ToString( "0.##" ) ).ToArray();

    /// <summary>A bill of the customer in 人民币 made on the card its journal's 新增 opens, saved and checked (019's parser
    /// posts nothing: 审核 only sets the status).</summary>
    static void Bill( string journal, string amount )
    {
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", journal ).PerformClick();
      Click( Active, "ButtonNew" );
      CardView card = Assert.IsType<CardView>( Active );
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      Pick( card, "organization_id", "华南商贸" );
      Pick( card, "currency_id", "人民币" );
      Ui.Find<TextBox>( card, "amount" ).Text = amount;
      Assert.True( card.SaveRecord(), Status );
      Click( card, "ToolStripCheckBill" );
      Assert.Equal( "CK", Rows( "SELECT status FROM ARAPBill WHERE id = " + card.Id ).Single() );
    }

    [Fact]   // 复制 in the journal of a checked write-off gave a copy still checked (CK), saved so with nothing written off
    public void ACheckedWriteOffCopiedFromItsJournalIsSavedAsANewOpenOne()
    {
      Exec( "INSERT INTO WLHXD (number, bill_on, type, tranType, status, checkStatus, rubric, children, classTypeID, organization_id, currency_id, exchangeRate) SELECT 'HXCK', CURDATE(), 'WLHXD', 1012, 'CK', 1, 0, 0, 0, o.id, c.id, 1 FROM organization o, currency c WHERE o.number = 'C1' AND c.number = 'RMB'" );
      foreach ( var entry in new[] { "WLHXDEntry", "WLHXDEntry2" } )
        Exec( "INSERT INTO " + entry + " (parent_id, entryID, FSelect, sourceTranType, sourceInterID, sourceBillNo, currency_id, FUnCheckAmount, FCurrentCheckAmount, FCurrentCheckAmountFor) SELECT id, 1, 1, 1013, 0, 'X1', currency_id, 50, 50, 50 FROM WLHXD WHERE number = 'HXCK'" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "wlhxdList" ).PerformClick();
      Journal list = Assert.IsType<Journal>( Active );
      int row = Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).Single( r => (string)list.Grid[r, "number"] == "HXCK" );
      list.Grid.Select( row, 0, row, 0, false );
      AllControls( WorkbenchSingleton.MainForm ).OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() ).Single( i => i.Name == "Duplicate" ).PerformClick();
      WLHXDCardView copy = Assert.IsType<WLHXDCardView>( Active );
      copy.Controls.Find( "TextboxNumber", true )[0].Text = "HXCP";
      Assert.True( copy.SaveRecord(), Status );
      Assert.Equal( new[] { "OP|0|1|1" }, Rows( "SELECT b.status, b.checkStatus, (SELECT COUNT(*) FROM WLHXDEntry e WHERE e.parent_id = b.id), (SELECT COUNT(*) FROM WLHXDEntry2 e WHERE e.parent_id = b.id) FROM WLHXD b WHERE b.number = 'HXCP'" ) );
    }

    [Fact]
    public void AnAdvanceReceiptWritesOffTheCustomersReceivablesSmallestFirstAndCheckingPostsItOnTheBills()
    {
      // The customer's advance receipt of 100 (预收款单) and two other receivables of 60 and 70 (其他应收单).
      Bill( "rpyskList", "100" );
      Bill( "otharList", "60" );
      Bill( "otharList", "70" );
      Ui.MenuItem( "017.production.addin", "/Framework/Workbench/MainMenu/Bill", "wlhxdList" ).PerformClick();
      Click( Active, "ButtonNew" );
      WLHXDCardView card = Assert.IsType<WLHXDCardView>( Active );
      card.Controls.Find( "TextboxNumber", true )[0].Text = "HX01";
      Ui.Find<DateTimePicker>( card, "DocDate" ).Value = DateTime.Today;
      Ui.Find<ComboBox>( card, "classTypeID" ).SelectedIndex = 0;
      Assert.Equal( new[] { "预收单据", "应收单据" }, new[] { "TabPage0", "TabPage1" }.Select( t => Ui.Find<TabPage>( card, t ).Text ) );
      Assert.False( card.Controls.Find( "supplier_id", true )[0].Enabled );
      Pick( card, "organization_id", "华南商贸" );
      Pick( card, "currency_id", "人民币" );

      // 预收款单 into the upper grid, 其他应收 into the lower: only the customer's open bills of that kind are listed.
      Assert.Equal( new[] { "YS01" }, PickUp( card, "chkTopGridBill", "rdoTop2" ) );
      Assert.Equal( new[] { "QT01", "QT02" }, PickUp( card, "chkDownGridBill", "rdoDown4" ) );
      foreach ( var grid in new[] { card.TopC1Grid, card.DownC1Grid } )
        for ( int r = 1; r < grid.Rows.Count; r++ )   // each line ticked: a click on its 选择 box (column 0)
          typeof( Control ).GetMethod( "OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( grid, new object[] { new MouseEventArgs( MouseButtons.Left, 1, 5, r * grid.Rows.DefaultSize + 9, 0 ) } );
      Assert.Equal( new[] { "自动核销完成！" }, Ui.Boxes( card.AutoCheck ) );
      Assert.Equal( new[] { "YS01|100|100" }, Lines( card.TopC1Grid ) );
      Assert.Equal( new[] { "QT01|60|60", "QT02|70|40" }, Lines( card.DownC1Grid ) );

      // Saved only while both grids write off the same total.
      card.DownC1Grid.SetData( 2, "FCurrentCheckAmount", 30m );
      Assert.Contains( "上下表体中本次核销金额的合计数必须相等", Ui.Boxes( () => Assert.False( card.SaveRecord() ) ).Single() );
      card.DownC1Grid.SetData( 2, "FCurrentCheckAmount", 40m );
      Assert.True( card.SaveRecord(), Status );
      Assert.Equal( new[] { "OP|0|1012|1|2" }, Rows( "SELECT b.status, b.classTypeID, b.tranType, (SELECT COUNT(*) FROM WLHXDEntry e WHERE e.parent_id = b.id), (SELECT COUNT(*) FROM WLHXDEntry2 e WHERE e.parent_id = b.id) FROM WLHXD b WHERE b.id = " + card.Id ) );

      Click( card, "ToolStripCheckBill" );
      Assert.Equal( "CK", Rows( "SELECT status FROM WLHXD WHERE id = " + card.Id ).Single() );
      Assert.Equal( new[] { "QT01|60", "QT02|40", "YS01|100" }, Bills() );
      // Only QT02's 30 is still open.
      Assert.Equal( new[] { "QT02|30" }, Rows( "SELECT number, amount - checkAmount FROM ARAPBill WHERE amount <> checkAmount" ).Select( r => r.Split( '|' )[0] + "|" + decimal.Parse( r.Split( '|' )[1] ).ToString( "0.##" ) ) );
      Click( card, "ToolStripUnCheckBill" );
      Assert.Equal( "OP", Rows( "SELECT status FROM WLHXD WHERE id = " + card.Id ).Single() );
      Assert.Equal( new[] { "QT01|0", "QT02|0", "YS01|0" }, Bills() );
    }
  }
}
