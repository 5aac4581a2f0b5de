/*
 * Tests the custom WaterFall and HeatMap chart types by hosting them on a bare chart and drawing
 * it. Drawing throws as soon as the type's Paint reaches CustomChartTypeHelper, so the tests
 * assert what was set up before that point: axis ranges, Y values and attributes. Host registers
 * both types under their own Name values, which series then use as their ChartType text. The
 * attribute wrappers keep every setting as a custom string attribute on the series, and the tests
 * read those attributes back directly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dundas.Charting.WinControl;
using Dundas.Extensions;
using Xunit;

namespace Enterprise.Tests.Charts
{
  // The project's own chart types (042 WaterFall, 031 HeatMap) hosted by a chart as the program would host them.
  [Collection( "Charts" )]
  public class ChartTypesTests
  {
    static Chart Host( params Series[] series )
    {
      var chart = new Chart { Size = new Size( 400, 300 ) };
      chart.ChartAreas.Add( new ChartArea() );
      chart.Legends.Add( new Legend() );
      // Custom types are found through the chart's ChartTypeRegistry service, which maps each name
      // to its implementing type.
      var registry = (ChartTypeRegistry)chart.GetService( typeof( ChartTypeRegistry ) );
      registry.Register( new WaterFallChartType().Name, typeof( WaterFallChartType ) );
      registry.Register( new HeatMap().Name, typeof( HeatMap ) );
      foreach ( Series s in series ) chart.Series.Add( s );
      return chart;
    }

    static Series WaterFall( params double[] values )
    {
      var s = new Series { Name = "balance", ChartType = "WaterFall" };
      // X is 0 for every point; the running totals come from the Y values in point order.
      foreach ( double v in values ) s.Points.Add( new DataPoint( 0, v ) );
      return s;
    }

    // The chart draws its legend and axes, then calls the chart type's Paint, whose first call goes to
    // 011's CustomChartTypeHelper: it binds Dundas internals under hidden names, which the stand-in does
    // not have, so the drawing stops there.
    static void DrawUpToTheHelper( Chart chart, string paint )
    {
      // Saving to an in-memory PNG forces a full paint without showing a window.
      var e = Assert.Throws<TypeInitializationException>( () => chart.SaveAsImage( new MemoryStream(), ImageFormat.Png ) );
      Assert.Equal( "Dundas.Charting.Utilities.CustomChartTypeHelper", e.TypeName );
      // The trace must pass through the named type's Paint, which shows that the legend and axes
      // were laid out first.
      Assert.Contains( paint + ".Paint", e.StackTrace );
    }

    [Fact]
    public void AWaterFallSeriesScalesTheValueAxisToItsRunningTotals()
    {
      Chart chart = Host( WaterFall( 10, -4, 6 ) );   // running totals 10, 6, 12
      DrawUpToTheHelper( chart, "WaterFallChartType" );
      Assert.Equal( "true", chart.Series[0]["SeriesScale"] );
      Assert.Equal( 13, chart.ChartAreas[0].AxisY.Maximum );   // 12 and a tenth, rounded
      Assert.Equal( 0, chart.ChartAreas[0].AxisY.Minimum );    // no running total below zero
    }

    [Fact]
    public void WithSeriesScaleOffTheAxisSpansTheValuesTheWaterFallGives()
    {
      Series s = WaterFall( 10, -4, 6 );
      s["SeriesScale"] = "false";
      Chart chart = Host( s );
      DrawUpToTheHelper( chart, "WaterFallChartType" );
      // With series scale off, the second point's Y value is its own -4, not the running total 6.
      Assert.Equal( -4, new WaterFallChartType().GetYValue( null, chart.ChartAreas[0], s, s.Points[1], 1, 0 ) );
      Assert.Equal( -4, chart.ChartAreas[0].AxisY.Minimum );
      // The axis then spans the raw values from -4 to 10 without padding.
      Assert.Equal( 10, chart.ChartAreas[0].AxisY.Maximum );
    }

    [Fact]
    public void WaterFallColoursAndScalingAreKeptOnTheSeriesAsText()
    {
      Series s = WaterFall( 5 );
      var attributes = new WaterFallChartTypeCustomAttributes( Host( s ), s );
      attributes.UpColor = Color.FromArgb( 250, 0, 128, 0 );
      attributes.SeriesScale = false;
      // Zero-padded parts written straight into the attribute still parse to the same colour.
      s["DownColor"] = "250, 000, 000, 000";
      // The UpColor setter stores the colour as its A, R, G and B parts separated by commas.
      Assert.Equal( "250, 0, 128, 0", s["UpColor"] );
      Assert.Equal( Color.FromArgb( 250, 0, 128, 0 ), attributes.UpColor );
      Assert.Equal( Color.FromArgb( 250, 0, 0, 0 ), attributes.DownColor );
      // The bool is stored with .NET's default formatting, so False is capitalised.
      Assert.Equal( "False", s["SeriesScale"] );
      Assert.False( attributes.SeriesScale );
    }

    [Fact]
    public void AHeatMapPointCarriesSizeAndHeatAndTheSeriesKeepsItsLayout()
    {
      var heatMap = new HeatMap();
      // The series takes as many Y values per point as the heat map asks for; this test fills the
      // first two.
      var s = new Series( "regions", heatMap.YValuesPerPoint ) { ChartType = heatMap.Name };
      var p = new DataPoint( s );
      p.YValues[0] = 30;
      p.YValues[1] = 0.5;
      s.Points.Add( p );
      Chart chart = Host( s );
      var attributes = new HeatMapCustomAttributes( chart, s );
      Assert.Equal( HeatMapCustomAttributes.HeatMapLayoutStyle.Rectangular, attributes.LayoutStyle );
      attributes.LayoutStyle = HeatMapCustomAttributes.HeatMapLayoutStyle.Vertical;
      // The layout is kept under an attribute name with a leading dot.
      Assert.Equal( "Vertical", s[".LayoutStyle"] );
      // Index 1 returns the stored heat of 0.5 unchanged.
      Assert.Equal( 0.5, heatMap.GetYValue( null, chart.ChartAreas[0], s, p, 0, 1 ) );
      DrawUpToTheHelper( chart, "HeatMap" );
    }
  }
}
