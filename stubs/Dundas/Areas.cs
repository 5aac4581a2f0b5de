// Stand-in for the outside Dundas Charting library (not the library itself), written from this project's callers.
// Chart areas, axes, legends and titles keep what the code sets; an unset axis limit is worked out when the chart draws.
using System.Drawing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class ChartArea3D
    {
        public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
        public LightStyle Light { get; set; }
        public bool Clustered { get; set; }
        public int Perspective { get; set; }
        public bool RightAngleAxes { get; set; }
        public int WallWidth { get; set; }
        public int XAngle { get; set; }
        public int YAngle { get; set; }
    }

    public class ChartArea : ChartArea3D
    {
        // The plot rectangle in relative coordinates (percent of the chart), set by the chart as it draws.
        internal RectangleF plot = new RectangleF(10, 10, 80, 80);

        public ChartArea()
        {
            AxisX = new Axis(this, AxisName.X); AxisY = new Axis(this, AxisName.Y);
            AxisX2 = new Axis(this, AxisName.X2); AxisY2 = new Axis(this, AxisName.Y2);
        }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Axis AxisX2 { get; }
        public Axis AxisY2 { get; }
        // In AxisName's order: index 2 is the secondary X axis (ColumnPlus picks Axes[2] for a series on it).
        public Axis[] Axes => new[] { AxisX, AxisY, AxisX2, AxisY2 };
        public string Name { get; set; } = "Default";
        public ChartDashStyle BorderStyle { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public Color BackColor { get; set; }
        public int ShadowOffset { get; set; }
        public Color ShadowColor { get; set; }
        public CursorAttributes CursorX { get; } = new CursorAttributes();
        public CursorAttributes CursorY { get; } = new CursorAttributes();
        public bool Visible { get; set; } = true;
        public GradientType BackGradientType { get; set; }
        public Color BackGradientEndColor { get; set; }

        internal Axis GetAxis(AxisName name) =>
            name == AxisName.X ? AxisX : name == AxisName.Y ? AxisY : name == AxisName.X2 ? AxisX2 : AxisY2;
    }

    /// <summary>
    /// These flags are only stored: nothing in this stub moves a cursor or selects a range with the
    /// mouse. In Dundas, turning on UserEnabled and UserSelection lets the user place the cursor
    /// and drag out a selection on the chart area.
    /// </summary>
    public class CursorAttributes
    {
        public bool UserEnabled { get; set; }
        public bool UserSelection { get; set; }
        public bool AutoScroll { get; set; }
    }

    public class AxisScale
    {
        double minimum = double.NaN, maximum = double.NaN;
        internal double autoMinimum = double.NaN, autoMaximum = double.NaN;

        internal AxisScale() { View = new AxisDataView(this); }
        // NaN means automatic: the value worked out from the data at the last drawing.
        public double Maximum { get { return double.IsNaN(maximum) ? autoMaximum : maximum; } set { maximum = value; } }
        public double Minimum { get { return double.IsNaN(minimum) ? autoMinimum : minimum; } set { minimum = value; } }
        public bool Reverse { get; set; }
        public AxisDataView View { get; }
    }

    // The stand-in does not zoom: the view is always the whole axis.
    public class AxisDataView
    {
        readonly AxisScale axis;
        internal AxisDataView(AxisScale axis) { this.axis = axis; }
        /// <summary>
        /// Zoomable is kept but has no effect here, so IsZoomed stays false even when it is set. In
        /// Dundas, a zoomable axis lets the user zoom into the range picked with the cursor.
        /// </summary>
        public bool Zoomable { get; set; }
        public bool IsZoomed => false;
        public double GetViewMaximum() => axis.Maximum;
        public double GetViewMinimum() => axis.Minimum;
    }

    public class Axis : AxisScale
    {
        internal readonly ChartArea area;
        internal readonly AxisName name;
        internal Axis(ChartArea area, AxisName name) { this.area = area; this.name = name; }
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = Control.DefaultFont;
        public Color TitleColor { get; set; } = Color.Black;
        public LabelAttributes LabelStyle { get; } = new LabelAttributes();
        public ArrowsType Arrows { get; set; }
        public bool LabelsAutoFit { get; set; } = true;
        public LabelsAutoFitStyle LabelsAutoFitStyle { get; set; }
        public Color LineColor { get; set; } = Color.Black;
        public Grid MajorGrid { get; } = new Grid();
        public Grid MinorGrid { get; } = new Grid();
        public AxisEnabled Enabled { get; set; }
    }

    public class LabelAttributes
    {
        public bool ShowEndLabels { get; set; } = true;
        public Font Font { get; set; } = Control.DefaultFont;
        public bool OffsetLabels { get; set; }
        public string Format { get; set; } = "";
    }

    public class Grid { public Color LineColor { get; set; } = Color.Gray; }

    public class Legend
    {
        public Legend() { }
        public Legend(string name) { Name = name; }
        public string Name { get; set; } = "Default";
        public bool Enabled { get; set; } = true;
        public string InsideChartArea { get; set; } = "";
        public bool DockInsideChartArea { get; set; }
        public string DockToChartArea { get; set; } = "";
        public LegendDocking Docking { get; set; } = LegendDocking.Right;
        public StringAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public int ShadowOffset { get; set; }
        public bool AutoFitText { get; set; } = true;
        public Font Font { get; set; } = Control.DefaultFont;
    }

    public class Title
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = Control.DefaultFont;
        public Color Color { get; set; } = Color.Black;
        public string Name { get; set; } = "";
        public Color ShadowColor { get; set; }
        public int ShadowOffset { get; set; }
    }

    // Named by the project's chart helper (011) only as parameter types.
    public class LegendItem { }
    public class Annotation { }
}
