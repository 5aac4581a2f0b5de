namespace Ixmetor.BasicDataImport.Gui
{
    public partial class DataImportWizardStep1 : TSWizards.BaseExteriorStep
    {
        private System.ComponentModel.IContainer components = null;

        public DataImportWizardStep1()
        {
            InitializeComponent();
            SideBarImage = Framework.Kernel.ResourceService.GetBitmap("Wizard.DataImport");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.Size = new System.Drawing.Size(409, 234);
            this.Description.Text = "    \r\n\r\n　　欢迎使用基础资料数据导入工具，本向导将指导您完成基础资料数据的导入操作。" +
                "\r\n\r\n请点击【下一步】开始基础资料的导入过程。\r\n\r\n导入数据请按以下顺序进行：\r\n\r\n币别 -> 计量单位 ->  仓" +
                "位  ->  部门  ->  职员 -> \r\n仓库  ->  客户  ->  供应商  ->  物料  ->  分支机构 -> " +
                "\r\n工作中心 -> 银行账户 -> 工种 -> 设备\r\n";
            // 
            // DataImportWizardStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DataImportWizardStep1";
            this.NextStep = "DataImportWizardStep2";
            this.Size = new System.Drawing.Size(425, 315);
            this.StepDescription = "    \r\n\r\n　　欢迎使用基础资料数据导入工具，本向导将指导您完成基础资料数据的导入操作。" +
                "\r\n\r\n请点击【下一步】开始基础资料的导入过程。\r\n\r\n导入数据请按以下顺序进行：\r\n\r\n币别 -> 计量单位 ->  仓" +
                "位  ->  部门  ->  职员 -> \r\n仓库  ->  客户  ->  供应商  ->  物料  ->  分支机构 -> " +
                "\r\n工作中心 -> 银行账户 -> 工种 -> 设备\r\n";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
