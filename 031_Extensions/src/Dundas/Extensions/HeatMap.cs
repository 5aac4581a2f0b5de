using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;
using Dundas.Charting.Utilities;

namespace Dundas.Extensions
{
	/// <summary>
	/// Custom chart type that draws a heat map.
	/// </summary>
	public class HeatMap : IChartType
	{
		/// <summary>
		/// Use palette colors for points in the series
		/// </summary>
		public bool ApplyPaletteColorsToPoints
		{
			get {return false;}
		}

		/// <summary>
		/// Chart area is circular.
		/// </summary>
		public bool CircularChartArea
		{
			get {return false;}
		}
		/// <summary>
		/// Draw each data point in legend separately.
		/// </summary>
		public bool DataPointsInLegend
		{
			get {return false;}
		}
		/// <summary>
		/// Extra Y values connected to the Y axis.
		/// </summary>
		public bool ExtraYValuesConnectedToYAxis
		{
			get {return false;}
		}
		/// <summary>
		/// Show as 100 percent chart type.
		/// </summary>
		public bool HundredPercent
		{
			get {return false;}
		}
		/// <summary>
		/// Show negative values in 100% charts, always positive by default.
		/// </summary>
		public bool HundredPercentSupportNegative
		{
			get {return false;}
		}
		/// <summary>
		/// Diagram requires two axes to be drawn.
		/// </summary>
		public bool RequireAxes
		{
			get {return false;}
		}
		/// <summary>
		/// Second Y scale is shown for the series with this chart type.
		/// </summary>
		public bool SecondYScale
		{
			get {return false;}
		}
		/// <summary>
		/// Number of values per point required by chart type.
		/// </summary>
		public int YValuesPerPoint
		{
			get { return 2;}
		}
		/// <summary>
		/// Allow different series of this chart type be placed side by side
		/// </summary>
		public bool SideBySideSeries
		{
			get {return false;}
		}
		/// <summary>
		/// Stacked series.
		/// </summary>
		public bool Stacked
		{
			get {return true;}
		}
		/// <summary>
		/// Stacked series have one sign.
		/// </summary>
		public bool StackSign
		{
			get {return false;}
		}
		/// <summary>
		/// X axis interval property is logarithmic.
		/// </summary>
		public bool SupportLogarithmicAxes
		{
			get {return false;}
		}
		/// <summary>
		/// Stacked groups are supported.
		/// If chart type doesn't support this feature simply return "false".
		/// </summary>
		public bool SupportStackedGroups
		{
			get {return false;}
		}
		/// <summary>
		/// If series should be switched between the axes.
		/// </summary>
		public bool SwitchValueAxes
		{
			get {return false;}
		}
		/// <summary>
		/// X Axis should cross at zero for the charts
		/// where value can be negative.
		/// </summary>
		public bool ZeroCrossing
		{
			get {return false;}
		}
		/// <summary>
		/// Chart type name.
		/// </summary>
		public string Name
		{
			get{return StringDecryptor.Decrypt("ᒱᓎᓊᓝᒶᓊᓙ");}
		}
		/// <summary>
		/// Get type of the chart image.
		/// Implementation of the IChartType.GetImage method.
		/// </summary>
		/// <param name="registry">Chart types registry.</param>
		/// <returns>Image object.</returns>
		public Image GetImage(ChartTypeRegistry registry)
		{
			return null;
		}
		/// <summary>
		/// Gets legend image style.
		/// </summary>
		/// <param name="series">Legend series.</param>
		/// <returns>Legend image style.</returns>
		public LegendImageStyle GetLegendImageStyle(Series series)
		{
			return LegendImageStyle.Rectangle;
		}
		/// <summary>
		/// Get Y value.
		/// </summary>
		/// <param name="common">Chart common elements.</param>
		/// <param name="area">Chart area the series belong to.</param>
		/// <param name="series">Series to be processed.</param>
		/// <param name="point">Point to be drawn.</param>
		/// <param name="pointIndex">Index of point in series.</param>
		/// <param name="yValueIndex">Index of Y value.</param>
		/// <returns>Y value</returns>
		public double GetYValue(CommonElements common, ChartArea area, Series series, DataPoint point, int pointIndex, int yValueIndex)
		{
			return point.YValues[yValueIndex];
		}


		internal bool UseGradient = true;

		/// <summary>
		/// Each call draws every series whose chart type equals Name, not only seriesToDraw.
		/// Defaults are written first so the attribute reads below find values. Convert.ToBoolean
		/// and Convert.ToInt32 give false and 0 for a missing string. Enum.Parse throws on a layout
		/// name it does not know.
		/// </summary>
		public void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			Chart chart = CustomChartTypeHelper.GetChart(common);

			// Draw all series
			foreach(Series s in chart.Series)
			{
				// If series type is specified type
				if(s.ChartType == Name)
				{
					// Sets default values important for this iteration
					SetDefautPropertyValue(s);

					// Chart position preperation
					TreemapLayout.LayoutType layoutType = (TreemapLayout.LayoutType)Enum.Parse(typeof(TreemapLayout.LayoutType), (s[StringDecryptor.Decrypt("ᒵᓊᓢᓘᓞᓝᒼᓝᓢᓕᓎ")]==null ? StringDecryptor.Decrypt("ᒻᓎᓌᓝᓊᓗᓐᓞᓕᓊᓛ") : s[StringDecryptor.Decrypt("ᒵᓊᓢᓘᓞᓝᒼᓝᓢᓕᓎ")]));
					TreemapLayout Hmpp = new TreemapLayout(s, layoutType);

					RectangleF rect = GetChartArea(chart.ChartAreas[s.ChartArea], graph);
					SizeF strSize = graph.MeasureString(s.Name, s.Font);
					// The series-name height is taken off the top of the area so the title and
					// range-label band sits above the nested rectangles. PaintTitle and
					// PaintLabels draw at rect.Y - strSize.Height, so this must happen before they
					// run.
					rect.Y += strSize.Height;
					rect.Height -= strSize.Height;

					// Get series properties
					bool labelAsValue = Convert.ToBoolean(s[StringDecryptor.Decrypt("ᒱᓒᓍᓎᒵᓊᓛᓐᓎᒵᓊᓋᓎᓕᓜ")]);
					// This field is set per series before LightColor is called, because LightColor
					// reads it.
					UseGradient = Convert.ToBoolean(s[StringDecryptor.Decrypt("ᒼᓊᓝᓞᓛᓊᓝᓎᒬᓘᓕᓘᓛᓜ")]);
					bool labelAsTitle = Convert.ToBoolean(s[StringDecryptor.Decrypt("ᒼᓑᓘᓠᒽᓒᓝᓕᓎ")]);
					bool labelAsBothAxes = Convert.ToBoolean(s[StringDecryptor.Decrypt("ᒼᓑᓘᓠᒬᓘᓕᓘᓛᒼᓠᓊᓝᓌᓑ")]);

					if(labelAsTitle) PaintTitle(graph, s, ref rect, ref strSize);
					if(labelAsBothAxes) PaintLabels(graph, s, ref rect, ref strSize, labelAsTitle);

					// Layout runs on the rectangle left after the band is reserved, so all point
					// rectangles fall below the title and labels.
					Hmpp.Layout(rect);

					// Set default gradient color
					Hmpp.InterpolateColors(s.Color, (s.BackGradientEndColor == Color.Empty ? Color.Red : s.BackGradientEndColor));

					int j = 0;
					int counter = 0;

					foreach(DataPoint dp in s.Points)
					{
						// A point whose first Y value is zero draws nothing and gets no hot
						// region; it only advances counter.
						if(dp.YValues[0] != 0)
						{
							graph.SmoothingMode = SmoothingMode.AntiAlias;
							graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

							// Only points with a nonzero first Y value get a rectangle, a color
							// and a hot region, so j - counter is the point's position among those
							// points alone. For example, with values 5, 0, 3, the first point uses
							// index 0 and the third uses index 1.
							RectangleF dpRect = (RectangleF)Hmpp.rectangles[j-counter];
							float[] mapAreaArray;

							// Get area
							GetRectArea(graph, dpRect, out mapAreaArray);

							// Hot region of the current data point
							GraphicsPath graphPath = new GraphicsPath();
							graphPath.AddRectangle(dpRect);
							CustomChartTypeHelper.AddHotRegion(common.HotRegionsList, 
								graph, graphPath, false, mapAreaArray, dp, s.Name, j - counter);

							// Figure Point properties
							Color dpBorderColor = (dp.BorderColor == Color.Empty ? s.BorderColor : dp.BorderColor);
							Color dpBackColor = (Color)Hmpp.colors[j-counter];
							int dpBorderWidth = (dp.BorderWidth == 1 ? s.BorderWidth : dp.BorderWidth);
							SolidBrush dpFontBrush = new SolidBrush(dp.FontColor);

							SolidBrush dpBrush = new SolidBrush(dpBackColor);
							// The fill runs left to right, from the point color to a copy
							// lightened by 8 percent.
							LinearGradientBrush lgbrush = new LinearGradientBrush(dpRect, dpBackColor, LightColor(dpBackColor, 8), 0f);
							Pen dpPen = new Pen(dpBorderColor, dpBorderWidth);
							// ChartDashStyle names are mapped to DashStyle by name, so Enum.Parse
							// throws unless the name exists in both enums. For the one excluded
							// name the pen keeps its default dash style.
							string style = Enum.GetName(typeof(ChartDashStyle), (dp.BorderStyle == s.BorderStyle ? s.BorderStyle : dp.BorderStyle));

							if(style != StringDecryptor.Decrypt("ᒷᓘᓝᒼᓎᓝ"))
							{
								dpPen.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), style);
							}

							// Draw grid
							if(UseGradient)
							{
								graph.FillRectangle(lgbrush, dpRect);
							}
							else
							{
								graph.FillRectangle(dpBrush, dpRect);
							}

							// Figure border
							graph.SmoothingMode = SmoothingMode.None;
							// Smoothing is off for the border only, so its lines are not blended.
							// It is turned back on before the label is drawn.
							if(dpPen.Color != Color.Empty)
							{
								graph.DrawRectangle(dpPen, dpRect.X, dpRect.Y, dpRect.Width, dpRect.Height);
							}
							graph.SmoothingMode = SmoothingMode.AntiAlias;

							// Draw Labels
							DrawDataPointLabel(graph, common, chart, s, labelAsValue, dp, j - counter, dpRect);

							// Dispose of allocated resources
							dpBrush.Dispose();
							dpFontBrush.Dispose();
							dpPen.Dispose();
							lgbrush.Dispose();
						}
						else
						{
							counter++;
						}

						j++;
					}

					// Graphics settings changed for the points are put back after each series.
					graph.SmoothingMode = SmoothingMode.Default;
					graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
				}
			}
		}
		/// <summary>
		/// Adds Smart Label Marker positions
		/// </summary>
		/// <param name="common">Common elements reference</param>
		/// <param name="area">Chart area reference</param>
		/// <param name="series">Series reference</param>
		/// <param name="list">List of marker positions</param>
		public void AddSmartLabelMarkerPositions(CommonElements common,
			ChartArea area,
			Series series,
			ArrayList list)
		{
		}

		/// <summary>
		/// Paints titles that over left/right axes
		/// </summary>
		/// <param name="graph">ChartGraphics object</param>
		/// <param name="series">Hear map chart series object</param>
		/// <param name="rect">Chart area full rectangle</param>
		/// <param name="strSize">String size</param>
		private static void PaintTitle(ChartGraphics graph, Series series, ref RectangleF rect, ref SizeF strSize)
		{			
			int space					= Convert.ToInt32(series[StringDecryptor.Decrypt("ᒶᓊᓛᓐᓒᓗ")]);
			// Calculating drawing space for strings
			SolidBrush fontColor		= new SolidBrush(series.FontColor);
			SolidBrush labelBackColor	= new SolidBrush(series.LabelBackColor);
			Pen borderColor				= new Pen(series.LabelBorderColor, series.LabelBorderWidth);
			string borderStyle			= Enum.GetName(typeof(ChartDashStyle), series.LabelBorderStyle);

			if(borderStyle != StringDecryptor.Decrypt("ᒷᓘᓝᒼᓎᓝ"))
			{
				borderColor.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), borderStyle);
			}

			// titles for string (Over left/right axes)
			graph.FillRectangle(labelBackColor, rect.X, rect.Y - strSize.Height, strSize.Width + space/2, strSize.Height);
			// The title box fills the reserved band starting at the left edge. Its width is the
			// name width plus half the margin, using integer division, so a margin of 5 adds 2.
			graph.DrawString(series.Name, series.Font, fontColor, new RectangleF(rect.X, rect.Y - strSize.Height, strSize.Width + space/2, strSize.Height), StringFormat.GenericDefault);
			graph.DrawRectangle(borderColor, rect.X, rect.Y - strSize.Height, strSize.Width + space/2, strSize.Height);

			fontColor.Dispose();
			borderColor.Dispose();
		}
		/// <summary>
		/// Paints labels on left/right axes
		/// </summary>
		/// <param name="graph">ChartGraphics object</param>
		/// <param name="series">Heat map series object</param>
		/// <param name="rect">Chart area full rectangle</param>
		/// <param name="strSize">String size</param>
		/// <param name="titles">Series is titles</param>
		private static void PaintLabels(ChartGraphics graph, Series series, ref RectangleF rect, ref SizeF strSize, bool titles)
		{
			// Get label values from series
			string strRight = series[StringDecryptor.Decrypt("ᒽᓘᒽᓎᓡᓝ")];
			string strLeft	= series[StringDecryptor.Decrypt("ᒯᓛᓘᓖᒽᓎᓡᓝ")];
			
			// Replace string keywords
			strRight	= CustomChartTypeHelper.ReplaceKeywords(series, strRight);
			strLeft		= CustomChartTypeHelper.ReplaceKeywords(series, strLeft);
			
			// Size for strings
			SizeF strLRSize	= graph.MeasureString(strRight, series.Font);
			SizeF strLLSize	= graph.MeasureString(strLeft, series.Font);
			int space		= Convert.ToInt32(series[StringDecryptor.Decrypt("ᒶᓊᓛᓐᓒᓗ")]);

			// Ralocationg space for string
			RectangleF remainingRect;
			if(titles)
			{
				// The gradient bar fills the band between the title, the left label and the right
				// label. For example, with X 10, width 300, title 40, margin 4 and both labels 30,
				// it starts at 84 and is 192 wide.
				remainingRect = new RectangleF(rect.X + strSize.Width + space + strLLSize.Width, rect.Y - strSize.Height, rect.Width - strSize.Width - space*2 - strLLSize.Width - strLRSize.Width, strSize.Height);
			}
			else
			{
				remainingRect = new RectangleF(rect.X + strLLSize.Width + space, rect.Y - strSize.Height, rect.Width - strLLSize.Width - strLRSize.Width - space*2 , strSize.Height);
			}

			// Draw string
			Pen borderColor				= new Pen(series.LabelBorderColor, series.LabelBorderWidth);
			SolidBrush fontColor		= new SolidBrush(series.FontColor);
			SolidBrush labelBackColor	= new SolidBrush(series.LabelBackColor);
			Pen boundaryColor			= new Pen(series.LabelBorderColor, series.LabelBorderWidth);
			string borderStyle			= Enum.GetName(typeof(ChartDashStyle), series.LabelBorderStyle);
			if(borderStyle != StringDecryptor.Decrypt("ᒷᓘᓝᒼᓎᓝ"))
			{
				boundaryColor.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), borderStyle);
			}
			// The bar runs left to right from the gradient end color to the series color. Red
			// stands in for an empty end color, as it does for the points.
			LinearGradientBrush recSpaceBrush = new LinearGradientBrush(remainingRect, (series.BackGradientEndColor == Color.Empty ? Color.Red : series.BackGradientEndColor), series.Color, 0f);

			// Paint remaining space
			graph.FillRectangle(recSpaceBrush, remainingRect);
			graph.DrawRectangle(borderColor, remainingRect.X, remainingRect.Y, remainingRect.Width, remainingRect.Height);

			RectangleF recLeft, recRight;
			if(titles)
			{
				// Set string area
				recLeft			= new RectangleF(rect.X + strSize.Width, rect.Y - strSize.Height, strLLSize.Width + space, strLLSize.Height);
				recRight		= new RectangleF(rect.X + rect.Width - strLRSize.Width, rect.Y - strSize.Height, strLRSize.Width + space, strLRSize.Height);

				graph.SmoothingMode = SmoothingMode.None;

				// Draw strings
				graph.FillRectangle(labelBackColor, new RectangleF(recLeft.X + space/2, recLeft.Y, recLeft.Width - space/2, recLeft.Height));
				graph.FillRectangle(labelBackColor, new RectangleF(recRight.X - space, recRight.Y, recRight.Width, recRight.Height));
				graph.DrawRectangle(borderColor, recLeft.X + space/2, recLeft.Y, recLeft.Width - space/2, recLeft.Height);
				graph.DrawRectangle(borderColor, recRight.X - space, recRight.Y, recRight.Width, recRight.Height);

				// The left text moves by half the margin so it sits inside its box, which was
				// drawn at the same offset.
				recLeft.X += space/2;
				graph.DrawString(strLeft, series.Font, fontColor, recLeft, StringFormat.GenericDefault);
				graph.DrawString(strRight, series.Font, fontColor, recRight, StringFormat.GenericDefault);
			}
			else
			{
				// Set string area
				recLeft			= new RectangleF(rect.X, rect.Y - strSize.Height, strLLSize.Width + space, strLLSize.Height);
				recRight		= new RectangleF(rect.X + rect.Width - strLRSize.Width, rect.Y - strSize.Height, strLRSize.Width + space, strLRSize.Height);

				graph.SmoothingMode = SmoothingMode.None;

				// Draw strings
				graph.FillRectangle(labelBackColor, new RectangleF(recLeft.X + space/2, recLeft.Y, recLeft.Width - space/2, recLeft.Height));
				graph.FillRectangle(labelBackColor, new RectangleF(recRight.X - space, recRight.Y, recRight.Width, recRight.Height));
				graph.DrawRectangle(borderColor, recLeft.X + space/2, recLeft.Y, recLeft.Width - space/2, recLeft.Height);
				graph.DrawRectangle(borderColor, recRight.X - space, recRight.Y, recRight.Width, recRight.Height);

				recLeft.X += space/2;
				graph.DrawString(strLeft, series.Font, fontColor, recLeft, StringFormat.GenericDefault);
				graph.DrawString(strRight, series.Font, fontColor, recRight, StringFormat.GenericDefault);
			}

			borderColor.Dispose();
			recSpaceBrush.Dispose();
		}

		/// <summary>
		/// Sets default values of the series custom attributes.
		/// </summary>
		/// <param name="series">The series to set the values for.</param>
		private static void SetDefautPropertyValue(Series series)
		{
			if(series[StringDecryptor.Decrypt("ᒱᓒᓍᓎᒵᓊᓛᓐᓎᒵᓊᓋᓎᓕᓜ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒱᓒᓍᓎᒵᓊᓛᓐᓎᒵᓊᓋᓎᓕᓜ")] = StringDecryptor.Decrypt("ᓝᓛᓞᓎ");
			}

			if(series[StringDecryptor.Decrypt("ᒼᓊᓝᓞᓛᓊᓝᓎᒬᓘᓕᓘᓛᓜ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒼᓊᓝᓞᓛᓊᓝᓎᒬᓘᓕᓘᓛᓜ")] = StringDecryptor.Decrypt("ᓝᓛᓞᓎ");
			}

			if(series[StringDecryptor.Decrypt("ᒼᓑᓘᓠᒬᓘᓕᓘᓛᒼᓠᓊᓝᓌᓑ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒼᓑᓘᓠᒬᓘᓕᓘᓛᒼᓠᓊᓝᓌᓑ")] = StringDecryptor.Decrypt("ᓝᓛᓞᓎ");
			}

			if(series[StringDecryptor.Decrypt("ᒼᓑᓘᓠᒽᓒᓝᓕᓎ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒼᓑᓘᓠᒽᓒᓝᓕᓎ")] = StringDecryptor.Decrypt("ᓝᓛᓞᓎ");
			}

			if(series[StringDecryptor.Decrypt("ᒯᓛᓘᓖᒽᓎᓡᓝ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒯᓛᓘᓖᒽᓎᓡᓝ")] = StringDecryptor.Decrypt("ᒯᓛᓘᓖᓄᒌᒶᒲᒷᓂᒚᓆᒣ");
			}

			if(series[StringDecryptor.Decrypt("ᒽᓘᒽᓎᓡᓝ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒽᓘᒽᓎᓡᓝ")] = StringDecryptor.Decrypt("ᒽᓘᓄᒌᒶᒪᓁᓂᒚᓆᒣ");
			}

			if(series[StringDecryptor.Decrypt("ᒶᓊᓛᓐᓒᓗ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒶᓊᓛᓐᓒᓗ")] = StringDecryptor.Decrypt("ᒝ");
			}

			if(series[StringDecryptor.Decrypt("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ")] = StringDecryptor.Decrypt("ᒽᓛᓞᓎ");
			}

			if(series[StringDecryptor.Decrypt("ᒶᓒᓗᒯᓘᓗᓝᒼᓒᓣᓎ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒶᓒᓗᒯᓘᓗᓝᒼᓒᓣᓎ")] = StringDecryptor.Decrypt("ᒝ");
			}

			if(series[StringDecryptor.Decrypt("ᒶᓊᓡᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒶᓊᓡᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ")] = StringDecryptor.Decrypt("ᒚᒙ");
			}

			if(series[StringDecryptor.Decrypt("ᒽᓛᓞᓗᓌᓊᓝᓎᒵᓊᓋᓎᓕᓜ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒽᓛᓞᓗᓌᓊᓝᓎᒵᓊᓋᓎᓕᓜ")] = StringDecryptor.Decrypt("ᒽᓛᓞᓎ");
			}

			if(series[StringDecryptor.Decrypt("ᒪᓕᓕᓘᓠᒻᓘᓝᓊᓝᓒᓘᓗ")] == null)
			{
				series[StringDecryptor.Decrypt("ᒪᓕᓕᓘᓠᒻᓘᓝᓊᓝᓒᓘᓗ")] = StringDecryptor.Decrypt("ᒽᓛᓞᓎ");
			}
		}
		/// <summary>
		/// Draws a data point labels in the Heat Map chart.
		/// </summary>
		/// <param name="graph">Chart graphics.</param>
		/// <param name="common">Common elements.</param>
		/// <param name="chart">Chart object.</param>
		/// <param name="series">The series for which to draw the labels.</param>
		/// <param name="labelAsValue">The property of show data point Y value as the label.</param>
		/// <param name="dataPoint">Data point to draw for.</param>
		/// <param name="index">Index of the data points in the series.</param>
		/// <param name="dpRect">Data point rect.</param>
		private void DrawDataPointLabel(ChartGraphics graph, CommonElements common, Chart chart, Series series, bool labelAsValue, DataPoint dataPoint, int index, RectangleF dpRect)
		{
			float maxLabelSize		= Convert.ToSingle(series[StringDecryptor.Decrypt("ᒶᓒᓗᒯᓘᓗᓝᒼᓒᓣᓎ")]);
			bool labelWordWrap		= Convert.ToBoolean(series[StringDecryptor.Decrypt("ᒽᓛᓞᓗᓌᓊᓝᓎᒵᓊᓋᓎᓕᓜ")]);
			int wordLengthLimit		= Convert.ToInt32(series[StringDecryptor.Decrypt("ᒶᓊᓡᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜ")]);
			string labelValue		= StringDecryptor.Decrypt("");

			// The label style is overwritten on every call, so a value set on the series does not
			// last.
			series[StringDecryptor.Decrypt("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")] = StringDecryptor.Decrypt("ᒬᓎᓗᓝᓎᓛ");

			// Show label as value of range bar, start and end value
			if(series.ShowLabelAsValue)
			{
				// An empty series label is given a default keyword text before keywords are
				// replaced.
				series.Label = series.Label.Equals(StringDecryptor.Decrypt("")) ? StringDecryptor.Decrypt("ᒌᒿᒪᒵᓂ") : series.Label;
			}

			// Label is visible only while label text exists
			labelValue = 
				CustomChartTypeHelper.ReplaceKeywords(
				dataPoint, 
				series.Label.Equals(StringDecryptor.Decrypt("")) ? StringDecryptor.Decrypt("ᒌᒪᓁᒲᒼᒵᒪᒫᒮᒵ") : series.Label,
				true);

			// Temporary save series label backcolor and border color
			Color backColor = series.LabelBackColor;
			// The series and point label settings are changed below to draw this one label. They
			// are saved here so they can be put back.
			Color borderColor = series.LabelBorderColor;
			Font serlabelFont = series.Font;
			string serLabel = series.Label;
			string pntLabel = dataPoint.Label;
			int pntAngle = dataPoint.FontAngle;

			if(labelWordWrap)
			{
				// Each line longer than wordLengthLimit is cut to that many characters and the
				// suffix is added. For example, with a limit of 10, an 11-character line keeps its
				// first 10.
				string[] words = labelValue.Split('\n');

				for(int i = 0; i < words.Length; i++)
				{
					if(words[i].Length > wordLengthLimit)
					{
						words[i] = words[i].Substring(0, wordLengthLimit) + StringDecryptor.Decrypt("ᒗᒗᒗ");
					}
				}
				
				labelValue = StringDecryptor.Decrypt("");
				foreach(string word in words)
				{
					// Every line, the last one included, ends with a newline, and that newline
					// counts in the measured height.
					labelValue = labelValue + word + '\n';
				}
			}

			dataPoint.Label = labelValue;

			// Calculates label size
			SizeF labelSize = graph.MeasureString(labelValue, dataPoint.Font);

			// Hide label background
			series.LabelBackColor = Color.Empty;
			series.LabelBorderColor = Color.Empty;

			// Calculation middle of the point to draw
			PointF point = new PointF(dpRect.X + (dpRect.Width/2), dpRect.Y + (dpRect.Height/2));

			// The label is drawn at its own size when labelAsValue is off or when it fits strictly
			// inside the rectangle. Otherwise it is drawn only if shrinking is enabled and finds a
			// fit.
			if(!labelAsValue || (labelSize.Height < dpRect.Height && labelSize.Width < dpRect.Width))
			{
				CustomChartTypeHelper.DrawLabels(
					chart,
					chart.ChartAreas[series.ChartArea],
					graph,
					common,
					graph.GetRelativePoint(point),
					0,
					dataPoint,
					series,
					index,
					0,0);
			}
			else if(Convert.ToBoolean(series[StringDecryptor.Decrypt("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ")]))
			{	
				// The font shrinks by 0.2 points per step and stops at maxLabelSize. For example,
				// going from 8 down to 6 takes about ten measurements. If nothing fits by then, no
				// label is drawn.
				float font_size_counter = dataPoint.Font.Size;

				// Get better font size for label
				while(font_size_counter > maxLabelSize)
				{
					font_size_counter -= 0.2f;
					labelSize = graph.MeasureString(labelValue,
						new Font(dataPoint.Font.FontFamily, font_size_counter));
					
					if(labelSize.Height < dpRect.Height && labelSize.Width < dpRect.Width)
					{
						dataPoint.Font = new Font(dataPoint.Font.FontFamily, font_size_counter);

						CustomChartTypeHelper.DrawLabels(
						chart,
						chart.ChartAreas[series.ChartArea],
						graph,
						common,
						graph.GetRelativePoint(point),
						0,
						dataPoint,
						series,
						index,
						0,0);
						
						break;
					}
					else if(labelSize.Height < dpRect.Width && labelSize.Width < dpRect.Height)
					{
						// The rotated test swaps width and height. The point is then drawn at 90
						// degrees only when rotation is enabled; otherwise the loop keeps
						// shrinking.
						if(Convert.ToBoolean(series[StringDecryptor.Decrypt("ᒪᓕᓕᓘᓠᒻᓘᓝᓊᓝᓒᓘᓗ")]))
						{
							dataPoint.FontAngle = 90;
							dataPoint.Font = new Font(dataPoint.Font.FontFamily, font_size_counter);

							CustomChartTypeHelper.DrawLabels(
								chart,
								chart.ChartAreas[series.ChartArea],
								graph,
								common,
								graph.GetRelativePoint(point),
								0,
								dataPoint,
								series,
								index,
								0,0);
							break;
						}
					}
				}
			}

			// The saved values are restored, so the next point and later paints start from the
			// same settings.
			series.Label = serLabel;
			series.LabelBackColor = backColor;
			series.LabelBorderColor = borderColor;
			dataPoint.Font = serlabelFont;
			dataPoint.Label = pntLabel;
			dataPoint.FontAngle = pntAngle;
		}
		/// <summary>
		/// Rounds the Rectangle
		/// </summary>
		/// <param name="r">Rectangle to round</param>
		/// <returns>Calculated Rectangle</returns>
		private RectangleF MyRectangleRound(RectangleF r)
		{
			float left = (float)System.Math.Round(r.Left);
			float right = (float)System.Math.Round(r.Right);
			float top = (float)System.Math.Round(r.Top);
			float bottom = (float)System.Math.Round(r.Bottom);
			
			// The edges are rounded, not the position and size, so rectangles that share an edge
			// still share it. For example, X 0.4 with width 0.4 becomes X 0, width 1, where
			// rounding the width alone would give 0.
			return new RectangleF(left, top, right-left, bottom-top);
		}
		/// <summary>
		/// Gets an rect area for image map
		/// </summary>
		/// <param name="graph">Chart graphics</param>
		/// <param name="main_rect">Area to calculate for map</param>
		/// <param name="areaCoords">Array float coordinates</param>
		private void GetRectArea(ChartGraphics graph, RectangleF main_rect, out float[] areaCoords)
		{
			PointF point = PointF.Empty;

			areaCoords = new float[4];

			// The order is left, top, bottom, right, which is not left, top, right, bottom.
			// Anything reading the array must use this order.
			areaCoords[0]	= main_rect.X;
			areaCoords[1]	= main_rect.Y;
			areaCoords[2]	= main_rect.Y + main_rect.Height;
			areaCoords[3]	= main_rect.X + main_rect.Width;
		}
		/// <summary>
		///  Gets an chart area for heat map
		/// </summary>
		/// <param name="area">Chart area</param>
		/// <param name="graph">Chart graphic</param>
		/// <returns>RectangleF object</returns>
		public RectangleF GetChartArea(ChartArea area, ChartGraphics graph)
		{
			// The corners come from the axis minimum and maximum. The Y maximum gives the top edge
			// because screen Y grows downward. The result is converted to absolute coordinates.
			float right		= (float)graph.GetPositionFromAxis(
				area.Name, AxisName.X, area.AxisX.Maximum);
			float left		= (float)graph.GetPositionFromAxis(
				area.Name, AxisName.X, area.AxisX.Minimum);
			float top		= (float)graph.GetPositionFromAxis(
				area.Name, AxisName.Y, area.AxisY.Maximum);
			float bottom	= (float)graph.GetPositionFromAxis(
				area.Name, AxisName.Y, area.AxisY.Minimum);

			// Return chart area                       X		 Y		   Width		    Height
			return graph.GetAbsoluteRectangle(new RectangleF(left, top, right - left, bottom - top));
		}

		/// <summary>
		/// Calculates lighter color
		/// </summary>
		/// <param name="currentColor">Color to calculate</param>
		/// <param name="percent">Value of lightening</param>
		/// <returns>Calculated color</returns>
		private Color LightColor(Color currentColor, int percent)
		{
			if(UseGradient==false) return currentColor;
			// Channels above the grey average are raised and the others lowered, each by (grey +
			// channel) * percent / 100, with the result truncated. For example, (200, 100, 50) has
			// grey 116 and at 8 percent becomes (225, 82, 36).
			int Grey = ((currentColor.R + currentColor.G + currentColor.B) / 3);
			int newRed, newGreen, newBlue;
			Color finalColor = currentColor;

			if(finalColor.R > Grey)
			{
				newRed = (int)((finalColor.R + ((Grey + finalColor.R) * (percent / 100f))));
			}
			else
			{
				newRed = (int)((finalColor.R - ((Grey + finalColor.R) * (percent / 100f))));
			}
			if(finalColor.G > Grey)
			{
				newGreen = (int)((finalColor.G + ((Grey + finalColor.G) * (percent / 100f))));
			}
			else
			{
				newGreen = (int)((finalColor.G - ((Grey + finalColor.G) * (percent / 100f))));
			}
			if(finalColor.B > Grey)
			{
				newBlue = (int)((finalColor.B + ((Grey + finalColor.B) * (percent / 100f))));
			}
			else
			{
				newBlue = (int)((finalColor.B - ((Grey + finalColor.B) * (percent / 100f))));
			}

			// The shift can leave the 0 to 255 range, so each channel is clamped before the color
			// is built.
			if(newRed < 0 ) newRed = 0;
			if(newGreen < 0 ) newGreen = 0;
			if(newBlue < 0 ) newBlue = 0;

			if(newRed > 255 ) newRed = 255;
			if(newGreen > 255 ) newGreen = 255;
			if(newBlue > 255 ) newBlue = 255;

			finalColor = Color.FromArgb(newRed, newGreen, newBlue);
			return finalColor;
		}
	}
}
