/*
 * Opens the single-level where-used view for BOM items, or selects an open one; a new view is only
 * created after the filter dialog is confirmed.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// BOM物的单级反查打开命令
    /// </summary> 
    public class BomSLevelWhereUseCheckCommand : AbstractCommand
    {

        public override void Run()
        {
            BomSLevelWhereUseCheckContent unqueryView = ViewService.GetBomSLevelUnQueryVisableViewEx("BOM单级反查");
            if (unqueryView != null)
                unqueryView.WorkbenchWindow.SelectWindow();
            else
            {
                // This is the same filter form type that the multi-level command uses, so both
                // views get the same three inputs.
                BomSLevelUnQueryFilterForm conditionSelect = new BomSLevelUnQueryFilterForm();
                conditionSelect.ShowDialog();
                // Cancelling or closing the dialog any other way leaves no view open.
                if (conditionSelect.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    unqueryView = new BomSLevelWhereUseCheckContent("BOM单级反查", conditionSelect.ItemCatalogIdList, conditionSelect.FirstItemNumber, conditionSelect.LastItemNumber);
                    WorkbenchSingleton.Workbench.ShowView(unqueryView);
                }
            }
        }
    }
}
