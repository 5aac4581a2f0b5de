namespace Ixmetor.SendEmail
{
    partial class SendEmailForm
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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gpboxReceive = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.dgvReceiveDetail = new System.Windows.Forms.DataGridView();
            this.FSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FReceiveManType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FReceiveManName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FMobileNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FReceiveFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FReceiveManID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnReceiveMan = new System.Windows.Forms.Button();
            this.cmbReceiveType = new System.Windows.Forms.ComboBox();
            this.gpbSelectField = new System.Windows.Forms.GroupBox();
            this.tvBillFields = new System.Windows.Forms.TreeView();
            this.gpbContent = new System.Windows.Forms.GroupBox();
            this.btnDesign = new System.Windows.Forms.Button();
            this.lblAccessory = new System.Windows.Forms.Label();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnAccessory = new System.Windows.Forms.Button();
            this.txtContent = new System.Windows.Forms.TextBox();
            this.lblContent = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnToTitle = new System.Windows.Forms.Button();
            this.btnToContent = new System.Windows.Forms.Button();
            this.btnMailSetting = new System.Windows.Forms.Button();
            this.MailSender = new System.ComponentModel.BackgroundWorker();
            this.gpboxReceive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReceiveDetail)).BeginInit();
            this.gpbSelectField.SuspendLayout();
            this.gpbContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpboxReceive
            // 
            this.gpboxReceive.Controls.Add(this.btnDelete);
            this.gpboxReceive.Controls.Add(this.dgvReceiveDetail);
            this.gpboxReceive.Controls.Add(this.btnReceiveMan);
            this.gpboxReceive.Controls.Add(this.cmbReceiveType);
            this.gpboxReceive.Location = new System.Drawing.Point(4, 3);
            this.gpboxReceive.Name = "gpboxReceive";
            this.gpboxReceive.Size = new System.Drawing.Size(720, 180);
            this.gpboxReceive.TabIndex = 0;
            this.gpboxReceive.TabStop = false;
            this.gpboxReceive.Text = "接收人";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(622, 19);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(82, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dgvReceiveDetail
            // 
            this.dgvReceiveDetail.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvReceiveDetail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvReceiveDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvReceiveDetail.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FSelect,
            this.FReceiveManType,
            this.FReceiveManName,
            this.FEmail,
            this.FMobileNumber,
            this.FReceiveFlag,
            this.FReceiveManID});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(220)))), ((int)(((byte)(240)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvReceiveDetail.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvReceiveDetail.Location = new System.Drawing.Point(14, 51);
            this.dgvReceiveDetail.Name = "dgvReceiveDetail";
            this.dgvReceiveDetail.RowTemplate.Height = 23;
            this.dgvReceiveDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvReceiveDetail.Size = new System.Drawing.Size(690, 119);
            this.dgvReceiveDetail.TabIndex = 4;
            // 
            // FSelect
            // 
            this.FSelect.DataPropertyName = "FIsSelect";
            this.FSelect.HeaderText = "选择";
            this.FSelect.Name = "FSelect";
            this.FSelect.Width = 40;
            // 
            // FReceiveManType
            // 
            this.FReceiveManType.DataPropertyName = "FReceiveManType";
            this.FReceiveManType.HeaderText = "类型";
            this.FReceiveManType.Name = "FReceiveManType";
            this.FReceiveManType.ReadOnly = true;
            this.FReceiveManType.Width = 70;
            // 
            // FReceiveManName
            // 
            this.FReceiveManName.DataPropertyName = "FName";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.FReceiveManName.DefaultCellStyle = dataGridViewCellStyle3;
            this.FReceiveManName.HeaderText = "名称";
            this.FReceiveManName.Name = "FReceiveManName";
            this.FReceiveManName.ReadOnly = true;
            this.FReceiveManName.Width = 250;
            // 
            // FEmail
            // 
            this.FEmail.DataPropertyName = "FEmail";
            this.FEmail.HeaderText = "电子邮箱";
            this.FEmail.Name = "FEmail";
            this.FEmail.ReadOnly = true;
            this.FEmail.Width = 180;
            // 
            // FMobileNumber
            // 
            this.FMobileNumber.DataPropertyName = "FMobilePhone";
            this.FMobileNumber.HeaderText = "手机号码";
            this.FMobileNumber.Name = "FMobileNumber";
            this.FMobileNumber.ReadOnly = true;
            this.FMobileNumber.Width = 106;
            // 
            // FReceiveFlag
            // 
            this.FReceiveFlag.DataPropertyName = "FReceiveManFlag";
            this.FReceiveFlag.HeaderText = "类型标识";
            this.FReceiveFlag.Name = "FReceiveFlag";
            this.FReceiveFlag.ReadOnly = true;
            this.FReceiveFlag.Visible = false;
            // 
            // FReceiveManID
            // 
            this.FReceiveManID.DataPropertyName = "FItemID";
            this.FReceiveManID.HeaderText = "接收人ID";
            this.FReceiveManID.Name = "FReceiveManID";
            this.FReceiveManID.ReadOnly = true;
            this.FReceiveManID.Visible = false;
            // 
            // btnReceiveMan
            // 
            this.btnReceiveMan.Location = new System.Drawing.Point(125, 20);
            this.btnReceiveMan.Name = "btnReceiveMan";
            this.btnReceiveMan.Size = new System.Drawing.Size(87, 23);
            this.btnReceiveMan.TabIndex = 1;
            this.btnReceiveMan.Text = "接收人(&R)...";
            this.btnReceiveMan.UseVisualStyleBackColor = true;
            this.btnReceiveMan.Click += new System.EventHandler(this.btnReceiveMan_Click);
            // 
            // cmbReceiveType
            // 
            this.cmbReceiveType.FormattingEnabled = true;
            this.cmbReceiveType.Items.AddRange(new object[] {
            "供应商",
            "客户",
            "职员"});
            this.cmbReceiveType.Location = new System.Drawing.Point(13, 22);
            this.cmbReceiveType.Name = "cmbReceiveType";
            this.cmbReceiveType.Size = new System.Drawing.Size(111, 20);
            this.cmbReceiveType.TabIndex = 0;
            this.cmbReceiveType.Text = "客户";
            // 
            // gpbSelectField
            // 
            this.gpbSelectField.Controls.Add(this.tvBillFields);
            this.gpbSelectField.Location = new System.Drawing.Point(6, 195);
            this.gpbSelectField.Name = "gpbSelectField";
            this.gpbSelectField.Size = new System.Drawing.Size(210, 265);
            this.gpbSelectField.TabIndex = 1;
            this.gpbSelectField.TabStop = false;
            this.gpbSelectField.Text = "可选字段";
            // 
            // tvBillFields
            // 
            this.tvBillFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvBillFields.Location = new System.Drawing.Point(3, 17);
            this.tvBillFields.Name = "tvBillFields";
            this.tvBillFields.Size = new System.Drawing.Size(204, 245);
            this.tvBillFields.TabIndex = 0;
            this.tvBillFields.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvBillFields_NodeMouseDoubleClick);
            // 
            // gpbContent
            // 
            this.gpbContent.Controls.Add(this.btnDesign);
            this.gpbContent.Controls.Add(this.lblAccessory);
            this.gpbContent.Controls.Add(this.btnPreview);
            this.gpbContent.Controls.Add(this.btnAccessory);
            this.gpbContent.Controls.Add(this.txtContent);
            this.gpbContent.Controls.Add(this.lblContent);
            this.gpbContent.Controls.Add(this.txtTitle);
            this.gpbContent.Controls.Add(this.lblTitle);
            this.gpbContent.Location = new System.Drawing.Point(260, 195);
            this.gpbContent.Name = "gpbContent";
            this.gpbContent.Size = new System.Drawing.Size(463, 265);
            this.gpbContent.TabIndex = 2;
            this.gpbContent.TabStop = false;
            this.gpbContent.Text = "发送内容";
            // 
            // btnDesign
            // 
            this.btnDesign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDesign.Location = new System.Drawing.Point(366, 229);
            this.btnDesign.Name = "btnDesign";
            this.btnDesign.Size = new System.Drawing.Size(82, 23);
            this.btnDesign.TabIndex = 7;
            this.btnDesign.Text = "设计(&G)";
            this.btnDesign.UseVisualStyleBackColor = true;
            this.btnDesign.Click += new System.EventHandler(this.btnDesign_Click);
            // 
            // lblAccessory
            // 
            this.lblAccessory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAccessory.AutoSize = true;
            this.lblAccessory.Location = new System.Drawing.Point(10, 235);
            this.lblAccessory.Name = "lblAccessory";
            this.lblAccessory.Size = new System.Drawing.Size(35, 12);
            this.lblAccessory.TabIndex = 6;
            this.lblAccessory.Text = "附件:";
            // 
            // btnPreview
            // 
            this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPreview.Location = new System.Drawing.Point(278, 229);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(82, 23);
            this.btnPreview.TabIndex = 5;
            this.btnPreview.Text = "预览(&P)";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnAccessory
            // 
            this.btnAccessory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAccessory.Location = new System.Drawing.Point(48, 229);
            this.btnAccessory.Name = "btnAccessory";
            this.btnAccessory.Size = new System.Drawing.Size(98, 23);
            this.btnAccessory.TabIndex = 4;
            this.btnAccessory.Text = "查看附件(&A)...";
            this.btnAccessory.UseVisualStyleBackColor = true;
            this.btnAccessory.Click += new System.EventHandler(this.btnAccessory_Click);
            // 
            // txtContent
            // 
            this.txtContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtContent.Location = new System.Drawing.Point(48, 44);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.Size = new System.Drawing.Size(400, 181);
            this.txtContent.TabIndex = 3;
            // 
            // lblContent
            // 
            this.lblContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblContent.AutoSize = true;
            this.lblContent.Location = new System.Drawing.Point(10, 132);
            this.lblContent.Name = "lblContent";
            this.lblContent.Size = new System.Drawing.Size(35, 12);
            this.lblContent.TabIndex = 2;
            this.lblContent.Text = "正文:";
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.Location = new System.Drawing.Point(48, 17);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(400, 21);
            this.txtTitle.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(10, 21);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(35, 12);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "标题:";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(330, 470);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(98, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "保存方案(&B)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(538, 470);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(82, 23);
            this.btnSend.TabIndex = 6;
            this.btnSend.Text = "发送(&S)";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(626, 470);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnToTitle
            // 
            this.btnToTitle.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btnToTitle.Location = new System.Drawing.Point(220, 213);
            this.btnToTitle.Name = "btnToTitle";
            this.btnToTitle.Size = new System.Drawing.Size(34, 19);
            this.btnToTitle.TabIndex = 8;
            this.btnToTitle.Text = "→";
            this.btnToTitle.UseVisualStyleBackColor = true;
            this.btnToTitle.Click += new System.EventHandler(this.btnToTitle_Click);
            // 
            // btnToContent
            // 
            this.btnToContent.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btnToContent.Location = new System.Drawing.Point(220, 320);
            this.btnToContent.Name = "btnToContent";
            this.btnToContent.Size = new System.Drawing.Size(34, 19);
            this.btnToContent.TabIndex = 9;
            this.btnToContent.Text = "→";
            this.btnToContent.UseVisualStyleBackColor = true;
            this.btnToContent.Click += new System.EventHandler(this.btnToContent_Click);
            // 
            // btnMailSetting
            // 
            this.btnMailSetting.Location = new System.Drawing.Point(434, 470);
            this.btnMailSetting.Name = "btnMailSetting";
            this.btnMailSetting.Size = new System.Drawing.Size(98, 23);
            this.btnMailSetting.TabIndex = 10;
            this.btnMailSetting.Text = "邮箱设置(&E)";
            this.btnMailSetting.UseVisualStyleBackColor = true;
            this.btnMailSetting.Click += new System.EventHandler(this.btnMailSetting_Click);
            // 
            // MailSender
            // 
            this.MailSender.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SendMail);
            // 
            // SendEmailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(729, 502);
            this.Controls.Add(this.btnMailSetting);
            this.Controls.Add(this.btnToContent);
            this.Controls.Add(this.btnToTitle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gpbContent);
            this.Controls.Add(this.gpbSelectField);
            this.Controls.Add(this.gpboxReceive);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SendEmailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "发送邮件";
            this.Load += new System.EventHandler(this.SendEmailForm_Load);
            this.gpboxReceive.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvReceiveDetail)).EndInit();
            this.gpbSelectField.ResumeLayout(false);
            this.gpbContent.ResumeLayout(false);
            this.gpbContent.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gpboxReceive;
        private System.Windows.Forms.Button btnReceiveMan;
        private System.Windows.Forms.ComboBox cmbReceiveType;
        private System.Windows.Forms.DataGridView dgvReceiveDetail;
        private System.Windows.Forms.GroupBox gpbSelectField;
        private System.Windows.Forms.TreeView tvBillFields;
        private System.Windows.Forms.GroupBox gpbContent;
        private System.Windows.Forms.Label lblAccessory;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnAccessory;
        private System.Windows.Forms.TextBox txtContent;
        private System.Windows.Forms.Label lblContent;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDesign;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.DataGridViewCheckBoxColumn FSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn FReceiveManType;
        private System.Windows.Forms.DataGridViewTextBoxColumn FReceiveManName;
        private System.Windows.Forms.DataGridViewTextBoxColumn FEmail;
        private System.Windows.Forms.DataGridViewTextBoxColumn FMobileNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn FReceiveFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn FReceiveManID;
        private System.Windows.Forms.Button btnToTitle;
        private System.Windows.Forms.Button btnToContent;
        private System.Windows.Forms.Button btnMailSetting;
        private System.ComponentModel.BackgroundWorker MailSender;
    }
}
