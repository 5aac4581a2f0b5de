/*
 * Opens the resource list view, or selects the one already open under the same title so that only
 * one copy is shown.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 资源清单打开命令
    /// </summary>
    public class WorkResourceDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            BaseDataViewContent baseDataView = ViewService.GetVisableViewEx("资源清单");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The title must match the lookup title above; the other arguments are passed to
                // BaseDataViewContent as given.
                baseDataView = new BaseDataViewContent("workResource", "workResource", "workResource_edit", "资源清单", 15);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
