/*
 * Last page of the BOM batch-add wizard. When shown, it counts the BOM ids that the second step
 * has selected. On Finish validation it hands those ids to the first step, which performs the add.
 * A false result cancels validation, so the wizard stays on this page.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TSWizards;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// BOM批量增加子项物料：确认并执行（完成时把第一步所选物料加入第二步选中的BOM）。
    /// </summary>
    public class BomBatAddStep3 : BaseStep
    {
        private Label lblInfo;

        public BomBatAddStep3()
        {
            this.lblInfo = new Label { Location = new Point(18, 20), Size = new Size(500, 60) };
            this.Controls.Add(this.lblInfo);
            this.PreviousStep = "BomBatAddStep2";
            this.StepTitle = "BOM批量增加子项物料";
            this.StepDescription = "点击“完成”向选中的BOM增加子项物料。";
            this.ShowStep += new ShowStepEventHandler(this.BomBatAddStep3_ShowStep);
            this.ValidateStep += new CancelEventHandler(this.BomBatAddStep3_ValidateStep);
        }

        private void BomBatAddStep3_ShowStep(object sender, ShowStepEventArgs e)
        {
            // The second step is looked up by name on each showing, so going back, changing the
            // selection and returning updates the count.
            int count = (this.Wizard.GetStep("BomBatAddStep2") as BomBatAddStep2).GetGridBomIds().Count;
            this.lblInfo.Text = "共选中 " + count + " 个BOM，点击“完成”增加子项物料。";
        }

        /// <summary>
        /// 执行失败时（原因在状态栏）停在本步。
        /// </summary>
        private void BomBatAddStep3_ValidateStep(object sender, CancelEventArgs e)
        {
            BomBatAddStep1 step1 = this.Wizard.GetStep("BomBatAddStep1") as BomBatAddStep1;
            BomBatAddStep2 step2 = this.Wizard.GetStep("BomBatAddStep2") as BomBatAddStep2;
            e.Cancel = !step1.ExecuteBatAddItemAction(step2.GetGridBomIds());
        }
    }
}
