/*
 * Opens a new BOM validity check window each time it runs, shown modelessly and owned by the
 * workbench.
 */
using Nii.JSON;
using Framework.Kernel;
using Framework.Filter;
using DevExpress.XtraEditors;
using Framework.Base.Gui;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    ///BOM有效期检查
    /// </summary>

    public class BomValidityCheckCommand : AbstractCommand
    {
        public override void Run()
        {
            // A fresh form is built per run, so earlier windows keep their own state.
            BomValidityCheckForm bomValidityCheck = new BomValidityCheckForm();
            bomValidityCheck.Owner = WorkbenchSingleton.Workbench;
            bomValidityCheck.Show(WorkbenchSingleton.MainForm);
        }
    }
}
