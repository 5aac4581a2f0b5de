// Stand-in for the outside Dundas Charting library (not the library itself), written from this project's callers.
// Only the values the callers name; a leading neutral value where the stand-in reads the default.
using System;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Each enum here holds only the members the callers name, and the library's enums have more
    /// (ChartDashStyle here has no Dash or Dot, for instance), so any other name is missing in this
    /// stub.
    /// </summary>
    public enum AxisName { X, Y, X2, Y2 }
    public enum AxisType { Primary, Secondary }
    public enum LegendImageStyle { Rectangle, Marker }
    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle }
    // Names must match System.Drawing.Drawing2D.DashStyle: the callers map them by name.
    public enum ChartDashStyle { NotSet, Solid }
    public enum ChartElementType { Nothing, DataPoint, DataPointLabel }
    public enum ChartValueTypes { Auto, Date, DateTime, Time }
    public enum LegendDocking { Top, Right, Bottom, Left }
    public enum ChartHatchStyle { None, Percent50 }
    public enum SeriesChartType { Column, Point, Line, Spline, Bar, Area, SplineArea, Pie }
    public enum ChartImageFormat { Bmp, Jpeg, Emf, Gif, Png, Tiff, Svg }
    public enum LabelAlignment { Top, Bottom, Right, Left, TopLeft, TopRight, BottomLeft, BottomRight, Center }
    /// <summary>
    /// This enum has no zero member, so a default LabelsAutoFitStyle has no name here; the
    /// library's enum also has None and IncreaseFont ahead of these, so its numeric values differ
    /// from these.
    /// </summary>
    [Flags] public enum LabelsAutoFitStyle { DecreaseFont = 1, OffsetLabels = 2, LabelsAngleStep30 = 4, WrapWords = 8 }
    public enum LightStyle { Realistic }
    /// <summary>
    /// Emboss is the only member, so a BorderSkinStyle that is never set reads as Emboss in this
    /// stub, unlike the library, where the default is None, meaning no skin.
    /// </summary>
    public enum BorderSkinStyle { Emboss }
    public enum ChartColorPalette { Pastel, SemiTransparent, BrightPastel }
    public enum AxisEnabled { Auto, False }
    public enum ArrowsType { Triangle }
    public enum GradientType { TopBottom, DiagonalLeft }
    public enum ChartCommandType
    {
        AddAnnotationArrow, AddAnnotationCallout, AddAnnotationEllipse, AddAnnotationImage, AddAnnotationLine,
        AddAnnotationPolygon, AddAnnotationRectangle, Copy, Delete, Paste, Print, PrintPreview, Properties, SaveImage,
        AddAnnotationBorder3D, AddAnnotationGroup, AddAnnotationHorizontalLine, AddAnnotationText, AddAnnotationVerticalLine,
        LoadAll, LoadGroup, SaveAll, SaveAppearance, SaveGroup, SelectChartBoxPlot, SelectChartCandleStick, SelectChartErrorBar,
        SelectChartFastLine, SelectChartFastPoint, SelectChartGroup, SelectChartKagi, SelectChartPointAndFigure, SelectChartPolar,
        SelectChartRadar, SelectChartRange, SelectChartRangeColumn, SelectChartRenko, SelectChartSpline, SelectChartSplineRange,
        SelectChartStackedArea, SelectChartStackedArea100, SelectChartStackedBar100, SelectChartStackedColumn,
        SelectChartStackedColumn100, SelectChartStepLine, SelectChartStock, SelectChartThreeLineBreak, SelectPaletteBerry,
        SelectPaletteChocolate, SelectPaletteDundas, SelectPaletteDundasBlue, SelectPaletteDundasBrown, SelectPaletteDundasDark,
        SelectPaletteDundasGray, SelectPaletteDundasGreen, SelectPaletteDundasLight, SelectPaletteDundasOrange,
        SelectPaletteDundasPastel, SelectPaletteDundasPurple, SelectPaletteDundasRed, SelectPaletteDundasTeal,
        SelectPaletteDundasYellow, SelectPaletteEarthTones, SelectPaletteExcel, SelectPaletteFire, SelectPaletteGrayScale,
        SelectPaletteGroup, SelectPaletteLight, SelectPalettePastel, SelectPaletteSeaGreen, SelectPaletteSemiTransparent,
        AddAnnotationArbitrary, AddAnnotationLabel, AddAnnotationMenu, AddAnnotationPolyLine, AddAnnotationSymbol, Load, OpenMenu,
        Save, SaveMenu, SaveXml, SelectBubble, SelectCandlestick, SelectChartType, SelectColumn, SelectDoughnut, SelectError,
        SelectFunnel, SelectLine, SelectNumericIndicator, SelectPalette1, SelectPalette2, SelectPalette3, SelectPalette4,
        SelectPalette5, SelectPalette6, SelectPalette7, SelectPalette8, SelectPalette9, SelectPalette10, SelectPalette11,
        SelectPalette12, SelectPalette13, SelectPalette14, SelectPalette15, SelectPalette16, SelectPalette17, SelectPalette18,
        SelectPalette19, SelectPalette20, SelectPalette21, SelectPalette22, SelectPalette23, SelectPaletteMenu, SelectPie,
        SelectPoint, SelectPyramid, SelectRadar, SelectRotatedColumn, SelectRotatedPoint, SelectSpline, SelectSplineArea,
        SelectSplineRange, SelectStackedArea, SelectStackedArea100, SelectStackedBar, SelectStackedBar100, SelectStackedColumn,
        SelectStackedColumn100, SelectStepArea, SelectStepLine, SelectStock
    }
}
