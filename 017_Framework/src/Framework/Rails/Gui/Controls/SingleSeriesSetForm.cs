/*
 * A dialog for editing a SingleSeriesChart: the chart constructor copies the chart's settings into
 * the tabbed controls, and btnOK_Click writes them back before closing. Several chart properties
 * are stored as strings, and the dialog maps them to and from the fixed Chinese combo items
 * defined in the designer. The three font buttons write to the chart as soon as their font dialog
 * returns, so Cancel does not undo them. The draw-style combos are enabled by chart type and by
 * the 3D check box. Manual scale values are limited to digits while typing and checked before they
 * are applied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Framework.Rails.Gui.Controls
{
    public partial class SingleSeriesSetForm : Form
    {

        /// <summary>
        /// The chart being edited. It stays null when the parameterless constructor is used, and OK
        /// then only closes the dialog.
        /// </summary>
        private SingleSeriesChart _chart;
        public SingleSeriesSetForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// _chart is assigned only at the end. Setting chk3DStyle.Checked here raises
        /// chk3DStyle_CheckedChanged, which does nothing while _chart is null, so the initial
        /// enabled state of the draw-style combos comes from the chart-type branch below.
        /// </summary>
        public SingleSeriesSetForm(SingleSeriesChart chart):this ()
        {
            this.chkBoxShowPointLabel.Checked = chart.ShowPointLabel;
            this.chk3DStyle.Checked = chart.Enable3DStyle;
            this.chkSmartLabel.Checked = chart.EnableSmartLabel;
            this.chkLegend.Checked = chart.EnableLegend;
            this.chkShowXAxisEndLabel.Checked = chart.ShowXAxisEndLabels;
            this.txtChartTitle.Text = chart.ChartTitle;
            this.txtXAxisTitle.Text = chart.XAxisTitle;
            this.txtYAxisTitle.Text = chart.YAxisTitle;

            // Any label style other than Inside or Outside leaves the combo text empty, which OK
            // then writes back as "Disabled".
            this.cmbPieLabelStyle.Enabled = chart.SeriesChartType == SeriesChartType.Pie; 
            if (chart.LabelShowStyle == "Inside")
            {
                this.cmbPieLabelStyle.Text = "内部显示";
            }
            else if (chart.LabelShowStyle == "Outside")
            {
                this.cmbPieLabelStyle.Text = "外部显示";
            }
            // An empty value or "NotSet" selects the outside item and anything else selects the
            // inside item. OK writes back either an empty string or "Default", so any other stored
            // name becomes "Default" after OK.
            if (chart.LegendInsideChartArea == "" || chart.LegendInsideChartArea=="NotSet")
            {
                this.cmboxLegendPosition.Text = "图表外";
            }
            else
            {
                this.cmboxLegendPosition.Text = "图表内";
            }

            // Any value other than "Vertical", including empty, shows the horizontal item.
            if (chart.ColumnLabelStyle == "Vertical")
            {
                this.cmbLabelTextOrientation.Text = "垂直方向";
            }
            else
            {
                this.cmbLabelTextOrientation.Text = "水平方向";
            }

            // Field names are appended as strings with ToString, and the list is never cleared, so
            // the form relies on one constructor call per instance.
            if (chart.XAxisCanBindFields.Count > 0)
            {
                for (int i = 0; i < chart.XAxisCanBindFields.Count; i++)
                {
                    this.cmbXAxisField.Items.Add(chart.XAxisCanBindFields[i].ToString());
                }
            }

            if (chart.YAxisCanBindFields.Count > 0)
            {
                for (int i = 0; i < chart.YAxisCanBindFields.Count; i++)
                {
                    this.cmbYAxisField.Items.Add(chart.YAxisCanBindFields[i].ToString());
                }
            }

            // Bar charts share the column style list and are passed to the parser as Column, which
            // treats Column and Bar the same way.
            if (chart.SeriesChartType == SeriesChartType.Pie)
            {
                this.cmbColumnDrawStyle.Enabled = false;
                this.cmbPieDrawStyle.Enabled = true;
                this.cmbPieDrawStyle.Text = ParseDrawStyleToCnName(SeriesChartType.Pie, chart.SeriesDrawingStyle);
            }
            else if (chart.SeriesChartType == SeriesChartType.Column || chart.SeriesChartType == SeriesChartType.Bar)
            {
                this.cmbPieDrawStyle.Enabled = false;
                this.cmbColumnDrawStyle.Enabled = true;
                this.cmbColumnDrawStyle.Text = ParseDrawStyleToCnName(SeriesChartType.Column, chart.SeriesDrawingStyle);
            }
            else
            {
                this.cmbColumnDrawStyle.Enabled = false;
                this.cmbPieDrawStyle.Enabled = false;
            }

            // Setting Text directly still shows a bound field name even when it is missing from
            // the item list.
            this.cmbXAxisField.Text = chart.XAxisBindingField;
            this.cmbYAxisField.Text = chart.YAxisBindingField;

            this.cmbMinScaleVal.Text = chart.YAxisScaleMinVal.ToString();
            this.cmbMaxScaleVal.Text = chart.YAxisScaleMaxVal.ToString();

            _chart = chart;
        }

        /// <summary>
        /// Maps a draw-style name to the matching combo item. For example, Column with "Wedge"
        /// gives the fifth column item. Null, empty or "Default" gives the default item. An unknown
        /// name, or a chart type other than Pie, Column or Bar, returns an empty string, which
        /// leaves the combo blank.
        /// </summary>
        private string ParseDrawStyleToCnName(SeriesChartType chartType, string enName)
        {
            string result = string.Empty;
            if (chartType == SeriesChartType.Pie)
            {
                if (enName == "Default" || string.IsNullOrEmpty(enName))
                {
                    result = "默认";
                }
                if (enName == "SoftEdge")
                {
                    result = "凸形";
                }
                if (enName == "Concave")
                {
                    result = "凹形";
                }
            }
            else if (chartType == SeriesChartType.Column || chartType == SeriesChartType.Bar)
            {
                if (enName == "Default" || string.IsNullOrEmpty(enName))
                {
                    result = "默认";
                }
                if (enName == "Cylinder")
                {
                    result = "圆柱";
                }
                if (enName == "Emboss")
                {
                    result = "浮雕";
                }
                if (enName == "LightToDark")
                {
                    result = "渐变";
                }
                if (enName == "Wedge")
                {
                    result = "楔形";
                }
            }
            return result;
        }

        /// <summary>
        /// The reverse of ParseDrawStyleToCnName. The default item or blank text gives "Default",
        /// and text matching no item returns an empty string, which is then stored as the draw
        /// style.
        /// </summary>
        private string ParseDrawStyleToEnName(SeriesChartType chartType, string cnName)
        {
            string result = string.Empty;

            if (chartType == SeriesChartType.Pie)
            {
                if (cnName == "默认" || string.IsNullOrEmpty(cnName))
                {
                    result = "Default";
                }
                if (cnName == "凸形")
                {
                    result = "SoftEdge";
                }
                if (cnName == "凹形")
                {
                    result = "Concave";
                }
            }
            else if (chartType == SeriesChartType.Column || chartType == SeriesChartType.Bar)
            {
                if (cnName == "默认" || string.IsNullOrEmpty(cnName))
                {
                    result = "Default";
                }
                if (cnName == "圆柱")
                {
                    result = "Cylinder";
                }
                if (cnName == "浮雕")
                {
                    result = "Emboss";
                }
                if (cnName == "渐变")
                {
                    result = "LightToDark";
                }
                if (cnName == "楔形")
                {
                    result = "Wedge";
                }
            }
            return result;
        }

        /// <summary>
        /// Closes without writing any control values back. Font changes made through the font
        /// buttons are already on the chart.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Copies every control back to the chart and then closes. The manual scale check can
        /// return early after the earlier properties have already been assigned.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_chart != null)
            {
                _chart.ShowPointLabel = this.chkBoxShowPointLabel.Checked;
                _chart.Enable3DStyle = this.chk3DStyle.Checked;
                _chart.EnableSmartLabel = this.chkSmartLabel.Checked;
                _chart.EnableSmartLabel = this.chkSmartLabel.Checked;
                _chart.EnableLegend = this.chkLegend.Checked;
                _chart.ShowXAxisEndLabels = this.chkShowXAxisEndLabel.Checked;
                _chart.ChartTitle = this.txtChartTitle.Text;
                _chart.XAxisTitle = this.txtXAxisTitle.Text;
                _chart.YAxisTitle = this.txtYAxisTitle.Text;

                if (this.cmboxLegendPosition.Text == "图表外")
                {
                    _chart.LegendInsideChartArea = "";
                }
                else
                {
                    _chart.LegendInsideChartArea = "Default";
                }

                if (this.cmbLabelTextOrientation.Text == "垂直方向")
                {
                    _chart.ColumnLabelStyle = "Vertical";
                }
                else
                {
                    _chart.ColumnLabelStyle = "Horizontal";
                }

                // The pie label box is filled from the chart's label style. If it is left empty,
                // "Disabled" is written.
                if (this.cmbPieLabelStyle.Text == "内部显示")
                {
                    _chart.LabelShowStyle = "Inside";
                }
                else if (this.cmbPieLabelStyle.Text == "外部显示")
                {
                    _chart.LabelShowStyle = "Outside";
                }
                else
                {
                    _chart.LabelShowStyle = "Disabled";
                }

                // The chart is rebound only when the X or Y field text differs from its current
                // binding. For example, changing only the Y field still passes both names to
                // DataBindXY.
                if (_chart.XAxisBindingField != this.cmbXAxisField.Text || _chart.YAxisBindingField != this.cmbYAxisField.Text)
                {
                    _chart.DataBindXY(this.cmbXAxisField.Text,this.cmbYAxisField.Text);
                }

                // Auto scale passes NaN for both bounds. Manual scale passes the maximum first and
                // then the minimum, which matches the argument order at 939.
                if (this.rdbtnAutoScale.Checked)
                {
                    _chart.AutoSetAxisScale(double.NaN, double.NaN);
                }
                else
                {
                    if (IsValidInputScaleVal())
                    {
                        double scaleMaxVal = double.Parse(this.cmbMaxScaleVal.Text);
                        double scaleMinVal = double.Parse(this.cmbMinScaleVal.Text);
                        _chart.AutoSetAxisScale(scaleMaxVal, scaleMinVal);
                    }
                    else
                    {
                        // Returning here keeps the dialog open after the validation message so the
                        // values can be corrected. The draw style below is not written on this
                        // path.
                        return;
                    }
                }

                // Only Pie, Column and Bar charts get a draw style. For other types the chart's
                // style is left unchanged.
                if (_chart.SeriesChartType == SeriesChartType.Pie)
                {
                    _chart.SeriesDrawingStyle = ParseDrawStyleToEnName(SeriesChartType.Pie, this.cmbPieDrawStyle.Text);
                }
                else if (_chart.SeriesChartType == SeriesChartType.Column || _chart.SeriesChartType == SeriesChartType.Bar)
                {
                    _chart.SeriesDrawingStyle = ParseDrawStyleToEnName(SeriesChartType.Column, this.cmbColumnDrawStyle.Text);
                }
            }

            this.Close();
        }

        private void tbpLabel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The font dialog is shared and is preset from the chart's current X-axis title font and
        /// color. Any result other than Cancel applies both values at once.
        /// </summary>
        private void btnXAxisFont_Click(object sender, EventArgs e)
        {
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Font = _chart.XAxisTitleFont;
            this.fontDialog1.Color = _chart.XAxisTitleColor;
            DialogResult result = this.fontDialog1.ShowDialog();
            if (result != DialogResult.Cancel)
            {
                _chart.XAxisTitleFont = fontDialog1.Font;
                _chart.XAxisTitleColor = fontDialog1.Color;
            }
        }

        private void btnYAxisFont_Click(object sender, EventArgs e)
        {
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Font = _chart.YAxisTitleFont;
            this.fontDialog1.Color = _chart.YAxisTitleColor;
            DialogResult result = this.fontDialog1.ShowDialog();
            if (result != DialogResult.Cancel)
            {
                _chart.YAxisTitleFont = fontDialog1.Font;
                _chart.YAxisTitleColor = fontDialog1.Color;
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The two radio buttons share one tab page, so unchecking auto means manual is selected,
        /// and only then can the bounds be edited.
        /// </summary>
        private void rdbtnAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdbtnAutoScale.Checked)
            {
                this.cmbMinScaleVal.Enabled = false;
                this.cmbMaxScaleVal.Enabled = false;
            }
            else
            {
                this.cmbMinScaleVal.Enabled = true;
                this.cmbMaxScaleVal.Enabled = true;
            }
        }

        /// <summary>
        /// Requires both bounds to be present and the maximum to be strictly greater. For example,
        /// min 500 with max 500 shows the second message and returns false. Each failure shows its
        /// own message before returning false.
        /// </summary>
        private bool IsValidInputScaleVal()
        {
            if (!string.IsNullOrEmpty(this.cmbMinScaleVal.Text) && !string.IsNullOrEmpty(this.cmbMaxScaleVal.Text))
            {
                double scaleMaxVal = double.Parse(this.cmbMaxScaleVal.Text);
                double scaleMinVal = double.Parse(this.cmbMinScaleVal.Text);
                if (scaleMaxVal > scaleMinVal)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show("比例的最大值必须大于最小值，请检查！", "威凯提示");
                    return false;
                }
            }
            else
            {
                MessageBox.Show("比例设置为手动指定时必须同时指定最小值与最大值，请检查！", "威凯提示");
                return false;
            }
        }

        /// <summary>
        /// Keys are rejected by default and accepted only for digits and control characters such as
        /// Backspace, so a minus sign or decimal point cannot be typed.
        /// </summary>
        private void cmbMinScaleVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Uses the same digit-only filter as the minimum box.
        /// </summary>
        private void cmbMaxScaleVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
        }

        private void comboBox1_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Turning 3D on disables the pie style combo for pie charts only, and leaves the column
        /// combo as it was. Turning 3D off restores the per-type enable state set in the
        /// constructor.
        /// </summary>
        private void chk3DStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (_chart != null)
            {
                if (this.chk3DStyle.Checked )
                {
                    if (_chart.SeriesChartType == SeriesChartType.Pie)
                    {
                        this.cmbPieDrawStyle.Enabled = false;
                    }
                }
                else
                {
                    if (_chart.SeriesChartType == SeriesChartType.Pie)
                    {
                        this.cmbPieDrawStyle.Enabled = true;
                        this.cmbColumnDrawStyle.Enabled = false;
                    }
                    else if (_chart.SeriesChartType == SeriesChartType.Column || _chart.SeriesChartType == SeriesChartType.Bar)
                    {
                        this.cmbColumnDrawStyle.Enabled = true;
                        this.cmbPieDrawStyle.Enabled = false;
                    }
                }
            }
           
        }

        /// <summary>
        /// Works the same way as the axis font buttons, but for the chart title. A result other
        /// than Cancel writes the font and color immediately.
        /// </summary>
        private void btnSetFont_Click_1(object sender, EventArgs e)
        {
            this.fontDialog1.ShowColor = true;
            this.fontDialog1.Font = _chart.ChartTitleFont;
            this.fontDialog1.Color = _chart.ChartTitleColor;
            DialogResult result = this.fontDialog1.ShowDialog();
            if (result != DialogResult.Cancel)
            {
                _chart.ChartTitleFont = fontDialog1.Font;
                _chart.ChartTitleColor = fontDialog1.Color;
            }
        }
    }
}
