namespace Ixmetor.BasicDataImport.Gui
{
    partial class DataImportWizardStep3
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
            this.lblProcessingInfo = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.txtBoxMResultInfo = new System.Windows.Forms.TextBox();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.lblRecordNums = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(524, 72);
            this.Description.Text = "导入基础资料到系统中。";
            // 
            // lblProcessingInfo
            // 
            this.lblProcessingInfo.AutoSize = true;
            this.lblProcessingInfo.Location = new System.Drawing.Point(16, 9);
            this.lblProcessingInfo.Name = "lblProcessingInfo";
            this.lblProcessingInfo.Size = new System.Drawing.Size(185, 12);
            this.lblProcessingInfo.TabIndex = 2;
            this.lblProcessingInfo.Text = "正在将数据导入到数据库中......";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(83, 265);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(439, 18);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 6;
            // 
            // txtBoxMResultInfo
            // 
            this.txtBoxMResultInfo.BackColor = System.Drawing.Color.White;
            this.txtBoxMResultInfo.Location = new System.Drawing.Point(18, 47);
            this.txtBoxMResultInfo.Multiline = true;
            this.txtBoxMResultInfo.Name = "txtBoxMResultInfo";
            this.txtBoxMResultInfo.ReadOnly = true;
            this.txtBoxMResultInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtBoxMResultInfo.Size = new System.Drawing.Size(504, 212);
            this.txtBoxMResultInfo.TabIndex = 7;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Location = new System.Drawing.Point(433, 9);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(88, 24);
            this.btnSaveAs.TabIndex = 8;
            this.btnSaveAs.Text = "另存为(&S)";
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 267);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "当前进度:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 290);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "总体进度:";
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(83, 288);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(438, 18);
            this.progressBar2.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar2.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "记录数:";
            // 
            // lblRecordNums
            // 
            this.lblRecordNums.AutoSize = true;
            this.lblRecordNums.Location = new System.Drawing.Point(73, 27);
            this.lblRecordNums.Name = "lblRecordNums";
            this.lblRecordNums.Size = new System.Drawing.Size(41, 12);
            this.lblRecordNums.TabIndex = 13;
            this.lblRecordNums.Text = "label4";
            // 
            // DataImportWizardStep3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRecordNums);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSaveAs);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.txtBoxMResultInfo);
            this.Controls.Add(this.lblProcessingInfo);
            this.Name = "DataImportWizardStep3";
            this.NextStep = "DataImportWizardStep4";
            this.Size = new System.Drawing.Size(540, 325);
            this.StepDescription = "导入基础资料到系统中。";
            this.ShowStep += new TSWizards.ShowStepEventHandler(this.DataImportWizardStep3_ShowStep);
            this.Controls.SetChildIndex(this.lblProcessingInfo, 0);
            this.Controls.SetChildIndex(this.txtBoxMResultInfo, 0);
            this.Controls.SetChildIndex(this.progressBar1, 0);
            this.Controls.SetChildIndex(this.btnSaveAs, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.Controls.SetChildIndex(this.progressBar2, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.lblRecordNums, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblProcessingInfo;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TextBox txtBoxMResultInfo;
        private System.Windows.Forms.Button btnSaveAs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblRecordNums;
    }
}
