/*
 * Shows a new data clearing form modelessly, owned by the workbench; this command itself deletes
 * nothing, it only opens the form.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;


namespace Suite.Business.Commands
{
    /// <summary>
    /// 清理档案和业务数据
    /// </summary> 
    public class ClearSystemDataCommand : AbstractCommand
    {
        public override void Run()
        {
            ClearDataForm checkForm = new ClearDataForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}
