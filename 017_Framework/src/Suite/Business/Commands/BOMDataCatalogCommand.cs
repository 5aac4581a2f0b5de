/*
 * Opens the BOM maintenance view, or brings an already open one to the front so that a second copy
 * is not created.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 物料BOM维护打开命令
    /// </summary> 
    public class BOMDataCatalogCommand : AbstractCommand
    {

        public override void Run()
        {
            // The same title string goes to this lookup and to the constructor below, so both must
            // change together or reuse of an open view stops working.
            BOMDataViewContent baseDataView = ViewService.GetBOMDataCatalogVisableViewEx("BOM维护");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                baseDataView = new BOMDataViewContent("ICBOMMainList", "ICBOMDetailList", "BOM维护");
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
