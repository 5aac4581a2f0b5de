namespace Ixmetor.BasicDataImport.Gui
{
    /// <summary>
    /// 导入基础资料向导最后一步：导入已结束，点击【完成】关闭向导。没有上一步，
    /// 返回第3步会再次导入同样的文件。
    /// </summary>
    public class DataImportWizardStep4 : TSWizards.BaseExteriorStep
    {
        public DataImportWizardStep4()
        {
            InitializeComponent();
            SideBarImage = Framework.Kernel.ResourceService.GetBitmap("Wizard.DataImport");
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.Size = new System.Drawing.Size(409, 234);
            this.Description.Text = "    \r\n\r\n　　基础资料数据导入已结束，各类资料的导入结果已在上一步列出。" +
                "\r\n\r\n请点击【完成】关闭向导。\r\n";
            // 
            // DataImportWizardStep4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DataImportWizardStep4";
            this.Size = new System.Drawing.Size(425, 315);
            this.StepDescription = "基础资料数据导入已结束。";
            this.ResumeLayout(false);
        }
    }
}
