/*
 * Exercises the grid wrapper against a small DataTable. Entries builds a fresh two-row table and
 * NewGrid a grid with three declared columns, one of them hidden. Each test binds the two and
 * checks reads by row and column name, edits in both directions, typing into the cell editor,
 * rebinding and saving. The declared columns decide what the grid shows. Fields of the table that
 * have no column stay reachable through the row's data source.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Framework.WinControls.C1;
using Xunit;

namespace Enterprise.Tests.Grid
{
  // The grid rules the jobs rest on, through 028's FlexGrid (columns from FlexColumns, bound by field name).
  [Collection( "Kernel" )]   // WinForms windows are shown: run one at a time with the other UI tests
  public class FlexGridRulesTests
  {
    /// <summary>
    /// Built fresh on each call so no test sees another's edits.
    /// </summary>
    static DataTable Entries()
    {
      var t = new DataTable( "billEntry" );
      t.Columns.Add( "id", typeof( int ) );
      t.Columns.Add( "number", typeof( string ) );
      t.Columns.Add( "qty", typeof( decimal ) );
      t.Columns.Add( "note", typeof( string ) );
      t.Rows.Add( 1, "A001", 2m, "x" );
      t.Rows.Add( 2, "A002", 3.5m, null );
      // AcceptChanges leaves both rows Unchanged, so an edit shows as Modified and a removal as
      // Deleted instead of the row vanishing from Rows.
      t.AcceptChanges();
      return t;
    }

    /// <summary>
    /// Only number and qty are visible, and id is bound but hidden. The table's note field gets no
    /// column at all, which is why it is read through the row and why SaveGrid leaves it out.
    /// </summary>
    static FlexGrid NewGrid()
    {
      var g = new FlexGrid();
      g.Columns.Add( new FlexColumn { FieldName = "number", Caption = "编号" } );
      g.Columns.Add( new FlexColumn { FieldName = "qty", Caption = "数量", DataType = "System.Decimal" } );
      g.Columns.Add( new FlexColumn { FieldName = "id", Visible = false } );
      return g;
    }

    [Fact]
    public void BoundTableGivesRowsAndColumnsReadByName()
    {
      FlexGrid g = NewGrid();
      g.DataSource = Entries();
      Assert.Equal( 3, g.Rows.Count );                      // header row + two data rows
      Assert.Equal( "编号", g.GetData( 0, g.Cols["number"].Index ) );
      Assert.Equal( "A002", g.GetRowColNameData( 2, "number" ) );
      Assert.Equal( 3.5m, g.GetData( 2, "qty" ) );
      Assert.Equal( 1, (int)g.Rows[1]["id"] );
      Assert.Equal( DBNull.Value, g.Rows[2]["note"] );      // a field of the row that is no grid column
      Assert.IsType<DataRowView>( g.Rows[1].DataSource );
      // The summary of qty is 2 + 3.5 = 5.5, returned as a double rather than a decimal.
      Assert.Equal( 5.5, g.GetSummaryColNameValue( "qty" ) );
      // The search starts at row 1 in the number column and finds A002 in grid row 2, because row
      // 0 is the header.
      Assert.Equal( 2, g.FindRow( "A002", 1, g.Cols["number"].Index, false, true, false ) );
    }

    [Fact]
    public void EditsReachTheDataTableAndTableChangesReachTheGrid()
    {
      DataTable t = Entries();
      FlexGrid g = NewGrid();
      g.DataSource = t;
      // Grid row 1 maps to table row 0 because of the header row. The text "4" is converted to the
      // decimal column type before it is stored.
      Assert.True( g.SetRowColNameData( 1, "qty", "4" ) );
      Assert.Equal( 4m, t.Rows[0]["qty"] );
      Assert.Equal( DataRowState.Modified, t.Rows[0].RowState );
      g[2, "number"] = "B002";
      Assert.Equal( "B002", t.Rows[1]["number"] );
      // An empty string is accepted and stored as DBNull, not as zero.
      Assert.True( g.SetData( 2, "qty", "" ) );
      Assert.Equal( DBNull.Value, t.Rows[1]["qty"] );
      // Text that cannot become a decimal is refused with false, and the earlier value 4 stays in
      // the table.
      Assert.False( g.SetData( 1, "qty", "abc" ) );
      Assert.Equal( 4m, t.Rows[0]["qty"] );

      // A row added to the table after binding appears as grid row 3 without rebinding.
      t.Rows.Add( 3, "A003", 1m, "" );
      Assert.Equal( 4, g.Rows.Count );
      Assert.Equal( "A003", g.GetData( 3, "number" ) );
      // Because the table row was accepted, removing grid row 1 only marks it Deleted, so
      // t.Rows[0] still exists. The grid shrinks to 3 rows and B002 moves up to row 1.
      g.Rows.Remove( 1 );
      Assert.Equal( DataRowState.Deleted, t.Rows[0].RowState );
      Assert.Equal( 3, g.Rows.Count );
      Assert.Equal( "B002", g.GetData( 1, "number" ) );
    }

    [Fact]
    public void TypedTextInTheCellEditorReachesTheTable()
    {
      DataTable t = Entries();
      FlexGrid g = NewGrid();
      var form = new Form();
      form.Controls.Add( g );
      // The form is shown so the grid has a window that can host its TextBox editor.
      form.Show();
      try {
        g.DataSource = t;
        int edited = -1;
        g.AfterEdit += ( s, e ) => edited = e.Row;
        g.Select( 2, g.Cols["qty"].Index );
        // A printable key pressed on the selected cell opens the editor with that character as its
        // text.
        Invoke( g, "OnKeyPress", new KeyPressEventArgs( '7' ) );
        TextBox box = g.Controls.OfType<TextBox>().Single();
        Assert.Equal( "7", box.Text );
        // The text is formatted in the current culture so its decimal separator matches the one
        // the editor parses.
        box.Text = 7.25m.ToString( System.Globalization.CultureInfo.CurrentCulture );
        // Enter commits the edit: the value reaches table row 1, AfterEdit reports grid row 2 and
        // the editor TextBox is removed.
        Invoke( box, "OnKeyDown", new KeyEventArgs( Keys.Enter ) );
        Assert.Equal( 7.25m, t.Rows[1]["qty"] );
        Assert.Equal( 2, edited );
        Assert.Empty( g.Controls.OfType<TextBox>() );
      }
      finally { form.Dispose(); }
    }

    /// <summary>
    /// Control's On* methods are protected, so they are found by reflection on the Control base
    /// type and called on any subclass.
    /// </summary>
    static void Invoke( Control c, string method, EventArgs e ) =>
      typeof( Control ).GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( c, new object[] { e } );

    [Fact]
    public void FrozenAndHiddenColumnsStaySoAfterRebinding()
    {
      FlexGrid g = NewGrid();
      g.FixedColNums = 1;
      g.DataSource = Entries();
      // Binding a second fresh table checks that the hidden column and the one frozen column are
      // applied again rather than reset.
      g.DataSource = Entries();
      Assert.False( g.Cols["id"].Visible );
      Assert.True( g.Cols["number"].Visible );
      Assert.Equal( 1, g.Cols.Frozen );
      Assert.Equal( 1, g.GetData( 1, "id" ) );

      // A grid that makes its columns from the table keeps the settings of a column of the same name.
      var plain = new C1FlexGrid { DataSource = Entries() };
      // One fixed column plus the table's four fields.
      Assert.Equal( 1 + 4, plain.Cols.Count );
      plain.Cols["id"].Visible = false;
      plain.Cols.Frozen = 2;
      plain.DataSource = Entries();
      Assert.False( plain.Cols["id"].Visible );
      Assert.Equal( 2, plain.Cols.Frozen );
      Assert.Equal( "A001", plain[1, "number"] );
    }

    [Fact]
    public void SaveGridWritesTheShownCells()
    {
      FlexGrid g = NewGrid();
      g.DataSource = Entries();
      // A random file name in the temp folder keeps runs from clashing.
      string file = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() + ".txt" );
      g.SaveGrid( file, FileFormatEnum.TextTab, FileFlags.None, System.Text.Encoding.UTF8 );
      // Only the shown data cells are written: there is no header row, id is hidden and note has
      // no column, and 3.5m comes out as 3.5.
      Assert.Equal( new[] { "A001\t2", "A002\t3.5" }, File.ReadAllLines( file ) );
      // The same file is overwritten. IncludeFixedCells brings the header caption into the XML,
      // and numbers are typed as Number.
      g.SaveExcel( file, FileFlags.IncludeFixedCells );
      string xml = File.ReadAllText( file );
      Assert.Contains( "编号", xml );
      Assert.Contains( "<ss:Data ss:Type=\"Number\">3.5</ss:Data>", xml );
    }
  }
}
