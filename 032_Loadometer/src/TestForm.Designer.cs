namespace Loadometer
{
    partial class TestForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.loadometerReader = new Loadometer.LoadometerReader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxRate = new System.Windows.Forms.ComboBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelRate = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.groupBoxResult = new System.Windows.Forms.GroupBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.textBoxBytes = new System.Windows.Forms.TextBox();
            this.labelBytes = new System.Windows.Forms.Label();
            this.buttonReadme = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.textBoxRealData = new System.Windows.Forms.TextBox();
            this.labelRealData = new System.Windows.Forms.Label();
            this.textBoxFullData = new System.Windows.Forms.TextBox();
            this.labelFullData = new System.Windows.Forms.Label();
            this.textBoxData = new System.Windows.Forms.TextBox();
            this.labelData = new System.Windows.Forms.Label();
            this.textBoxRate = new System.Windows.Forms.TextBox();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.textBoxMode = new System.Windows.Forms.TextBox();
            this.textBoxType = new System.Windows.Forms.TextBox();
            this.labelResultPort = new System.Windows.Forms.Label();
            this.labelResultRate = new System.Windows.Forms.Label();
            this.labelResultMode = new System.Windows.Forms.Label();
            this.labelResultType = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.loadometerReader);
            this.groupBox1.Location = new System.Drawing.Point(305, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(287, 126);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "读取地磅";
            // 
            // loadometerReader
            // 
            this.loadometerReader.BaudRate = 1200;
            this.loadometerReader.DataMode = Loadometer.DataMode.Hex;
            this.loadometerReader.HandShake = System.IO.Ports.Handshake.None;
            this.loadometerReader.LoadometerType = Loadometer.LoadometerType.Toledo;
            this.loadometerReader.Location = new System.Drawing.Point(19, 43);
            this.loadometerReader.Name = "loadometerReader";
            this.loadometerReader.PortName = "COM1";
            this.loadometerReader.Size = new System.Drawing.Size(251, 39);
            this.loadometerReader.TabIndex = 0;
            this.loadometerReader.Load += new System.EventHandler(this.loadometerReader_Load);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxRate);
            this.groupBox2.Controls.Add(this.labelPort);
            this.groupBox2.Controls.Add(this.labelRate);
            this.groupBox2.Controls.Add(this.comboBoxPort);
            this.groupBox2.Controls.Add(this.labelType);
            this.groupBox2.Controls.Add(this.comboBoxType);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(274, 126);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设置地磅参数";
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // comboBoxRate
            // 
            this.comboBoxRate.FormattingEnabled = true;
            this.comboBoxRate.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600"});
            this.comboBoxRate.Location = new System.Drawing.Point(107, 92);
            this.comboBoxRate.Name = "comboBoxRate";
            this.comboBoxRate.Size = new System.Drawing.Size(121, 20);
            this.comboBoxRate.TabIndex = 5;
            this.comboBoxRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxRate_SelectedIndexChanged);
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(33, 68);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(53, 12);
            this.labelPort.TabIndex = 3;
            this.labelPort.Text = "读取端口";
            // 
            // labelRate
            // 
            this.labelRate.AutoSize = true;
            this.labelRate.Location = new System.Drawing.Point(45, 100);
            this.labelRate.Name = "labelRate";
            this.labelRate.Size = new System.Drawing.Size(41, 12);
            this.labelRate.TabIndex = 4;
            this.labelRate.Text = "波特率";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Items.AddRange(new object[] {
            "COM1",
            "COM2"});
            this.comboBoxPort.Location = new System.Drawing.Point(107, 60);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(121, 20);
            this.comboBoxPort.TabIndex = 3;
            this.comboBoxPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxPort_SelectedIndexChanged);
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(33, 36);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(53, 12);
            this.labelType.TabIndex = 4;
            this.labelType.Text = "地磅型号";
            // 
            // comboBoxType
            // 
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Items.AddRange(new object[] {
            "梅特勒-托利多",
            "济南金钟"});
            this.comboBoxType.Location = new System.Drawing.Point(107, 28);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(121, 20);
            this.comboBoxType.TabIndex = 3;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // groupBoxResult
            // 
            this.groupBoxResult.Controls.Add(this.buttonClear);
            this.groupBoxResult.Controls.Add(this.textBoxBytes);
            this.groupBoxResult.Controls.Add(this.labelBytes);
            this.groupBoxResult.Controls.Add(this.buttonReadme);
            this.groupBoxResult.Controls.Add(this.buttonSave);
            this.groupBoxResult.Controls.Add(this.textBoxRealData);
            this.groupBoxResult.Controls.Add(this.labelRealData);
            this.groupBoxResult.Controls.Add(this.textBoxFullData);
            this.groupBoxResult.Controls.Add(this.labelFullData);
            this.groupBoxResult.Controls.Add(this.textBoxData);
            this.groupBoxResult.Controls.Add(this.labelData);
            this.groupBoxResult.Controls.Add(this.textBoxRate);
            this.groupBoxResult.Controls.Add(this.textBoxPort);
            this.groupBoxResult.Controls.Add(this.textBoxMode);
            this.groupBoxResult.Controls.Add(this.textBoxType);
            this.groupBoxResult.Controls.Add(this.labelResultPort);
            this.groupBoxResult.Controls.Add(this.labelResultRate);
            this.groupBoxResult.Controls.Add(this.labelResultMode);
            this.groupBoxResult.Controls.Add(this.labelResultType);
            this.groupBoxResult.Location = new System.Drawing.Point(12, 156);
            this.groupBoxResult.Name = "groupBoxResult";
            this.groupBoxResult.Size = new System.Drawing.Size(580, 157);
            this.groupBoxResult.TabIndex = 3;
            this.groupBoxResult.TabStop = false;
            this.groupBoxResult.Text = "称量数据";
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(488, 121);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(75, 23);
            this.buttonClear.TabIndex = 23;
            this.buttonClear.Text = "清除";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // textBoxBytes
            // 
            this.textBoxBytes.Location = new System.Drawing.Point(490, 56);
            this.textBoxBytes.Name = "textBoxBytes";
            this.textBoxBytes.ReadOnly = true;
            this.textBoxBytes.Size = new System.Drawing.Size(73, 21);
            this.textBoxBytes.TabIndex = 22;
            // 
            // labelBytes
            // 
            this.labelBytes.AutoSize = true;
            this.labelBytes.Location = new System.Drawing.Point(443, 59);
            this.labelBytes.Name = "labelBytes";
            this.labelBytes.Size = new System.Drawing.Size(41, 12);
            this.labelBytes.TabIndex = 21;
            this.labelBytes.Text = "字节数";
            // 
            // buttonReadme
            // 
            this.buttonReadme.Location = new System.Drawing.Point(312, 121);
            this.buttonReadme.Name = "buttonReadme";
            this.buttonReadme.Size = new System.Drawing.Size(87, 23);
            this.buttonReadme.TabIndex = 20;
            this.buttonReadme.Text = "查看使用说明";
            this.buttonReadme.UseVisualStyleBackColor = true;
            this.buttonReadme.Click += new System.EventHandler(this.buttonReadme_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(407, 121);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 19;
            this.buttonSave.Text = "保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // textBoxRealData
            // 
            this.textBoxRealData.Location = new System.Drawing.Point(445, 91);
            this.textBoxRealData.Name = "textBoxRealData";
            this.textBoxRealData.Size = new System.Drawing.Size(118, 21);
            this.textBoxRealData.TabIndex = 18;
            this.textBoxRealData.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelRealData
            // 
            this.labelRealData.AutoSize = true;
            this.labelRealData.Location = new System.Drawing.Point(302, 94);
            this.labelRealData.Name = "labelRealData";
            this.labelRealData.Size = new System.Drawing.Size(137, 12);
            this.labelRealData.TabIndex = 17;
            this.labelRealData.Text = "请手工输入真实称量重量";
            this.labelRealData.Click += new System.EventHandler(this.labelRealData_Click);
            // 
            // textBoxFullData
            // 
            this.textBoxFullData.Location = new System.Drawing.Point(230, 56);
            this.textBoxFullData.Name = "textBoxFullData";
            this.textBoxFullData.ReadOnly = true;
            this.textBoxFullData.Size = new System.Drawing.Size(207, 21);
            this.textBoxFullData.TabIndex = 16;
            // 
            // labelFullData
            // 
            this.labelFullData.AutoSize = true;
            this.labelFullData.Location = new System.Drawing.Point(171, 59);
            this.labelFullData.Name = "labelFullData";
            this.labelFullData.Size = new System.Drawing.Size(53, 12);
            this.labelFullData.TabIndex = 15;
            this.labelFullData.Text = "完整数据";
            // 
            // textBoxData
            // 
            this.textBoxData.Location = new System.Drawing.Point(75, 56);
            this.textBoxData.Name = "textBoxData";
            this.textBoxData.ReadOnly = true;
            this.textBoxData.Size = new System.Drawing.Size(90, 21);
            this.textBoxData.TabIndex = 14;
            // 
            // labelData
            // 
            this.labelData.AutoSize = true;
            this.labelData.Location = new System.Drawing.Point(16, 59);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(53, 12);
            this.labelData.TabIndex = 13;
            this.labelData.Text = "称量数据";
            // 
            // textBoxRate
            // 
            this.textBoxRate.Location = new System.Drawing.Point(490, 21);
            this.textBoxRate.Name = "textBoxRate";
            this.textBoxRate.ReadOnly = true;
            this.textBoxRate.Size = new System.Drawing.Size(73, 21);
            this.textBoxRate.TabIndex = 12;
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(379, 20);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.ReadOnly = true;
            this.textBoxPort.Size = new System.Drawing.Size(58, 21);
            this.textBoxPort.TabIndex = 11;
            // 
            // textBoxMode
            // 
            this.textBoxMode.Location = new System.Drawing.Point(230, 20);
            this.textBoxMode.Name = "textBoxMode";
            this.textBoxMode.ReadOnly = true;
            this.textBoxMode.Size = new System.Drawing.Size(74, 21);
            this.textBoxMode.TabIndex = 10;
            // 
            // textBoxType
            // 
            this.textBoxType.Location = new System.Drawing.Point(75, 20);
            this.textBoxType.Name = "textBoxType";
            this.textBoxType.ReadOnly = true;
            this.textBoxType.Size = new System.Drawing.Size(90, 21);
            this.textBoxType.TabIndex = 9;
            // 
            // labelResultPort
            // 
            this.labelResultPort.AutoSize = true;
            this.labelResultPort.Location = new System.Drawing.Point(310, 24);
            this.labelResultPort.Name = "labelResultPort";
            this.labelResultPort.Size = new System.Drawing.Size(53, 12);
            this.labelResultPort.TabIndex = 6;
            this.labelResultPort.Text = "读取端口";
            this.labelResultPort.Click += new System.EventHandler(this.labelResultPort_Click);
            // 
            // labelResultRate
            // 
            this.labelResultRate.AutoSize = true;
            this.labelResultRate.Location = new System.Drawing.Point(443, 24);
            this.labelResultRate.Name = "labelResultRate";
            this.labelResultRate.Size = new System.Drawing.Size(41, 12);
            this.labelResultRate.TabIndex = 7;
            this.labelResultRate.Text = "波特率";
            // 
            // labelResultMode
            // 
            this.labelResultMode.AutoSize = true;
            this.labelResultMode.Location = new System.Drawing.Point(171, 24);
            this.labelResultMode.Name = "labelResultMode";
            this.labelResultMode.Size = new System.Drawing.Size(53, 12);
            this.labelResultMode.TabIndex = 8;
            this.labelResultMode.Text = "读取模式";
            // 
            // labelResultType
            // 
            this.labelResultType.AutoSize = true;
            this.labelResultType.Location = new System.Drawing.Point(16, 24);
            this.labelResultType.Name = "labelResultType";
            this.labelResultType.Size = new System.Drawing.Size(53, 12);
            this.labelResultType.TabIndex = 5;
            this.labelResultType.Text = "地磅型号";
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 325);
            this.Controls.Add(this.groupBoxResult);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "TestForm";
            this.Text = "TestForm";
            this.Load += new System.EventHandler(this.TestForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxResult.ResumeLayout(false);
            this.groupBoxResult.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Label labelRate;
        private System.Windows.Forms.ComboBox comboBoxRate;
        private System.Windows.Forms.GroupBox groupBoxResult;
        private System.Windows.Forms.Label labelResultPort;
        private System.Windows.Forms.Label labelResultRate;
        private System.Windows.Forms.Label labelResultMode;
        private System.Windows.Forms.Label labelResultType;
        private System.Windows.Forms.TextBox textBoxRate;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.TextBox textBoxMode;
        private System.Windows.Forms.TextBox textBoxType;
        private System.Windows.Forms.TextBox textBoxFullData;
        private System.Windows.Forms.Label labelFullData;
        private System.Windows.Forms.TextBox textBoxData;
        private System.Windows.Forms.Label labelData;
        private System.Windows.Forms.Button buttonReadme;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.TextBox textBoxRealData;
        private System.Windows.Forms.Label labelRealData;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.TextBox textBoxBytes;
        private System.Windows.Forms.Label labelBytes;
    }
}
