/*
 * Opens the sales price view through the business-view lookup, bringing an already open copy to
 * the front instead of creating another.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 销售价格打开命令
    /// </summary> 
    public class SAPriceDataManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BusinessDataViewContent baseDataView = ViewService.GetBusinessVisableViewEx("销售价格管理");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The title must match the one used in the lookup; the remaining arguments go to
                // BusinessDataViewContent unchanged.
                baseDataView = new BusinessDataViewContent("organization", "t_organizationEntry", "t_organizationEntry_edit", "销售价格管理", 1);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
