/*
 * Opens the multi-level where-used view for BOM items, reusing an open one under the same title;
 * otherwise it first collects filter conditions in a modal dialog.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// BOM物的多级反查打开命令
    /// </summary> 
    public class BomMLevelWhereUseCheckCommand : AbstractCommand
    {

        public override void Run()
        {
            BomMLevelWhereUseCheckContent unqueryView = ViewService.GetBomMLevelUnQueryVisableViewEx("BOM多级反查");
            if (unqueryView != null)
                unqueryView.WorkbenchWindow.SelectWindow();
            else
            {
                BomSLevelUnQueryFilterForm conditionSelect = new BomSLevelUnQueryFilterForm();
                // ShowDialog blocks until the filter form closes; any result other than OK ends
                // the command without opening a view.
                conditionSelect.ShowDialog();
                if (conditionSelect.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The catalog id list and the first and last item numbers chosen in the dialog
                    // become the view's query range.
                    unqueryView = new BomMLevelWhereUseCheckContent("BOM多级反查", conditionSelect.ItemCatalogIdList, conditionSelect.FirstItemNumber, conditionSelect.LastItemNumber);
                    WorkbenchSingleton.Workbench.ShowView(unqueryView);
                }
            }
        }
    }
}
