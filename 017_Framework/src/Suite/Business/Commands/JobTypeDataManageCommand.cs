/*
 * Opens the job type data view, or brings forward the one already open under the same title.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 工种打开命令
    /// </summary> 
   public class JobTypeDataManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BaseDataViewContent baseDataView = ViewService.GetVisableViewEx("工种");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The title argument must stay equal to the lookup title above; the remaining
                // arguments go to BaseDataViewContent unchanged.
                baseDataView = new BaseDataViewContent("jobType", "jobType", "jobType_edit", "工种", 18);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
   }
}
