/*
 * Opens the team data view, or brings forward the already open view that has the same title.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 班组打开命令
    /// </summary> 
   public class TeamDataManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BaseDataViewContent baseDataView = ViewService.GetVisableViewEx("班组");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The title must stay equal to the lookup title above; the other arguments pass to
                // BaseDataViewContent unchanged.
                baseDataView = new BaseDataViewContent("team", "team", "team_edit", "班组", 19);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
   }
}
