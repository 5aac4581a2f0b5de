/*
 * Second and last page of the BOM batch-replace wizard. When shown, it asks the first step for the
 * qualifying BOMs and binds that table to the flex grid, hiding the two id columns. On Finish
 * validation it collects the ticked BOM ids and passes them to the first step's replace action. It
 * cancels when that fails, so the page stays open.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TSWizards;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// BOM批量替换子项物料：列出可替换的BOM（默认全选），完成时在选中的BOM中替换。
    /// </summary>
    public class BomBatEditStep2 : BaseStep
    {
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGridMain;

        public BomBatEditStep2()
        {
            this.c1FlexGridMain = new C1.Win.C1FlexGrid.C1FlexGrid { Location = new Point(15, 27), Size = new Size(511, 272) };
            this.Controls.Add(new Label { Text = "符合条件的父项物料如下:", Location = new Point(18, 7), AutoSize = true });
            this.Controls.Add(this.c1FlexGridMain);
            this.Size = new Size(540, 310);
            this.PreviousStep = "BomBatEditStep1";
            this.StepTitle = "BOM成批修改";
            this.StepDescription = "选择要替换子项物料的BOM，点击“完成”执行替换。";
            this.ShowStep += new ShowStepEventHandler(this.BomBatEditStep2_ShowStep);
            this.ValidateStep += new CancelEventHandler(this.BomBatEditStep2_ValidateStep);
        }

        /// <summary>
        /// 选中行的BOM内码，如 "5,9"。
        /// </summary>
        public string GetGridBomIds()
        {
            StringBuilder ids = new StringBuilder();
            // Row 0 is the grid's header row, so data rows start at 1. A row counts only when its
            // "选择" cell reads "True", so an empty or unticked cell is skipped.
            for (int i = 1; i < this.c1FlexGridMain.Rows.Count; i++)
            {
                object selected = this.c1FlexGridMain.GetData(i, "选择");
                if (selected != null && selected.ToString() == "True")
                    ids.Append(ids.Length > 0 ? "," : "").Append(this.c1FlexGridMain.Rows[i]["FBomID"]);
            }
            return ids.ToString();
        }

        private void BomBatEditStep2_ShowStep(object sender, ShowStepEventArgs e)
        {
            BomBatEditStep1 step1 = this.Wizard.GetStep("BomBatEditStep1") as BomBatEditStep1;
            // The grid is rebound on every showing, so going back and changing the first step's
            // criteria refreshes the list and discards earlier ticks.
            this.c1FlexGridMain.DataSource = step1.GetCanReplaceParentItemData().Tables[0];
            this.c1FlexGridMain.Cols["FBomID"].Visible = false;
            this.c1FlexGridMain.Cols["FItemID"].Visible = false;
        }

        private void BomBatEditStep2_ValidateStep(object sender, CancelEventArgs e)
        {
            BomBatEditStep1 step1 = this.Wizard.GetStep("BomBatEditStep1") as BomBatEditStep1;
            e.Cancel = !step1.ExecuteReplaceItemAction(this.GetGridBomIds());
        }
    }
}
