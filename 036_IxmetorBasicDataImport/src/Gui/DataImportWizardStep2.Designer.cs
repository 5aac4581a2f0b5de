namespace Ixmetor.BasicDataImport.Gui
{
	partial class DataImportWizardStep2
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
			this.dgvBasicDataItemList = new System.Windows.Forms.DataGridView();
			this.chkBoxDefName = new System.Windows.Forms.CheckBox();
			this.btnAllSelect = new System.Windows.Forms.Button();
			this.btnAllClear = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtBoxFilePath = new System.Windows.Forms.TextBox();
			this.btnBrowsDir = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvBasicDataItemList)).BeginInit();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Size = new System.Drawing.Size(524, 72);
			this.Description.Text = "请选择要导入的基础资料。";
			// 
			// dgvBasicDataItemList
			// 
			this.dgvBasicDataItemList.AllowUserToAddRows = false;
			this.dgvBasicDataItemList.AllowUserToDeleteRows = false;
			this.dgvBasicDataItemList.AllowUserToResizeRows = false;
			this.dgvBasicDataItemList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvBasicDataItemList.Location = new System.Drawing.Point(3, 3);
			this.dgvBasicDataItemList.Name = "dgvBasicDataItemList";
			this.dgvBasicDataItemList.RowTemplate.Height = 23;
			this.dgvBasicDataItemList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvBasicDataItemList.Size = new System.Drawing.Size(515, 236);
			this.dgvBasicDataItemList.TabIndex = 1;
			this.dgvBasicDataItemList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBasicDataItemList_CellClick);
			// 
			// chkBoxDefName
			// 
			this.chkBoxDefName.AutoSize = true;
			this.chkBoxDefName.Checked = true;
			this.chkBoxDefName.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBoxDefName.Location = new System.Drawing.Point(8, 249);
			this.chkBoxDefName.Name = "chkBoxDefName";
			this.chkBoxDefName.Size = new System.Drawing.Size(216, 16);
			this.chkBoxDefName.TabIndex = 2;
			this.chkBoxDefName.Text = "导入文件统一存放且采用默认文件名";
			this.chkBoxDefName.UseVisualStyleBackColor = true;
			this.chkBoxDefName.CheckedChanged += new System.EventHandler(this.chkBoxDefName_CheckedChanged);
			// 
			// btnAllSelect
			// 
			this.btnAllSelect.Location = new System.Drawing.Point(374, 245);
			this.btnAllSelect.Name = "btnAllSelect";
			this.btnAllSelect.Size = new System.Drawing.Size(68, 23);
			this.btnAllSelect.TabIndex = 3;
			this.btnAllSelect.Text = "全选";
			this.btnAllSelect.UseVisualStyleBackColor = true;
			this.btnAllSelect.Click += new System.EventHandler(this.btnAllSelect_Click);
			// 
			// btnAllClear
			// 
			this.btnAllClear.Location = new System.Drawing.Point(448, 245);
			this.btnAllClear.Name = "btnAllClear";
			this.btnAllClear.Size = new System.Drawing.Size(68, 23);
			this.btnAllClear.TabIndex = 4;
			this.btnAllClear.Text = "全清";
			this.btnAllClear.UseVisualStyleBackColor = true;
			this.btnAllClear.Click += new System.EventHandler(this.btnAllClear_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 271);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(113, 12);
			this.label1.TabIndex = 5;
			this.label1.Text = "导入文件存放路径：";
			// 
			// txtBoxFilePath
			// 
			this.txtBoxFilePath.BackColor = System.Drawing.Color.Ivory;
			this.txtBoxFilePath.Location = new System.Drawing.Point(8, 286);
			this.txtBoxFilePath.Name = "txtBoxFilePath";
			this.txtBoxFilePath.ReadOnly = true;
			this.txtBoxFilePath.Size = new System.Drawing.Size(479, 21);
			this.txtBoxFilePath.TabIndex = 6;
			this.txtBoxFilePath.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// btnBrowsDir
			// 
			this.btnBrowsDir.Location = new System.Drawing.Point(487, 286);
			this.btnBrowsDir.Name = "btnBrowsDir";
			this.btnBrowsDir.Size = new System.Drawing.Size(30, 21);
			this.btnBrowsDir.TabIndex = 7;
			this.btnBrowsDir.Text = ">";
			this.btnBrowsDir.UseVisualStyleBackColor = true;
			this.btnBrowsDir.Click += new System.EventHandler(this.btnBrowsDir_Click);
			// 
			// DataImportWizardStep2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnBrowsDir);
			this.Controls.Add(this.txtBoxFilePath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnAllClear);
			this.Controls.Add(this.btnAllSelect);
			this.Controls.Add(this.chkBoxDefName);
			this.Controls.Add(this.dgvBasicDataItemList);
			this.Name = "DataImportWizardStep2";
			this.NextStep = "DataImportWizardStep3";
			this.PreviousStep = "DataImportWizardStep1";
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.DataImportWizardStep2_ShowStep);
			this.Size = new System.Drawing.Size(540, 325);
			this.StepDescription = "请选择要导入的基础资料。";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.DataImportWizardStep2_ValidateStep);
			this.Controls.SetChildIndex(this.dgvBasicDataItemList, 0);
			this.Controls.SetChildIndex(this.chkBoxDefName, 0);
			this.Controls.SetChildIndex(this.btnAllSelect, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.Controls.SetChildIndex(this.btnAllClear, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.txtBoxFilePath, 0);
			this.Controls.SetChildIndex(this.btnBrowsDir, 0);
			((System.ComponentModel.ISupportInitialize)(this.dgvBasicDataItemList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.DataGridView dgvBasicDataItemList;
        private System.Windows.Forms.CheckBox chkBoxDefName;
        private System.Windows.Forms.Button btnAllSelect;
        private System.Windows.Forms.Button btnAllClear;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBoxFilePath;
        private System.Windows.Forms.Button btnBrowsDir;
    }
}
