using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // Bills typed by hand on their cards (issue 22): lines typed into the card's entry grid, pickers picked as the user does.
  [Collection( "Kernel" )]
  public class TypedBillTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    static Form bench;

    public TypedBillTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    static void Call( Control c, string method, EventArgs e ) => typeof( Control ).GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { e } );

    /// <summary>Text typed into a cell of the card's grid and taken with Enter.</summary>
    static void Type( CardView card, int row, string col, string text )
    {
      var grid = Ui.Find<C1FlexGrid>( card, "List" );
      grid.Select( row, grid.Cols[col].Index );
      Call( grid, "OnKeyPress", new KeyPressEventArgs( text[0] ) );
      TextBox box = grid.Controls.OfType<TextBox>().Single();
      box.Text = text;
      Call( box, "OnKeyDown", new KeyEventArgs( Keys.Enter ) );
    }

    static int Item( string number ) => Scalar( "SELECT id FROM item WHERE number = '" + number + "'" );

    /// <summary>新增 in the journal of the 供应链 menu: the bill's card.</summary>
    static CardView New( string journal )
    {
      Click( StockBillTests.OpenJournal( journal ), "ButtonNew" );
      return Assert.IsAssignableFrom<CardView>( Active );
    }

    /// <summary>A purchase order whose two lines are typed into its grid (物料ID, 数量), its supplier picked, saved.</summary>
    static CardView Order()
    {
      CardView card = New( "poordList" );
      ProductionBillTests.Pick( card, "supplier_id", "钢厂" );
      Type( card, 1, "item_id", Item( "B01" ).ToString() );
      Type( card, 1, "auxQty", "10" );
      Type( card, 2, "item_id", Item( "B02" ).ToString() );
      Type( card, 2, "auxQty", "4" );
      Assert.True( card.SaveRecord(), Status );
      return card;
    }

    [Fact]
    public void LinesTypedIntoTheGridAreTheBillsAndNumbered()
    {
      CardView card = Order();
      Assert.Equal( new[] { "1|B01", "2|B02" }, Rows( "SELECT e.entryID, i.number FROM POOrderEntry e JOIN item i ON i.id = e.item_id WHERE e.parent_id = " + card.Id + " ORDER BY e.entryID" ) );
    }
  }
}
