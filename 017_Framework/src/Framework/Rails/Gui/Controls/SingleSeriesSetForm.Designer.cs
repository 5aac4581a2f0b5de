namespace Framework.Rails.Gui.Controls
{
    partial class SingleSeriesSetForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.chk3DStyle = new System.Windows.Forms.CheckBox();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.tabCtlChart = new System.Windows.Forms.TabControl();
            this.tbpChart = new System.Windows.Forms.TabPage();
            this.btnSetFont = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtChartTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbpLegend = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.cmboxLegendPosition = new System.Windows.Forms.ComboBox();
            this.chkLegend = new System.Windows.Forms.CheckBox();
            this.tbpDrawStyle = new System.Windows.Forms.TabPage();
            this.label15 = new System.Windows.Forms.Label();
            this.cmbColumnDrawStyle = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbPieDrawStyle = new System.Windows.Forms.ComboBox();
            this.tbpLabel = new System.Windows.Forms.TabPage();
            this.cmbPieLabelStyle = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbLabelTextOrientation = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkSmartLabel = new System.Windows.Forms.CheckBox();
            this.chkBoxShowPointLabel = new System.Windows.Forms.CheckBox();
            this.tbpXAxis = new System.Windows.Forms.TabPage();
            this.cmbXAxisField = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnXAxisFont = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtXAxisTitle = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkShowXAxisEndLabel = new System.Windows.Forms.CheckBox();
            this.tbpYAxis = new System.Windows.Forms.TabPage();
            this.cmbYAxisField = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnYAxisFont = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.txtYAxisTitle = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbpScale = new System.Windows.Forms.TabPage();
            this.cmbMaxScaleVal = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbMinScaleVal = new System.Windows.Forms.ComboBox();
            this.rdbtnManulScale = new System.Windows.Forms.RadioButton();
            this.rdbtnAutoScale = new System.Windows.Forms.RadioButton();
            this.tabCtlChart.SuspendLayout();
            this.tbpChart.SuspendLayout();
            this.tbpLegend.SuspendLayout();
            this.tbpDrawStyle.SuspendLayout();
            this.tbpLabel.SuspendLayout();
            this.tbpXAxis.SuspendLayout();
            this.tbpYAxis.SuspendLayout();
            this.tbpScale.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(332, 188);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(428, 188);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 28);
            this.button1.TabIndex = 1;
            this.button1.Text = "取消(&O)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chk3DStyle
            // 
            this.chk3DStyle.AutoSize = true;
            this.chk3DStyle.Location = new System.Drawing.Point(21, 17);
            this.chk3DStyle.Name = "chk3DStyle";
            this.chk3DStyle.Size = new System.Drawing.Size(108, 16);
            this.chk3DStyle.TabIndex = 1;
            this.chk3DStyle.Text = "启用3D图表效果";
            this.chk3DStyle.UseVisualStyleBackColor = true;
            this.chk3DStyle.CheckedChanged += new System.EventHandler(this.chk3DStyle_CheckedChanged);
            // 
            // tabCtlChart
            // 
            this.tabCtlChart.Controls.Add(this.tbpChart);
            this.tabCtlChart.Controls.Add(this.tbpLegend);
            this.tabCtlChart.Controls.Add(this.tbpDrawStyle);
            this.tabCtlChart.Controls.Add(this.tbpLabel);
            this.tabCtlChart.Controls.Add(this.tbpXAxis);
            this.tabCtlChart.Controls.Add(this.tbpYAxis);
            this.tabCtlChart.Controls.Add(this.tbpScale);
            this.tabCtlChart.Location = new System.Drawing.Point(12, 12);
            this.tabCtlChart.Name = "tabCtlChart";
            this.tabCtlChart.SelectedIndex = 0;
            this.tabCtlChart.Size = new System.Drawing.Size(499, 170);
            this.tabCtlChart.TabIndex = 3;
            // 
            // tbpChart
            // 
            this.tbpChart.Controls.Add(this.btnSetFont);
            this.tbpChart.Controls.Add(this.label4);
            this.tbpChart.Controls.Add(this.txtChartTitle);
            this.tbpChart.Controls.Add(this.label3);
            this.tbpChart.Location = new System.Drawing.Point(4, 21);
            this.tbpChart.Name = "tbpChart";
            this.tbpChart.Padding = new System.Windows.Forms.Padding(3);
            this.tbpChart.Size = new System.Drawing.Size(491, 145);
            this.tbpChart.TabIndex = 0;
            this.tbpChart.Text = "图表";
            this.tbpChart.UseVisualStyleBackColor = true;
            // 
            // btnSetFont
            // 
            this.btnSetFont.Location = new System.Drawing.Point(110, 41);
            this.btnSetFont.Name = "btnSetFont";
            this.btnSetFont.Size = new System.Drawing.Size(57, 21);
            this.btnSetFont.TabIndex = 16;
            this.btnSetFont.Text = "字体...";
            this.btnSetFont.UseVisualStyleBackColor = true;
            this.btnSetFont.Click += new System.EventHandler(this.btnSetFont_Click_1);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "图表标题字体:";
            // 
            // txtChartTitle
            // 
            this.txtChartTitle.Location = new System.Drawing.Point(110, 14);
            this.txtChartTitle.Name = "txtChartTitle";
            this.txtChartTitle.Size = new System.Drawing.Size(330, 21);
            this.txtChartTitle.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 13;
            this.label3.Text = "图表标题:";
            // 
            // tbpLegend
            // 
            this.tbpLegend.Controls.Add(this.label1);
            this.tbpLegend.Controls.Add(this.cmboxLegendPosition);
            this.tbpLegend.Controls.Add(this.chkLegend);
            this.tbpLegend.Location = new System.Drawing.Point(4, 21);
            this.tbpLegend.Name = "tbpLegend";
            this.tbpLegend.Padding = new System.Windows.Forms.Padding(3);
            this.tbpLegend.Size = new System.Drawing.Size(491, 145);
            this.tbpLegend.TabIndex = 1;
            this.tbpLegend.Text = "图例";
            this.tbpLegend.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "图例的位置:";
            // 
            // cmboxLegendPosition
            // 
            this.cmboxLegendPosition.FormattingEnabled = true;
            this.cmboxLegendPosition.Items.AddRange(new object[] {
            "图表外",
            "图表内"});
            this.cmboxLegendPosition.Location = new System.Drawing.Point(114, 43);
            this.cmboxLegendPosition.Name = "cmboxLegendPosition";
            this.cmboxLegendPosition.Size = new System.Drawing.Size(172, 20);
            this.cmboxLegendPosition.TabIndex = 7;
            // 
            // chkLegend
            // 
            this.chkLegend.AutoSize = true;
            this.chkLegend.Location = new System.Drawing.Point(21, 17);
            this.chkLegend.Name = "chkLegend";
            this.chkLegend.Size = new System.Drawing.Size(72, 16);
            this.chkLegend.TabIndex = 6;
            this.chkLegend.Text = "显示图例";
            this.chkLegend.UseVisualStyleBackColor = true;
            // 
            // tbpDrawStyle
            // 
            this.tbpDrawStyle.Controls.Add(this.label15);
            this.tbpDrawStyle.Controls.Add(this.cmbColumnDrawStyle);
            this.tbpDrawStyle.Controls.Add(this.label14);
            this.tbpDrawStyle.Controls.Add(this.cmbPieDrawStyle);
            this.tbpDrawStyle.Controls.Add(this.chk3DStyle);
            this.tbpDrawStyle.Location = new System.Drawing.Point(4, 21);
            this.tbpDrawStyle.Name = "tbpDrawStyle";
            this.tbpDrawStyle.Padding = new System.Windows.Forms.Padding(3);
            this.tbpDrawStyle.Size = new System.Drawing.Size(491, 145);
            this.tbpDrawStyle.TabIndex = 2;
            this.tbpDrawStyle.Text = "特效";
            this.tbpDrawStyle.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(19, 77);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(125, 12);
            this.label15.TabIndex = 5;
            this.label15.Text = "柱/栅形图表绘制风格:";
            // 
            // cmbColumnDrawStyle
            // 
            this.cmbColumnDrawStyle.FormattingEnabled = true;
            this.cmbColumnDrawStyle.Items.AddRange(new object[] {
            "默认",
            "圆柱",
            "浮雕",
            "渐变",
            "楔形"});
            this.cmbColumnDrawStyle.Location = new System.Drawing.Point(154, 74);
            this.cmbColumnDrawStyle.Name = "cmbColumnDrawStyle";
            this.cmbColumnDrawStyle.Size = new System.Drawing.Size(141, 20);
            this.cmbColumnDrawStyle.TabIndex = 4;
            this.cmbColumnDrawStyle.Text = "默认";
            this.cmbColumnDrawStyle.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged_1);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(19, 51);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(107, 12);
            this.label14.TabIndex = 3;
            this.label14.Text = "饼形图表绘制风格:";
            // 
            // cmbPieDrawStyle
            // 
            this.cmbPieDrawStyle.FormattingEnabled = true;
            this.cmbPieDrawStyle.Items.AddRange(new object[] {
            "默认",
            "凸形",
            "凹形"});
            this.cmbPieDrawStyle.Location = new System.Drawing.Point(154, 48);
            this.cmbPieDrawStyle.Name = "cmbPieDrawStyle";
            this.cmbPieDrawStyle.Size = new System.Drawing.Size(141, 20);
            this.cmbPieDrawStyle.TabIndex = 2;
            this.cmbPieDrawStyle.Text = "默认";
            // 
            // tbpLabel
            // 
            this.tbpLabel.Controls.Add(this.cmbPieLabelStyle);
            this.tbpLabel.Controls.Add(this.label11);
            this.tbpLabel.Controls.Add(this.cmbLabelTextOrientation);
            this.tbpLabel.Controls.Add(this.label2);
            this.tbpLabel.Controls.Add(this.chkSmartLabel);
            this.tbpLabel.Controls.Add(this.chkBoxShowPointLabel);
            this.tbpLabel.Location = new System.Drawing.Point(4, 21);
            this.tbpLabel.Name = "tbpLabel";
            this.tbpLabel.Padding = new System.Windows.Forms.Padding(3);
            this.tbpLabel.Size = new System.Drawing.Size(491, 145);
            this.tbpLabel.TabIndex = 3;
            this.tbpLabel.Text = "标签";
            this.tbpLabel.UseVisualStyleBackColor = true;
            this.tbpLabel.Click += new System.EventHandler(this.tbpLabel_Click);
            // 
            // cmbPieLabelStyle
            // 
            this.cmbPieLabelStyle.FormattingEnabled = true;
            this.cmbPieLabelStyle.Items.AddRange(new object[] {
            "内部显示",
            "外部显示",
            "不显示"});
            this.cmbPieLabelStyle.Location = new System.Drawing.Point(108, 89);
            this.cmbPieLabelStyle.Name = "cmbPieLabelStyle";
            this.cmbPieLabelStyle.Size = new System.Drawing.Size(172, 20);
            this.cmbPieLabelStyle.TabIndex = 11;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(19, 89);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(83, 12);
            this.label11.TabIndex = 10;
            this.label11.Text = "饼形标签风格:";
            // 
            // cmbLabelTextOrientation
            // 
            this.cmbLabelTextOrientation.FormattingEnabled = true;
            this.cmbLabelTextOrientation.Items.AddRange(new object[] {
            "垂直方向",
            "水平方向"});
            this.cmbLabelTextOrientation.Location = new System.Drawing.Point(108, 61);
            this.cmbLabelTextOrientation.Name = "cmbLabelTextOrientation";
            this.cmbLabelTextOrientation.Size = new System.Drawing.Size(172, 20);
            this.cmbLabelTextOrientation.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "标签文字方向:";
            // 
            // chkSmartLabel
            // 
            this.chkSmartLabel.AutoSize = true;
            this.chkSmartLabel.Location = new System.Drawing.Point(21, 39);
            this.chkSmartLabel.Name = "chkSmartLabel";
            this.chkSmartLabel.Size = new System.Drawing.Size(96, 16);
            this.chkSmartLabel.TabIndex = 4;
            this.chkSmartLabel.Text = "启用智能标签";
            this.chkSmartLabel.UseVisualStyleBackColor = true;
            // 
            // chkBoxShowPointLabel
            // 
            this.chkBoxShowPointLabel.AutoSize = true;
            this.chkBoxShowPointLabel.Location = new System.Drawing.Point(21, 17);
            this.chkBoxShowPointLabel.Name = "chkBoxShowPointLabel";
            this.chkBoxShowPointLabel.Size = new System.Drawing.Size(108, 16);
            this.chkBoxShowPointLabel.TabIndex = 3;
            this.chkBoxShowPointLabel.Text = "显示数据点标签";
            this.chkBoxShowPointLabel.UseVisualStyleBackColor = true;
            // 
            // tbpXAxis
            // 
            this.tbpXAxis.Controls.Add(this.cmbXAxisField);
            this.tbpXAxis.Controls.Add(this.label9);
            this.tbpXAxis.Controls.Add(this.btnXAxisFont);
            this.tbpXAxis.Controls.Add(this.label5);
            this.tbpXAxis.Controls.Add(this.txtXAxisTitle);
            this.tbpXAxis.Controls.Add(this.label6);
            this.tbpXAxis.Controls.Add(this.chkShowXAxisEndLabel);
            this.tbpXAxis.Location = new System.Drawing.Point(4, 21);
            this.tbpXAxis.Name = "tbpXAxis";
            this.tbpXAxis.Padding = new System.Windows.Forms.Padding(3);
            this.tbpXAxis.Size = new System.Drawing.Size(491, 145);
            this.tbpXAxis.TabIndex = 4;
            this.tbpXAxis.Text = "X 轴";
            this.tbpXAxis.UseVisualStyleBackColor = true;
            // 
            // cmbXAxisField
            // 
            this.cmbXAxisField.FormattingEnabled = true;
            this.cmbXAxisField.Location = new System.Drawing.Point(110, 95);
            this.cmbXAxisField.Name = "cmbXAxisField";
            this.cmbXAxisField.Size = new System.Drawing.Size(190, 20);
            this.cmbXAxisField.TabIndex = 22;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(19, 101);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(83, 12);
            this.label9.TabIndex = 21;
            this.label9.Text = "X 轴绑定字段:";
            // 
            // btnXAxisFont
            // 
            this.btnXAxisFont.Location = new System.Drawing.Point(110, 68);
            this.btnXAxisFont.Name = "btnXAxisFont";
            this.btnXAxisFont.Size = new System.Drawing.Size(57, 21);
            this.btnXAxisFont.TabIndex = 20;
            this.btnXAxisFont.Text = "字体...";
            this.btnXAxisFont.UseVisualStyleBackColor = true;
            this.btnXAxisFont.Click += new System.EventHandler(this.btnXAxisFont_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 12);
            this.label5.TabIndex = 19;
            this.label5.Text = "X 轴标题字体:";
            // 
            // txtXAxisTitle
            // 
            this.txtXAxisTitle.Location = new System.Drawing.Point(110, 41);
            this.txtXAxisTitle.Name = "txtXAxisTitle";
            this.txtXAxisTitle.Size = new System.Drawing.Size(330, 21);
            this.txtXAxisTitle.TabIndex = 18;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(19, 44);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 17;
            this.label6.Text = "X 轴标题:";
            // 
            // chkShowXAxisEndLabel
            // 
            this.chkShowXAxisEndLabel.AutoSize = true;
            this.chkShowXAxisEndLabel.Location = new System.Drawing.Point(21, 17);
            this.chkShowXAxisEndLabel.Name = "chkShowXAxisEndLabel";
            this.chkShowXAxisEndLabel.Size = new System.Drawing.Size(120, 16);
            this.chkShowXAxisEndLabel.TabIndex = 9;
            this.chkShowXAxisEndLabel.Text = "显示所有X 轴标签";
            this.chkShowXAxisEndLabel.UseVisualStyleBackColor = true;
            // 
            // tbpYAxis
            // 
            this.tbpYAxis.Controls.Add(this.cmbYAxisField);
            this.tbpYAxis.Controls.Add(this.label10);
            this.tbpYAxis.Controls.Add(this.btnYAxisFont);
            this.tbpYAxis.Controls.Add(this.label7);
            this.tbpYAxis.Controls.Add(this.txtYAxisTitle);
            this.tbpYAxis.Controls.Add(this.label8);
            this.tbpYAxis.Location = new System.Drawing.Point(4, 21);
            this.tbpYAxis.Name = "tbpYAxis";
            this.tbpYAxis.Padding = new System.Windows.Forms.Padding(3);
            this.tbpYAxis.Size = new System.Drawing.Size(491, 145);
            this.tbpYAxis.TabIndex = 5;
            this.tbpYAxis.Text = "Y 轴";
            this.tbpYAxis.UseVisualStyleBackColor = true;
            // 
            // cmbYAxisField
            // 
            this.cmbYAxisField.FormattingEnabled = true;
            this.cmbYAxisField.Location = new System.Drawing.Point(111, 70);
            this.cmbYAxisField.Name = "cmbYAxisField";
            this.cmbYAxisField.Size = new System.Drawing.Size(190, 20);
            this.cmbYAxisField.TabIndex = 26;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 76);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 12);
            this.label10.TabIndex = 25;
            this.label10.Text = "Y 轴绑定字段:";
            // 
            // btnYAxisFont
            // 
            this.btnYAxisFont.Location = new System.Drawing.Point(111, 43);
            this.btnYAxisFont.Name = "btnYAxisFont";
            this.btnYAxisFont.Size = new System.Drawing.Size(57, 21);
            this.btnYAxisFont.TabIndex = 24;
            this.btnYAxisFont.Text = "字体...";
            this.btnYAxisFont.UseVisualStyleBackColor = true;
            this.btnYAxisFont.Click += new System.EventHandler(this.btnYAxisFont_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 47);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 12);
            this.label7.TabIndex = 23;
            this.label7.Text = "Y 轴标题字体:";
            // 
            // txtYAxisTitle
            // 
            this.txtYAxisTitle.Location = new System.Drawing.Point(111, 14);
            this.txtYAxisTitle.Name = "txtYAxisTitle";
            this.txtYAxisTitle.Size = new System.Drawing.Size(330, 21);
            this.txtYAxisTitle.TabIndex = 22;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(21, 17);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 21;
            this.label8.Text = "Y 轴标题:";
            // 
            // tbpScale
            // 
            this.tbpScale.Controls.Add(this.cmbMaxScaleVal);
            this.tbpScale.Controls.Add(this.label13);
            this.tbpScale.Controls.Add(this.label12);
            this.tbpScale.Controls.Add(this.cmbMinScaleVal);
            this.tbpScale.Controls.Add(this.rdbtnManulScale);
            this.tbpScale.Controls.Add(this.rdbtnAutoScale);
            this.tbpScale.Location = new System.Drawing.Point(4, 21);
            this.tbpScale.Name = "tbpScale";
            this.tbpScale.Padding = new System.Windows.Forms.Padding(3);
            this.tbpScale.Size = new System.Drawing.Size(491, 145);
            this.tbpScale.TabIndex = 6;
            this.tbpScale.Text = "比例";
            this.tbpScale.UseVisualStyleBackColor = true;
            // 
            // cmbMaxScaleVal
            // 
            this.cmbMaxScaleVal.FormattingEnabled = true;
            this.cmbMaxScaleVal.Items.AddRange(new object[] {
            "100",
            "200",
            "500",
            "1000",
            "2000",
            "5000",
            "10000",
            "20000",
            "50000",
            "100000",
            "200000",
            "500000",
            "1000000",
            "2000000",
            "5000000",
            "10000000"});
            this.cmbMaxScaleVal.Location = new System.Drawing.Point(313, 47);
            this.cmbMaxScaleVal.Name = "cmbMaxScaleVal";
            this.cmbMaxScaleVal.Size = new System.Drawing.Size(150, 20);
            this.cmbMaxScaleVal.TabIndex = 5;
            this.cmbMaxScaleVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbMaxScaleVal_KeyPress);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(260, 50);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "最大值:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(21, 50);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(47, 12);
            this.label12.TabIndex = 3;
            this.label12.Text = "最小值:";
            // 
            // cmbMinScaleVal
            // 
            this.cmbMinScaleVal.FormattingEnabled = true;
            this.cmbMinScaleVal.Items.AddRange(new object[] {
            "0",
            "100",
            "250",
            "500",
            "1000",
            ""});
            this.cmbMinScaleVal.Location = new System.Drawing.Point(74, 47);
            this.cmbMinScaleVal.Name = "cmbMinScaleVal";
            this.cmbMinScaleVal.Size = new System.Drawing.Size(150, 20);
            this.cmbMinScaleVal.TabIndex = 2;
            this.cmbMinScaleVal.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.cmbMinScaleVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbMinScaleVal_KeyPress);
            // 
            // rdbtnManulScale
            // 
            this.rdbtnManulScale.AutoSize = true;
            this.rdbtnManulScale.Location = new System.Drawing.Point(262, 22);
            this.rdbtnManulScale.Name = "rdbtnManulScale";
            this.rdbtnManulScale.Size = new System.Drawing.Size(71, 16);
            this.rdbtnManulScale.TabIndex = 1;
            this.rdbtnManulScale.Text = "手动指定";
            this.rdbtnManulScale.UseVisualStyleBackColor = true;
            // 
            // rdbtnAutoScale
            // 
            this.rdbtnAutoScale.AutoSize = true;
            this.rdbtnAutoScale.Checked = true;
            this.rdbtnAutoScale.Location = new System.Drawing.Point(133, 22);
            this.rdbtnAutoScale.Name = "rdbtnAutoScale";
            this.rdbtnAutoScale.Size = new System.Drawing.Size(71, 16);
            this.rdbtnAutoScale.TabIndex = 0;
            this.rdbtnAutoScale.TabStop = true;
            this.rdbtnAutoScale.Text = "自动适应";
            this.rdbtnAutoScale.UseVisualStyleBackColor = true;
            this.rdbtnAutoScale.CheckedChanged += new System.EventHandler(this.rdbtnAutoScale_CheckedChanged);
            // 
            // SingleSeriesSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 237);
            this.Controls.Add(this.tabCtlChart);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "SingleSeriesSetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "图表属性";
            this.tabCtlChart.ResumeLayout(false);
            this.tbpChart.ResumeLayout(false);
            this.tbpChart.PerformLayout();
            this.tbpLegend.ResumeLayout(false);
            this.tbpLegend.PerformLayout();
            this.tbpDrawStyle.ResumeLayout(false);
            this.tbpDrawStyle.PerformLayout();
            this.tbpLabel.ResumeLayout(false);
            this.tbpLabel.PerformLayout();
            this.tbpXAxis.ResumeLayout(false);
            this.tbpXAxis.PerformLayout();
            this.tbpYAxis.ResumeLayout(false);
            this.tbpYAxis.PerformLayout();
            this.tbpScale.ResumeLayout(false);
            this.tbpScale.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox chk3DStyle;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.TabControl tabCtlChart;
        private System.Windows.Forms.TabPage tbpChart;
        private System.Windows.Forms.Button btnSetFont;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtChartTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage tbpLegend;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmboxLegendPosition;
        private System.Windows.Forms.CheckBox chkLegend;
        private System.Windows.Forms.TabPage tbpDrawStyle;
        private System.Windows.Forms.TabPage tbpLabel;
        private System.Windows.Forms.CheckBox chkSmartLabel;
        private System.Windows.Forms.CheckBox chkBoxShowPointLabel;
        private System.Windows.Forms.ComboBox cmbLabelTextOrientation;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tbpXAxis;
        private System.Windows.Forms.CheckBox chkShowXAxisEndLabel;
        private System.Windows.Forms.Button btnXAxisFont;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtXAxisTitle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TabPage tbpYAxis;
        private System.Windows.Forms.Button btnYAxisFont;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtYAxisTitle;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbXAxisField;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbYAxisField;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cmbPieLabelStyle;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TabPage tbpScale;
        private System.Windows.Forms.RadioButton rdbtnAutoScale;
        private System.Windows.Forms.RadioButton rdbtnManulScale;
        private System.Windows.Forms.ComboBox cmbMinScaleVal;
        private System.Windows.Forms.ComboBox cmbMaxScaleVal;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cmbPieDrawStyle;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cmbColumnDrawStyle;
    }
}
