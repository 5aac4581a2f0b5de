using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Dundas.Charting.WinControl;

/// <summary>
/// Holds the positive points of a base series and computes, for each, a layout rectangle and a heat
/// colour. Both results are keyed by the point's index among the kept points.
/// </summary>
internal class TreemapLayout
{
    Series _internalSeries = null;
    Series _internalLocationSeries = null;
    public enum LayoutType
    {
        Rectangular,
        Vertical,
        Horizontal
    }
    LayoutType _layout = LayoutType.Rectangular;
    /// <summary>
    /// Maps a position in the sorted series to the point's OriginalPointIndex. Hashtable.Add throws
    /// on a duplicate key, so Layout can run only once per instance.
    /// </summary>
    Hashtable originalPoints = new Hashtable();
    /// <summary>
    /// Maps a position after the sort by second value to OriginalPointIndex. InterpolateColors can
    /// therefore run only once per instance.
    /// </summary>
    Hashtable pointsCount = new Hashtable();
    public Hashtable rectangles = new Hashtable();
    public Hashtable colors = new Hashtable();
 /// <summary>
 /// Points with a first value of zero or less are dropped. With no points left, every layout call
 /// returns at once and both tables stay empty.
 /// </summary>
 public TreemapLayout(Series baseSeries, LayoutType layout)
    {
        _internalSeries = new Series("Test", 2);
        _internalLocationSeries = new Series("Test", 2);

        int i = 0;
        foreach (DataPoint p in baseSeries.Points)
        {
            // Negative sales don't get into the treemap
            if (p.YValues[0] <= 0)
                continue;
            // We need to store the location of the points, so creating a seperata series.
            DataPoint newPoint = new DataPoint(_internalLocationSeries);
            newPoint.YValues[0] = p.YValues[0];
            newPoint.YValues[1] = p.YValues[1];
            newPoint.AxisLabel = p.AxisLabel;
            _internalLocationSeries.Points.Add(newPoint);
            // We will process this point with basic series to prepare our treemap _internalSeries.
            _internalSeries.Points.Add(newPoint);

            // The index counts kept points only. If the base values are 5, -2 and 7, the point
            // with 7 gets index 1, not 2.
            _internalSeries.Points[i]["OriginalPointIndex"] = i.ToString();
            i++;

        }
        _layout = layout;
    }
    /// <summary>
    /// Rectangular sorts by first value before laying out. The strip layouts keep the current point
    /// order, which is input order unless InterpolateColors has already sorted by second value.
    /// </summary>
    public void Layout(RectangleF chartArea)
    {
        SortByY0Asc();
        switch (_layout)
        {
            case LayoutType.Rectangular:
                SquarifyRange(0, _internalSeries.Points.Count - 1, chartArea);
                break;
            case LayoutType.Vertical:
                LayoutStrip(0, _internalSeries.Points.Count - 1, chartArea, true);
                break;
            case LayoutType.Horizontal:
                LayoutStrip(0, _internalSeries.Points.Count - 1, chartArea, false);
                break;
        }

    }
    /// <summary>
    /// Ranks points by distinct second value, largest first. The largest value gets colour one and
    /// the smallest gets colour two. Equal values share a rank, so they share a colour.
    /// </summary>
    public void InterpolateColors(Color one, Color two)
    {
       
        int heatStepA = two.A - one.A;

        //create a range for the G and B (colour)
        int heatStepR = two.R - one.R;
        int heatStepG = two.G - one.G;
        int heatStepB = two.B - one.B;

        int PointNoIndex = 0;
        Chart tempChart = new Chart();
        tempChart.Series.Add(_internalSeries);
        tempChart.Series[0].YValuesPerPoint = 2;
        tempChart.DataManipulator.Sort(new BySecondValueComparer(), _internalSeries);
        tempChart.Dispose();
        for (int i = 0; i < _internalSeries.Points.Count; i++)
        {
            int newPointIndex = Convert.ToInt32(_internalSeries.Points[i]["OriginalPointIndex"]);
            pointsCount.Add(i, newPointIndex);
        }
        // This ends as the number of distinct second values minus one, which is the divisor for
        // the rank fraction.
        int count = -1;
        double curr1Y = double.NaN;

        foreach (DataPoint pt in _internalSeries.Points)
        {
            // if the value equals the one before it then we'll give it the same colour
            if (!pt.YValues[1].Equals(curr1Y))
                count++;
            //set the new previous Y value
            curr1Y = pt.YValues[1];
        }

        curr1Y = double.NaN;
        int tempcount = -1;
        PointNoIndex = -1;
        foreach (DataPoint pt in _internalSeries.Points)
        {
            //if the value equals the one before it then we'll give it the same colour
            if (!pt.YValues[1].Equals(curr1Y))
                tempcount++;

            PointNoIndex++;
            //set the new previous Y value
            curr1Y = pt.YValues[1];

            //figure out precentage of the range of the colours used for the heat map
            double heatStep = ((float)tempcount / (float)count);
            // if we are in the same area as another point we need to make sure we dont get a NaN!!
            if (double.IsNaN(heatStep))
                heatStep = 0;
            //figure out the colour between the 2 given to us - its required for z-axis mapping
            int newA = (int)System.Math.Round(one.A + (heatStepA * heatStep), 2);
            int newR = (int)System.Math.Round(one.R + (heatStepR * heatStep), 2);
            int newG = (int)System.Math.Round(one.G + (heatStepG * heatStep), 2);
            int newB = (int)System.Math.Round(one.B + (heatStepB * heatStep), 2);

            //if we get a number to large we set the value to the highest it can possibly be which is 255
            // if we get a number to small we will get an error because we will set the number to a negative number which is not 
            // is not possible as its a byte value! Instead will will set the value to 0 which is its minimum!
            newA = (newA > 255) ? 255 : newA;
            newR = (newR > 255) ? 255 : newR;
            newG = (newG > 255) ? 255 : newG;
            newB = (newB > 255) ? 255 : newB;
            newA = (newA < 0) ? 0 : newA;
            newR = (newR < 0) ? 0 : newR;
            newG = (newG < 0) ? 0 : newG;
            newB = (newB < 0) ? 0 : newB;

            //create the new colour
            Color newColor = Color.FromArgb(newA, newR, newG, newB);
            // PointNoIndex is the sorted position, so this turns it back into the original index.
            int rInd = (int)pointsCount[PointNoIndex];
            // Check if the point index value is not greater than the series count
            if (rInd < _internalSeries.Points.Count)
                if (_internalLocationSeries.Points.Count > PointNoIndex)
                    colors.Add(rInd, newColor);
        }
    }
    /// <summary>
    /// Rounds each edge to the nearest pixel. Chart types above 1 get one extra pixel of width and
    /// height.
    /// </summary>
    internal Rectangle GetPixelBounds(RectangleF rect, int chartType)
    {
        Rectangle newRect = Rectangle.FromLTRB((int)(rect.Left + 0.5f),
            (int)(rect.Top + 0.5f),
            (int)(rect.Right + 0.5f),
            (int)(rect.Bottom + 0.5f));
        if (chartType > 1)
        {
            newRect.Width += 1;
            newRect.Height += 1;
        }
        return newRect;
    }
    internal Size GetPixelSize(SizeF size, int chartType)
    {
        return GetPixelBounds(new RectangleF(new PointF(0, 0), size), chartType).Size;
    }
    /// <summary>
    /// Squarified layout on points already sorted by first value. A range of up to two points is
    /// laid out as one strip.
    /// </summary>
    internal void SquarifyRange(int startIndex, int endIndex, RectangleF area)
    {

        if (startIndex > endIndex)
            return;

        if ((endIndex - startIndex) < 2)
        {
            LayoutRange(startIndex, endIndex, area);
            return;
        }
        double total = SumValues(startIndex, endIndex);

        if (total <= 0)
        {
            return;
        }
        RectangleF previous_Area = area;
        int subEndIndex = startIndex;
        // Ratios are shares of this range's total. A row that takes 0.4 of the total fills 0.4 of
        // the area along the longer side.
        double current_Ratio = GetNormalizedValue(total, startIndex);
        double next_Ratio = current_Ratio;
        double biggerSide = previous_Area.Width > previous_Area.Height ? previous_Area.Width : previous_Area.Height;
        double smallerSide = previous_Area.Width <= previous_Area.Height ? previous_Area.Width : previous_Area.Height;
        // Try to find the point series of point
        for (subEndIndex = startIndex; subEndIndex < endIndex; subEndIndex++)
        {
            double newRatio = next_Ratio + GetNormalizedValue(total, subEndIndex + 1);

            if (GetAspectRatio(biggerSide, smallerSide, current_Ratio / newRatio, newRatio) > GetAspectRatio(biggerSide, smallerSide, current_Ratio / next_Ratio, next_Ratio))
            {
                break;
            }
            next_Ratio = newRatio;
        }
        // The row takes a band of the longer side and spans the whole shorter side. The rest of
        // the area goes to the remaining points.
        if (previous_Area.Width < previous_Area.Height)
        {
            RectangleF partOfArea = new RectangleF(previous_Area.X, previous_Area.Y, previous_Area.Width, previous_Area.Height * (float)next_Ratio);
            LayoutRange(startIndex, subEndIndex, partOfArea);
            partOfArea.Offset(0, partOfArea.Height);
            partOfArea.Height = previous_Area.Height - partOfArea.Height;
            SquarifyRange(subEndIndex + 1, endIndex, partOfArea);
        }
        else
        {
            RectangleF partOfArea = new RectangleF(previous_Area.X, previous_Area.Y,
                previous_Area.Width * (float)next_Ratio, previous_Area.Height);
            LayoutRange(startIndex, subEndIndex, partOfArea);
            partOfArea.Offset(partOfArea.Width, 0);
            partOfArea.Width = previous_Area.Width - partOfArea.Width;
            SquarifyRange(subEndIndex + 1, endIndex, partOfArea);
        }
    }
    /// <summary>
    /// Always returns a value of at least 1, so 2:1 and 1:2 score the same.
    /// </summary>
    private double GetAspectRatio(double dPdrop, double heatDegree, double ratioWidth, double ratioValue)
    {
        double ar = (dPdrop * ratioValue) / (heatDegree * ratioWidth);
        return ar < 1 ? 1 / ar : ar;
    }
    /// <summary>
    /// The strip runs along the longer side of the area.
    /// </summary>
    internal void LayoutRange(int startIndex, int endIndex, RectangleF area)
    {
        LayoutStrip(startIndex, endIndex, area, area.Width < area.Height);
    }
 
    /// <summary>
    /// Adds a tiny amount only when that moves the rounded height up. A height of 29.999996 then
    /// rounds to 30, so neighbouring rectangles meet. The same nudge goes to the height in
    /// horizontal strips.
    /// </summary>
    void CheckRectangleHeight(ref RectangleF rect)
    {
        // There is a issue with joining rectangles if Y coordinate is like 29.99999 and real Y is 30
        if (Math.Round(rect.Height + 0.00001f) != Math.Round(rect.Height))
        {
            rect.Height += 0.00001f;
        }
    }
    /// <summary>
    /// Splits the area in proportion to first values, in series order. Each rectangle starts where
    /// the previous one ended.
    /// </summary>
    internal void LayoutStrip(int startIndex, int endIndex, RectangleF area, bool vertical)
    {
        double total = SumValues(startIndex, endIndex);
        float newRectSize = 0;

        // Check for divide by 0
        if (total <= 0)
        {
            return;
        }

        for (int i = startIndex; i <= endIndex; i++)
        {
            float ratio = (float)GetNormalizedValue(total, i);
            RectangleF rect = area;

            if (vertical)
            {
                rect.Y = area.Y + newRectSize;
                rect.Height = area.Height * ratio; 
                CheckRectangleHeight(ref rect);
                newRectSize += rect.Height;
            }
            else
            {
                rect.X = area.X + newRectSize;
                rect.Width = area.Width * ratio;
                CheckRectangleHeight(ref rect);
                newRectSize += rect.Width;
            }
            StoreRectangle(rect, i);
        }

    }

    internal double SumValues(int firstPoint, int lastPoint)
    {
        double total = 0;
        for (int i = firstPoint; i <= lastPoint; i++)
        {
            total += _internalSeries.Points[i].YValues[0];
        }
        return total;
    }
    internal double GetNormalizedValue(double subTotalValue, int index)
    {
        return _internalSeries.Points[index].YValues[0] / subTotalValue;
    }
    /// <summary>
    /// i is the sorted position. The rectangle is stored under the point's original index.
    /// </summary>
    internal void StoreRectangle(RectangleF onetotalAreaRect, int i)
    {
        rectangles.Add((int)originalPoints[i], onetotalAreaRect);
    }
    private void SortByY0Asc()
    {

        // Only the squarified layout needs values sorted largest first.
        if (_layout == LayoutType.Rectangular)
        {
            // Sort points by Y-Value
            Chart tempChart = new Chart();
            tempChart.Series.Add(_internalSeries);
            tempChart.Series[0].YValuesPerPoint = 2;
            tempChart.DataManipulator.Sort(new ByFirstValueComparer(), _internalSeries);
            tempChart.Dispose();
        }

        int i = 0;

        foreach (DataPoint p in _internalSeries.Points)
        {

            int newPointIndex = Convert.ToInt32(_internalSeries.Points[i]["OriginalPointIndex"]);
            originalPoints.Add(i, newPointIndex);
            i++;
        }
    }

}
/// <summary>
/// Returning +1 when x is smaller sorts in descending order of the first value.
/// </summary>
internal class ByFirstValueComparer : IComparer
{
    public int Compare(object x, object y)
    {
        if (((DataPoint)x).YValues[0] < ((DataPoint)y).YValues[0])
            return +1;
        else if (((DataPoint)x).YValues[0] > ((DataPoint)y).YValues[0])
            return -1;
        else
            return 0;
    }
}
/// <summary>
/// Sorts in descending order of the second value, so rank 0 is the largest.
/// </summary>
internal class BySecondValueComparer : IComparer
{
    public int Compare(object x, object y)
    {
        if (((DataPoint)x).YValues[1] < ((DataPoint)y).YValues[1])
            return +1;
        else if (((DataPoint)x).YValues[1] > ((DataPoint)y).YValues[1])
            return -1;
        else
            return 0;
    }
}
