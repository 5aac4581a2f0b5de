/*
 * Checks how SqlFactory turns filter-panel rows into SQL text: GenerateWhere for conditions,
 * GenerateOrderBy for sort entries, and GenerateProcedure for stored-procedure parameters. Row
 * builds one condition object. Where wraps the rows in an array, calls GenerateWhere, and
 * collapses runs of whitespace, so expectations can be written with single spaces. Date gives
 * today shifted by a number of days as yyyy-MM-dd, so the relative time operators can be checked
 * against whatever day the test runs.
 */
using System;
using System.Text.RegularExpressions;
using Framework.Filter;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.FrameworkFilter
{
  // The conditions a filter panel returns ({column, operate, values, relation, sysType}) become SQL Server WHERE and ORDER BY text.
  public class SqlFactoryTests
  {
    /// <summary>
    /// Values go into the JSONArray in the order given, so BETWEEN reads its first value as the
    /// lower bound and its second as the upper.
    /// </summary>
    static JSONObject Row( string column, string operate, string sysType, params string[] values )
    {
      var vals = new JSONArray();
      foreach ( string v in values ) vals.put( v );
      return new JSONObject().put( "column", column ).put( "operate", operate ).put( "sysType", sysType ).put( "values", vals );
    }

    /// <summary>
    /// The result is the empty string when no condition survives, such as a non-numeric number or a
    /// row with no value.
    /// </summary>
    static string Where( params JSONObject[] rows )
    {
      var array = new JSONArray();
      foreach ( JSONObject row in rows ) array.put( row );
      return Regex.Replace( SqlFactory.GenerateWhere( array ), @"\s+", " " ).Trim();
    }

    /// <summary>
    /// For example, Date(-1) is yesterday and Date(1) is tomorrow, both as yyyy-MM-dd.
    /// </summary>
    static string Date( int days ) => DateTime.Today.AddDays( days ).ToString( "yyyy-MM-dd" );

    [Fact]
    public void EachOperatorGivesItsConditionOnTheBracketedColumn()
    {
      Assert.Equal( "( [bill].[qty] >= 5 )", Where( Row( "bill.qty", ">=", "System.Decimal", "5" ) ) );
      Assert.Equal( "", Where( Row( "bill.qty", ">=", "System.Decimal", "five" ) ) );          // a number that is none is left out
      Assert.Equal( "( [bill].[number] = 'A01' )", Where( Row( "bill.number", "=", "System.String", "A01" ) ) );
      // "=" on a date becomes a half-open one-day range, so 2024-03-05 matches any time on that
      // day but nothing from 2024-03-06.
      Assert.Equal( "( [bill].[date] >= '2024-03-05' AND [bill].[date] < '2024-03-06' )", Where( Row( "bill.date", "=", "System.DateTime", "2024-03-05" ) ) );
      // "<=" on a date becomes "< next day", which keeps every time on 2024-03-05.
      Assert.Equal( "( [bill].[date] < '2024-03-06' )", Where( Row( "bill.date", "<=", "System.DateTime", "2024-03-05" ) ) );
      Assert.Equal( "( [bill].[checked] = 1 )", Where( Row( "bill.checked", "=", "System.Boolean", "True" ) ) );
      Assert.Equal( "( [bill].[qty] NOT BETWEEN 1 AND 9 )", Where( Row( "bill.qty", "NOT BETWEEN", "System.Int32", "1", "9" ) ) );
      // The empty value between OP and CK is dropped from the IN list.
      Assert.Equal( "( [bill].[status] IN ( 'OP','CK' ) )", Where( Row( "bill.status", "IN", "System.String", "OP", "", "CK" ) ) );
      Assert.Equal( "( [bill].[name] NOT LIKE '%钢%' )", Where( Row( "bill.name", "NOT LIKE", "System.String", "钢" ) ) );
      Assert.Equal( "( [bill].[note] is NOT NULL )", Where( Row( "bill.note", "NOT NULL", "System.String" ) ) );
      // FRAGMENT puts the bracketed column where ${column} appears in the value.
      Assert.Equal( "( [bill].[qty] * 2 > 10 )", Where( Row( "bill.qty", "FRAGMENT", "System.Decimal", "${column} * 2 > 10" ) ) );
      Assert.Equal( "( [bill].[qty] = 3 )", Where( Row( "bill.qty", "~", "System.Int32", "3" ) ) );          // any other operator compares equal
      Assert.Equal( "", Where( Row( "bill.qty", "~", "System.Int32", "three" ) ) );
      Assert.Equal( "( [bill].[qty] IN ( 1,2 ) )", Where( Row( "bill.qty", "IN", "System.Int32", "1", "two", "2" ) ) );          // numbers that are none are left out
      Assert.Equal( "( [t].[a] = 1 )", Where( Row( "[t].[a]", "=", "System.Int32", "1" ) ) );               // a bracketed column stays as given
      Assert.Equal( "( [bill].[name] = 'O''Neil' )", Where( Row( "bill.name", "=", "System.String", "O'Neil" ) ) );      // an apostrophe is doubled once
      Assert.Equal( "( [bill].[name] BETWEEN 'O''A' AND 'O''Z' )", Where( Row( "bill.name", "BETWEEN", "System.String", "O'A", "O'Z" ) ) );
      Assert.Equal( "( [bill].[name] IN ( 'O''Neil' ) )", Where( Row( "bill.name", "IN", "System.String", "O'Neil" ) ) );
      Assert.Equal( "( [bill].[name] LIKE '%O''N%' )", Where( Row( "bill.name", "LIKE", "System.String", "O'N" ) ) );
    }

    [Fact]
    public void TimeOperatorsCountFromToday()
    {
      // YESTERDAY spans one day, from yesterday up to today exclusive.
      Assert.Equal( $"( [bill].[date] >= '{Date( -1 )}' AND [bill].[date] < '{Date( 0 )}' )", Where( Row( "bill.date", "YESTERDAY", "System.DateTime" ) ) );
      // With value 3 the range runs from three days ago up to tomorrow exclusive, so today is
      // included.
      Assert.Equal( $"( [bill].[date] >= '{Date( -3 )}' AND [bill].[date] < '{Date( 1 )}' )", Where( Row( "bill.date", "LASTEST DAY", "System.DateTime", "3" ) ) );
      Assert.Equal( $"( YEAR([bill].[date]) = {DateTime.Today.Year} )", Where( Row( "bill.date", "THIS YEAR", "System.DateTime" ) ) );
      // DayOfWeek counts Sunday as 0, so the week starts on Sunday: on a Wednesday (3) the range
      // is today-3 up to today+4 exclusive.
      int day = (int)DateTime.Today.DayOfWeek;
      Assert.Equal( $"( [bill].[date] >= '{Date( -day )}' AND [bill].[date] < '{Date( 7 - day )}' )", Where( Row( "bill.date", "THIS WEEK", "System.DateTime" ) ) );
    }

    [Fact]
    public void RelationsJoinTheConditionsAndGroupsNest()
    {
      JSONObject a = Row( "bill.qty", ">", "System.Int32", "1" ).put( "relation", "AND" );
      JSONObject b = Row( "bill.number", "=", "System.String", "" ).put( "relation", "AND" );   // no value: left out
      JSONObject c = Row( "bill.status", "=", "System.String", "CK" ).put( "relation", "OR" );
      JSONObject off = Row( "bill.qty", "<", "System.Int32", "9" ).put( "relation", "AND" ).put( "checked", false );
      // Row b has no value and off has checked false, so only a and c remain; they are joined with
      // AND even though c carries OR.
      Assert.Equal( "( [bill].[qty] > 1 ) AND ( [bill].[status] = 'CK' )", Where( a, b, c, off ) );

      // The group's "fields" array becomes its own parenthesized expression, and the two status
      // rows inside it are joined by OR.
      JSONObject group = new JSONObject().put( "relation", "AND" ).put( "fields", new JSONArray().put( c ).put( Row( "bill.status", "=", "System.String", "CO" ).put( "relation", "OR" ) ) );
      Assert.Equal( "( [bill].[qty] > 1 ) AND ( ( [bill].[status] = 'CK' ) OR ( [bill].[status] = 'CO' ) )", Where( a, group ) );
    }

    [Fact]
    public void OrderAndProcedureParametersComeFromTheirEntries()
    {
      var order = new JSONArray()
        .put( new JSONObject().put( "column", "bill.date" ).put( "asc", false ) )
        .put( new JSONObject().put( "column", "bill.number" ).put( "asc", true ) )
        .put( new JSONObject().put( "column", "bill.qty" ).put( "checked", false ) );
      // asc false adds DESC, asc true adds no keyword, and the unchecked qty entry is skipped;
      // ORDER BY columns stay unbracketed.
      Assert.Equal( "bill.date DESC, bill.number", SqlFactory.GenerateOrderBy( order ) );

      // The parameter name is the part of the column after the dot, here @from.
      var filter = new JSONArray()
        .put( Row( "p.@from", ">=", "System.DateTime", "2024-01-01" ) )
        .put( Row( "p.@from", ">=", "System.DateTime", "2025-01-01" ) )   // the first value of a parameter stays
        .put( Row( "bill.qty", ">", "System.Int32", "1" ) );               // not a parameter
      JSONObject procedure = SqlFactory.GenerateProcedure( filter );
      Assert.Equal( new[] { "@from" }, new[] { procedure[0] } );
      // The bill.qty row yields no parameter, so @from is the only entry.
      Assert.Equal( 1, procedure.Count );
      Assert.Equal( "2024-01-01", procedure.optString( "@from" ) );
      // With no parameter rows, GenerateProcedure returns null rather than an empty object.
      Assert.Null( SqlFactory.GenerateProcedure( new JSONArray().put( Row( "bill.qty", ">", "System.Int32", "1" ) ) ) );
    }
  }
}
