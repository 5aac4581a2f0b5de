/*
 * Writes a three-row, two-column .xls to a random temp path with NPOI's HSSF API, then reads it
 * back through NPOIExcelLib twice. With the caption flag set, the header row names the columns and
 * two data rows remain. Without it, the columns are lettered A and B and all three rows are data.
 * Finally the file is overwritten with plain text, which InitializeWorkbook must answer with null.
 */
using System.IO;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Enterprise.Tests.Excel
{
  public class NPOIExcelLibTests
  {
    [Fact]
    public void ReadsASheetWithOrWithoutACaptionRow()
    {
      string path = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() + ".xls" );
      var book = new HSSFWorkbook();
      var sheet = book.CreateSheet( "items" );
      string[][] cells = { new[] { "number", "name" }, new[] { "001", "Bolt" }, new[] { "002", "Nut" } };
      for( int r = 0; r < cells.Length; r++ )
        for( int c = 0; c < 2; c++ ) ( sheet.GetRow( r ) ?? sheet.CreateRow( r ) ).CreateCell( c ).SetCellValue( cells[r][c] );
      using( var f = File.Create( path ) ) book.Write( f );

      var lib = new Framework.NPOIExcelLib.NPOIExcelLib();
      var read = lib.InitializeWorkbook( path );
      var captioned = lib.ConvertToDataTable( read, 0, true );
      Assert.Equal( "name", captioned.Columns[1].ColumnName );
      Assert.Equal( 2, captioned.Rows.Count );
      Assert.Equal( "Nut", captioned.Rows[1]["name"] );

      var lettered = lib.ConvertToDataTable( read, 0, false );
      // Without captions, the second column is named B and the header text becomes an ordinary
      // value in row 0.
      Assert.Equal( "B", lettered.Columns[1].ColumnName );
      Assert.Equal( 3, lettered.Rows.Count );
      Assert.Equal( "number", lettered.Rows[0]["A"] );

      File.WriteAllText( path, "not a workbook" );
      Assert.Null( lib.InitializeWorkbook( path ) );
    }
  }
}
