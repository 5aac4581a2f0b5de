/*
 * Wizard window for batch-replacing a BOM child item. It sets its size, title and images, and
 * registers two steps by name when LoadSteps fires, starting at BomBatEditStep1. The steps find
 * each other through these names, so a name changed here must also change in the steps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;
using TSWizards;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// BOM批量替换子项物料向导：第一步选择父项范围与被替换、替换物料，第二步选择BOM并执行替换。
    /// </summary>
    public class BomBatEditWizardForm : BaseWizard
    {
        public BomBatEditWizardForm()
        {
            // Scaled with the font as its step is, as the add and delete wizards are.
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(543, 431);
            this.FirstStepName = "BomBatEditStep1";
            this.MaximizeBox = false;
            this.Name = "BomBatEditWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BOM批量替换子项物料向导";
            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
            this.Logo = ResourceService.GetBitmap("Icon.48x48.UpdateDatabase");
            this.LoadSteps += new EventHandler(this.BomBatEditWizardForm_LoadSteps);
            // Layout is suspended while the settings are made, then resumed without an immediate
            // layout pass.
            this.ResumeLayout(false);
        }

        private void BomBatEditWizardForm_LoadSteps(object sender, EventArgs e)
        {
            this.AddStep("BomBatEditStep1", new BomBatEditStep1());
            this.AddStep("BomBatEditStep2", new BomBatEditStep2());
        }
    }
}
