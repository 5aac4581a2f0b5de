/*
 * Draws one half-circle gauge per data row, laid out in a grid. InitGaugeContainer stores the
 * settings and has to come before BindDataToGrid, which reads the label and value columns named
 * there into _values. Both calls repaint, and OnPaint places each dial and turns its needle by
 * Ratio.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Nii.JSON;

namespace Framework.Rails.Gui.Controls
{
    /// <summary>
    /// 仪表图：每行数据一个表盘，指针指向该行的值。
    /// 表盘容器（视图模型的gaugeContainer）给出 labelField、valueField、minimum、maximum（整数）与 columns（每行表盘数）。
    /// </summary>
    public class GaugeChart : Control
    {
        /// <summary>
        /// The container starts empty, so the optInt calls fall back to their defaults until
        /// InitGaugeContainer runs.
        /// </summary>
        private JSONObject _container = new JSONObject();
        private readonly List<KeyValuePair<string, double>> _values = new List<KeyValuePair<string, double>>();

        public GaugeChart()
        {
            this.DoubleBuffered = true;
            this.BackColor = Color.White;
        }

        /// <summary>
        /// 表盘的标签、值、刻度范围。
        /// </summary>
        public void InitGaugeContainer(JSONObject gaugeContainer)
        {
            _container = gaugeContainer ?? new JSONObject();
            Invalidate();
        }

        /// <summary>
        /// 每行一个表盘。
        /// </summary>
        public void BindDataToGrid(DataTable table)
        {
            _values.Clear();
            foreach (DataRow row in table.Rows)
            {
                object value = row[_container.optString("valueField")];
                // A null value becomes 0, and the label is the column value's text.
                _values.Add(new KeyValuePair<string, double>(row[_container.optString("labelField")].ToString(), value is DBNull ? 0 : Convert.ToDouble(value)));
            }
            Invalidate();
        }

        /// <summary>
        /// 值在刻度范围内所占的比例（0~1）。
        /// </summary>
        public double Ratio(int index)
        {
            double min = _container.optInt("minimum", 0), max = _container.optInt("maximum", 100);
            // The result is clamped to 0..1, with defaults of 0 and 100 for the range; for
            // example, a value of 75 gives 0.75 and 150 gives 1.
            return Math.Max(0, Math.Min(1, (_values[index].Value - min) / (max - min)));
        }

        public int Count
        {
            get { return _values.Count; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int columns = Math.Max(1, _container.optInt("columns", 3));
            // Cells are square, Width / columns but at least 40 wide. For example, a width of 300
            // and three columns give 100, so dial 4 sits in row 1, column 1, at (110, 110) and is
            // 80 across.
            int size = Math.Max(40, Width / columns);
            for (int i = 0; i < _values.Count; i++)
            {
                Rectangle dial = new Rectangle(i % columns * size + 10, i / columns * size + 10, size - 20, size - 20);
                e.Graphics.DrawArc(Pens.Gray, dial, 180, 180);
                // The angle runs from pi at ratio 0 (needle pointing left) down to 0 at ratio 1
                // (pointing right). Subtracting the sine from y, since screen y grows downward,
                // keeps the needle on the upper half that the arc from 180 sweeping 180 draws.
                double angle = Math.PI * (1 - Ratio(i));
                PointF center = new PointF(dial.X + dial.Width / 2f, dial.Y + dial.Height / 2f);
                e.Graphics.DrawLine(Pens.Red, center, new PointF(center.X + (float)Math.Cos(angle) * dial.Width / 2f, center.Y - (float)Math.Sin(angle) * dial.Height / 2f));
                e.Graphics.DrawString(_values[i].Key + " " + _values[i].Value, Font, Brushes.Black, dial.X, center.Y + 4);
            }
        }
    }
}
