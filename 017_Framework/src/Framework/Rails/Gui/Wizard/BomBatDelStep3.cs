/*
 * Final page of the BOM batch-delete wizard. It shows how many BOMs the second step selected. On
 * Finish validation it passes their comma-separated ids to the first step's delete action and
 * cancels when that returns false.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TSWizards;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// BOM批量删除子项物料：确认并执行（完成时从第二步选中的BOM删除第一步所选子项）。
    /// </summary>
    public class BomBatDelStep3 : BaseStep
    {
        private Label lblInfo;

        public BomBatDelStep3()
        {
            this.lblInfo = new Label { Location = new Point(18, 20), Size = new Size(500, 60) };
            this.Controls.Add(this.lblInfo);
            this.PreviousStep = "BomBatDelStep2";
            this.StepTitle = "BOM批量删除子项物料";
            this.StepDescription = "点击“完成”从选中的BOM删除子项物料。";
            this.ShowStep += new ShowStepEventHandler(this.BomBatDelStep3_ShowStep);
            this.ValidateStep += new CancelEventHandler(this.BomBatDelStep3_ValidateStep);
        }

        private void BomBatDelStep3_ShowStep(object sender, ShowStepEventArgs e)
        {
            string ids = (this.Wizard.GetStep("BomBatDelStep2") as BomBatDelStep2).GetGridBomIds();
            // The count is the number of comma-separated parts, with an empty string taken as 0
            // because Split would still give one part: "5,9" shows 2 and "" shows 0.
            this.lblInfo.Text = "共选中 " + (ids.Length == 0 ? 0 : ids.Split(',').Length) + " 个BOM，点击“完成”删除子项物料。";
        }

        private void BomBatDelStep3_ValidateStep(object sender, CancelEventArgs e)
        {
            BomBatDelStep1 step1 = this.Wizard.GetStep("BomBatDelStep1") as BomBatDelStep1;
            BomBatDelStep2 step2 = this.Wizard.GetStep("BomBatDelStep2") as BomBatDelStep2;
            e.Cancel = !step1.ExecuteBatDelItemAction(step2.GetGridBomIds());
        }
    }
}
