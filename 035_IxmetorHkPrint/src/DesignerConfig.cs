using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmetor.Hk.Print
{
    /// <summary>页面设置: the paper size, the print offset (all in millimetres) and the orientation.</summary>
    public class DesignerConfig : Form
    {
        readonly NumericUpDown pageWidth = Number(1, 2000), pageHeight = Number(1, 2000), left = Number(-100, 100), top = Number(-100, 100);
        readonly CheckBox landscape = new CheckBox { Text = "横向打印", AutoSize = true };

        public DesignerConfig()
        {
            Text = "页面设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            Add(table, "纸张宽度(毫米)", pageWidth);
            Add(table, "纸张高度(毫米)", pageHeight);
            Add(table, "左偏移(毫米)", left);
            Add(table, "上偏移(毫米)", top);
            table.Controls.Add(landscape, 1, 4);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK }, cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new System.Windows.Forms.Control[] { cancel, ok });
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(280, 210);
        }

        static NumericUpDown Number(int min, int max)
        {
            return new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = 1, Increment = 0.5m, Width = 100 };
        }

        static void Add(TableLayoutPanel table, string label, System.Windows.Forms.Control input)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.Controls.Count / 2);
            table.Controls.Add(input, 1, table.Controls.Count / 2);
        }

        static decimal Clamp(NumericUpDown box, float value)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value));
        }

        public float PageWidth { get { return (float)pageWidth.Value; } set { pageWidth.Value = Clamp(pageWidth, value); } }

        public float PageHeight { get { return (float)pageHeight.Value; } set { pageHeight.Value = Clamp(pageHeight, value); } }

        public float PrintLeftMargin { get { return (float)left.Value; } set { left.Value = Clamp(left, value); } }

        public float PrintTopMargin { get { return (float)top.Value; } set { top.Value = Clamp(top, value); } }

        public bool Landscape { get { return landscape.Checked; } set { landscape.Checked = value; } }
    }
}
