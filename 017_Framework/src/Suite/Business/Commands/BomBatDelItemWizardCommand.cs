/*
 * Each run opens a new batch delete wizard for BOM items, with no check for one already open.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui.Wizard;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// BOM批量删除物料工具
    /// </summary>
    public class BomBatDelItemWizardCommand : AbstractCommand
    {
        public override void Run()
        {
            BomBatDelWizardForm checkForm = new BomBatDelWizardForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            // Show is modeless, so Run returns immediately and the wizard runs on its own.
            checkForm.Show(WorkbenchSingleton.MainForm);

        }
    }
}
