/*
 * A Windows Forms wizard dialog for importing basic data. The constructor builds the layout and
 * sets the window icon and logo from ResourceService. When the wizard raises LoadSteps, it
 * registers four step pages under string keys, and FirstStepName chooses which of those keys is
 * shown first.
 */
using System;
using System.Windows.Forms;
using TSWizards;
using Framework.Kernel;

namespace Ixmetor.BasicDataImport.Gui
{
    public class BasicDataImportWizardForm : BaseWizard
    {
        public BasicDataImportWizardForm()
        {
            InitializeComponent();

            Icon = ResourceService.GetIcon("Icons.16x16.Main");
            Logo = ResourceService.GetBitmap("Icons.48x48.DataImportWizard");
        }//构造函数 


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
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
            // BasicDataImportWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 431);
            this.FirstStepName = "DataImportWizardStep1";
            this.MaximizeBox = false;
            this.Name = "BasicDataImportWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "基础资料数据引入向导";
            this.LoadSteps += new System.EventHandler(this.BasicDataImportWizardForm_LoadSteps);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// These keys must match FirstStepName and the NextStep/PreviousStep strings that each step
        /// sets (Step2 points to "DataImportWizardStep1" and "DataImportWizardStep3"), so renaming
        /// a key here means renaming it there too.
        /// </summary>
        private void BasicDataImportWizardForm_LoadSteps(object sender, EventArgs e)
        {
            AddStep("DataImportWizardStep1", new DataImportWizardStep1());
            AddStep("DataImportWizardStep2", new DataImportWizardStep2());
            AddStep("DataImportWizardStep3", new DataImportWizardStep3());
            AddStep("DataImportWizardStep4", new DataImportWizardStep4());
        }
    }
}
