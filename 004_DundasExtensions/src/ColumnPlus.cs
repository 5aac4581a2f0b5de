using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using Dundas.Charting.Utilities;

namespace Dundas.Extensions
{
	public partial class ColumnPlus : IChartType
	{
		#region Fields

		/// <summary>A random number generator.</summary>
		Random random;

        #endregion Fields

        #region IChartType members

        /// <summary>
        /// Gets a value indicating whether the color palette will be applied to data points instead of plot area or series.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool ApplyPaletteColorsToPoints
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart area must be circular.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool CircularChartArea
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether a legend item will be created for each data point.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool DataPointsInLegend
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart type requires axes.
        /// </summary>
        /// <value>Always <b>true</b>.</value>
        public bool RequireAxes
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart type supports the secondary Y scale.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool SecondYScale
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart series are displayed side by side.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool SideBySideSeries
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart series are stacked.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool Stacked
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the stacked series are separated by their sign.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool StackSign
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart supports the stacked group series.
        /// </summary>
        /// <value>Always <b>false</b>.</value>
        public bool SupportStackedGroups
        {
            get { return false; }
        }



        /// <summary>
        /// Gets a value indicating whether the chart type requires the values of the primary axes to cross zero.
        /// </summary>
        /// <value>
        /// Always <b>false</b>.
        /// </value>
        public bool ZeroCrossing
        {
            get
            {
                return false;
            }
        }


        /// <summary>Name member for returning chart type name.</summary>
        /// <returns>Name of chart type.</returns>
        public string Name
        {
            get
            {
                // This must match Series.ChartType, because Paint draws only series whose chart
                // type equals this name.
                return "ColumnPlus";
            }
        }

		public Image GetImage(ChartTypeRegistry registry)
		{
			return null;
		}

	    public  LegendImageStyle GetLegendImageStyle(Series series)
	    {
	        return LegendImageStyle.Rectangle;
	    }

	    /// <summary>
		/// Gets a value indicating whether the chart type supports stack 100%.
		/// </summary>
		/// <value>
		/// Always <b>false</b>.
		/// </value>
		public bool HundredPercent
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the chart type supports stack 100% with the negative values.
		/// </summary>
		/// <value>
		/// Always <b>false</b>.
		/// </value>
		public bool HundredPercentSupportNegative
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Indicates whether to switch the primary axes when the chart is created.
		/// </summary>
		/// <value>Always <b>false</b>.</value>
		public bool SwitchValueAxes
		{
			get
			{
				return false;
			}
		}
		/// <summary>Gets a value indicating whether the chart type supports logarithmic axes.</summary>
		/// <value>Always <b>false</b>.</value>
		public bool SupportLogarithmicAxes
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The raw Y value is returned with no stacking or scaling.
		/// </summary>
		public double GetYValue(CommonElements common, ChartArea area, Series series, DataPoint point, int pointIndex, int yValueIndex)
		{
			return point.YValues[yValueIndex];
		}

		/// <summary>Gets the number of Y values associated with each point.</summary>
		/// <value>Always <b>1</b>.</value>
		/// <remarks>Used while data binding to a complex object to associate Y fields with the data points.</remarks>
		public int YValuesPerPoint
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Gets a value indicating whether to connect extra Y values to the secondary (Y axis) scale.
		/// </summary>
		/// <value>
		/// Always <b>false</b>.
		/// </value>
		public bool ExtraYValuesConnectedToYAxis
		{
			get
			{
				return false;
			}
		}

		public void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			Chart chart = CustomChartTypeHelper.GetChart(common);

			// Palette colours are applied before painting, so points without a colour of their own
			// already have one when the styles read Color.
			chart.ApplyPaletteColors();

			// Counter for the series index.
			int seriesIndex = 0;

			// Set the smoothing mode
			graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			graph.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

			// Draw the data points
			foreach (Series ser in chart.Series)
			{
				// A missing "Saturate" attribute counts as true; any other value goes through
				// Convert.ToBoolean, so a string other than "True" or "False" (any case) throws a
				// FormatException and stops the paint.
				if ((ser["Saturate"] == null))
				{
					EnhanceContrastOn = true;
				}
				else
				{
					EnhanceContrastOn = Convert.ToBoolean(ser["Saturate"]);
				}

				// Only draw series of this chart type
				if (ser.ChartType == Name)
				{
					// The seed is fixed, so every repaint of a series makes the same "Mixed"
					// comic-book choices in the same order; re-seeding per series also keeps one
					// series' choices independent of how many points earlier series drew.
					random = new Random(123);
				
					for (int pointIndex = 0; pointIndex < ser.Points.Count; ++pointIndex)
					{
						// Get point rectangle
						RectangleF rect = this.GetBarRect(pointIndex, seriesIndex, GetSeriesByChartType(chart.Series, ser, this.Name), graph, chart);

						// Zero-height bars get no hot region, bar, marker or label in this pass,
						// but the second pass below still draws their labels.
						if (rect.Height != 0)
						{
							#region Save hit test chart element
							this.SaveCoordinants(graph, rect, ser, pointIndex, chart);

							
						GraphicsPath gr = new GraphicsPath();
							float[] colors;
							// The colors filled here go to the hot region together with the same
							// rectangle, so the region covers the whole bar rectangle.
							this.SaveCoordinantsCustom(graph, rect, out colors);
							gr.AddRectangle(rect);
							CustomChartTypeHelper.AddHotRegion(common.HotRegionsList, graph, gr, false, colors, ser.Points[pointIndex], ser.Name, ser.Points.IndexOf(ser.Points[pointIndex]));
							#endregion

							// Make sure bars do not cross chart area when scrollable
							graph.SetClip(GetChartArea(chart.ChartAreas[ser.ChartArea], graph));

							// An unset or unrecognized "DrawingStyle" draws no bar at all; the
							// label and marker are still drawn.
							if ( ((DataPointAttributes)ser)["DrawingStyle"] != null )
							{
								switch ( ((DataPointAttributes)ser)["DrawingStyle"])
								{ 
									case "Edged":
										this.DrawEdged( graph, rect, ser, pointIndex, chart);
										break;
									case "Gleam":
										this.DrawGleam( graph, rect, ser, pointIndex, chart);
										break;
									case "Chapeau":
								    	this.DrawChapeau( graph, rect, ser, pointIndex, chart);
								    	break;
									case "Default":
										this.DrawDefaultBar( graph, rect, ser, pointIndex, chart);
										break;
									case "Polished":
										this.DrawPolished( graph, rect, ser, pointIndex, chart);
										break;
									case "LightSource":
										this.DrawLightSource( graph, rect, ser, pointIndex, chart);
										break;
									case "ComicBook":
										this.DrawComicBookBar( graph, rect, ser, pointIndex, chart);
										break;
									case "Fog":
										this.DrawFog( graph, rect, ser, pointIndex, chart);
										break;
									case "Gemstone":
										this.DrawGemstone( graph, rect, ser, pointIndex, chart);
										break;
									case "Snow":
										this.DrawSnow( graph, rect, ser, pointIndex, chart);
										break;
									case "Wood":
										this.DrawWood( graph, rect, ser, pointIndex, chart);
										break;
									case "Glazed":
										this.DrawGlazed( graph, rect, ser, pointIndex, chart);
										break;
									case "Barber":
										this.DrawBarber( graph, rect, ser, pointIndex, chart);
										break;
									case "Racing":
										this.DrawRacing( graph, rect, ser, pointIndex, chart);
										break;
									case "Test":
										this.DrawTest( graph, rect, ser, pointIndex, chart);
										break;
								}
							}

							// Reset clip region
							graph.ResetClip();

							// PixelOffsetMode is set to HighQuality only once, before the series
							// loop, so from the first drawn bar onward every later bar, label and
							// marker uses Default.
							graph.Graphics.PixelOffsetMode = PixelOffsetMode.Default;

							// Draw data point label
							DrawDataPointLabel(graph, rect, ser, chart, ser.Points[pointIndex]);

							// Calculate marker palcement point
							PointF markerPoint = new PointF(rect.X + rect.Width / 2f, rect.Y);

							// Paint data point marker
							if (((DataPointAttributes)ser.Points[pointIndex]).MarkerStyle != Dundas.Charting.WinControl.MarkerStyle.None)
							{
								// Create marker path
								if (((DataPointAttributes)ser.Points[pointIndex]).MarkerStyle == Dundas.Charting.WinControl.MarkerStyle.Circle)
								{
									gr.AddPie(markerPoint.X - ((DataPointAttributes)ser.Points[pointIndex]).MarkerSize / 2f, markerPoint.Y - ((DataPointAttributes)ser.Points[pointIndex]).MarkerSize / 2f, (float)((DataPointAttributes)ser.Points[pointIndex]).MarkerSize, (float)((DataPointAttributes)ser.Points[pointIndex]).MarkerSize, 0f, 360f);
								}
								else
								{
									gr.AddRectangle(new RectangleF(markerPoint.X - ((DataPointAttributes)ser.Points[pointIndex]).MarkerSize / 2f, markerPoint.Y - ((DataPointAttributes)ser.Points[pointIndex]).MarkerSize / 2f, (float)((DataPointAttributes)ser.Points[pointIndex]).MarkerSize, (float)((DataPointAttributes)ser.Points[pointIndex]).MarkerSize));
								}
							}
							
							CustomChartTypeHelper.DrawPointMarkerAbs(graph, ser, ser.Points[pointIndex], markerPoint);

							// Reset clip region
							graph.ResetClip();

						}
					}
				}
				
				++seriesIndex;
			}
			// Reset clip region
			graph.ResetClip();

			// Draw data point labels
			seriesIndex = 0;
			// This second pass labels every series in the chart, not only those of this chart
			// type, and runs after all bars are drawn so no later bar can paint over an earlier
			// label.
			foreach (Series ser in chart.Series)
			{
		

				for (int pointIndex = 0; pointIndex < ser.Points.Count; ++pointIndex)
				{
					// Get point rectangle
					RectangleF rect = this.GetBarRect(pointIndex, seriesIndex, GetSeriesByChartType(chart.Series, ser, this.Name), graph, chart);

					// Calculate marker palcement point
					PointF markerPoint = new PointF(rect.X + rect.Width / 2f, rect.Y);

					CustomChartTypeHelper.DrawLabels(chart, chart.ChartAreas[ser.ChartArea], graph, common, graph.GetRelativePoint(markerPoint), ((DataPointAttributes)ser).MarkerSize, ser.Points[pointIndex], ser, pointIndex, 0, 0);
				}
				
				++seriesIndex;
		
			}
		}
		/// <summary>
		/// Called after the marker positions are determined so the smart labels can work with then.
		/// </summary>
		/// <param name="common">Common chart elements.</param>
		/// <param name="area">Chart area to draw series on.</param>
		/// <param name="series">Chart series to draw.</param>
		/// <param name="list">List of markers, adjusted smart label position is set here.</param>
		public void AddSmartLabelMarkerPositions(CommonElements common, ChartArea area, Series series, System.Collections.ArrayList list)
		{

		}
		#endregion IChartType members

		#region Draw Methods

		/// <summary>
		/// Draws the chart using the Edged Style method.
		/// </summary>
		/// <param name="graph">Chart graphics object.</param>
		/// <param name="rect">Bar rectangle.</param>
		/// <param name="s">Series.</param>
		/// <param name="pointIndex">Point index.</param>
		/// <param name="c">The Chart object.</param>
		private void  DrawEdged( ChartGraphics graph,  RectangleF rect, Series s, int pointIndex, Chart c )
		{
		    bool inverted = false;
		    // A negative height marks a negative value. The rectangle is normalised to a positive
		    // height, for example Y=100 and Height=-40 becomes Y=60 and Height=40, and the shapes
		    // are later rotated 180 degrees about the bar centre so the decorated end points
		    // downward.
		    if (rect.Height < 0) 
		    {
						
				inverted = true;
				rect.Height = System.Math.Abs (rect.Height);
				rect.Y = rect.Y - rect.Height;
		    }
		    // Get point colors       
		    Color bottomColor = ((DataPointAttributes)s.Points[pointIndex]).BackGradientEndColor;
		     // With no gradient end colour set, a colour derived from the point colour is used as
		     // the bottom colour.
		     if ( ((DataPointAttributes)s.Points[pointIndex]).BackGradientEndColor.IsEmpty ) 
		    {
											
		    	bottomColor = GetColor( ((DataPointAttributes)s.Points[pointIndex]).Color, 10 );				
		    }
		    Color topColor = ((DataPointAttributes)s.Points[pointIndex]).Color;
				
		    // Create the top hexagon
		    GraphicsPath pathTop = new GraphicsPath();
		    pathTop.AddPolygon( Poly3DTop( rect ) );
		    LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, DarkenColor(bottomColor, 15),
					GetColor(bottomColor, 5), LinearGradientMode.Vertical);
				
		    // Rotate the bar if the value of the point is negative
		    if ( inverted ) 
		    {
			
			Matrix m = new Matrix( rect, new PointF[]{
					new PointF( rect.X , rect.Y ), new PointF (rect.X + rect.Width , rect.Y ), 
					new PointF( rect.X , rect.Y + rect.Height) } );
			m.RotateAt( 180.0f, new PointF( rect.X + rect.Width/2,rect.Y + rect.Height/2));
			pathTop.Transform(  m );
			m.Dispose();
		    }
				
		    // Create and draw the top Hexagon
		    GraphicsPath pathBar = new GraphicsPath();
		    RectangleF r;
		    // Bars 7 pixels wide or less get no inset, because a 15% margin would leave almost
		    // nothing to draw. For a 20-pixel bar, the inset is 3 px on each side, the inner width
		    // is 14, and the top is lowered by 3.
		    if ( rect.Width > 7 ) 
		    {
					
		    	if ( !inverted ) 
		    	{
		    		r= new RectangleF( rect.X + rect.Width * 0.15f, rect.Y + rect.Width * 0.15f,
		    			rect.Width - rect.Width * 0.3f, rect.Height - rect.Width * 0.15f);
		                 
		    	}
		    	else 
		    	{
		    		// When inverted, the inset keeps the original Y because the 180-degree
		    		// rotation below moves the shortened end to the other side.
		    		r= new RectangleF( rect.X + rect.Width * 0.15f, rect.Y,
		    			rect.Width - rect.Width * 0.3f, rect.Height - rect.Width * 0.15f);
		                 
		    	}
		    }
		    else 
		    {
		    	r= rect;
		    }
		    pathBar.AddPolygon( Poly3DTop( r ) );
		    if ( inverted ) 
		    {
			Matrix m = new Matrix( r, new PointF[]{
					new PointF( r.X , r.Y ), new PointF (r.X + r.Width , r.Y ), 
					new PointF( r.X , r.Y + r.Height) } );
			// The rotation centre is the outer rectangle's centre, not r's, so the inner shape
			// turns about the same point as the outer one and stays aligned with it.
			m.RotateAt( 180.0f, new PointF( rect.X + rect.Width/2,rect.Y + rect.Height/2));
			pathBar.Transform( m );
			m.Dispose();
		    }
				
		    // Paint the bottom hexograph
		    if ( bottomColor != Color.Transparent ) 
		    {
			graph.FillPath( brush, pathTop );
		    }
		    if ( topColor != Color.Transparent ) 
		    {
			// This brush is not disposed here, unlike the outer brush.
			graph.FillPath( new LinearGradientBrush( rect, LightenColor(topColor, 40), DarkenColor(topColor, 40),
				LinearGradientMode.Vertical), pathBar);
		    }
			
		    // Dispose used objects
		    pathBar.Dispose();
		    pathTop.Dispose();
		    brush.Dispose();
		    
		}
       
        
        
        /// <summary>
		/// Draws the chart using the Comic Book Style method.
		/// </summary>
		/// <param name="graph">Chart graphics object.</param>
		/// <param name="rect">Bar rectangle.</param>
		/// <param name="s">Series.</param>
		/// <param name="pointIndex">Point index.</param>
		/// <param name="c">The Chart object.</param>
		private void  DrawComicBookBar( ChartGraphics graph, RectangleF rect, Series s, int pointIndex, Chart c )
		{
			// "Mixed" chooses a style per bar from the seeded generator, so the pattern is the
			// same on every repaint. Any value other than "Mixed" or "Style1", including no value,
			// gives Style2.
			if ( ((DataPointAttributes)s)["ComicBookStyle"] == "Mixed" )
			{
				// Next(100) returns 0 to 99, so odd results pick Style1 and even results pick
				// Style2, about half each.
				if ( random.Next (100)%2 == 1)
				{
					this.DrawComicBookBar_Style1(  graph, rect, s, pointIndex, c );
				}
				else 
				{
					this.DrawComicBookBar_Style2(  graph, rect, s, pointIndex, c );
				}
			}
			else if ( ((DataPointAttributes)s)["ComicBookStyle"] == "Style1" ) {
				this.DrawComicBookBar_Style1(  graph, rect, s, pointIndex, c );
			}
			else 
			{
				this.DrawComicBookBar_Style2(  graph, rect, s, pointIndex, c );
			}
		}

		#endregion Draw Methods
        
	}
}
