namespace Framework.Rails.Gui.Controls
{
    partial class MutilSeriesSetForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnOK = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.tabCtlChart = new System.Windows.Forms.TabControl();
            this.tbpChartArea = new System.Windows.Forms.TabPage();
            this.dgViewChartArea = new System.Windows.Forms.DataGridView();
            this.ColAreaName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAreaIsShow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColLegendName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAreaIsShowLegend = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColAreaLegendPosition = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColAreaLegendDockStyle = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColAreaEnable3D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColAreaShowAllXAxis = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColAreaXAxisTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAreaYAxisTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColXAxisAutoScroll = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColXAxisZoom = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColYAxisScroll = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColYAxisZoom = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tbpSeries = new System.Windows.Forms.TabPage();
            this.dgViewSeries = new System.Windows.Forms.DataGridView();
            this.tbpChart = new System.Windows.Forms.TabPage();
            this.button3 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSetFont = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtChartTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.colIsShow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSeriesName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.图表类型 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colDataPointLabel = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colDrawStyle = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColMarker = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColEnableSmartLabel = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColLabelStyle = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColBorderWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabCtlChart.SuspendLayout();
            this.tbpChartArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewChartArea)).BeginInit();
            this.tbpSeries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewSeries)).BeginInit();
            this.tbpChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(349, 235);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(445, 235);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 28);
            this.button1.TabIndex = 1;
            this.button1.Text = "取消(&C)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tabCtlChart
            // 
            this.tabCtlChart.Controls.Add(this.tbpChartArea);
            this.tabCtlChart.Controls.Add(this.tbpSeries);
            this.tabCtlChart.Controls.Add(this.tbpChart);
            this.tabCtlChart.Location = new System.Drawing.Point(12, 12);
            this.tabCtlChart.Name = "tabCtlChart";
            this.tabCtlChart.SelectedIndex = 0;
            this.tabCtlChart.Size = new System.Drawing.Size(514, 213);
            this.tabCtlChart.TabIndex = 3;
            // 
            // tbpChartArea
            // 
            this.tbpChartArea.Controls.Add(this.dgViewChartArea);
            this.tbpChartArea.Location = new System.Drawing.Point(4, 21);
            this.tbpChartArea.Name = "tbpChartArea";
            this.tbpChartArea.Padding = new System.Windows.Forms.Padding(3);
            this.tbpChartArea.Size = new System.Drawing.Size(506, 188);
            this.tbpChartArea.TabIndex = 8;
            this.tbpChartArea.Text = "区域";
            this.tbpChartArea.UseVisualStyleBackColor = true;
            // 
            // dgViewChartArea
            // 
            this.dgViewChartArea.AllowUserToAddRows = false;
            this.dgViewChartArea.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewChartArea.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColAreaName,
            this.ColAreaIsShow,
            this.ColLegendName,
            this.ColAreaIsShowLegend,
            this.ColAreaLegendPosition,
            this.ColAreaLegendDockStyle,
            this.ColAreaEnable3D,
            this.ColAreaShowAllXAxis,
            this.ColAreaXAxisTitle,
            this.ColAreaYAxisTitle,
            this.ColXAxisAutoScroll,
            this.ColXAxisZoom,
            this.ColYAxisScroll,
            this.ColYAxisZoom});
            this.dgViewChartArea.Location = new System.Drawing.Point(6, 9);
            this.dgViewChartArea.Name = "dgViewChartArea";
            this.dgViewChartArea.RowTemplate.Height = 23;
            this.dgViewChartArea.Size = new System.Drawing.Size(490, 178);
            this.dgViewChartArea.TabIndex = 0;
            // 
            // ColAreaName
            // 
            this.ColAreaName.HeaderText = "区域名称";
            this.ColAreaName.Name = "ColAreaName";
            this.ColAreaName.ReadOnly = true;
            this.ColAreaName.Width = 60;
            // 
            // ColAreaIsShow
            // 
            this.ColAreaIsShow.HeaderText = "显示区域";
            this.ColAreaIsShow.Name = "ColAreaIsShow";
            this.ColAreaIsShow.Width = 60;
            // 
            // ColLegendName
            // 
            this.ColLegendName.HeaderText = "图例名称";
            this.ColLegendName.Name = "ColLegendName";
            this.ColLegendName.Width = 60;
            // 
            // ColAreaIsShowLegend
            // 
            this.ColAreaIsShowLegend.HeaderText = "显示图例";
            this.ColAreaIsShowLegend.Name = "ColAreaIsShowLegend";
            this.ColAreaIsShowLegend.Width = 60;
            // 
            // ColAreaLegendPosition
            // 
            this.ColAreaLegendPosition.HeaderText = "图例内置";
            this.ColAreaLegendPosition.Name = "ColAreaLegendPosition";
            this.ColAreaLegendPosition.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColAreaLegendPosition.Width = 60;
            // 
            // ColAreaLegendDockStyle
            // 
            this.ColAreaLegendDockStyle.HeaderText = "图例停靠方式";
            this.ColAreaLegendDockStyle.Items.AddRange(new object[] {
            "左上",
            "左中",
            "左下",
            "右上",
            "右中",
            "右下",
            "上左",
            "上中",
            "上右",
            "下左",
            "下中",
            "下右"});
            this.ColAreaLegendDockStyle.Name = "ColAreaLegendDockStyle";
            this.ColAreaLegendDockStyle.Width = 60;
            // 
            // ColAreaEnable3D
            // 
            this.ColAreaEnable3D.HeaderText = "启用3D效果";
            this.ColAreaEnable3D.Name = "ColAreaEnable3D";
            this.ColAreaEnable3D.Width = 80;
            // 
            // ColAreaShowAllXAxis
            // 
            this.ColAreaShowAllXAxis.HeaderText = "显示所有X轴标签";
            this.ColAreaShowAllXAxis.Name = "ColAreaShowAllXAxis";
            this.ColAreaShowAllXAxis.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColAreaShowAllXAxis.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColAreaShowAllXAxis.Width = 80;
            // 
            // ColAreaXAxisTitle
            // 
            this.ColAreaXAxisTitle.HeaderText = "X轴标题";
            this.ColAreaXAxisTitle.Name = "ColAreaXAxisTitle";
            this.ColAreaXAxisTitle.Width = 150;
            // 
            // ColAreaYAxisTitle
            // 
            this.ColAreaYAxisTitle.HeaderText = "Y轴标题";
            this.ColAreaYAxisTitle.Name = "ColAreaYAxisTitle";
            this.ColAreaYAxisTitle.Width = 150;
            // 
            // ColXAxisAutoScroll
            // 
            this.ColXAxisAutoScroll.HeaderText = "X轴滚动条";
            this.ColXAxisAutoScroll.Name = "ColXAxisAutoScroll";
            this.ColXAxisAutoScroll.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColXAxisAutoScroll.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ColXAxisZoom
            // 
            this.ColXAxisZoom.HeaderText = "X轴放大镜";
            this.ColXAxisZoom.Name = "ColXAxisZoom";
            // 
            // ColYAxisScroll
            // 
            this.ColYAxisScroll.HeaderText = "Y轴滚动条";
            this.ColYAxisScroll.Name = "ColYAxisScroll";
            // 
            // ColYAxisZoom
            // 
            this.ColYAxisZoom.HeaderText = "Y轴放大镜";
            this.ColYAxisZoom.Name = "ColYAxisZoom";
            // 
            // tbpSeries
            // 
            this.tbpSeries.Controls.Add(this.dgViewSeries);
            this.tbpSeries.Location = new System.Drawing.Point(4, 21);
            this.tbpSeries.Name = "tbpSeries";
            this.tbpSeries.Padding = new System.Windows.Forms.Padding(3);
            this.tbpSeries.Size = new System.Drawing.Size(506, 188);
            this.tbpSeries.TabIndex = 7;
            this.tbpSeries.Text = "序列";
            this.tbpSeries.UseVisualStyleBackColor = true;
            // 
            // dgViewSeries
            // 
            this.dgViewSeries.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgViewSeries.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgViewSeries.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewSeries.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIsShow,
            this.colSeriesName,
            this.图表类型,
            this.colDataPointLabel,
            this.colDrawStyle,
            this.ColMarker,
            this.ColEnableSmartLabel,
            this.ColLabelStyle,
            this.ColBorderWidth});
            this.dgViewSeries.Location = new System.Drawing.Point(6, 6);
            this.dgViewSeries.Name = "dgViewSeries";
            this.dgViewSeries.RowTemplate.Height = 23;
            this.dgViewSeries.Size = new System.Drawing.Size(494, 176);
            this.dgViewSeries.TabIndex = 2;
            // 
            // tbpChart
            // 
            this.tbpChart.Controls.Add(this.button3);
            this.tbpChart.Controls.Add(this.label2);
            this.tbpChart.Controls.Add(this.button2);
            this.tbpChart.Controls.Add(this.label1);
            this.tbpChart.Controls.Add(this.btnSetFont);
            this.tbpChart.Controls.Add(this.label4);
            this.tbpChart.Controls.Add(this.txtChartTitle);
            this.tbpChart.Controls.Add(this.label3);
            this.tbpChart.Location = new System.Drawing.Point(4, 21);
            this.tbpChart.Name = "tbpChart";
            this.tbpChart.Padding = new System.Windows.Forms.Padding(3);
            this.tbpChart.Size = new System.Drawing.Size(506, 188);
            this.tbpChart.TabIndex = 0;
            this.tbpChart.Text = "图表";
            this.tbpChart.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(110, 95);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(57, 21);
            this.button3.TabIndex = 26;
            this.button3.Text = "字体...";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 25;
            this.label2.Text = "Y 轴标题字体:";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(110, 68);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(57, 21);
            this.button2.TabIndex = 22;
            this.button2.Text = "字体...";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 21;
            this.label1.Text = "X 轴标题字体:";
            // 
            // btnSetFont
            // 
            this.btnSetFont.Location = new System.Drawing.Point(110, 41);
            this.btnSetFont.Name = "btnSetFont";
            this.btnSetFont.Size = new System.Drawing.Size(57, 21);
            this.btnSetFont.TabIndex = 16;
            this.btnSetFont.Text = "字体...";
            this.btnSetFont.UseVisualStyleBackColor = true;
            this.btnSetFont.Click += new System.EventHandler(this.btnSetFont_Click);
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
            // colIsShow
            // 
            this.colIsShow.HeaderText = "显示";
            this.colIsShow.Name = "colIsShow";
            this.colIsShow.Width = 50;
            // 
            // colSeriesName
            // 
            this.colSeriesName.HeaderText = "序列名称";
            this.colSeriesName.Name = "colSeriesName";
            this.colSeriesName.ReadOnly = true;
            // 
            // 图表类型
            // 
            this.图表类型.HeaderText = "图表类型";
            this.图表类型.Items.AddRange(new object[] {
            "圆柱",
            "栅栏",
            "折线",
            "曲线",
            "点线",
            "曲线区域",
            "折线区域"});
            this.图表类型.Name = "图表类型";
            this.图表类型.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.图表类型.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.图表类型.Width = 80;
            // 
            // colDataPointLabel
            // 
            this.colDataPointLabel.HeaderText = "显示数值";
            this.colDataPointLabel.Name = "colDataPointLabel";
            this.colDataPointLabel.Width = 60;
            // 
            // colDrawStyle
            // 
            this.colDrawStyle.HeaderText = "绘制式样";
            this.colDrawStyle.Items.AddRange(new object[] {
            "默认",
            "圆柱",
            "浮雕",
            "渐变",
            "楔形"});
            this.colDrawStyle.Name = "colDrawStyle";
            this.colDrawStyle.Width = 80;
            // 
            // ColMarker
            // 
            this.ColMarker.HeaderText = "标记式样";
            this.ColMarker.Items.AddRange(new object[] {
            "无",
            "圆形",
            "正方形",
            "菱形",
            "三角形"});
            this.ColMarker.Name = "ColMarker";
            this.ColMarker.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColMarker.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColMarker.Width = 80;
            // 
            // ColEnableSmartLabel
            // 
            this.ColEnableSmartLabel.HeaderText = "智能标签";
            this.ColEnableSmartLabel.Name = "ColEnableSmartLabel";
            this.ColEnableSmartLabel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColEnableSmartLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ColLabelStyle
            // 
            this.ColLabelStyle.HeaderText = "标签文字方向";
            this.ColLabelStyle.Items.AddRange(new object[] {
            "水平方向",
            "垂直方向"});
            this.ColLabelStyle.Name = "ColLabelStyle";
            // 
            // ColBorderWidth
            // 
            this.ColBorderWidth.HeaderText = "边线宽度";
            this.ColBorderWidth.Name = "ColBorderWidth";
            this.ColBorderWidth.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColBorderWidth.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MutilSeriesSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 274);
            this.Controls.Add(this.tabCtlChart);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "MutilSeriesSetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "示例图表 属性";
            this.tabCtlChart.ResumeLayout(false);
            this.tbpChartArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewChartArea)).EndInit();
            this.tbpSeries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewSeries)).EndInit();
            this.tbpChart.ResumeLayout(false);
            this.tbpChart.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.TabControl tabCtlChart;
        private System.Windows.Forms.TabPage tbpChart;
        private System.Windows.Forms.Button btnSetFont;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtChartTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage tbpSeries;
        private System.Windows.Forms.DataGridView dgViewSeries;
        private System.Windows.Forms.TabPage tbpChartArea;
        private System.Windows.Forms.DataGridView dgViewChartArea;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColAreaName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColAreaIsShow;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColLegendName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColAreaIsShowLegend;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColAreaLegendPosition;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColAreaLegendDockStyle;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColAreaEnable3D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColAreaShowAllXAxis;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColAreaXAxisTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColAreaYAxisTitle;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColXAxisAutoScroll;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColXAxisZoom;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColYAxisScroll;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColYAxisZoom;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsShow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSeriesName;
        private System.Windows.Forms.DataGridViewComboBoxColumn 图表类型;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colDataPointLabel;
        private System.Windows.Forms.DataGridViewComboBoxColumn colDrawStyle;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColMarker;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColEnableSmartLabel;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColLabelStyle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColBorderWidth;
    }
}
