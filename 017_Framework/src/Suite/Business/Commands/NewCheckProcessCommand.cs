/*
 * Opens a new inspection process form each run, modeless and owned by the workbench.
 */
using Nii.JSON;
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 检验流程
    /// </summary> 
    public class NewCheckProcessCommand : AbstractCommand
    {
        public override void Run()
        {
            // The form gets a list name and a JSON object whose only key, condition, holds an
            // empty string.
            CheckProcessForm checkForm = new CheckProcessForm("CheckProcessList", new JSONObject().put("condition", ""));
            checkForm.Owner = WorkbenchSingleton.Workbench;
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}
