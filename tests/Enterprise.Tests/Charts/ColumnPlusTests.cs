using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dundas.Charting.WinControl;
using Dundas.Extensions;
using Xunit;
using Style = Dundas.Extensions.ColumnPlusCustomAttributes.ChartExDrawingStyle;

namespace Enterprise.Tests.Charts
{
  // 004's ColumnPlus chart type hosted by a chart as the program would host it: registered in the chart's
  // ChartTypeRegistry, its series naming it as ChartType. One at a time with the other chart tests: threads that
  // reach the failing helper together share one exception, whose stack trace names the first chart type only.
  [Collection( "Charts" )]
  public class ColumnPlusTests
  {
    static Chart Host( params Series[] series )
    {
      var chart = new Chart { Size = new Size( 400, 300 ) };
      chart.ChartAreas.Add( new ChartArea { Name = "main" } );
      chart.ChartAreas.Add( new ChartArea { Name = "second" } );
      var registry = (ChartTypeRegistry)chart.GetService( typeof( ChartTypeRegistry ) );
      registry.Register( new ColumnPlus().Name, typeof( ColumnPlus ) );
      foreach ( Series s in series ) chart.Series.Add( s );
      return chart;
    }

    static Series Columns( string name, string area, params double[] values )
    {
      var s = new Series { Name = name, ChartType = "ColumnPlus", ChartArea = area };
      foreach ( double v in values ) s.Points.Add( new DataPoint( 0, v ) );
      return s;
    }

    // Paint's first call goes to 011's CustomChartTypeHelper, which binds Dundas internals under hidden
    // names the stand-in does not have: the chart has scaled its axes and reached ColumnPlus.Paint by then.
    static void DrawUpToTheHelper( Chart chart )
    {
      var e = Assert.Throws<TypeInitializationException>( () => chart.SaveAsImage( new MemoryStream(), ImageFormat.Png ) );
      Assert.Equal( "Dundas.Charting.Utilities.CustomChartTypeHelper", e.TypeName );
      Assert.Contains( "Dundas.Extensions.ColumnPlus.Paint", e.StackTrace );
    }

    [Fact]
    public void ColumnPlusSeriesStandSideBySideWithTheirOwnValuesNotStacked()
    {
      Series sales = Columns( "sales", "main", 10, -4, 6 ), costs = Columns( "costs", "main", 3, 8, 2 );
      var trend = new Series { Name = "trend", Type = SeriesChartType.Line, ChartArea = "main" };
      trend.Points.Add( new DataPoint( 0, 5 ) );
      Series other = Columns( "other", "second", 1 );
      Chart chart = Host( sales, trend, costs, other );
      var columnPlus = new ColumnPlus();
      Assert.False( columnPlus.Stacked );
      Assert.Equal( 1, columnPlus.YValuesPerPoint );
      Assert.Equal( -4, columnPlus.GetYValue( null, chart.ChartAreas["main"], sales, sales.Points[1], 1, 0 ) );
      DrawUpToTheHelper( chart );
      // The value axis spans the points' own values (stacked, 10 + 3 would reach 13).
      Assert.Equal( 10, chart.ChartAreas["main"].AxisY.Maximum );
      Assert.Equal( -4, chart.ChartAreas["main"].AxisY.Minimum );
      // Each ColumnPlus series takes the next column slot among the ColumnPlus series of its area; the
      // line series takes none and the other area counts from 0 again.
      Assert.Equal( 0, columnPlus.GetSeriesChartAreaNumber( chart, 0 ) );
      Assert.Equal( 1, columnPlus.GetSeriesChartAreaNumber( chart, 2 ) );
      Assert.Equal( 0, columnPlus.GetSeriesChartAreaNumber( chart, 3 ) );
      Assert.Equal( 3, columnPlus.GetSeriesCountForChartarea( chart.ChartAreas["main"], chart.Series ) );
      Assert.True( columnPlus.isIndexed( sales ) );   // all X values 0: point i stands at i + 1
    }

    [Fact]
    public void TheCustomAttributesGiveDefaultsAndKeepTheStylesOnTheSeriesAsText()
    {
      Series s = Columns( "sales", "main", 10 ), kept = Columns( "kept", "main", 1 );
      kept["DrawingStyle"] = "Barber";
      Chart chart = Host( s, kept );
      var attributes = new ColumnPlusCustomAttributes( chart, s );
      Assert.Equal( Style.Default, attributes.DrawingStyle );
      Assert.Equal( ColumnPlusCustomAttributes.ComicComicBookStyle.Mixed, attributes.ComicBookStyle );
      Assert.Equal( ColumnPlusCustomAttributes.ChartExEmptyPointValue.Average, attributes.EmptyPointValue );
      Assert.Equal( ColumnPlusCustomAttributes.ChartExLabelStyle.Auto, attributes.LabelStyle );
      Assert.True( attributes.Saturate );
      Assert.False( attributes.ShowLightSource );
      Assert.Equal( Style.Barber, new ColumnPlusCustomAttributes( chart, kept ).DrawingStyle );

      attributes.DrawingStyle = Style.Wood;
      attributes.ComicBookStyle = ColumnPlusCustomAttributes.ComicComicBookStyle.Style2;
      attributes.Saturate = false;
      attributes.PointWidth = 0.5f;
      Assert.Equal( "Wood", s["DrawingStyle"] );
      Assert.Equal( "Style2", s["ComicBookStyle"] );
      Assert.Equal( "False", s["Saturate"] );
      Assert.Equal( 0.5f, attributes.PointWidth );
      DrawUpToTheHelper( chart );
    }
  }
}
