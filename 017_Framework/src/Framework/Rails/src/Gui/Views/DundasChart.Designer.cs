#pragma warning disable 1591

namespace Framework.Rails.src.Gui.Views
{
    partial class DundasChart
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
            Dundas.Charting.WinControl.Title title1 = new Dundas.Charting.WinControl.Title();
            this.label9 = new System.Windows.Forms.Label();
            this.Chart1 = new Dundas.Charting.WinControl.Chart();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.topNumber = new System.Windows.Forms.NumericUpDown();
            this.topNum = new System.Windows.Forms.NumericUpDown();
            this.lblTopNum = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Chart1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNum)).BeginInit();
            this.SuspendLayout();
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 23);
            this.label9.TabIndex = 0;
            // 
            // Chart1
            // 
            this.Chart1.AlwaysRecreateHotregions = true;
            this.Chart1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(223)))), ((int)(((byte)(240)))));
            this.Chart1.BackGradientEndColor = System.Drawing.Color.White;
            this.Chart1.BackGradientType = Dundas.Charting.WinControl.GradientType.TopBottom;
            this.Chart1.BorderLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            this.Chart1.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
            this.Chart1.BorderLineWidth = 2;
            this.Chart1.BorderSkin.SkinStyle = Dundas.Charting.WinControl.BorderSkinStyle.Emboss;

            // 
            // chartArea1
            // 
            chartArea1.Area3DStyle.Clustered = true;
            chartArea1.Area3DStyle.Perspective = 10;
            chartArea1.Area3DStyle.RightAngleAxes = false;
            chartArea1.Area3DStyle.WallWidth = 0;
            chartArea1.Area3DStyle.XAngle = 15;
            chartArea1.Area3DStyle.YAngle = 10;
            chartArea1.AxisX.Arrows = Dundas.Charting.WinControl.ArrowsType.Triangle;
            chartArea1.AxisX.LabelsAutoFitStyle = Dundas.Charting.WinControl.LabelsAutoFitStyle.DecreaseFont | Dundas.Charting.WinControl.LabelsAutoFitStyle.OffsetLabels | Dundas.Charting.WinControl.LabelsAutoFitStyle.LabelsAngleStep30 | Dundas.Charting.WinControl.LabelsAutoFitStyle.WrapWords;
            chartArea1.AxisX.LabelStyle.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            chartArea1.AxisX.LabelStyle.OffsetLabels = true;
            chartArea1.AxisX.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            chartArea1.AxisX2.Enabled = Dundas.Charting.WinControl.AxisEnabled.False;
            chartArea1.AxisY.Arrows = Dundas.Charting.WinControl.ArrowsType.Triangle;
            chartArea1.AxisY.LabelsAutoFitStyle = Dundas.Charting.WinControl.LabelsAutoFitStyle.DecreaseFont | Dundas.Charting.WinControl.LabelsAutoFitStyle.OffsetLabels | Dundas.Charting.WinControl.LabelsAutoFitStyle.LabelsAngleStep30 | Dundas.Charting.WinControl.LabelsAutoFitStyle.WrapWords;
            chartArea1.AxisY.LabelStyle.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            chartArea1.AxisY.LabelStyle.Format = "#,k";
            chartArea1.AxisY.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            chartArea1.AxisY2.Enabled = Dundas.Charting.WinControl.AxisEnabled.False;
            chartArea1.BackColor = System.Drawing.Color.FromArgb(64, 165, 191, 228);
            chartArea1.BackGradientEndColor = System.Drawing.Color.White;
            chartArea1.BackGradientType = Dundas.Charting.WinControl.GradientType.TopBottom;
            chartArea1.BorderColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            chartArea1.BorderStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
            chartArea1.Name = "Chart Area 1";
            chartArea1.ShadowColor = System.Drawing.Color.Transparent;
            this.Chart1.ChartAreas.Add(((Dundas.Charting.WinControl.ChartArea)(chartArea1)));
            // 
            // legend1
            // 
            legend1.AutoFitText = false;
            legend1.BackColor = System.Drawing.Color.Transparent;
            legend1.Enabled = false;
            legend1.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            legend1.Name = "Default";
            this.Chart1.Legends.Add(((Dundas.Charting.WinControl.Legend)(legend1)));
            this.Chart1.Dock = System.Windows.Forms.DockStyle.Fill;   // below the model's title pane, beside panel1
            this.Chart1.Location = new System.Drawing.Point(19, 476);
            this.Chart1.Name = "Chart1";
            this.Chart1.Palette = Dundas.Charting.WinControl.ChartColorPalette.Pastel;
            // 
            // series1   
            // 
            series1.BorderColor = System.Drawing.Color.FromArgb(180, 26, 59, 105);
            series1.ChartArea = "Chart Area 1";
            series1.CustomAttributes = "LabelStyle=Bottom";
            series1.LabelFormat = "#,k";
            series1.Name = "Default";
            series1.PaletteCustomColors = new System.Drawing.Color[0];
            series1.ShowLabelAsValue = true;
            this.Chart1.Series.Add(((Dundas.Charting.WinControl.Series)(series1)));
            this.Chart1.Size = new System.Drawing.Size(847, 296);
            this.Chart1.TabIndex = 0;
            // 
            // Title1
            // 
            title1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            title1.Font = new System.Drawing.Font("Trebuchet MS", 14.25F, System.Drawing.FontStyle.Bold);
            title1.Name = "Title1";
            title1.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            title1.ShadowOffset = 3;
            title1.Text = "职员销售统计分析图表";
            this.Chart1.Titles.Add(title1);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblTopNum);
            this.panel1.Controls.Add(this.topNum);
            this.panel1.Controls.Add(this.topNumber);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(891, 476);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(159, 296);
            this.panel1.TabIndex = 1;
            // 
            // topNumber
            // 
            this.topNumber.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.topNumber.Location = new System.Drawing.Point(168, 168);
            this.topNumber.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.topNumber.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.topNumber.Name = "topNumber";
            this.topNumber.Size = new System.Drawing.Size(56, 22);
            this.topNumber.TabIndex = 6;
            this.topNumber.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // topNum
            // 
            this.topNum.Location = new System.Drawing.Point(77, 16);
            this.topNum.Name = "topNum";
            this.topNum.Size = new System.Drawing.Size(46, 22);
            this.topNum.TabIndex = 7;
            this.topNum.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblTopNum
            // 
            this.lblTopNum.AutoSize = true;
            this.lblTopNum.Location = new System.Drawing.Point(4, 18);
            this.lblTopNum.Name = "lblTopNum";
            this.lblTopNum.Size = new System.Drawing.Size(67, 14);
            this.lblTopNum.TabIndex = 8;
            this.lblTopNum.Text = "排名位数：";
            //
            // DundasChart
            // 
            this.Controls.Add(this.Chart1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DundasChart";
            this.Size = new System.Drawing.Size(1079, 803);
            this.Load += new System.EventHandler(this.ArrayBinding_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Chart1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNum)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label9;
        private Dundas.Charting.WinControl.Chart Chart1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.NumericUpDown topNumber;
        private System.Windows.Forms.NumericUpDown topNum;
        private System.Windows.Forms.Label lblTopNum;
    }
}

#pragma warning restore 1591
