using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Framework.Kernel;

using TSWizards;

namespace Framework.Rails.Gui.Wizard
{
	/// <summary>
	/// BOM batch delete wizard class. It used to operate all step forms of the wizard.
	/// </summary>
	public class BomBatDelWizardForm : BaseWizard
	{
        #region Designer Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // wizardTop
            // 
            this.wizardTop.Size = new Size(543, 64);
            // 
            // panelStep
            // 
            this.panelStep.BackColor = SystemColors.Control;
            this.panelStep.Location = new Point(0, 66);
            this.panelStep.Size = new Size(543, 322);
            // 
            // BomBatDelWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 431);
            this.FirstStepName = "BomBatDelStep1";
            this.MaximizeBox = false;
            this.Name = "BomBatDelWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BOM批量删除子项物料向导";
            this.LoadSteps += new EventHandler(BomBatDelWizardForm_LoadSteps);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
        private System.ComponentModel.IContainer components = null;

		///<summary>
		/// Initialize the wizard form.
		///</summary>
		public BomBatDelWizardForm() {
			// Initialize the components
			this.InitializeComponent();
            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
            this.Logo = ResourceService.GetBitmap("Icon.48x48.UpdateDatabase");
		}

        /// <summary>
        /// Step keys are the names the wizard navigates by. "BomBatDelStep1" is also the
        /// FirstStepName set in InitializeComponent, so both must be renamed together.
        /// </summary>
        private void BomBatDelWizardForm_LoadSteps(object sender, EventArgs e) {
            this.AddStep("BomBatDelStep1", new BomBatDelStep1());
            this.AddStep("BomBatDelStep2", new BomBatDelStep2());
            this.AddStep("BomBatDelStep3", new BomBatDelStep3());
        }
    }
}
