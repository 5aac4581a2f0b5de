/*
 * Opens the document numbering view, or selects the already open view with the matching title.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 编码档案打开命令
    /// </summary> 
    public class NumberingDataManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BaseDataViewContent baseDataView = ViewService.GetVisableViewEx("单据编码");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // This title and the lookup title above must stay identical; the other arguments
                // are handed to BaseDataViewContent as they are.
                baseDataView = new BaseDataViewContent("numbering", "numbering", "numbering_edit", "单据编码", 1000);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
