namespace IxmeTor.ConfigWizard
{
	partial class SQLServerPanel
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.comboBoxServerName = new System.Windows.Forms.ComboBox();
            this.labelServerName = new System.Windows.Forms.Label();
            this.radioButtonWindowsValidate = new System.Windows.Forms.RadioButton();
            this.radioButtonSqlServerValidate = new System.Windows.Forms.RadioButton();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelValidatePassword = new System.Windows.Forms.Label();
            this.labelValidateUser = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.lblSerName = new System.Windows.Forms.Label();
            this.radioButtonHk = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButtonGc = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxServerName
            // 
            this.comboBoxServerName.FormattingEnabled = true;
            this.comboBoxServerName.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.comboBoxServerName.Location = new System.Drawing.Point(144, 75);
            this.comboBoxServerName.Name = "comboBoxServerName";
            this.comboBoxServerName.Size = new System.Drawing.Size(264, 21);
            this.comboBoxServerName.TabIndex = 17;
            this.comboBoxServerName.SelectedIndexChanged += new System.EventHandler(this.comboBoxServerName_SelectedIndexChanged);
            this.comboBoxServerName.TextUpdate += new System.EventHandler(this.comboBoxServerName_TextUpdate);
            // 
            // labelServerName
            // 
            this.labelServerName.AutoSize = true;
            this.labelServerName.Location = new System.Drawing.Point(40, 78);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(88, 13);
            this.labelServerName.TabIndex = 16;
            this.labelServerName.Text = "labelServerName";
            this.labelServerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioButtonWindowsValidate
            // 
            this.radioButtonWindowsValidate.AutoSize = true;
            this.radioButtonWindowsValidate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioButtonWindowsValidate.Location = new System.Drawing.Point(42, 146);
            this.radioButtonWindowsValidate.Name = "radioButtonWindowsValidate";
            this.radioButtonWindowsValidate.Size = new System.Drawing.Size(113, 16);
            this.radioButtonWindowsValidate.TabIndex = 0;
            this.radioButtonWindowsValidate.TabStop = true;
            this.radioButtonWindowsValidate.Text = "WindowsValidate";
            this.radioButtonWindowsValidate.UseVisualStyleBackColor = true;
            // 
            // radioButtonSqlServerValidate
            // 
            this.radioButtonSqlServerValidate.AutoSize = true;
            this.radioButtonSqlServerValidate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioButtonSqlServerValidate.Location = new System.Drawing.Point(42, 170);
            this.radioButtonSqlServerValidate.Name = "radioButtonSqlServerValidate";
            this.radioButtonSqlServerValidate.Size = new System.Drawing.Size(125, 16);
            this.radioButtonSqlServerValidate.TabIndex = 2;
            this.radioButtonSqlServerValidate.TabStop = true;
            this.radioButtonSqlServerValidate.Text = "SqlServerValidate";
            this.radioButtonSqlServerValidate.UseVisualStyleBackColor = true;
            this.radioButtonSqlServerValidate.CheckedChanged += new System.EventHandler(this.radioButtonSqlServerValidate_CheckedChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(20, 27);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(447, 25);
            this.labelInfo.TabIndex = 19;
            this.labelInfo.Text = "labelInfo";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelValidatePassword);
            this.panel1.Controls.Add(this.labelValidateUser);
            this.panel1.Controls.Add(this.textBoxPassword);
            this.panel1.Controls.Add(this.textBoxUser);
            this.panel1.Location = new System.Drawing.Point(22, 199);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(425, 66);
            this.panel1.TabIndex = 22;
            // 
            // labelValidatePassword
            // 
            this.labelValidatePassword.AutoSize = true;
            this.labelValidatePassword.Location = new System.Drawing.Point(18, 37);
            this.labelValidatePassword.Name = "labelValidatePassword";
            this.labelValidatePassword.Size = new System.Drawing.Size(53, 13);
            this.labelValidatePassword.TabIndex = 25;
            this.labelValidatePassword.Text = "Password";
            this.labelValidatePassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelValidateUser
            // 
            this.labelValidateUser.AutoSize = true;
            this.labelValidateUser.Location = new System.Drawing.Point(18, 8);
            this.labelValidateUser.Name = "labelValidateUser";
            this.labelValidateUser.Size = new System.Drawing.Size(29, 13);
            this.labelValidateUser.TabIndex = 24;
            this.labelValidateUser.Text = "User";
            this.labelValidateUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.textBoxPassword.Location = new System.Drawing.Point(122, 34);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(264, 20);
            this.textBoxPassword.TabIndex = 23;
            // 
            // textBoxUser
            // 
            this.textBoxUser.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.textBoxUser.Location = new System.Drawing.Point(122, 4);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(264, 20);
            this.textBoxUser.TabIndex = 22;
            // 
            // lblSerName
            // 
            this.lblSerName.AutoSize = true;
            this.lblSerName.Location = new System.Drawing.Point(40, 115);
            this.lblSerName.Name = "lblSerName";
            this.lblSerName.Size = new System.Drawing.Size(33, 13);
            this.lblSerName.TabIndex = 24;
            this.lblSerName.Text = "lblSer";
            this.lblSerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioButtonHk
            // 
            this.radioButtonHk.AutoSize = true;
            this.radioButtonHk.Location = new System.Drawing.Point(13, 10);
            this.radioButtonHk.Name = "radioButtonHk";
            this.radioButtonHk.Size = new System.Drawing.Size(85, 17);
            this.radioButtonHk.TabIndex = 25;
            this.radioButtonHk.Text = "香港服务器";
            this.radioButtonHk.UseVisualStyleBackColor = true;
            this.radioButtonHk.Visible = false;
            this.radioButtonHk.CheckedChanged += new System.EventHandler(this.radioButtonHk_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonGc);
            this.panel2.Controls.Add(this.radioButtonHk);
            this.panel2.Location = new System.Drawing.Point(133, 103);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(314, 30);
            this.panel2.TabIndex = 26;
            // 
            // radioButtonGc
            // 
            this.radioButtonGc.AutoSize = true;
            this.radioButtonGc.Checked = true;
            this.radioButtonGc.Location = new System.Drawing.Point(123, 10);
            this.radioButtonGc.Name = "radioButtonGc";
            this.radioButtonGc.Size = new System.Drawing.Size(85, 17);
            this.radioButtonGc.TabIndex = 26;
            this.radioButtonGc.TabStop = true;
            this.radioButtonGc.Tag = "";
            this.radioButtonGc.Text = "工厂服务器";
            this.radioButtonGc.UseVisualStyleBackColor = true;
            this.radioButtonGc.Visible = false;
            // 
            // SQLServerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lblSerName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.comboBoxServerName);
            this.Controls.Add(this.labelServerName);
            this.Controls.Add(this.radioButtonSqlServerValidate);
            this.Controls.Add(this.radioButtonWindowsValidate);
            this.Name = "SQLServerPanel";
            this.Size = new System.Drawing.Size(521, 398);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

	}
}
