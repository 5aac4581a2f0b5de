/*
 * Opens the purchase price view, found through the business-view lookup rather than the base data
 * lookup, or selects the open one.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 采购价格打开命令
    /// </summary> 
    public class POPriceDataManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BusinessDataViewContent baseDataView = ViewService.GetBusinessVisableViewEx("采购价格管理");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The title must match the lookup title above; the strings and trailing number
                // pass to BusinessDataViewContent unchanged.
                baseDataView = new BusinessDataViewContent("supplier", "t_supplyEntry", "t_supplyEntry_edit", "采购价格管理", 8);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
