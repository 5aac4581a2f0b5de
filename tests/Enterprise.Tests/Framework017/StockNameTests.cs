/*
 * Checks that the 仓库 column on stock-bill lines shows the stock's name rather than its id. This
 * holds for a new receipt, a new issue and a receipt reopened from its journal. Each test gets a
 * fresh bench with the production add-ins and the shared seed data. The helper Shown reads the
 * text the grid displays for a line, so it checks what the user sees rather than the stored value.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // The stock bills' lines: their 仓库 column shows the stock's name, not its id.
  [Collection( "Kernel" )]
  public class StockNameTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public StockNameTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>The text shown in the card's visible 仓库 column on a line.</summary>
    static string Shown( CardView card, int row )
    {
      var grid = Ui.Find<C1FlexGrid>( card, "List" );
      // GetDataDisplay returns the formatted display text. The Visible filter picks the shown 仓库
      // column when another column with the same caption is hidden.
      return Convert.ToString( grid.GetDataDisplay( row, grid.Cols.Cast<Column>().Single( c => c.Visible && c.Caption == "仓库" ).Index ) );
    }

    [Fact]
    public void TheReceiptsAndIssuesLinesShowTheHeadsStockByName()
    {
      CardView card = TypedBillTests.New( "winList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      TypedBillTests.Type( card, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
      ProductionBillTests.Pick( card, "DCStock_id", "原料仓" );
      TypedBillTests.Type( card, 2, "item_id", TypedBillTests.Item( "B02" ).ToString() );
      // Both lines take the stock from the head and must show its name, not its numeric id.
      Assert.Equal( new[] { "原料仓", "原料仓" }, new[] { 1, 2 }.Select( r => Shown( card, r ) ) );
      TypedBillTests.Type( card, 1, "qty", "1" );
      TypedBillTests.Type( card, 2, "qty", "1" );
      Assert.True( card.SaveRecord(), Status );
      int receipt = card.Id;

      CardView issue = TypedBillTests.New( "xoutList" );
      ProductionBillTests.Pick( issue, "organization_id", "客户甲" );
      // On the issue, the head's stock field is SCStock_id rather than DCStock_id, and its line
      // must still show the name.
      ProductionBillTests.Pick( issue, "SCStock_id", "原料仓" );
      TypedBillTests.Type( issue, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
      Assert.Equal( "原料仓", Shown( issue, 1 ) );

      // the saved receipt reopened from its journal
      Journal list = StockBillTests.OpenJournal( "winList" );
      // Row 0 is the grid's header, so the search starts at 1 and selects the first line row that
      // belongs to the saved receipt.
      list.Grid.Select( Enumerable.Range( 1, list.Grid.Rows.Count - 1 ).First( r => (int)list.Grid[r, "parent_id"] == receipt ), 0 );
      // Raises the protected OnDoubleClick by reflection, which opens the selected bill's card as
      // a user's double click would.
      typeof( Control ).GetMethod( "OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( list.Grid, new object[] { EventArgs.Empty } );
      card = Assert.IsAssignableFrom<CardView>( Active );
      Assert.Equal( receipt, card.Id );
      Assert.Equal( new[] { "原料仓", "原料仓" }, new[] { 1, 2 }.Select( r => Shown( card, r ) ) );
    }
  }
}
