/*
 * Each run opens a new batch add wizard for BOM items, with no check for one already open.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui.Wizard;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// BOM批量添加物料工具
    /// </summary>
    public class BomBatAddItemWizardCommand : AbstractCommand
    {
        public override void Run()
        {
            BomBatAddWizardForm checkForm = new BomBatAddWizardForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            // Show is modeless, so the command returns at once while the wizard stays open.
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}
