// Stand-in for the outside Dundas Charting library (not the library itself), written from this project's callers.
// A WinForms control that keeps series, areas, legends and titles as the code sets them and draws them plainly;
// a series whose ChartType names a type registered in its ChartTypeRegistry is drawn by that type's Paint.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dundas.Charting.WinControl.ChartTypes;

namespace Dundas.Charting.WinControl
{
    public class Chart : Control, ISupportInitialize
    {
        static readonly Color[] palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.IndianRed, Color.MediumPurple, Color.Goldenrod, Color.Teal, Color.SlateGray };
        readonly ChartTypeRegistry registry = new ChartTypeRegistry();
        readonly CommonElements common = new CommonElements();
        object bound;
        ContextMenuStrip menu;   // the one shown last

        public Chart()
        {
            Series = new SeriesCollection(this);
            Printing = new PrintingManager(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public SeriesCollection Series { get; }
        public ElementCollection<ChartArea> ChartAreas { get; } = new ElementCollection<ChartArea>(a => a.Name);
        public ElementCollection<Title> Titles { get; } = new ElementCollection<Title>(t => t.Name);
        public ElementCollection<Legend> Legends { get; } = new ElementCollection<Legend>(l => l.Name);
        public ChartUI UI { get; } = new ChartUI();
        /// <summary>
        /// BorderSkin, Palette, the back gradient and the border line are stored but never drawn in
        /// this stub, whereas Dundas paints the chart with them; hot regions are rebuilt on every
        /// draw whatever AlwaysRecreateHotregions says.
        /// </summary>
        public BorderSkinAttributes BorderSkin { get; } = new BorderSkinAttributes();
        public ChartColorPalette Palette { get; set; }
        public bool AlwaysRecreateHotregions { get; set; }
        public Color BackGradientEndColor { get; set; }
        public GradientType BackGradientType { get; set; }
        public Color BorderLineColor { get; set; }
        public ChartDashStyle BorderLineStyle { get; set; }
        public int BorderLineWidth { get; set; } = 1;
        public PrintingManager Printing { get; }
        public DataManipulator DataManipulator { get; } = new DataManipulator();
        // Bound to the series that name ValueMemberX and ValueMembersY when the chart next draws.
        public object DataSource { get; set; }

        public delegate void CommandFiredEventHandler(object sender, CommandFiredArgs e);
        public event CommandFiredEventHandler CommandFired;

        public new object GetService(Type service) => service == typeof(ChartTypeRegistry) ? registry : base.GetService(service);
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        /// <summary>
        /// Empty colours come from the stub's own fixed list whatever Palette is set to, while
        /// Dundas takes them from the chosen palette.
        /// </summary>
        public void ApplyPaletteColors()
        {
            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i].Color.IsEmpty) Series[i].Color = palette[i % palette.Length];
                foreach (DataPoint p in Series[i].Points) if (p.Color.IsEmpty) p.Color = Series[i].Color;
            }
        }

        // One series per column other than xField.
        public void DataBindTable(IEnumerable dataSource, string xField)
        {
            var rows = Rows(dataSource).ToList();
            foreach (string field in rows.Take(1).SelectMany(r => r.Keys).Where(k => k != xField).ToList())
            {
                var s = new Series { Name = field };
                foreach (var r in rows) s.Points.Add(DataPointCollection.Point(r[xField], new[] { r[field] }));
                Series.Add(s);
            }
        }

        internal static IEnumerable<IDictionary<string, object>> Rows(object source)
        {
            if (source is IListSource ls) source = ls.GetList();
            foreach (object row in (IEnumerable)source)
            {
                var d = new Dictionary<string, object>();
                if (row is DataRowView v) foreach (DataColumn c in v.Row.Table.Columns) d[c.ColumnName] = v[c.ColumnName];
                else if (row is IDataRecord r) for (int i = 0; i < r.FieldCount; i++) d[r.GetName(i)] = r.GetValue(i);
                yield return d;
            }
        }

        // Hot regions are the points the chart drew itself; custom chart types add theirs through the
        // project's helper, which the stand-in cannot serve.
        public HitTestResult HitTest(int x, int y)
        {
            var hit = common.HotRegionsList.regions.LastOrDefault(r => r.path.IsVisible(x, y));
            return hit.path == null ? new HitTestResult() : new HitTestResult { Series = hit.series, PointIndex = hit.index, ChartElementType = ChartElementType.DataPoint };
        }

        // Emf and Svg are written as PNG.
        public void SaveAsImage(string fileName, ChartImageFormat format)
        {
            using (var f = File.Create(fileName))
                SaveAsImage(f, format == ChartImageFormat.Bmp ? ImageFormat.Bmp : format == ChartImageFormat.Jpeg ? ImageFormat.Jpeg
                    : format == ChartImageFormat.Gif ? ImageFormat.Gif : format == ChartImageFormat.Tiff ? ImageFormat.Tiff : ImageFormat.Png);
        }

        public void SaveAsImage(Stream stream, ImageFormat format)
        {
            using (Bitmap b = Picture()) b.Save(stream, format);
        }

        Bitmap Picture()
        {
            var b = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics g = Graphics.FromImage(b)) Draw(g, b.Size);
            return b;
        }

        protected override void OnPaint(PaintEventArgs e) { base.OnPaint(e); Draw(e.Graphics, ClientSize); }

        // The context menu lists the project's own commands (added as Command, served by its CommandFired handler) and
        // those of the chart's commands the stand-in serves, a group as a submenu of them; choosing one does its work,
        // then raises CommandFired.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || !UI.ContextMenu.Enabled) return;
            menu?.Dispose();
            menu = new ContextMenuStrip();
            foreach (object item in UI.ContextMenu.Items)
            {
                ToolStripMenuItem m = item is Command own ? MenuItem(own, true)
                    : MenuItem(UI.Commands.FirstOrDefault(x => x.CommandType.ToString() == (item as CommandUIItem)?.CommandName), false);
                if (m != null) menu.Items.Add(m);
            }
            menu.Show(this, e.Location);
        }

        ToolStripMenuItem MenuItem(Command c, bool own)
        {
            if (c == null || !c.Visible) return null;
            var item = new ToolStripMenuItem(c.Text);
            if (c.SubCommands.Count > 0)
            {
                foreach (Command sub in c.SubCommands) { ToolStripMenuItem m = MenuItem(sub, false); if (m != null) item.DropDownItems.Add(m); }
                return item.DropDownItems.Count > 0 ? item : null;
            }
            Action work = own ? null : c.CommandType == ChartCommandType.Print ? () => Printing.Print(true)
                : c.CommandType == ChartCommandType.PrintPreview ? Printing.PrintPreview
                : c.CommandType == ChartCommandType.SaveImage ? SaveImage
                : c.CommandType == ChartCommandType.Copy ? () => Clipboard.SetImage(Picture()) : (Action)null;   // the clipboard keeps the picture
            if (!own && work == null) return null;
            item.Click += (s, a) => { work?.Invoke(); CommandFired?.Invoke(this, new CommandFiredArgs(c)); };
            return item;
        }

        void SaveImage()
        {
            var formats = new[] { ChartImageFormat.Png, ChartImageFormat.Jpeg, ChartImageFormat.Bmp, ChartImageFormat.Gif, ChartImageFormat.Tiff };
            using (var d = new SaveFileDialog { Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif" })
                if (d.ShowDialog(this) == DialogResult.OK) SaveAsImage(d.FileName, formats[d.FilterIndex - 1]);
        }

        // The chart lays out in its screen pixels, printed too: text is measured as the screen does (the wrapped axis
        // labels as the surface wraps them) and drawn in the surface's unit through GdiText (Mono's printer graphics place it there).
        internal static readonly Graphics Screen = Graphics.FromImage(new Bitmap(1, 1));

        internal void Draw(Graphics g, Size size)
        {
            var graph = new ChartGraphics(g, size, this);
            common.HotRegionsList.regions.Clear();
            using (var back = new SolidBrush(BackColor)) g.FillRectangle(back, 0, 0, size.Width, size.Height);
            if (DataSource != null && DataSource != bound)
            {
                var src = DataSource is IListSource ls ? ls.GetList() : (IEnumerable)DataSource;
                foreach (Series s in Series.Where(x => x.ValueMemberX != "" && x.ValueMembersY != "")) s.Points.DataBindXY(src, s.ValueMemberX, src, s.ValueMembersY);
                bound = DataSource;
            }
            for (int i = 0; i < Series.Count; i++) if (Series[i].Color.IsEmpty) Series[i].Color = palette[i % palette.Length];
            float top = 4;
            // Titles are always stacked and centred at the top here, whatever their docking, which
            // Dundas honours.
            foreach (Title t in Titles)
            {
                SizeF ts = Screen.MeasureString(t.Text, t.Font);
                using (var b = new SolidBrush(t.Color)) Framework.Print.GdiText.DrawString(g, t.Text, t.Font, b, new RectangleF((size.Width - ts.Width) / 2, top, 0, 0));
                top += ts.Height;
            }
            // Legend items are made first: a custom chart type is asked here for its legend image style.
            Legend legend = Legends.FirstOrDefault(l => l.Enabled);
            var items = legend == null ? new List<Series>() : Series.Where(s => s.Enabled).ToList();
            foreach (Series s in items) registry[s.ChartType]?.GetLegendImageStyle(s);
            float legendWidth = items.Count == 0 ? 0 : items.Max(s => Screen.MeasureString(s.Name, legend.Font).Width) + 30;
            var areas = ChartAreas.Where(a => a.Visible).ToList();
            // Visible areas split the height below the titles equally in a vertical stack here,
            // and any Position set on them is ignored, though Dundas places areas by it.
            float h = (size.Height - top) / Math.Max(1, areas.Count);
            for (int i = 0; i < areas.Count; i++)
                DrawArea(graph, areas[i], new RectangleF(50, top + i * h + 10, size.Width - legendWidth - 60, h - 35));
            float y = top + 10;
            // Only the first enabled legend is drawn, always as a column on the right, while
            // Dundas draws each enabled legend where it is docked.
            foreach (Series s in items)
            {
                using (var b = new SolidBrush(s.Color)) g.FillRectangle(b, size.Width - legendWidth, y + 2, 12, 10);
                Framework.Print.GdiText.DrawString(g, s.Name, legend.Font, Brushes.Black, new RectangleF(size.Width - legendWidth + 16, y, 0, 0));
                y += legend.Font.Height + 4;
            }
        }

        void DrawArea(ChartGraphics graph, ChartArea area, RectangleF plot)
        {
            Graphics g = graph.Graphics;
            var list = Series.Where(s => s.Enabled && (ChartAreas[s.ChartArea] ?? ChartAreas[0]) == area).ToList();
            Scale(area, list);
            bool axes = list.Any(s => registry[s.ChartType]?.RequireAxes ?? s.Type != SeriesChartType.Pie);
            // The indexed points' axis labels (item names) under the X axis, each in its point's share of the axis, wrapped
            // when longer; the plot leaves them the room the tallest takes.
            Series named = axes ? list.FirstOrDefault(s => s.Points.Any(p => p.AxisLabel != "")) : null;
            var center = new StringFormat { Alignment = StringAlignment.Center };
            float share = plot.Width / (float)(area.AxisX.Maximum - area.AxisX.Minimum);
            float below = named == null ? 16 : named.Points.Max(p => Framework.Print.GdiText.MeasureString(g, p.AxisLabel, area.AxisX.LabelStyle.Font, share, center).Height);
            // The axes' titles (the charts' settings dialogs write them): X's centred under its labels, Y's above the axis.
            float xTitle = axes && area.AxisX.Title != "" ? Framework.Print.GdiText.MeasureString(g, area.AxisX.Title, area.AxisX.TitleFont, plot.Width, center).Height : 0;
            float yTitle = axes && area.AxisY.Title != "" ? Framework.Print.GdiText.MeasureString(g, area.AxisY.Title, area.AxisY.TitleFont, plot.Width, null).Height : 0;
            plot.Height -= Math.Max(0, below - 16) + xTitle + yTitle;
            plot.Y += yTitle;
            area.plot = graph.GetRelativeRectangle(plot);
            if (!area.BackColor.IsEmpty) using (var b = new SolidBrush(area.BackColor)) g.FillRectangle(b, plot);
            // The axes here are two bare lines with the Y minimum and maximum as their only
            // numbers, with no tick marks or grid lines, whereas Dundas labels each interval and
            // can draw grid lines.
            if (axes)
            {
                using (var pen = new Pen(area.AxisX.LineColor)) g.DrawLines(pen, new[] { plot.Location, new PointF(plot.Left, plot.Bottom), new PointF(plot.Right, plot.Bottom) });
                var far = new StringFormat { Alignment = StringAlignment.Far };
                Framework.Print.GdiText.DrawString(g, area.AxisY.Maximum.ToString("G6"), area.AxisY.LabelStyle.Font, Brushes.Black, new RectangleF(0, plot.Top - 6, plot.Left - 2, 16), far);
                Framework.Print.GdiText.DrawString(g, area.AxisY.Minimum.ToString("G6"), area.AxisY.LabelStyle.Font, Brushes.Black, new RectangleF(0, plot.Bottom - 6, plot.Left - 2, 16), far);
                if (xTitle > 0) using (var b = new SolidBrush(area.AxisX.TitleColor)) Framework.Print.GdiText.DrawString(g, area.AxisX.Title, area.AxisX.TitleFont, b, new RectangleF(plot.Left, plot.Bottom + 2 + below, plot.Width, xTitle), center);
                if (yTitle > 0) using (var b = new SolidBrush(area.AxisY.TitleColor)) Framework.Print.GdiText.DrawString(g, area.AxisY.Title, area.AxisY.TitleFont, b, new RectangleF(0, plot.Top - 6 - yTitle, plot.Width, yTitle));
                for (int i = 0; named != null && i < named.Points.Count; i++)
                {
                    float x = graph.GetAbsolutePoint(new PointF((float)graph.GetPositionFromAxis(area.Name, AxisName.X, i + 1), 0)).X;
                    Framework.Print.GdiText.DrawString(g, named.Points[i].AxisLabel, area.AxisX.LabelStyle.Font, Brushes.Black, new RectangleF(x - share / 2, plot.Bottom + 2, share, below), center);
                }
            }
            foreach (var group in list.GroupBy(s => s.ChartType))
            {
                IChartType type = registry[group.Key];
                if (type != null) type.Paint(graph, common, area, group.First());
                else foreach (Series s in group) DrawSeries(graph, area, s);
            }
        }

        // Unset axis limits: indexed points sit at 1..n; Y spans zero and every value the chart type gives.
        void Scale(ChartArea area, List<Series> list)
        {
            var points = list.SelectMany(s => s.Points.Select((p, i) => (s, p, i))).Where(t => t.p.YValues.Length > 0).ToList();
            bool indexed = points.All(t => t.p.XValue == 0);
            int n = list.Select(s => s.Points.Count).DefaultIfEmpty(0).Max();
            double xMin = indexed ? 0 : points.Min(t => t.p.XValue), xMax = indexed ? n + 1 : points.Max(t => t.p.XValue);
            if (!indexed) { double d = xMax > xMin ? (xMax - xMin) / Math.Max(1, n - 1) : 1; xMin -= d; xMax += d; }
            var ys = points.Select(t => registry[t.s.ChartType]?.GetYValue(common, area, t.s, t.p, t.i, 0) ?? t.p.YValues[0]).ToList();
            // The limits are the data's own extremes, with Y stretched to take in zero, not
            // rounded to the even intervals Dundas picks.
            double yMin = Math.Min(0, ys.DefaultIfEmpty(0).Min()), yMax = Math.Max(0, ys.DefaultIfEmpty(0).Max());
            if (yMax == yMin) yMax = yMin + 1;
            foreach (Axis a in new[] { area.AxisX, area.AxisX2 }) { a.autoMinimum = xMin; a.autoMaximum = xMax; }
            foreach (Axis a in new[] { area.AxisY, area.AxisY2 }) { a.autoMinimum = yMin; a.autoMaximum = yMax; }
        }

        // Built-in types, plainly: columns (also for bars), pie slices, or a line through point markers.
        void DrawSeries(ChartGraphics graph, ChartArea area, Series s)
        {
            Graphics g = graph.Graphics;
            RectangleF plot = graph.GetAbsoluteRectangle(area.plot);
            bool indexed = s.Points.All(p => p.XValue == 0);
            double total = s.Points.Sum(p => Math.Abs(p.YValues[0]));
            float angle = -90;
            var line = new List<PointF>();
            PointF At(double x, double y) => graph.GetAbsolutePoint(new PointF((float)graph.GetPositionFromAxis(area.Name, AxisName.X, x), (float)graph.GetPositionFromAxis(area.Name, AxisName.Y, y)));
            for (int i = 0; i < s.Points.Count; i++)
            {
                DataPoint p = s.Points[i];
                double x = indexed ? i + 1 : p.XValue, v = p.YValues[0];
                var path = new GraphicsPath();
                if (s.Type == SeriesChartType.Pie)
                {
                    float d = Math.Min(plot.Width, plot.Height), sweep = total == 0 ? 0 : (float)(Math.Abs(v) / total * 360);
                    path.AddPie(plot.X + (plot.Width - d) / 2, plot.Y + (plot.Height - d) / 2, d, d, angle, sweep);
                    angle += sweep;
                }
                else if (s.Type == SeriesChartType.Column || s.Type == SeriesChartType.Bar)
                {
                    // Bar series are drawn as upright columns too, though Dundas draws Bar
                    // horizontally.
                    PointF a = At(x - 0.3, v), b = At(x + 0.3, 0);
                    path.AddRectangle(RectangleF.FromLTRB(a.X, Math.Min(a.Y, b.Y), b.X, Math.Max(a.Y, b.Y)));
                }
                else
                {
                    // Every other built-in type, areas and splines among them, ends up here as a
                    // line through square markers, while Dundas draws each type in its own way.
                    PointF a = At(x, v);
                    line.Add(a);
                    path.AddRectangle(new RectangleF(a.X - 4, a.Y - 4, 8, 8));
                }
                using (var b = new SolidBrush(p.Color.IsEmpty ? s.Color : p.Color)) g.FillPath(b, path);
                common.HotRegionsList.regions.Add((path, s, i));
                RectangleF r = path.GetBounds();
                if (s.ShowLabelAsValue || p.ShowLabelAsValue) Framework.Print.GdiText.DrawString(g, v.ToString(s.LabelFormat), s.Font, Brushes.Black, new RectangleF(r.X, r.Y - s.Font.Height, 0, 0));
            }
            if (line.Count > 1) using (var pen = new Pen(s.Color, s.BorderWidth)) g.DrawLines(pen, line.ToArray());
        }
    }

    public class ChartTypeRegistry
    {
        readonly Dictionary<string, IChartType> types = new Dictionary<string, IChartType>();
        public void Register(string name, Type chartType) => types[name] = (IChartType)Activator.CreateInstance(chartType);
        internal IChartType this[string name] => name != null && types.TryGetValue(name, out IChartType t) ? t : null;
    }

    public class CommonElements
    {
        internal CommonElements() { }
        public HotRegionsList HotRegionsList { get; } = new HotRegionsList();
    }

    public class HotRegionsList
    {
        internal readonly List<(GraphicsPath path, Series series, int index)> regions = new List<(GraphicsPath, Series, int)>();
    }

    public class HitTestResult
    {
        public Series Series { get; internal set; }
        public int PointIndex { get; internal set; } = -1;
        public ChartElementType ChartElementType { get; internal set; }
    }

    public class DataManipulator
    {
        // Stable: equal points keep their order.
        public void Sort(IComparer comparer, Series series)
        {
            var sorted = series.Points.OrderBy(p => p, Comparer<DataPoint>.Create(comparer.Compare)).ToList();
            series.Points.Clear();
            foreach (DataPoint p in sorted) series.Points.Add(p);
        }
    }

    public class PrintingManager
    {
        readonly Chart chart;
        internal PrintingManager(Chart chart) { this.chart = chart; }
        System.Drawing.Printing.PrintDocument Document()
        {
            var d = new System.Drawing.Printing.PrintDocument();
            // The chart as the screen shows it, scaled to fit the page's margins.
            d.PrintPage += (s, e) =>
            {
                Rectangle m = e.MarginBounds;
                float k = Math.Min(m.Width / (float)Math.Max(1, chart.Width), m.Height / (float)Math.Max(1, chart.Height));
                e.Graphics.TranslateTransform(m.X, m.Y);
                e.Graphics.ScaleTransform(k, k);
                chart.Draw(e.Graphics, chart.Size);
            };
            return d;
        }
        public void Print(bool showDialog)
        {
            var d = Document();
            if (!showDialog || new PrintDialog { Document = d }.ShowDialog() == DialogResult.OK) d.Print();
        }
        public void PrintPreview()
        {
            using (var dialog = new PrintPreviewDialog { Document = Document() })
            {
                Framework.Print.PreviewPrint.Wire(dialog, () => Document().Print());
                dialog.ShowDialog();
            }
        }
    }
}

namespace Dundas.Charting.WinControl.ChartTypes
{
    // Implemented by the project's own chart types (004 ColumnPlus, 031 HeatMap, 042 WaterFall).
    public interface IChartType
    {
        bool ApplyPaletteColorsToPoints { get; }
        bool CircularChartArea { get; }
        bool DataPointsInLegend { get; }
        bool ExtraYValuesConnectedToYAxis { get; }
        bool HundredPercent { get; }
        bool HundredPercentSupportNegative { get; }
        bool RequireAxes { get; }
        bool SecondYScale { get; }
        bool SideBySideSeries { get; }
        bool Stacked { get; }
        bool StackSign { get; }
        bool SupportLogarithmicAxes { get; }
        bool SupportStackedGroups { get; }
        bool SwitchValueAxes { get; }
        bool ZeroCrossing { get; }
        int YValuesPerPoint { get; }
        string Name { get; }
        Image GetImage(ChartTypeRegistry registry);
        LegendImageStyle GetLegendImageStyle(Series series);
        double GetYValue(CommonElements common, ChartArea area, Series series, DataPoint point, int pointIndex, int yValueIndex);
        void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw);
        void AddSmartLabelMarkerPositions(CommonElements common, ChartArea area, Series series, ArrayList list);
    }
}

// Namespaces the project names only in using directives (ColumnPlus.ComicBookStyle1.cs, ColumnPlus.SnowStyle.cs).
namespace Dundas.Charting.WinControl.Formulas { static class Unused { } }
namespace Dundas.ChartTypes { static class Unused { } }
