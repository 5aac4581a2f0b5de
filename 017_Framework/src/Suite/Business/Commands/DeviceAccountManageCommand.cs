/*
 * Opens the device records view, or brings the already open one with the same title to the front.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 设备档案打开命令
    /// </summary> 
    public class DeviceAccountManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BaseDataViewContent baseDataView = ViewService.GetVisableViewEx("设备档案");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The title here must stay the same as the lookup title above; the other arguments
                // go to BaseDataViewContent as given.
                baseDataView = new BaseDataViewContent("ICDeviceAccount", "ICDeviceAccount", "ICDeviceAccount_edit", "设备档案", 16);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
