namespace Framework.Rails.Gui.Wizard
{
    public class BomBatAddWizardForm : TSWizards.BaseWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// 窗口加载
        /// </summary>
        public BomBatAddWizardForm()
        {
            this.InitializeComponent();
            this.Icon = Framework.Kernel.ResourceService.GetIcon("Icons.16x16.Main");
            this.Logo = (global::System.Drawing.Image)Framework.Kernel.ResourceService.GetBitmap("Icon.48x48.UpdateDatabase");
        }

        /// <summary>
        /// 加载步骤对象
        /// </summary>
        private void BomBatAddWizardForm_LoadSteps(object sender, System.EventArgs e)
        {
            this.AddStep("BomBatAddStep1", new BomBatAddStep1());
            this.AddStep("BomBatAddStep2", new BomBatAddStep2());
            this.AddStep("BomBatAddStep3", new BomBatAddStep3());            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 界面绘制
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // wizardTop
            // 
            this.wizardTop.Size = new System.Drawing.Size(543, 64);
            // 
            // panelStep
            // 
            this.panelStep.BackColor = System.Drawing.SystemColors.Control;
            this.panelStep.Location = new System.Drawing.Point(0, 66);
            this.panelStep.Size = new System.Drawing.Size(543, 322);
            // 
            // BomBatAddWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 431);
            this.FirstStepName = "BomBatAddStep1";
            this.MaximizeBox = false;
            this.Name = "BomBatAddWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BOM批量增加子项物料向导";
            this.LoadSteps += new System.EventHandler(this.BomBatAddWizardForm_LoadSteps);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
