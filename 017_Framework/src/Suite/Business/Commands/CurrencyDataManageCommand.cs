/*
 * Opens the currency data view, or selects the open one whose title matches the lookup.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 币别档案打开命令
    /// </summary> 
    public class CurrencyDataManageCommand : AbstractCommand
    {

        public override void Run()
        {
            BaseDataViewContent baseDataView = ViewService.GetVisableViewEx("币别");
            if (baseDataView != null)
                baseDataView.WorkbenchWindow.SelectWindow();
            else
            {
                // The string arguments and the trailing number pass to BaseDataViewContent
                // unchanged; the title must stay equal to the one used in the lookup above.
                baseDataView = new BaseDataViewContent("currency", "currency", "currency_edit", "币别", 2025);
                WorkbenchSingleton.Workbench.ShowView(baseDataView);
            }
        }
    }
}
