/*
 * Each run shows a new instance of the temporary test form, modeless and owned by the workbench.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;


namespace Suite.Business.Commands
{
    /// <summary>
    /// 测试临时窗体
    /// </summary> 
    public class TestFormCommand : AbstractCommand
    {
        public override void Run()
        {
            TempTestForm checkForm = new TempTestForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}
