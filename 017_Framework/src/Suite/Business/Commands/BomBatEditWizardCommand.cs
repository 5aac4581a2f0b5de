/*
 * Each run opens a new BOM batch edit wizard; nothing here reuses an instance that is already
 * showing.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Wizard;

namespace Suite.Business.Commands
{
    /// <summary>
    /// BOM批量修改工具
    /// </summary>
    public class BomBatEditWizardCommand : AbstractCommand
    {
        public override void Run()
        {
            BomBatEditWizardForm checkForm = new BomBatEditWizardForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            // The wizard is modeless and owned by the workbench.
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}
