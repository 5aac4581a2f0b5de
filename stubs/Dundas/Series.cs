// Stand-in for the outside Dundas Charting library (not the library itself), written from this project's callers.
// Series and data points keep what the code sets; custom attributes are a name/value store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class DataPointAttributes
    {
        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        public string this[string name]
        {
            get { return attributes.TryGetValue(name, out string v) ? v : null; }
            set { if (value == null) attributes.Remove(name); else attributes[name] = value; }
        }
        public string GetAttribute(string name) => this[name];
        // "Name=Value, Name2=Value2"; read back normalised (no blanks around '=').
        public string CustomAttributes
        {
            get { return string.Join(", ", attributes.Select(a => a.Key + "=" + a.Value)); }
            set
            {
                attributes.Clear();
                foreach (string part in (value ?? "").Split(','))
                {
                    int i = part.IndexOf('=');
                    if (i > 0) attributes[part.Substring(0, i).Trim()] = part.Substring(i + 1).Trim();
                }
            }
        }
        public Color Color { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.Solid;
        public int BorderWidth { get; set; } = 1;
        public Color BackGradientEndColor { get; set; }
        public ChartHatchStyle BackHatchStyle { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public Color FontColor { get; set; } = Color.Black;
        public int FontAngle { get; set; }
        public string Label { get; set; } = "";
        public string LabelFormat { get; set; } = "";
        public Color LabelBackColor { get; set; }
        public Color LabelBorderColor { get; set; }
        public ChartDashStyle LabelBorderStyle { get; set; } = ChartDashStyle.Solid;
        public int LabelBorderWidth { get; set; } = 1;
        public bool ShowLabelAsValue { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; }
        public Color MarkerBorderColor { get; set; }
        public int MarkerBorderWidth { get; set; } = 1;
        public string MarkerImage { get; set; } = "";
        public Color MarkerImageTranspColor { get; set; }
        public string ToolTip { get; set; } = "";
        public string LegendText { get; set; } = "";
        public string AxisLabel { get; set; } = "";
    }

    public class DataPoint : DataPointAttributes
    {
        public DataPoint(Series series) { YValues = new double[Math.Max(1, series.YValuesPerPoint)]; }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public bool Empty { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        // Binds over an IDataReader, DataView, DataTable or any list of rows; x and y may be the same reader.
        public void DataBindXY(IEnumerable xValue, string xField, IEnumerable yValue, string yFields)
        {
            var xs = Chart.Rows(xValue).ToList();
            var ys = ReferenceEquals(xValue, yValue) ? xs : Chart.Rows(yValue).ToList();
            Clear();
            for (int i = 0; i < xs.Count && i < ys.Count; i++)
                Add(Point(xs[i][xField], yFields.Split(',').Select(f => ys[i][f.Trim()])));
        }
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            var ys = yValues.Select(y => y.Cast<object>().ToList()).ToList();
            Clear();
            int i = 0;
            foreach (object x in xValue) { int k = i++; Add(Point(x, ys.Select(y => y[k]))); }
        }
        /// <summary>
        /// Any name but "X" ranks by the first Y value, so "Y2" and later names, which the library
        /// reads as the second and later Y values, give the point with the largest first Y here.
        /// </summary>
        public DataPoint FindMaxValue(string valueToFind) =>
            this.OrderByDescending(p => valueToFind == "X" ? p.XValue : p.YValues[0]).FirstOrDefault();

        // A number or date becomes the X value; anything else an axis label on an indexed point.
        internal static DataPoint Point(object x, IEnumerable<object> ys)
        {
            // A null or DBNull Y value becomes 0 here, and the point is not flagged Empty, whereas
            // the library marks such points empty.
            var p = new DataPoint(0, 0) { YValues = ys.Select(y => y == null || y is DBNull ? 0 : Convert.ToDouble(y)).ToArray() };
            if (x is DateTime d) p.XValue = d.ToOADate();
            else if (x is IConvertible && !(x is string) && !(x is DBNull)) p.XValue = Convert.ToDouble(x);
            else p.AxisLabel = x?.ToString() ?? "";
            return p;
        }
    }

    public class Series : DataPointAttributes
    {
        internal Chart chart;
        string chartType = "Column";

        public Series() { }
        public Series(string name, int yValues) { Name = name; YValuesPerPoint = yValues; }
        public DataPointCollection Points { get; } = new DataPointCollection();
        public string Name { get; set; } = "";
        public string ChartArea { get; set; } = "Default";
        public string Legend { get; set; } = "Default";
        // The chart type by name (custom types are registered by name); Type is the same for built-in ones.
        public string ChartType { get { return chartType; } set { chartType = value; } }
        /// <summary>
        /// A name that is not in this stub's short SeriesChartType reads back as Column, even
        /// Doughnut, which the library does have.
        /// </summary>
        public SeriesChartType Type
        {
            get { return Enum.TryParse(chartType, out SeriesChartType t) ? t : SeriesChartType.Column; }
            set { chartType = value.ToString(); }
        }
        public int ShadowOffset { get; set; }
        public Color ShadowColor { get; set; } = Color.FromArgb(128, Color.Black);
        public Color[] PaletteCustomColors { get; set; } = new Color[0];
        public ChartValueTypes YValueType { get; set; }
        public SmartLabelsStyle SmartLabels { get; } = new SmartLabelsStyle();
        public string ValueMemberX { get; set; } = "";
        public string ValueMembersY { get; set; } = "";
        public AxisType XAxisType { get; set; }
        public AxisType YAxisType { get; set; }
        public int YValuesPerPoint { get; set; } = 1;
        public bool Enabled { get; set; } = true;

        // Reached by the callers through reflection under these names: the width, relative to the chart,
        // of `width` parts of `interval` axis units.
        double GetPointWidth(ChartGraphics graph, Axis axis, double interval, float width) =>
            Math.Abs(graph.GetPositionFromAxis(axis.area.Name, axis.name, interval * width) - graph.GetPositionFromAxis(axis.area.Name, axis.name, 0));
        double GetPointPosition(ChartGraphics graph, Axis axis, int interval, float width) => GetPointWidth(graph, axis, interval, width);
    }

    public class SeriesCollection : ElementCollection<Series>
    {
        readonly Chart chart;
        internal SeriesCollection(Chart chart) : base(s => s.Name) { this.chart = chart; }
        /// <summary>
        /// This stub makes no name check, so an unnamed series or a repeated name is kept as it is,
        /// whereas the library gives an unnamed series a unique name and rejects a duplicate.
        /// </summary>
        protected override void InsertItem(int index, Series item) { item.chart = chart; base.InsertItem(index, item); }
    }

    public class ElementCollection<T> : Collection<T>
    {
        readonly Func<T, string> name;
        internal ElementCollection(Func<T, string> name) { this.name = name; }
        /// <summary>
        /// A name with no match gives default(T), which is null for these classes, unlike the
        /// library's named collections, which throw.
        /// </summary>
        public T this[string n] => this.FirstOrDefault(x => name(x) == n);
    }

    public class SmartLabelsStyle { public bool Enabled { get; set; } }
}
