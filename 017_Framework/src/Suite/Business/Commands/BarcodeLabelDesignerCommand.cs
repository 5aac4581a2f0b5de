/*
 * Each run creates a new print template designer and shows it modelessly, owned by the workbench,
 * so several designers can be open at once.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Ixmetor.Hk.Print;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 条码设计器编辑命令
    /// </summary>
    public class BarcodeLabelDesignerCommand : AbstractCommand
    {
        public override void Run()
        {
            PrintTemplateDesign bd = new PrintTemplateDesign();
            bd.Owner = WorkbenchSingleton.Workbench;
            bd.Show(WorkbenchSingleton.MainForm);
        }
    }
}
